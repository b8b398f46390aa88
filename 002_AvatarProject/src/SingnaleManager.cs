using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// C# side of the host's IM plugin (com.unity.unityim.ICallBack).
/// </summary>
public interface ICallBack
{
}

/// <summary>
/// C# side of the host's Agora signalling callbacks (com.agora.IAgoraCallBack).
/// </summary>
public interface IAgoraCallBack
{
}

/// <summary>
/// Chat and signalling through the host: requests go to the IM plugin and the Agora signalling
/// bridge; their callbacks (IMMsgListener, AgoraMsgListener, on the host's threads) queue events
/// here, and Update raises them through EventManager on the main thread. A signalling message is
/// raised as the SingnaleNetEvent subclass of its ID (ReqVideoEvent 2000, AgreeVideoNetEvent
/// 2001 ...).
/// </summary>
public class SingnaleManager : IManager
{
    public enum RoomType
    {
        rPrivate,
        rGroup,
    }

    private const string IMInterface = "com.unity.unityim.IMManager";
    private const string AgoraInterface = "com.agora.AgoraManager";

    private AndroidJavaClass mIM;
    private AndroidJavaClass mAgora;
    private IMMsgListener mIMListener;
    private AgoraMsgListener mAgoraListener;

    private ConcurrentQueue<string> mSendLog = new ConcurrentQueue<string>();
    private ConcurrentQueue<ChatNetEvent> mChatReceive = new ConcurrentQueue<ChatNetEvent>();
    private ConcurrentQueue<SingnaleNetEvent> mNormalReceive = new ConcurrentQueue<SingnaleNetEvent>();
    private Dictionary<int, Type> mSignalTypes;

    private string mClipboard = "";
    private string mPeerId;

    public void Init()
    {
        mIM = new AndroidJavaClass(IMInterface);
        mAgora = new AndroidJavaClass(AgoraInterface);
        mIMListener = new IMMsgListener(this);
        mAgoraListener = new AgoraMsgListener(this);
        mIM.CallStatic("registerCallback", mIMListener);
        mAgora.CallStatic("registerCallback", mAgoraListener);
    }

    /// <summary>A log line from a plugin callback, written on the main thread.</summary>
    public void AddToSend(string log)
    {
        mSendLog.Enqueue(log);
    }

    public void AddToChatReceive(ChatNetEvent e)
    {
        if (e != null)
        {
            mChatReceive.Enqueue(e);
        }
    }

    public void AddToNormalReceive(SingnaleNetEvent e)
    {
        if (e != null)
        {
            mNormalReceive.Enqueue(e);
        }
    }

    /// <summary>
    /// Sends a message: with a message type (MessageInfo.MSG_TYPE_*) an IM message whose content
    /// is the event's data, else a signalling message (the event as JSON: ID, data) to its channel,
    /// or its account, or the user of the conversation joined last.
    /// </summary>
    public void SendMsg(AvatarEvent e, int msgType = -1)
    {
        if (e == null)
        {
            return;
        }
        if (msgType >= 0)
        {
            string data = e is ChatNetEvent ? ((ChatNetEvent)e).data : (e is SingnaleNetEvent ? ((SingnaleNetEvent)e).data : null);
            mIM.CallStatic("sendMessage", msgType, data ?? "");
        }
        else
        {
            var signal = e as SingnaleNetEvent;
            string json = JsonMapper.ToJson(new Dictionary<string, object>()
            {
                { "ID", signal != null ? signal.ID : 0 },
                { "data", signal != null ? signal.data : null },
            });
            if (signal != null && !string.IsNullOrEmpty(signal.ChannelID))
            {
                mAgora.CallStatic("sendChannelMessage", signal.ChannelID, json);
            }
            else
            {
                // A message with no addressee goes to the user of the conversation joined last.
                mAgora.CallStatic("sendInstantMessage", signal != null && !string.IsNullOrEmpty(signal.Account) ? signal.Account : mPeerId, json);
            }
        }
    }

    /// <summary>Joins a conversation of selfId with otherId (a user or a group).</summary>
    public void JoinDialog(string selfId, RoomType type, string otherId)
    {
        mPeerId = otherId;
        mIM.CallStatic("joinDialog", selfId, (int)type, otherId);
    }

    public void CreatRoom(string roomName)
    {
        mIM.CallStatic("createGroup", roomName);
    }

    public void GetUsersProfile(string[] uids)
    {
        mIM.CallStatic("getUsersProfile", JsonMapper.ToJson(uids ?? new string[0]));
    }

    public void GetLocalMessage(string count)
    {
        mIM.CallStatic("getLocalMessage", count);
    }

    public string GetClipboard()
    {
        return mClipboard;
    }

    public void PutClipboard(string text)
    {
        mClipboard = text ?? "";
    }

    /// <summary>The soft keyboard's height in screen pixels (0 while it is hidden).</summary>
    public int GetKeyboardHeight()
    {
        return TouchScreenKeyboard.visible ? (int)TouchScreenKeyboard.area.height : 0;
    }

    public void Update()
    {
        string log;
        while (mSendLog.TryDequeue(out log))
        {
            DebugHelper.Log(log);
        }
        ChatNetEvent chat;
        while (mChatReceive.TryDequeue(out chat))
        {
            EventManager.instance.Raise(chat);
        }
        SingnaleNetEvent signal;
        while (mNormalReceive.TryDequeue(out signal))
        {
            EventManager.instance.Raise(ToTypedEvent(signal));
        }
    }

    /// <summary>
    /// The SingnaleNetEvent subclass whose constructor sets the message's ID, filled with its
    /// fields; the message itself when no subclass has that ID.
    /// </summary>
    private SingnaleNetEvent ToTypedEvent(SingnaleNetEvent e)
    {
        if (mSignalTypes == null)
        {
            mSignalTypes = new Dictionary<int, Type>();
            foreach (var type in typeof(SingnaleNetEvent).Assembly.GetTypes())
            {
                if (type.IsSubclassOf(typeof(SingnaleNetEvent)) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    var sample = (SingnaleNetEvent)Activator.CreateInstance(type);
                    if (!mSignalTypes.ContainsKey(sample.ID))
                    {
                        mSignalTypes.Add(sample.ID, type);
                    }
                }
            }
        }
        Type eventType;
        if (!mSignalTypes.TryGetValue(e.ID, out eventType) || e.GetType() == eventType)
        {
            return e;
        }
        var typed = (SingnaleNetEvent)Activator.CreateInstance(eventType);
        typed.data = e.data;
        typed.ChannelID = e.ChannelID;
        typed.Account = e.Account;
        return typed;
    }

    public void LatedUpdate()
    {
    }

    public void Clear()
    {
        while (mChatReceive.TryDequeue(out _))
        {
        }
        while (mNormalReceive.TryDequeue(out _))
        {
        }
    }

    public void Reset()
    {
    }
}
