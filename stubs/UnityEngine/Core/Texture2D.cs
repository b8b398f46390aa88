// Stand-in for UnityEngine (engine core): Texture and Texture2D holding real pixels; PNG/JPG through StbImageSharp and
// StbImageWriteSharp. Rows are stored bottom-up as in Unity; GPU upload (Apply) and ReadPixels from the screen do nothing.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGBAHalf = 17,
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    public enum AnisotropicFiltering
    {
        Disable = 0,
        Enable = 1,
        ForceEnable = 2,
    }

    public class Texture : Object
    {
        // Global quality settings: kept, nothing is drawn with them.
        public static bool streamingTextureForceLoadAll { get; set; }
        public static bool streamingTextureDiscardUnusedMips { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static int masterTextureLimit { get; set; }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which sets the minimum and maximum anisotropic
        /// filtering levels used for all textures.
        /// </summary>
        public static void SetGlobalAnisotropicFilteringLimits(int forcedMin, int globalMax) { }

        protected Texture() { }

        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public int anisoLevel { get; set; } = 1;

        // No GPU: the handle is the instance id.
        public virtual IntPtr GetNativeTexturePtr() => new IntPtr(GetInstanceID());
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        int m_Width, m_Height;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            format = textureFormat;
            Allocate(width, height);
        }

        void Allocate(int w, int h)
        {
            m_Width = Math.Max(0, w);
            m_Height = Math.Max(0, h);
            m_Pixels = new Color[m_Width * m_Height];   // unset pixels read as (0, 0, 0, 0)
        }

        public override int width { get => m_Width; set => throw new UnityException("Can't set width of a Texture2D"); }
        public override int height { get => m_Height; set => throw new UnityException("Can't set height of a Texture2D"); }
        internal TextureFormat format { get; private set; }
        /// <summary>
        /// Always true in this stub, even after Apply(..., true), whereas in Unity a texture made
        /// no longer readable reports false here and its pixels can no longer be read or set on the
        /// CPU.
        /// </summary>
        public bool isReadable => true;

        static Texture2D s_White;
        public static Texture2D whiteTexture
        {
            get
            {
                if (s_White == null)
                {
                    s_White = new Texture2D(4, 4) { name = "UnityWhite" };
                    for (int i = 0; i < s_White.m_Pixels.Length; i++) s_White.m_Pixels[i] = Color.white;
                }
                return s_White;
            }
        }

        /// <summary>
        /// RGBAHalf channels are kept at full 32-bit float precision in this stub, unlike Unity,
        /// which stores that format as 16-bit half floats.
        /// </summary>
        static float Quantize(float v, TextureFormat f) => f == TextureFormat.RGBAHalf ? v : (float)Math.Round(Mathf.Clamp01(v) * 255f) / 255f;

        Color Store(Color c)
        {
            var r = new Color(Quantize(c.r, format), Quantize(c.g, format), Quantize(c.b, format), Quantize(c.a, format));
            if (format == TextureFormat.RGB24) r.a = 1f;
            return r;
        }

        int Wrap(int v, int size)
        {
            if (size == 0) return 0;
            if (wrapMode == TextureWrapMode.Clamp) return Mathf.Clamp(v, 0, size - 1);
            int m = v % size;
            return m < 0 ? m + size : m;
        }

        public Color GetPixel(int x, int y) => m_Pixels.Length == 0 ? Color.clear : m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];

        public Color GetPixelBilinear(float u, float v)
        {
            if (m_Pixels.Length == 0) return Color.clear;
            float x = u * m_Width - 0.5f, y = v * m_Height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(a, b, fy);
        }

        public Color[] GetPixels() => (Color[])m_Pixels.Clone();

        // A block of pixels, rows bottom-up; the block must lie inside the texture.
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
                throw new ArgumentException("Texture2D.GetPixels: the block is outside the texture");
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(m_Pixels, (y + j) * m_Width + x, r, j * blockWidth, blockWidth);
            return r;
        }

        public Color32[] GetPixels32()
        {
            var r = new Color32[m_Pixels.Length];
            for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i];
            return r;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = Store(color);
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data to be filled in");
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Store(colors[i]);
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels32: size of data to be filled was larger than the size of data to be filled in");
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Store(colors[i]);
        }

        // The GPU copy is not modelled; pixels are already where readers look.
        public void Apply() { }
        /// <summary>
        /// Both arguments are ignored here, so no mipmaps are built and the pixels stay readable,
        /// whereas Unity drops the CPU copy when makeNoLongerReadable is true.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        // Resizing gives new, unset contents, as in Unity.
        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            return true;
        }

        // Reads the active render texture's CPU pixels (bottom row first); the screen itself is never drawn, so with no
        // active render texture the pixels stay as they are.
        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);

        /// <summary>
        /// recalculateMipMaps is ignored, since this stub keeps no mipmap levels.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture rt = RenderTexture.active;
            Color32[] src = rt?.StandInPixels;
            if (src == null) return;
            int sx0 = (int)source.x, sy0 = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
            {
                int sy = sy0 + j, dy = destY + j;
                if (sy < 0 || sy >= rt.height || dy < 0 || dy >= m_Height) continue;
                for (int i = 0; i < w; i++)
                {
                    int sx = sx0 + i, dx = destX + i;
                    if (sx < 0 || sx >= rt.width || dx < 0 || dx >= m_Width) continue;
                    int si = sy * rt.width + sx;
                    if (si < src.Length) m_Pixels[dy * m_Width + dx] = Store(src[si]);
                }
            }
        }

        public byte[] EncodeToPNG() => Encode(false, 0);
        public byte[] EncodeToJPG() => Encode(true, 75);

        byte[] Encode(bool jpg, int quality)
        {
            int comp = format == TextureFormat.RGB24 || jpg ? 3 : 4;
            var data = new byte[m_Width * m_Height * comp];
            for (int y = 0; y < m_Height; y++)
            {
                int srcRow = (m_Height - 1 - y) * m_Width;   // images are stored top row first
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = m_Pixels[srcRow + x];
                    int o = (y * m_Width + x) * comp;
                    data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b;
                    if (comp == 4) data[o + 3] = c.a;
                }
            }
            using var ms = new MemoryStream();
            var writer = new ImageWriter();
            var cf = comp == 3 ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha;
            if (jpg) writer.WriteJpg(data, m_Width, m_Height, cf, ms, Mathf.Clamp(quality, 1, 100));
            else writer.WritePng(data, m_Width, m_Height, cf, ms);
            return ms.ToArray();
        }

        // Decodes PNG/JPG (and what else StbImageSharp reads) into this texture, resizing it.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null) return false;
            if (format != TextureFormat.RGB24 && format != TextureFormat.RGBAHalf) format = TextureFormat.RGBA32;
            m_Width = img.Width; m_Height = img.Height;
            m_Pixels = new Color[m_Width * m_Height];
            for (int y = 0; y < m_Height; y++)
            {
                int dstRow = (m_Height - 1 - y) * m_Width;
                for (int x = 0; x < m_Width; x++)
                {
                    int o = (y * m_Width + x) * 4;
                    m_Pixels[dstRow + x] = Store(new Color32(img.Data[o], img.Data[o + 1], img.Data[o + 2], img.Data[o + 3]));
                }
            }
            return true;
        }

        internal override Object CloneObject(Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            var copy = (Texture2D)base.CloneObject(parent, worldStays, position, rotation);
            copy.m_Pixels = (Color[])m_Pixels.Clone();
            return copy;
        }
    }
}
