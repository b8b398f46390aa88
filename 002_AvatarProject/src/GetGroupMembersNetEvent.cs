/// <summary>
/// Chat event carrying the group-member JSON that IMMsgListener receives.
/// </summary>
public class GetGroupMembersNetEvent : ChatNetEvent
{
    public GetGroupMembersNetEvent()
    {
        
    }
}
