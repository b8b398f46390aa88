/*
 * Event payload carrying a connection's type and its new status.
 */
using UnityEngine;

namespace AvatarProject
{
    public class NetStateChangeEvent : AvatarEvent
    {
        public EConnectionType connectionType;
        public EConnectionStatus connectionStatus;
    }
}
