/// <summary>
/// Chat event holding the user-profile JSON that IMMsgListener receives unparsed.
/// </summary>
public class GetUsersProfileNetEvent : ChatNetEvent
{
    public GetUsersProfileNetEvent()
    {
        
    }
}
