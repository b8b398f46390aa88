/*
 * Chat event that IMMsgListener fills with the room ID from group creation.
 */
using UnityEngine;

public class CreatRoomGetRoomData : ChatNetEvent
{
    public CreatRoomGetRoomData()
    {
        
    }
}
