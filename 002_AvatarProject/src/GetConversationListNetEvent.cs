/// <summary>
/// Chat event that IMMsgListener fills with the raw conversation-list JSON.
/// </summary>
public class GetConversationListNetEvent : ChatNetEvent
{
    public GetConversationListNetEvent()
    {
        
    }
}
