/*
 * Scroll axis: Horizontal, Vertical or Both.
 */
namespace FairyGUI
{
    public enum ScrollType
    {
        Horizontal,
        Vertical,
        Both
    }
}
