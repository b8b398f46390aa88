/*
 * Choice mode: Single (0) or Multiple (1).
 */
namespace BumperCar
{
    using System;
    using UnityEngine;

    public enum EChoiceType
    {
        Single,
        Multiple
    }
}
