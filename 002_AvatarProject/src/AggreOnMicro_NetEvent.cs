/*
 * NetEvent counterpart of AggreOnMicroNetEvent, stamped with the same ID 2006.
 */
using UnityEngine;

public class AggreOnMicro_NetEvent : NetEvent
{
    public AggreOnMicro_NetEvent()
    {
        ID = 2006;
    }
}
