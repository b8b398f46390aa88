/*
 * Text sizing and alignment enums, a color gear with a stroke color, and per-glyph vertex and UV
 * data.
 */
namespace FairyGUI
{
    using UnityEngine;

    public enum AutoSizeType
    {
        None,
        Both,
        Height,
        Shrink
    }
    
    public enum AlignType
    {
        Left,
        Center,
        Right
    }

    public enum VertAlignType
    {
        Top,
        Middle,
        Bottom
    }

    public interface ITextColorGear : IColorGear
    {
        Color strokeColor { get; set; }
    }

    /// <summary>
    /// The four UV corners are Vector3 while the vertex bounds are only Vector2, and width and
    /// height are stored separately.
    /// </summary>
    public struct GlyphInfo
    {
        public Vector2 vertMin;
        public Vector2 vertMax;
        public Vector3 uvBottomLeft;
        public Vector3 uvTopLeft;
        public Vector3 uvTopRight;
        public Vector3 uvBottomRight;
        public float width;
        public float height;
    }
}
