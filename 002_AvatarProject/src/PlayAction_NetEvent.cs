/*
 * NetEvent version of PlayActionNetEvent, sharing the same ID 2010.
 */
using UnityEngine;

public class PlayAction_NetEvent : NetEvent
{
    public PlayAction_NetEvent()
    {
        ID = 2010;
    }
}
