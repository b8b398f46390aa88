/*
 * Chat event carrying the group tips string from the IM plugin.
 */
using UnityEngine;

public class GroupTipsNetEvent : ChatNetEvent
{
    public GroupTipsNetEvent()
    {
        
    }
}
