/*
 * Transition edges; None is 0, then Top, Left, Bottom and Right.
 */
using System.Runtime.CompilerServices;

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}
