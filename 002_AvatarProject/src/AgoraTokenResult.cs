/// <summary>
/// Holds a response with a numeric code, a data string and a message.
/// </summary>
public class AgoraTokenResult
{
    public int code;
    public string data;
    public string message;
}
