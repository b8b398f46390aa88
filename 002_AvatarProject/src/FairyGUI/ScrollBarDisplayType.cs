/*
 * Scroll bar display options; Default is 0.
 */
namespace FairyGUI
{
    using UnityEngine;

    public enum ScrollBarDisplayType
    {
        Default,
        Visible,
        Auto,
        Hidden
    }
}
