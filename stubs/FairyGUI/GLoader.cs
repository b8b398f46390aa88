// Stand-in for FairyGUI (GLoader and NTexture): a loader shows a url or a texture; this project's fork adds gradient
// backgrounds (SetGradientColor with "#rrggbb-#rrggbb-..." colour stops, made into a real Texture2D) and UpdateBG.
using UnityEngine;

namespace FairyGUI
{
    public class GLoader : GObject
    {
        public enum GradientType
        {
            L2R,
            T2B,
            NONE
        }

        string _url;
        NTexture _texture;
        Image _image;

        internal override DisplayObject CreateDisplayObject()
        {
            return new Container();
        }

        /// <summary>
        /// The image that shows the loader's texture.
        /// </summary>
        public Image image
        {
            get
            {
                if (_image == null)
                {
                    _image = new Image();
                    ((Container)displayObject).AddChild(_image);
                    _image.texture = _texture;
                }
                return _image;
            }
        }
        GradientType _gradientType = GradientType.NONE;
        string _gradientColors;

        public Color color { get; set; } = Color.white;

        public FillType fill { get; set; }

        public Material material { get; set; }

        /// <summary>
        /// The url of the shown item ("ui://..." or a file/web address). Setting it drops a texture set before.
        /// </summary>
        public string url
        {
            get { return _url; }
            set
            {
                if (_url == value)
                    return;
                _url = value;
                _texture = null;
                if (_image != null)
                    _image.texture = null;
            }
        }

        public override string icon
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        /// The shown texture; setting it clears the url.
        /// </summary>
        public NTexture texture
        {
            get { return _texture; }
            set
            {
                _texture = value;
                _url = null;
                if (_image != null)
                    _image.texture = value;
            }
        }

        /// <summary>
        /// Shows a gradient made of the colour stops in colors ("#3045FF-#C9EFFF", evenly spaced), top to
        /// bottom (T2B) or left to right (L2R), as a texture the loader's size.
        /// </summary>
        public void SetGradientColor(GradientType type, string colors)
        {
            _gradientType = type;
            _gradientColors = colors;
            UpdateBG();
        }

        /// <summary>
        /// Makes the gradient texture again (after a resize); does nothing when no gradient is set.
        /// </summary>
        public void UpdateBG()
        {
            if (_gradientType == GradientType.NONE || string.IsNullOrEmpty(_gradientColors))
                return;
            Color[] stops = ParseStops(_gradientColors);
            if (stops.Length == 0)
                return;
            int w = Mathf.Clamp((int)System.Math.Round(width), 2, 1024);
            int h = Mathf.Clamp((int)System.Math.Round(height), 2, 2048);
            var tex = new Texture2D(w, h);
            var pixels = new Color[w * h];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    // Texture rows run bottom-up, so the first stop sits at the top row (T2B) or left column (L2R).
                    float t = _gradientType == GradientType.T2B ? 1f - (float)y / (h - 1) : (float)x / (w - 1);
                    pixels[y * w + x] = Sample(stops, t);
                }
            }
            tex.SetPixels(pixels);
            tex.Apply();
            texture = new NTexture(tex);
        }

        static Color Sample(Color[] stops, float t)
        {
            if (stops.Length == 1)
                return stops[0];
            float pos = Mathf.Clamp01(t) * (stops.Length - 1);
            int i = Mathf.Min((int)pos, stops.Length - 2);
            return Color.Lerp(stops[i], stops[i + 1], pos - i);
        }

        static Color[] ParseStops(string colors)
        {
            var parts = colors.Split('-');
            var list = new System.Collections.Generic.List<Color>();
            foreach (var p in parts)
            {
                string hex = p.Trim().TrimStart('#');
                if (hex.Length != 6 && hex.Length != 8)
                    continue;
                uint v;
                if (!uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out v))
                    continue;
                if (hex.Length == 6)
                    v = (v << 8) | 0xFF;
                list.Add(new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f));
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// A texture as FairyGUI shows it: the engine texture, and (in this fork) the sprite it was made from.
    /// </summary>
    public class NTexture
    {
        public Sprite mSprite;

        public NTexture(Texture texture)
        {
            nativeTexture = texture;
        }

        public NTexture(Sprite sprite)
        {
            mSprite = sprite;
            nativeTexture = sprite != null ? sprite.texture : null;
        }

        public Texture nativeTexture { get; private set; }

        /// <summary>
        /// Releases the engine texture (one made from a sprite is left to the sprite).
        /// </summary>
        public void Dispose()
        {
            if (nativeTexture != null && mSprite == null)
                Object.Destroy(nativeTexture);
            nativeTexture = null;
            mSprite = null;
        }

        /// <summary>
        /// Points this texture at another engine texture (loaders showing it show the new one).
        /// </summary>
        public void Reload(Texture texture)
        {
            nativeTexture = texture;
            mSprite = null;
        }

        public int width
        {
            get { return nativeTexture != null ? nativeTexture.width : 0; }
        }

        public int height
        {
            get { return nativeTexture != null ? nativeTexture.height : 0; }
        }
    }
}
