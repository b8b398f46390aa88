/*
 * Auto pitch-face flow states and handle point kinds; FX, FY, SX and SY share the values 0 to 3
 * with EModifyDirection, and Count is 4.
 */
namespace AvatarProject
{
    using EB;
    using FairyGUI;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public enum EAutoPFState
    {
        OutofAutoPf,
        TakePhoto,
        CreateAvatar,
        MZCreateAvatar,
        ManualPitchFace
    }

    public enum EHandlePointFuncType
    {
        FX,
        FY,
        SX,
        SY,
        Count
    }
}
