/*
 * Chat event with no payload, posted after a group join succeeds.
 */
using UnityEngine;

public class AddGroupSuccessNetEvent : ChatNetEvent
{
    public AddGroupSuccessNetEvent()
    {
        
    }
}
