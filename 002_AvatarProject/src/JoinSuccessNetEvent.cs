/// <summary>
/// Queued when joining a conversation succeeds.
/// </summary>
public class JoinSuccessNetEvent : ChatNetEvent
{
}
