/*
 * Group layout: None (0), Horizontal (1) or Vertical (2).
 */
namespace FairyGUI
{
    public enum GroupLayoutType
    {
        None,
        Horizontal,
        Vertical
    }
}
