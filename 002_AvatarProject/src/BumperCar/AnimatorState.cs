/*
 * Names two bumper animator states: normal (0) and fight (1).
 */
namespace BumperCar
{
    using UnityEngine;

    public enum AnimatorState
    {
        BumperNormalAni,
        BumperFightAni
    }
}
