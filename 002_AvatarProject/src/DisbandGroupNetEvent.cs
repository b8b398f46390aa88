/// <summary>
/// Queued when disbanding a group succeeds.
/// </summary>
public class DisbandGroupSuccessNetEvent : ChatNetEvent
{
}

/// <summary>
/// Queued when disbanding a group fails.
/// </summary>
public class DisbandGroupFailNetEvent : ChatNetEvent
{
}
