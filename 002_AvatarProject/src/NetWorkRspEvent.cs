/*
 * Provides a single shared event that is handed to listeners for each received message. The
 * message body is deserialized on demand and cached until Clear is called.
 */
using ProtoBuf;

public class NetWorkRspEvent : AvatarEvent
{
    public ResMessageItem msgItem;

    private static PBReadStream s_pbReadStream = new PBReadStream();
    private object m_deserializedObj = null;
    
    public T Deserialize<T>()
    {
        // Only the first call per message deserializes. Later calls return the cached object cast
        // to T.
        if (m_deserializedObj != null)
            return (T)m_deserializedObj;

        m_deserializedObj = default(T);

        if (msgItem.msg.MsgContent != null)
        {
            s_pbReadStream.SetBuffer(msgItem.msg.MsgContent, msgItem.msg.msgContentLen);

            m_deserializedObj = Serializer.Deserialize<T>(s_pbReadStream);
        }

        return (T)m_deserializedObj;
    }

    public void Clear()
    {
        m_deserializedObj = null;
    }

    public static NetWorkRspEvent netWorkRspEvent = new NetWorkRspEvent();
}
