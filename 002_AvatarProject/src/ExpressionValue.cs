using Unity.Entities;

/// <summary>
/// ECS component marking an entity that takes expressions (carried by ExpressionComponent); no code reads a value
/// from it.
/// </summary>
public struct ExpressionValue : IComponentData
{
}
