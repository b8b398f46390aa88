/*
 * Signal event whose constructor sets its message ID to 2006.
 */
using UnityEngine;

public class AggreOnMicroNetEvent : SingnaleNetEvent
{
    public AggreOnMicroNetEvent()
    {
        ID = 2006;
    }
}
