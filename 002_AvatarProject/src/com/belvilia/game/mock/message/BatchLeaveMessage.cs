namespace com.belvilia.game.mock.message
{
    /// <summary>The server's "batch leave" notice (cmd 8, module 5), read by LuaNetWorkProxy.</summary>
    [ProtoBuf.ProtoContract]
    public class BatchLeaveMessage
    {
    }
}
