/*
 * Event carrying a float sample array and its channel count.
 */
using UnityEngine;

namespace AvatarProject.Alvalor
{
    public class SystemRecAudioEvent : AvatarEvent
    {
        public float[] data;
        public int channels;
    }
}
