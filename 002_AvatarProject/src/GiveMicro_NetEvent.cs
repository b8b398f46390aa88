/*
 * NetEvent counterpart of GiveMicroNetEvent, sharing the same ID 2009.
 */
using UnityEngine;

public class GiveMicro_NetEvent : NetEvent
{
    public GiveMicro_NetEvent()
    {
        ID = 2009;
    }
}
