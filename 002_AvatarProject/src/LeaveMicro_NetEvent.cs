/*
 * NetEvent counterpart of LeaveMicroNetEvent, also using ID 2008.
 */
using UnityEngine;

public class LeaveMicro_NetEvent : NetEvent
{
    public LeaveMicro_NetEvent()
    {
        ID = 2008;
    }
}
