/*
 * MonoBehaviour that lets a scene object hold a TextureConfig reference.
 */
using UnityEngine;

namespace AvatarProject
{
    public class TextureConfigContainer : MonoBehaviour
    {
        public TextureConfig Config;
    }
}
