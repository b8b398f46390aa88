// Stand-in for UnityEngine.RenderTexture, Graphics and GL: a render texture holds a CPU pixel buffer; Blit copies (scaled, without running the material's shader), DrawTexture pastes, GL.Clear fills; Texture2D.ReadPixels reads RenderTexture.active through StandInPixels.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7,
        ARGB2101010 = 8, DefaultHDR = 9, ARGB64 = 10, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16,
        BGRA32 = 20
    }

    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();
        int w, h;
        Color32[] pixels;
        bool created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
            : this(width, height, depth, format, RenderTextureReadWrite.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            w = Math.Max(1, width);
            h = Math.Max(1, height);
            this.depth = depth;
            this.format = format;
            antiAliasing = 1;
            pixels = new Color32[w * h];
        }

        public override int width { get { return w; } set { w = Math.Max(1, value); pixels = new Color32[w * h]; } }
        public override int height { get { return h; } set { h = Math.Max(1, value); pixels = new Color32[w * h]; } }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; }

        public static RenderTexture active { get; set; }

        /// <summary>
        /// Create only sets a flag, because the pixel buffer already exists from construction.
        /// Unity allocates the texture's storage when the texture is created.
        /// </summary>
        public bool Create() { created = true; return true; }
        public bool IsCreated() { return created; }
        /// <summary>
        /// The pixel buffer is kept, so a released texture still holds its contents. In Unity,
        /// Release frees the hardware texture and its contents are lost.
        /// </summary>
        public void Release() { created = false; }

        public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Default, 1); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default, RenderTextureReadWrite.Default, 1); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return GetTemporary(width, height, depthBuffer, format, RenderTextureReadWrite.Default, 1); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite) { return GetTemporary(width, height, depthBuffer, format, readWrite, 1); }

        /// <summary>A pooled texture of that size and format (reused after ReleaseTemporary).</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing)
        {
            for (int i = 0; i < pool.Count; i++)
            {
                var p = pool[i];
                // Reuse here matches only size, format and depth. The readWrite and antiAliasing
                // that are asked for are ignored, and a reused texture keeps its old pixels and
                // antiAliasing.
                if (p != null && p.w == width && p.h == height && p.format == format && p.depth == depthBuffer)
                {
                    pool.RemoveAt(i);
                    return p;
                }
            }
            var rt = new RenderTexture(width, height, depthBuffer, format, readWrite);
            rt.antiAliasing = antiAliasing;
            rt.created = true;
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !pool.Contains(temp)) pool.Add(temp);
        }

        /// <summary>The pixel buffer, bottom row first (Unity's texture order).</summary>
        internal Color32[] StandInPixels { get { return pixels; } }

        internal void Fill(Color32 c)
        {
            for (int i = 0; i < pixels.Length; i++) pixels[i] = c;
        }

        /// <summary>Nearest-neighbour copy of a source buffer (bottom row first) over the whole texture.</summary>
        internal void CopyScaled(Color32[] src, int sw, int sh)
        {
            if (src == null || sw <= 0 || sh <= 0 || src.Length < sw * sh) return;
            for (int y = 0; y < h; y++)
            {
                int sy = Math.Min(sh - 1, y * sh / h);
                for (int x = 0; x < w; x++)
                    pixels[y * w + x] = src[sy * sw + Math.Min(sw - 1, x * sw / w)];
            }
        }

        /// <summary>Pixels of any texture kind the stand-in holds, bottom row first; null if it has none.</summary>
        internal static Color32[] PixelsOf(Texture t, out int tw, out int th)
        {
            tw = 0;
            th = 0;
            if (t == null) return null;
            tw = t.width;
            th = t.height;
            var rt = t as RenderTexture;
            if (rt != null) return rt.pixels;
            var wc = t as WebCamTexture;
            if (wc != null) return wc.GetPixels32();
            var t2 = t as Texture2D;
            if (t2 != null) return t2.GetPixels32();
            return null;
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null, -1); }

        public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest, mat, -1); }

        /// <summary>Copies source into dest scaled (the material's shader is not run); a null dest is the screen (nothing).</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            if (dest == null) return;
            int sw, sh;
            var src = RenderTexture.PixelsOf(source, out sw, out sh);
            if (src != null) dest.CopyScaled(src == dest.StandInPixels ? (Color32[])src.Clone() : src, sw, sh);
        }

        /// <summary>Pastes a texture into RenderTexture.active at screenRect (alpha-blended), in GL's current pixel matrix.</summary>
        public static void DrawTexture(Rect screenRect, Texture texture)
        {
            var rt = RenderTexture.active;
            int sw, sh;
            var src = RenderTexture.PixelsOf(texture, out sw, out sh);
            if (rt == null || src == null) return;
            var dst = rt.StandInPixels;
            int rw = rt.width, rh = rt.height;
            int x0 = (int)Math.Round(screenRect.x), y0 = (int)Math.Round(screenRect.y);
            int dw = (int)Math.Round(screenRect.width), dh = (int)Math.Round(screenRect.height);
            for (int y = 0; y < dh; y++)
            {
                int ty = GL.yDown ? rh - 1 - (y0 + y) : y0 + (dh - 1 - y);
                if (ty < 0 || ty >= rh) continue;
                int syRow = (dh - 1 - y) * sh / Math.Max(1, dh);
                for (int x = 0; x < dw; x++)
                {
                    int tx = x0 + x;
                    if (tx < 0 || tx >= rw) continue;
                    Color32 s = src[Math.Min(sh - 1, syRow) * sw + Math.Min(sw - 1, x * sw / Math.Max(1, dw))];
                    Color32 d = dst[ty * rw + tx];
                    float a = s.a / 255f;
                    dst[ty * rw + tx] = new Color32(
                        (byte)(s.r * a + d.r * (1 - a)), (byte)(s.g * a + d.g * (1 - a)),
                        (byte)(s.b * a + d.b * (1 - a)), (byte)Math.Min(255, s.a + d.a * (1 - a)));
                }
            }
        }

        /// <summary>
        /// The material is ignored, and the texture is pasted as the two-argument overload pastes
        /// it. Unity draws the texture with the material's shader.
        /// </summary>
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { DrawTexture(screenRect, texture); }

        /// <summary>
        /// This and the other DrawMesh calls here draw nothing. Unity queues the mesh for
        /// rendering.
        /// </summary>
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }

        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }

        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, Matrix4x4[] matrices) { }

        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, Matrix4x4[] matrices, int count) { }
    }

    public static class GL
    {
        static readonly Stack<bool> saved = new Stack<bool>();

        // LoadPixelMatrix with bottom > top puts y = 0 at the top.
        internal static bool yDown;

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { Clear(clearDepth, clearColor, backgroundColor, 1f); }

        /// <summary>Fills RenderTexture.active with the colour when clearColor is set.</summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth)
        {
            // clearDepth and depth are ignored. With no active texture nothing is cleared, where
            // Unity would clear the screen.
            if (clearColor && RenderTexture.active != null) RenderTexture.active.Fill(backgroundColor);
        }

        /// <summary>
        /// Only the y direction of the pixel matrix is saved, not the model, view and projection
        /// matrices that Unity saves.
        /// </summary>
        public static void PushMatrix() { saved.Push(yDown); }

        public static void PopMatrix() { if (saved.Count > 0) yDown = saved.Pop(); }

        public static void LoadPixelMatrix() { yDown = false; }

        /// <summary>
        /// Only the y direction is kept, and left, right and the scale are ignored. Unity sets a
        /// whole projection from these four values.
        /// </summary>
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { yDown = bottom > top; }

        public static void Flush() { }
    }
}
