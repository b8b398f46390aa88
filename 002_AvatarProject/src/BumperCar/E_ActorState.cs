/*
 * Actor states; None is -1, so default(E_ActorState) is Run (0).
 */
namespace BumperCar
{
    using UnityEngine;

    public enum E_ActorState
    {
        None = -1,
        Run = 0,
        Bumper = 1,
        BackUp = 2,
        Resume = 3
    }
}
