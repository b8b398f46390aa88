using strMsgLibStreamer;

/// <summary>One received message with the time it was taken off the wire and its connection.</summary>
public class ResMessageItem
{
    public CSResMsg msg;
    public System.DateTime msgDateTime;
    public EConnectionType connType;
}
