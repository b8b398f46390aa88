/// <summary>How a request's body is given: a protobuf object, raw bytes, or stream bytes.</summary>
public enum ReqMsgType
{
    E_Object,
    E_Buff,
    E_Stream,
}
