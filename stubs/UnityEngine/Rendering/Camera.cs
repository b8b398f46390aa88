// Stand-in for UnityEngine.Camera, Light, QualitySettings and Gizmos: cameras keep their settings, project points for real and clear their target texture on Render; nothing else is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Projection math and a background fill of the target texture work as in Unity, while Light,
    /// QualitySettings and Gizmos only hold the values set on them.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public Camera()
        {
            lock (all) all.Add(this);
        }

        /// <summary>The first live, enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                lock (all)
                {
                    all.RemoveAll(c => c == null);
                    foreach (var c in all)
                        if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public RenderTexture targetTexture { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        /// <summary>
        /// pixelWidth, pixelHeight and aspect are private here and always derived, with aspect
        /// falling back to 1 when the height is 0. Unity exposes them publicly and lets aspect be
        /// set.
        /// </summary>
        int pixelWidth { get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); } }
        int pixelHeight { get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); } }
        float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        public void CopyFrom(Camera other)
        {
            if (other == null) return;
            targetTexture = other.targetTexture;
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane;
            clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor;
            cullingMask = other.cullingMask;
            depth = other.depth;
            rect = other.rect;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        /// <summary>Clears the target texture to the background colour (scene objects are not drawn).</summary>
        public void Render()
        {
            // Unity's Render draws the scene and fills the Skybox case with the sky. Here both
            // Skybox and SolidColor fill the texture with backgroundColor, and Depth or Nothing
            // leave it untouched.
            if (targetTexture != null && (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox))
                targetTexture.Fill(backgroundColor);
        }

        // view space: camera looks along its local +z
        Vector3 ToView(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

        float HalfHeightAt(float z)
        {
            return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = ToView(position);
            float hh = HalfHeightAt(v.z);
            if (hh == 0f) hh = 1e-6f;
            float hw = hh * aspect;
            float sx = (v.x / hw + 1f) * 0.5f * pixelWidth + rect.x * Screen.width;
            float sy = (v.y / hh + 1f) * 0.5f * pixelHeight + rect.y * Screen.height;
            return new Vector3(sx, sy, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float hh = HalfHeightAt(z);
            float hw = hh * aspect;
            float nx = ((position.x - rect.x * Screen.width) / Math.Max(1, pixelWidth)) * 2f - 1f;
            float ny = ((position.y - rect.y * Screen.height) / Math.Max(1, pixelHeight)) * 2f - 1f;
            var v = new Vector3(nx * hw, ny * hh, z);
            return transform.position + transform.rotation * v;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            if (orthographic) return new Ray(near, transform.rotation * Vector3.forward);
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, (far - transform.position).normalized);
        }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float bounceIntensity { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static float lodBias { get; set; } = 1f;
    }

    /// <summary>Editor gizmos: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
