// Stand-in for UnityEngine.WebCamTexture and WebCamDevice: a front and a back stand-in camera whose frames are a plain colour at the asked size.
using System;

namespace UnityEngine
{
    public struct WebCamDevice
    {
        internal WebCamDevice(string name, bool front) { this.name = name; isFrontFacing = front; }

        public string name { get; private set; }
        public bool isFrontFacing { get; private set; }
    }

    public class WebCamTexture : Texture
    {
        /// <summary>The colour of every stand-in frame.</summary>
        public static readonly Color32 FrameColour = new Color32(128, 128, 128, 255);

        bool playing;

        public WebCamTexture() : this(null, 640, 480, 30) { }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = string.IsNullOrEmpty(deviceName) ? devices[0].name : deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            this.requestedFPS = requestedFPS;
        }

        public static WebCamDevice[] devices
        {
            get { return new[] { new WebCamDevice("Front Camera", true), new WebCamDevice("Back Camera", false) }; }
        }

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public float requestedFPS { get; set; }
        public Vector2? autoFocusPoint { get; set; }
        public bool isPlaying { get { return playing; } }
        /// <summary>
        /// These are fixed at 0 and false here. Unity reports the camera's actual rotation and
        /// mirroring.
        /// </summary>
        public int videoRotationAngle { get { return 0; } }
        public bool videoVerticallyMirrored { get { return false; } }

        // Unity reports 16x16 until the first frame arrives.
        public override int width { get { return playing ? Math.Max(1, requestedWidth) : 16; } set { } }
        /// <summary>
        /// While playing, both sizes are exactly the requested ones (at least 1). A real camera may
        /// deliver another resolution.
        /// </summary>
        public override int height { get { return playing ? Math.Max(1, requestedHeight) : 16; } set { } }

        public void Play() { playing = true; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }

        public Color32[] GetPixels32() { return GetPixels32(null); }

        public Color32[] GetPixels32(Color32[] colors)
        {
            int n = width * height;
            if (colors == null || colors.Length < n) colors = new Color32[n];
            for (int i = 0; i < n; i++) colors[i] = FrameColour;
            return colors;
        }

        public Color[] GetPixels()
        {
            var px = GetPixels32();
            var c = new Color[px.Length];
            for (int i = 0; i < px.Length; i++) c[i] = px[i];
            return c;
        }
    }
}
