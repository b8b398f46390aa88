/*
 * Integer margins for the left, right, top and bottom edges.
 */
namespace FairyGUI
{
    public struct Margin
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }
}
