/*
 * Contract for a gear exposing a settable Unity Color.
 */
namespace FairyGUI
{
    using UnityEngine;

    public interface IColorGear
    {
        Color color { get; set; }
    }
}
