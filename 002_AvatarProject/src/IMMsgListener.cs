/*
 * Receives callbacks from the Android IM plugin through AndroidJavaProxy and turns them into C#
 * events for the SingnaleManager given at construction. Java calls made on the
 * com.unity.unityim.ICallBack interface arrive at the same-named methods here. Callbacks that
 * carry results wrap them in ChatNetEvent subclasses, with the JSON, room ID or error code stored
 * in data, and pass them to AddToChatReceive. Many callbacks also send a tagged text line through
 * AddToSend, and several do nothing at all.
 */
using UnityEngine;
using System;
using LitJson;
public class IMMsgListener:AndroidJavaProxy,ICallBack
{
    /// <summary>
    /// Set once in the constructor and used by every forwarding callback, so it must not be null.
    /// </summary>
    private SingnaleManager msgManager;

    SingnaleNetEvent netEvent = new SingnaleNetEvent();
    /// <summary>
    /// The base constructor names the Java interface this proxy implements; the Java method names
    /// must match the methods below for calls to reach them.
    /// </summary>
    public IMMsgListener(SingnaleManager msg) : base("com.unity.unityim.ICallBack")
    {
        msgManager = msg;
    }
    
    public void UnitySendMessage(string FuncName, string Params)
    {
    }
    public void LogToUnity(string content)
    {
    }
    public void OnUnityReceiveMsg(string msg)
    {
    }
    public void onLoginError(string code, string desc)
    {
        
    }
    public void onLoginSuccess()
    {
        msgManager.AddToSend("onLoginSuccess==========!");
    }

    public void onLogoutError(string code, string desc)
    {
        
    }

    public void onLogoutSuccess()
    {
        
    }

    public void onSendMsgSuccess()
    {
        msgManager.AddToSend("onSendMsgSuccess-----------------");
    }

    public void onSendMsgError(string code, string desc)
    {
        msgManager.AddToSend("onSendMsgError----------code-------"+code+"-------desc-----"+desc);
        
    }

    public void onGetLoginUserName(string user)
    {
        
    }

    /// <summary>
    /// Expects a JSON array of MessageInfo, and each element becomes its own ChatNetEvent in array
    /// order, so a batch of three messages posts three events.
    /// </summary>
    public void onNewMessages(string json)
    {
        msgManager.AddToSend("onNewMessages=========="+json);
        // Any exception, such as malformed JSON, is caught and dropped. Parsing finishes before
        // the loop starts, so a parse failure posts no events, but the raw JSON has already gone
        // to AddToSend.
        try
        {
            MessageInfo[] lst = JsonMapper.ToObject<MessageInfo[]>(json);
            
            foreach(MessageInfo item in lst) {
                ChatNetEvent netEvent = new ChatNetEvent();
                netEvent.messageInfo = item;
                
                msgManager.AddToChatReceive(netEvent);
            }
        }
        catch (Exception)
        {
        }
    }

    public void onRefreshConversation(string json)
    {
        
    }

    public void onGetConversationList(string json)
    {
        DebugHelper.Log("已经接受到监听啦"+json);
        // The JSON is passed through unparsed; decoding is left to whoever handles this event.
        GetConversationListNetEvent netEvent = new GetConversationListNetEvent();
        netEvent.data = json;
        msgManager.AddToChatReceive(netEvent);
    }

    public void onGetLocalMessage(string json)
    {
        msgManager.AddToSend("进入回调+++++++++++onGetLocalMessage-----------------"+json);
        GetLocalMessageNetEvent netEvent = new GetLocalMessageNetEvent();
        netEvent.data = json;
        msgManager.AddToChatReceive(netEvent);
        DebugHelper.Log( "回调结束~~~~~~~~~~~~~~~~~~~~~~~~~");
    }

    public void onGetLastMsg(string json)
    {
        
    }

    public void onRefresh()
    {
        
    }

    public void onGetUsersProfileSuccess(string json)
    {
        // The raw JSON is posted before it is parsed into UserInfo here, so the event still goes
        // out even if that parse throws.
        GetUsersProfileNetEvent netEvent = new GetUsersProfileNetEvent();
        netEvent.data = json;
        msgManager.AddToChatReceive(netEvent);
        UserInfo[] ur = JsonMapper.ToObject<UserInfo[]>(json);
    }

    public void onApplyJoinGroupSuccess()
    {
        // The success event carries no data; only its type tells listeners that the join worked.
        AddGroupSuccessNetEvent netEvent = new AddGroupSuccessNetEvent();
        msgManager.AddToChatReceive(netEvent);
        msgManager.AddToSend("onApplyJoinGroupSuccess==========");
    }

    public void onApplyJoinGroupFail(string code, string desc)
    {
        // Only the error code travels in data, and desc reaches only the AddToSend line.
        AddGroupFailNetEvent netEvent = new AddGroupFailNetEvent();
        netEvent.data = code;
        msgManager.AddToChatReceive(netEvent);
        msgManager.AddToSend("onApplyJoinGroupFail=======code==="+code+"======desc======"+desc);
    }

    public void onGetGroupMembersSuccess(string json)
    {
        GetGroupMembersNetEvent netEvent = new GetGroupMembersNetEvent();
        netEvent.data = json;
        msgManager.AddToChatReceive(netEvent);
    }

    public void getGroupDetailInfoSuccess(string json)
    {
        msgManager.AddToSend("getGroupDetailInfoSuccess=========="+json);
        GetGroupInfoNetEvent netEvent = new GetGroupInfoNetEvent();
        netEvent.data = json;
        msgManager.AddToChatReceive(netEvent);
    }

    /// <summary>
    /// Unlike the success path, no chat event is posted, so chat listeners see nothing when this
    /// fails.
    /// </summary>
    public void getGroupDetailInfoFail(int code, string desc)
    {
        msgManager.AddToSend("getGroupDetailInfoFail=========="+code+"==========desc========="+desc);
    }

    public void onCreateGroupParamSuccess(string roomId)
    {
        msgManager.AddToSend("onCreateGroupParamSuccess=========="+roomId);
        // The room ID from the plugin becomes the event's data unchanged.
        CreatRoomGetRoomData netEvent = new CreatRoomGetRoomData();
        netEvent.data = roomId;
        msgManager.AddToChatReceive(netEvent);
    }

    public void onCreateGroupParamFail(int code, string desc)
    {
        msgManager.AddToSend("onCreateGroupParamFail=========="+code+"=========desc======"+desc);

    }

    public void onGetGroupMembersFail(string code, string desc)
    {
    }

    public void onModifyMemberInfoSilenceSuccess()
    {
        msgManager.AddToSend("onModifyMemberInfoSilenceSuccess====================");
    }

    public void onModifyMemberInfoSilenceFail(string code, string desc)
    {
        msgManager.AddToSend("onModifyMemberInfoSilenceFail=========="+code+"============desc============="+desc);
    }

    public void onGroupTipsEvent(string tips)
    {
        msgManager.AddToSend("onGroupTipsEvent=========="+tips);
        GroupTipsNetEvent netEvent = new GroupTipsNetEvent();
        netEvent.data = tips;
        msgManager.AddToChatReceive(netEvent);
    }

    public void onJoinSuccess()
    {
        msgManager.AddToSend("onJoinSuccess================");
        JoinSuccessNetEvent netEvent = new JoinSuccessNetEvent();
        msgManager.AddToChatReceive(netEvent);
    }

    public void onQuitGroupSuccess()
    {
        msgManager.AddToSend("onQuitGroupSuccess==========");
    }

    public void onQuitGroupFail(string code, string desc)
    {
        msgManager.AddToSend("onQuitGroupFail=========="+code+"==========="+desc);
    }

    public void onDeleteGroupSuccess()
    {
        msgManager.AddToSend("onDeleteGroupSuccess================");
        DisbandGroupSuccessNetEvent netEvent = new DisbandGroupSuccessNetEvent();
        msgManager.AddToChatReceive(netEvent);
    }

    /// <summary>
    /// Like the success path, this posts an event with no data, so code and desc reach only
    /// AddToSend.
    /// </summary>
    public void onDeleteGroupFail(string code, string desc)
    {
        msgManager.AddToSend("onDeleteGroupFail================"+code+"------------"+desc);
        DisbandGroupFailNetEvent netEvent = new DisbandGroupFailNetEvent();
        msgManager.AddToChatReceive(netEvent);
    }

    public void onConversationListUsersProfileError(int code, string desc)
    {
        msgManager.AddToSend("onConversationListUsersProfileError================"+code+"------------"+desc);
    }
}
