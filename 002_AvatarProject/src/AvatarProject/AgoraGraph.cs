/*
 * Declares the bone edit direction and operation enums, plus a line struct made of a point and a
 * direction.
 */
using System;

namespace AvatarProject
{
    public enum EModifyDirection
    {
        FrontX,
        FrontY,
        SideX,
        SideY
    }

    /// <summary>
    /// Each member is a separate bit, so MoveX | RotateY gives 0x11 (17).
    /// </summary>
    [Flags]
    public enum EModifyType
    {
        None = 0,
        MoveX = 1,
        MoveY = 2,
        MoveZ = 4,
        RotateX = 8,
        RotateY = 0x10,
        RotateZ = 0x20,
        ScaleX = 0x40,
        ScaleY = 0x80,
        ScaleZ = 0x100
    }
}

/// <summary>
/// Declared outside the namespace, so it lives in the global namespace.
/// </summary>
public struct VLine
{
    public VInt2 point;
    public VInt2 direction;
}
