/*
 * Holds one Unity Quaternion rotation, stored as given without normalizing, as a struct.
 */
using UnityEngine;
public struct AvatarRotationTransform
{
    public Quaternion rotation;

    public AvatarRotationTransform(Quaternion rot)
    {
        rotation = rot;
    }
}
