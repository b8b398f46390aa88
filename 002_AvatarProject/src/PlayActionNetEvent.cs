/*
 * Signal event whose constructor assigns message ID 2010 on creation.
 */
using UnityEngine;

public class PlayActionNetEvent : SingnaleNetEvent
{
    public PlayActionNetEvent()
    {
        ID = 2010;
    }
}
