/// <summary>
/// PlayerController's walk to a target point: Start when a target is set, Moving while it walks, Reach when it
/// arrives; None when there is no target.
/// </summary>
public enum MoveToTargetPosState
{
    None,
    Start,
    Moving,
    Reach,
}
