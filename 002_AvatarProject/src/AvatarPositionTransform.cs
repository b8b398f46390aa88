/*
 * Holds one Unity Vector3 position as a struct, copied on assignment.
 */
using UnityEngine;
public struct AvatarPositionTransform
{
    public Vector3 position;

    public AvatarPositionTransform(Vector3 pos)
    {
        position = pos;
    }
}
