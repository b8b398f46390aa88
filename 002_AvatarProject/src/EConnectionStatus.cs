/// <summary>State of a long connection; a new connection starts disconnected.</summary>
public enum EConnectionStatus
{
    EDisConnected,
    EConnected,
}
