// Stand-in for FairyGUI (MaterialManager): this project's fork adds a global clip-to-op index type setting
// (MainScene switches it); nothing is rendered, so it is only kept.
namespace FairyGUI
{
    public class MaterialManager
    {
        /// <summary>
        /// How clipped materials take their op index (AddForever until a screen changes it).
        /// </summary>
        public static MatClipToOpIndexType MMatClipToOpIndexType { get; set; }
    }
}
