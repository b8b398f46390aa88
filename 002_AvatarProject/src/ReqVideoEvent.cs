/*
 * Serializable signal event whose constructor sets its message ID to 2000.
 */
using UnityEngine;
[System.Serializable]
public class ReqVideoEvent: SingnaleNetEvent
{
    public ReqVideoEvent()
    {
        ID = 2000;
    }

}
