/*
 * Opening this scene only hides the loading screen and loads nothing itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameEmptyScene : BaseScene
{
    public override void Open(SceneParam sceneParam = null)
    {
        AvatarManager.Manager<LoadingManager>().Hide();
    }
}
