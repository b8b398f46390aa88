/// <summary>
/// Queued when a join application fails; data holds the error code.
/// </summary>
public class AddGroupFailNetEvent : ChatNetEvent
{
}
