/*
 * Loader fill and flip types, plus a hit test contract over a content rect and a local point.
 */
namespace FairyGUI
{
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public enum FillType
    {
        None,
        Scale,
        ScaleMatchHeight,
        ScaleMatchWidth,
        ScaleFree,
        ScaleNoBorder
    }

    public enum FlipType
    {
        None,
        Horizontal,
        Vertical,
        Both
    }
    
    public interface IHitTest
    {
        bool HitTest(Rect contentRect, Vector2 localPoint);
    }
}
