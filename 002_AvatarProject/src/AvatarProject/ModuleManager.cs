/*
 * Face part enums; both share face, nose, mouth and eye as 0 to 3, and EPFModuleDataType.max (4)
 * counts those four.
 */
namespace AvatarProject
{
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public enum EModuleDataType
    {
        face = 0,
        nose = 1,
        mouth = 2,
        eye = 3,
        eyebrow = 4,
        none = 5
    }

    public enum EPFModuleDataType
    {
        face = 0,
        nose = 1,
        mouth = 2,
        eye = 3,
        max = 4
    }
}
