/// <summary>
/// An event from the IM plugin, queued by SingnaleManager.AddToChatReceive and raised on the main
/// thread: data holds the plugin's payload (JSON or a code), messageInfo a received message.
/// </summary>
public class ChatNetEvent : AvatarEvent
{
    public string data;
    public MessageInfo messageInfo;
}
