/*
 * Receives callbacks from a Java object implementing com.agora.IAgoraCallBack and forwards
 * incoming channel and point-to-point messages to the SingnaleManager given at construction.
 * Login, join, leave and send-status callbacks are accepted but do nothing.
 */
using UnityEngine;

public class AgoraMsgListener : AndroidJavaProxy, IAgoraCallBack
{
    private SingnaleManager msgManager;
    /// <summary>
    /// The base constructor names the Java interface this proxy implements, so the handler names
    /// below must match that interface's methods.
    /// </summary>
    public AgoraMsgListener(SingnaleManager msg) : base("com.agora.IAgoraCallBack")
    {
        this.msgManager = msg;
    }

    public void onChannelJoinAgoraFailed(string channelID, int ecode){}

    public void onChannelJoinedAgoraSuccess(string channelID){}

    public void onChannelLeavedAgora(string channelID, int ecode){}

    public void onLoginAgoraFailed(int ecode){}

    public void onLoginAgoraSuccess(int uid, int fd){}

    /// <summary>
    /// 频道消息
    /// </summary>
    public void onMessageChannelReceiveAgora(string channelID, string account, int uid, string data)
    {
        SingnaleNetEvent dataEvent = new SingnaleNetEvent();
        dataEvent.ChannelID = channelID;
        dataEvent.Account = account;
        // The payload is parsed as JSON, and only its ID and data are kept; channel and account
        // come from the callback arguments.
        SingnaleNetEvent res=LitJson.JsonMapper.ToObject<SingnaleNetEvent>(data);
        dataEvent.ID = res.ID;
        dataEvent.data = res.data;
        msgManager.AddToNormalReceive(dataEvent);
    }

    /// <summary>
    /// 点对点消息
    /// </summary>
    public void onMessageInstantReceiveAgora(string account, int uid,string data)
    {
        SingnaleNetEvent dataEvent = new SingnaleNetEvent();
        // Point-to-point messages have no channel, so ChannelID stays null.
        dataEvent.ChannelID = null;
        dataEvent.Account = account;
        SingnaleNetEvent res=LitJson.JsonMapper.ToObject<SingnaleNetEvent>(data);
        dataEvent.ID = res.ID;
        dataEvent.data = res.data;
        msgManager.AddToNormalReceive(dataEvent);
    }

    public void onMessageSendAgoraError(string messageID, int ecode)
    {

    }

    public void onMessageSendAgoraSuccess(string messageID)
    {

    }
}
