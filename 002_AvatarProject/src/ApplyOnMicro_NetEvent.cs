/*
 * Serializable NetEvent that shares ID 2005 with ApplyOnMicroNetEvent.
 */
using UnityEngine;
[System.Serializable]
public class ApplyOnMicro_NetEvent : NetEvent
{
    public ApplyOnMicro_NetEvent()
    {
        ID = 2005;
    }

}
