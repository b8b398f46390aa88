/*
 * Declares callback shapes and a record for one named URL load with success and failure handlers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using FairyGUI;

delegate void LoadCompleteCallback(LoadItem item, Texture img);
delegate void LoadErrorCallback(LoadItem item);

class LoadItem
{
    public string name;
    public string url;
    public LoadCompleteCallback onSuccess;
    public LoadErrorCallback onFail;
}
