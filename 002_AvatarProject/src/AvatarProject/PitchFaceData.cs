/*
 * Serializable records holding a bone-data URL and a named color with float RGBA channels.
 */
using UnityEngine;

namespace AvatarProject
{
    [System.Serializable]
    public class PitchFaceData
    {
        public string BoneDataUrl;
    }

    [System.Serializable]
    public class PitchFaceTextureData
    {
        public string name;
        public float r;
        public float g;
        public float b;
        public float a;
    }
}
