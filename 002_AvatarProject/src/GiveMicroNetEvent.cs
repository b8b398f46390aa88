/*
 * Signal event stamped with message ID 2009 when it is constructed.
 */
using UnityEngine;

public class GiveMicroNetEvent : SingnaleNetEvent
{
    public GiveMicroNetEvent()
    {
        ID = 2009;
    }
}
