using UnityEngine;
namespace BumperCar
{
    /// <summary>
    /// Declares an empty InputCommand class with no members.
    /// </summary>
    public class InputCommand
    {
    }

}
