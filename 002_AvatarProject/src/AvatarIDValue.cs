using Unity.Entities;

/// <summary>
/// ECS component naming the avatar an entity belongs to: the instance id of the avatar's mesh object.
/// </summary>
public struct AvatarIDValue : IComponentData
{
    public int mInstanceID;
}
