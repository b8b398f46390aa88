/*
 * Overflow handling: Visible (0, the default), Hidden or Scroll.
 */
namespace FairyGUI
{
    using UnityEngine;

    public enum OverflowType
    {
        Visible,
        Hidden,
        Scroll
    }
}
