/*
 * Base connection shared between the main thread and a NetThread worker. Each send method wraps a
 * request in a ReqMessageItem and enqueues it under a lock on mSendMessageQueue, where the worker
 * packs it. The worker in turn fills mRecvMessageQueue and ThreadLogMsg. Update runs per frame: it
 * prints the worker's log, dispatches received messages while connected, and then lets subclasses
 * refresh the status. Status changes raise events to C# and Lua listeners only when the value
 * actually changes.
 */
using System.Collections.Generic;
using LuaInterface;

public class NetConnection
{
    /// <summary>
    /// Both queues serve as their own lock objects when they are shared with the worker thread.
    /// </summary>
    public Queue<ReqMessageItem> mSendMessageQueue = new Queue<ReqMessageItem>();
    public Queue<ResMessageItem> mRecvMessageQueue = new Queue<ResMessageItem>();
    public EConnectionType mConnectionType;
    public ProtocolType mProtocolType;

    protected NetThread mNetThread;
    protected EConnectionStatus mConnectionStatus;
    protected System.Action<bool> mOnConnectResult;

    public string host
    {
        get;
        protected set;
    }

    public int port
    {
        get;
        protected set;
    }

    public void SetHost(string _host, int _port)
    {
        host = _host;
        port = _port;
    }

    public virtual void ConnectServer()
    {

    }

    public virtual void CloseConnection()
    {
        // Clearing drops any unsent requests and any undelivered responses.
        mSendMessageQueue.Clear();
        mRecvMessageQueue.Clear();
    }

    public virtual void Update()
    {
        if (mNetThread != null)
        {
            // The worker thread fills this queue, so it is drained under the same lock that
            // EnqueueMsg takes.
            lock (mNetThread.ThreadLogMsg)
            {
                while (mNetThread.ThreadLogMsg.Count > 0)
                {
                    string msg = mNetThread.ThreadLogMsg.Dequeue();
                    UnityEngine.Debug.LogWarning(mConnectionType + ": " + msg);
                }
            }
        }

        if (mConnectionStatus == EConnectionStatus.EConnected)
        {
            DistributeMessage();
        }
        UpdateNetStatus();
    }

    protected virtual void UpdateNetStatus()
    {
    }

    protected virtual void DistributeMessage()
    {
        int count = 0;
        // At most 11 messages are dispatched per call, because count runs from 0 through 10 before
        // the test fails. The rest wait for the next Update.
        while (mRecvMessageQueue.Count > 0 && count <= 10)
        {
            count++;
            lock (mRecvMessageQueue)
            {
                ResMessageItem item = mRecvMessageQueue.Dequeue();
                NetWorkRspEvent.netWorkRspEvent.msgItem = item;
                // Listeners are raised by command ID with one shared event object. Its cached
                // deserialized body is cleared before the next item and before Lua sees the
                // message.
                EventManager.instance.Raise((int)item.msg.head.cmd, NetWorkRspEvent.netWorkRspEvent);
                NetWorkRspEvent.netWorkRspEvent.Clear();
                LuaNetWorkProxy.HandleNetEvent(item);
            }
        }
    }

    #region send/

    /// <summary>
    /// 单发协议 使用客户端结构体
    /// </summary>
    /// <param name="CmdID"></param>
    /// <param name="module"></param>
    /// <param name="msg"></param>
    public void SendMessage(byte CmdID, ushort module, ProtoBuf.IExtensible msg)
    {
        ReqMessageItem item = new ReqMessageItem();
        item.cmdId = CmdID;
        item.module = module;
        item.msg = msg;
        item.type = ReqMsgType.E_Object;

        lock (mSendMessageQueue)
        {
            mSendMessageQueue.Enqueue(item);
        }
    }

    /// <summary>
    /// 发送数据的协议，使用二进制数据
    /// </summary>
    /// <param name="cmdID"></param>
    /// <param name="module"></param>
    /// <param name="buffer"></param>
    public void SendBuffer(byte cmdID, ushort module, byte[] buffer)
    {
        ReqMessageItem item = new ReqMessageItem();
        item.cmdId = cmdID;
        item.module = module;
        item.Buffer = buffer;
        item.type = ReqMsgType.E_Buff;

        lock (mSendMessageQueue)
        {
            mSendMessageQueue.Enqueue(item);
        }
    }

    /// <summary>
    /// 流模式数据
    /// </summary>
    /// <param name="cmdID"></param>
    /// <param name="module"></param>
    /// <param name="buffer"></param>
    /// <param name="streamCode"></param>
    public void SendStream(byte cmdID, ushort module, byte[] buffer, byte streamCode)
    {
        ReqMessageItem item = new ReqMessageItem();
        item.cmdId = cmdID;
        item.module = module;
        item.Buffer = buffer;
        item.type = ReqMsgType.E_Stream;
        item.streamCode = streamCode;

        lock (mSendMessageQueue)
        {
            mSendMessageQueue.Enqueue(item);
        }
    }

    #endregion

    #region net status/net status

    protected void SetNetStatus(EConnectionStatus netStatus, bool bTriggerEvent = true)
    {
        // Setting the same status again raises nothing. Passing bTriggerEvent as false updates the
        // status silently.
        if (netStatus != mConnectionStatus)
        {
            mConnectionStatus = netStatus;
            if (bTriggerEvent)
            {
                OnNetStatusChange();
            }
        }
    }

    protected void OnNetStatusChange()
    {
        // The C# event is raised first. Then each Lua function registered under
        // NetConnectionStatusChange is called with the connection type and the new status.
        EventManager.instance.Raise(new AvatarProject.NetStateChangeEvent(){ connectionStatus = mConnectionStatus, connectionType = mConnectionType });
        List<LuaFunction> handlers = null;
        if(EventManager.instance.GetEventHandler(LuaEventID.NetConnectionStatusChange,out handlers))
        {
            UnityEngine.Debug.Log(mConnectionType + "connection status Change :" + mConnectionType);
            foreach(LuaFunction luaFuncs in handlers)
            {
                luaFuncs.Call<EConnectionType, EConnectionStatus>(mConnectionType, mConnectionStatus);
            }
        }
    }

    #endregion
}
