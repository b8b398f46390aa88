/// <summary>Transport of a long connection.</summary>
public enum ProtocolType
{
    Tcp,
    Kcp,
}
