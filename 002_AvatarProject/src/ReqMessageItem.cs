/// <summary>One queued request: command, module and its body (msg for E_Object, Buffer otherwise).</summary>
public class ReqMessageItem
{
    public byte cmdId;
    public ushort module;
    public ProtoBuf.IExtensible msg;
    public byte[] Buffer;
    public ReqMsgType type;
    public byte streamCode;
}
