/*
 * An AvatarEvent whose only payload is an icon string.
 */
using UnityEngine;
using FairyGUI;

namespace AvatarProject
{
    public class TestUIEvent : AvatarEvent
    {
        public string icon;
    }
}
