/*
 * Fill methods and the origin choices each one uses: 90, 180 and 360 degree radial fills,
 * horizontal and vertical.
 */
namespace FairyGUI
{
    public enum FillMethod
    {
        None,
        Horizontal,
        Vertical,
        Radial90,
        Radial180,
        Radial360
    }

    public enum Origin90
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum Origin180
    {
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// Same members and values as Origin180, but a distinct type, so moving a value between them
    /// needs a cast.
    /// </summary>
    public enum Origin360
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public enum OriginHorizontal
    {
        Left,
        Right
    }

    public enum OriginVertical
    {
        Top,
        Bottom
    }
}
