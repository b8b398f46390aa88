/*
 * Signal event tagged with message ID 2007 when it is constructed.
 */
using UnityEngine;

public class MuteNetEvent : SingnaleNetEvent
{
    public MuteNetEvent()
    {
        ID = 2007;
    }
}
