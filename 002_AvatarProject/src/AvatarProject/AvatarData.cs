/*
 * Holds three string fields: dress, face and tex.
 */
using UnityEngine;

namespace AvatarProject
{
    public class AvatarData
    {
        public string dress;
        public string face;
        public string tex;
    }
}
