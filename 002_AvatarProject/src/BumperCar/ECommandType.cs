/*
 * Command kinds; NullCommand is 0, the default value.
 */
namespace BumperCar
{
    using UnityEngine;

    public enum ECommandType
    {
        NullCommand,
        ForwardChangeCommand
    }
}
