/*
 * Signal event whose constructor sets its message ID to 2008.
 */
using UnityEngine;

public class LeaveMicroNetEvent : SingnaleNetEvent
{
    public LeaveMicroNetEvent()
    {
        ID = 2008;
    }
}
