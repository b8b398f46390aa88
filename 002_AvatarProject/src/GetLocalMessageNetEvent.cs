/// <summary>
/// Chat event carrying local-message JSON passed straight through by IMMsgListener.
/// </summary>
public class GetLocalMessageNetEvent : ChatNetEvent
{
    public GetLocalMessageNetEvent()
    {
        
    }
}
