/*
 * Selects where save data goes: PlayerPrefs (0) or a file stream (1).
 */
namespace AvatarProject
{
    using UnityEngine;

    public enum ESaveType
    {
        PlayerPrefs = 0,
        FileStream = 1
    }
}
