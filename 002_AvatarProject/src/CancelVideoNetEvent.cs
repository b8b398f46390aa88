/*
 * Signal event whose constructor assigns message ID 2002 on creation.
 */
using UnityEngine;

public class CancelVideoNetEvent : SingnaleNetEvent
{
    public CancelVideoNetEvent()
    {
        ID = 2002;
    }
}
