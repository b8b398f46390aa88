/// <summary>Which long connection a message belongs to; one connection per type.</summary>
public enum EConnectionType
{
    EGame,
}
