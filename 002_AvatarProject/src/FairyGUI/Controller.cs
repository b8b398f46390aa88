/*
 * Tween listener callbacks, tweenable property kinds and transition action kinds.
 */
namespace FairyGUI
{
    using System;

    /// <summary>
    /// Called with the tweener at start, on each update and on completion.
    /// </summary>
    public interface ITweenListener
    {
        void OnTweenStart(GTweener tweener);
        void OnTweenUpdate(GTweener tweener);
        void OnTweenComplete(GTweener tweener);
    }

    /// <summary>
    /// None is 0, so a default TweenPropType names no property.
    /// </summary>
    public enum TweenPropType
    {
        None,
        X,
        Y,
        Z,
        XY,
        Position,
        Width,
        Height,
        Size,
        ScaleX,
        ScaleY,
        Scale,
        Rotation,
        RotationX,
        RotationY,
        Alpha,
        Progress
    }

    /// <summary>
    /// XY is 0 and so the default; Unknown is 16, after every named action.
    /// </summary>
    public enum TransitionActionType
    {
        XY,
        Size,
        Scale,
        Pivot,
        Alpha,
        Rotation,
        Color,
        Animation,
        Visible,
        Sound,
        Transition,
        Shake,
        ColorFilter,
        Skew,
        Text,
        Icon,
        Unknown
    }
}
