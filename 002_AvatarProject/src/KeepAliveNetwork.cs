/*
 * Keeps one NetConnection per connection type and routes each call to it by that type. Update is
 * meant to run every frame and forwards to each connection's Update, which dispatches received
 * messages on the calling thread. CreateConnection builds a connection the first time a type is
 * used, then sets the address and connects. The send methods only enqueue onto an existing
 * connection and do nothing when the type has no entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeepAliveNetwork : IManager
{
    public void Init()
    {
    }

    public void LatedUpdate()
    {
    }

    public void Clear()
    {
    }


    public void Reset()
    {
    }


    private Dictionary<int, NetConnection> mConnections = new Dictionary<int, NetConnection>();

    /// <summary>
    /// 处理链接，每帧
    /// </summary>
    public void Update()
    {
        foreach (var pair in mConnections)
        {
            pair.Value.Update();
        }
    }

    /// <summary>
    /// 创建对应的链接类型
    /// </summary>
    /// <param name="connectionType"></param>
    /// <param name="protocolType"></param>
    /// <param name="svrIpAddr"></param>
    /// <param name="svrPort"></param>
    public void CreateConnection(EConnectionType connectionType, ProtocolType protocolType, string svrIpAddr, int svrPort)
    {
        NetConnection conn = null;
        // An existing entry is reused, so protocolType only matters the first time a type is
        // created. Later calls just change the address and reconnect.
        if (!mConnections.TryGetValue((int)connectionType, out conn))
        {
            conn = NewConnection(connectionType, protocolType);
            mConnections.Add((int)connectionType, conn);
        }
        conn.SetHost(svrIpAddr, svrPort);
        conn.ConnectServer();
    }

    public void CloseConnection(EConnectionType eConnectionType)
    {
        NetConnection conn = null;
        // Closing leaves the entry in the dictionary, so a later CreateConnection reuses the same
        // object.
        if (mConnections.TryGetValue((int)eConnectionType, out conn))
        {
            conn.CloseConnection();
        }
    }

    private NetConnection NewConnection(EConnectionType connectionType, ProtocolType protocolType)
    {
        // Any protocol other than Tcp or Kcp yields null.
        switch (protocolType)
        {
            case ProtocolType.Tcp:
                return new TCPConnection(connectionType);

            case ProtocolType.Kcp:
                return new KCPConnection(connectionType);

            default:
                return null;
        }
    }

    /// <summary>
    /// 发送数据的协议
    /// </summary>
    /// <param name="msg"></param>
    public void SendMessage(EConnectionType connectionType, byte cmdID, ushort module, ProtoBuf.IExtensible msg)
    {
        NetConnection conn = null;
        if (mConnections.TryGetValue((int)connectionType, out conn))
        {
            conn.SendMessage(cmdID, module, msg);
        }
    }

    /// <summary>
    /// 发送数据的协议，使用二进制数据
    /// </summary>
    /// <param name="cmdID"></param>
    /// <param name="module"></param>
    /// <param name="buffer"></param>
    public void SendBuffer(EConnectionType connectionType, byte cmdID, ushort module, byte[] buffer)
    {
        NetConnection conn = null;
        if (mConnections.TryGetValue((int)connectionType, out conn))
        {
            conn.SendBuffer(cmdID, module, buffer);
        }
    }

    public void SendStream(byte cmdID, ushort module, byte[] buffer, byte streamCode)
    {
        NetConnection conn = null;
        // Stream data always goes to the EGame connection, whichever other types exist.
        if (mConnections.TryGetValue((int)EConnectionType.EGame, out conn))
        {
            conn.SendStream(cmdID, module, buffer, streamCode);
        }
    }
}
