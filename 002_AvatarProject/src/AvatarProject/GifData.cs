using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// One loader that shows a GIF through PictureManager: which URL, its play state and the frame it is at.
    /// </summary>
    public class GifData
    {
        public enum State
        {
            None,
            Loading,
            Ready,
            Playing,
            Pause,
        }

        public GLoader gLoader;
        /// <summary>Optional 3D surface that shows the same frame (its material's _MainTex).</summary>
        public MeshRenderer gLoaderCopy;
        public string url = string.Empty;
        public bool isPlay;
        public State nowState = State.None;
        public int gifTextureIndex;
        public float delayTime;
        public int nowLoopCount;

        public GifData(GLoader gLoader)
        {
            this.gLoader = gLoader;
        }
    }
}
