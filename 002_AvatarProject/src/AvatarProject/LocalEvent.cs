/*
 * Two AvatarEvent data types: one holds an id, a position and a mic flag, the other an id alone.
 */
using UnityEngine;

namespace AvatarProject
{
    public class CreateModelEvent : AvatarEvent
    {
        public string id;
        public int position;
        public bool localMutedMic;
    }
    public class LeaveRoomEvent : AvatarEvent
    {
        public string id;
    }
}
