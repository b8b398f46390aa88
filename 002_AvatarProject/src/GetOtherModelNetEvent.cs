/*
 * Serializable signal event; construction sets its message ID to 2004.
 */
using UnityEngine;
[System.Serializable]
public class GetOtherModelNetEvent : SingnaleNetEvent
{
    public GetOtherModelNetEvent()
    {
        ID = 2004;
    }
}
