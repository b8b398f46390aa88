/*
 * Blend modes, hit test modes and destroy methods; Normal, Default and Destroy are each 0, the
 * defaults.
 */
namespace FairyGUI
{
    using UnityEngine;

    public enum BlendMode
    {
        Normal,
        None,
        Add,
        Multiply,
        Screen,
        Erase,
        Mask,
        Below,
        Off,
        Custom1,
        Custom2,
        Custom3
    }

    public enum HitTestMode
    {
        Default,
        Raycast
    }

    public enum DestroyMethod
    {
        Destroy,
        Unload,
        None
    }
}
