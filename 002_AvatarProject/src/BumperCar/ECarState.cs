/*
 * Car states from Idle (0) through Dead (5), numbered by order.
 */
namespace BumperCar
{
    public enum ECarState
    {
        Idle,
        Tail,
        Escape,
        Injured,
        Attack,
        Dead
    }
}
