/*
 * Chat event carrying group detail JSON from a successful group lookup.
 */
using UnityEngine;

public class GetGroupInfoNetEvent : ChatNetEvent
{
    public GetGroupInfoNetEvent()
    {
        
    }
}
