/*
 * Exposes cn.rongcloud.sdk.RCEvent to Lua scripts through the tolua runtime. Register binds each
 * Lua-visible name to a static callback here, and Lua later calls that callback with its own
 * argument stack. Each method callback checks the argument count, reads the RCEvent receiver from
 * slot 1 and one JsonData from slot 2, forwards the call and pushes nothing back. Event fields
 * work as a getter and setter pair. The getter pushes a fresh EventObject tagged with the event's
 * delegate type. The setter reads an EventObject from slot 2 and adds its delegate to, or removes
 * it from, a static event shared by all instances. Every callback except the getters wraps its
 * body in try/catch and hands any exception to tolua, so the script sees a Lua error.
 */
using System;
using LuaInterface;

public class cn_rongcloud_sdk_RCEventWrap
{
	/// <summary>
	/// Publishes the RCEvent class to the given Lua state. Every name registered between BeginClass
	/// and EndClass becomes a key on the Lua class table and maps to one of the static callbacks
	/// below. Scripts can reach none of these members until this has run on that state. A member
	/// added to RCEvent needs both a callback and a registration line here before Lua can see it.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Opens the class table for RCEvent with System.Object as its base, so each registration
		// that follows attaches to this class until EndClass closes it.
		L.BeginClass(typeof(cn.rongcloud.sdk.RCEvent), typeof(System.Object));
		// RegFunction binds a Lua name to a static callback. Lua then calls the callback with the
		// arguments on its stack and reads the callback's int result as the number of values it
		// pushed back.
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("ConnectionStatus", ConnectionStatus);
		L.RegFunction("OnReceiveMessage", OnReceiveMessage);
		L.RegFunction("Connect", Connect);
		L.RegFunction("SendMessage", SendMessage);
		L.RegFunction("GetChatRoomInfo", GetChatRoomInfo);
		L.RegFunction("JoinChatRoom", JoinChatRoom);
		// Handler-style names such as this one are registered like every other method, so a script
		// can call them directly with a JsonData, just as it calls Connect.
		L.RegFunction("onNotificationMessageArrived", onNotificationMessageArrived);
		L.RegFunction("onNotificationMessageClicked", onNotificationMessageClicked);
		L.RegFunction("clearMessages", clearMessages);
		L.RegFunction("deleteMessages", deleteMessages);
		L.RegFunction("deleteMessagesByIds", deleteMessagesByIds);
		L.RegFunction("deleteRemoteMessages", deleteRemoteMessages);
		L.RegFunction("cleanHistoryMessages", cleanHistoryMessages);
		L.RegFunction("getHistoryMessages", getHistoryMessages);
		L.RegFunction("getHistoryMessagesByTimestamp", getHistoryMessagesByTimestamp);
		L.RegFunction("getRemoteHistoryMessages", getRemoteHistoryMessages);
		L.RegFunction("cleanRemoteHistoryMessages", cleanRemoteHistoryMessages);
		L.RegFunction("searchConversations", searchConversations);
		L.RegFunction("searchMessages", searchMessages);
		L.RegFunction("clearMessagesUnreadStatus", clearMessagesUnreadStatus);
		L.RegFunction("setMessageReceivedStatus", setMessageReceivedStatus);
		L.RegFunction("getUnreadCount", getUnreadCount);
		L.RegFunction("getConversation", getConversation);
		L.RegFunction("getConversationList", getConversationList);
		L.RegFunction("removeConversation", removeConversation);
		L.RegFunction("setConversationNotificationStatus", setConversationNotificationStatus);
		L.RegFunction("getConversationNotificationStatus", getConversationNotificationStatus);
		L.RegFunction("setNotificationQuietHours", setNotificationQuietHours);
		L.RegFunction("removeNotificationQuietHours", removeNotificationQuietHours);
		L.RegFunction("saveTextMessageDraft", saveTextMessageDraft);
		L.RegFunction("getTextMessageDraft", getTextMessageDraft);
		L.RegFunction("setConversationToTop", setConversationToTop);
		L.RegFunction("getTotalUnreadCount", getTotalUnreadCount);
		L.RegFunction("addToBlacklist", addToBlacklist);
		L.RegFunction("removeFromBlacklist", removeFromBlacklist);
		L.RegFunction("getBlacklistStatus", getBlacklistStatus);
		L.RegFunction("getBlacklist", getBlacklist);
		L.RegFunction("joinExistChatRoom", joinExistChatRoom);
		L.RegFunction("quitChatRoom", quitChatRoom);
		L.RegFunction("getChatroomHistoryMessages", getChatroomHistoryMessages);
		L.RegFunction("startCustomerService", startCustomerService);
		L.RegFunction("getUnreadMentionedMessages", getUnreadMentionedMessages);
		L.RegFunction("recallMessage", recallMessage);
		L.RegFunction("sendReadReceiptRequest", sendReadReceiptRequest);
		L.RegFunction("sendReadReceiptResponse", sendReadReceiptResponse);
		L.RegFunction("syncConversationReadStatus", syncConversationReadStatus);
		L.RegFunction("getRealTimeLocationParticipants", getRealTimeLocationParticipants);
		L.RegFunction("RealTimeLocationListener", RealTimeLocationListener);
		L.RegFunction("getOfflineMessageDuration", getOfflineMessageDuration);
		L.RegFunction("setOfflineMessageDuration", setOfflineMessageDuration);
		L.RegFunction("onTypingStatusChanged", onTypingStatusChanged);
		L.RegFunction("ReadReceiptListener", ReadReceiptListener);
		L.RegFunction("onRCLogInfoOccurred", onRCLogInfoOccurred);
		L.RegFunction("onMessageRecalled", onMessageRecalled);
		L.RegFunction("onSyncConversationReadStatus", onSyncConversationReadStatus);
		L.RegFunction("startRealTimeLocation", startRealTimeLocation);
		L.RegFunction("joinRealTimeLocation", joinRealTimeLocation);
		L.RegFunction("quitRealTimeLocation", quitRealTimeLocation);
		L.RegFunction("getRealTimeLocationCurrentStatus", getRealTimeLocationCurrentStatus);
		L.RegFunction("insertIncomingMessage", insertIncomingMessage);
		L.RegFunction("insertOutgoingMessage", insertOutgoingMessage);
		L.RegFunction("setReadReceiptListener", setReadReceiptListener);
		// A script builds a new RCEvent through RCEvent.New(), which runs the zero-argument
		// constructor wrapper rather than GetInstance.
		L.RegFunction("New", _Createcn_rongcloud_sdk_RCEvent);
		// Hooks Lua's __tostring metamethod to tolua's shared handler, so tostring() on an RCEvent
		// userdata goes through ToLua.op_ToString.
		L.RegFunction("__tostring", ToLua.op_ToString);
		// RegVar pairs a getter and a setter under one field name. Reading
		// RCEvent.connectionStatusEvent runs the get_ callback, and assigning to it runs the set_
		// callback.
		L.RegVar("connectionStatusEvent", get_connectionStatusEvent, set_connectionStatusEvent);
		L.RegVar("connectEvent", get_connectEvent, set_connectEvent);
		L.RegVar("onTypingStatusChangedEvent", get_onTypingStatusChangedEvent, set_onTypingStatusChangedEvent);
		L.RegVar("ReadReceiptListenerEvent", get_ReadReceiptListenerEvent, set_ReadReceiptListenerEvent);
		L.RegVar("onRCLogInfoOccurredEvent", get_onRCLogInfoOccurredEvent, set_onRCLogInfoOccurredEvent);
		L.RegVar("onMessageRecalledEvent", get_onMessageRecalledEvent, set_onMessageRecalledEvent);
		L.RegVar("onSyncConversationReadStatusEvent", get_onSyncConversationReadStatusEvent, set_onSyncConversationReadStatusEvent);
		L.RegVar("setReadReceiptListenerEvent", get_setReadReceiptListenerEvent, set_setReadReceiptListenerEvent);
		// This is the only event here whose getter and setter use ReceiveDelegate instead of
		// CallBackData, so its handlers must match ReceiveDelegate.
		L.RegVar("onReceiveMessageEvent", get_onReceiveMessageEvent, set_onReceiveMessageEvent);
		L.RegVar("sendMessageEvent", get_sendMessageEvent, set_sendMessageEvent);
		L.RegVar("onNotificationMessageArrivedEvent", get_onNotificationMessageArrivedEvent, set_onNotificationMessageArrivedEvent);
		L.RegVar("onNotificationMessageClickedEvent", get_onNotificationMessageClickedEvent, set_onNotificationMessageClickedEvent);
		L.RegVar("clearMessagesEvent", get_clearMessagesEvent, set_clearMessagesEvent);
		L.RegVar("deleteMessagesEvent", get_deleteMessagesEvent, set_deleteMessagesEvent);
		L.RegVar("deleteMessagesByIdsEvent", get_deleteMessagesByIdsEvent, set_deleteMessagesByIdsEvent);
		L.RegVar("deleteRemoteMessagesEvent", get_deleteRemoteMessagesEvent, set_deleteRemoteMessagesEvent);
		L.RegVar("cleanHistoryMessagesEvent", get_cleanHistoryMessagesEvent, set_cleanHistoryMessagesEvent);
		L.RegVar("getHistoryMessagesEvent", get_getHistoryMessagesEvent, set_getHistoryMessagesEvent);
		L.RegVar("getHistoryMessagesByTimestampEvent", get_getHistoryMessagesByTimestampEvent, set_getHistoryMessagesByTimestampEvent);
		L.RegVar("getRemoteHistoryMessagesEvent", get_getRemoteHistoryMessagesEvent, set_getRemoteHistoryMessagesEvent);
		L.RegVar("cleanRemoteHistoryMessagesEvent", get_cleanRemoteHistoryMessagesEvent, set_cleanRemoteHistoryMessagesEvent);
		L.RegVar("searchConversationsEvent", get_searchConversationsEvent, set_searchConversationsEvent);
		L.RegVar("searchMessagesEvent", get_searchMessagesEvent, set_searchMessagesEvent);
		L.RegVar("clearMessagesUnreadStatusEvent", get_clearMessagesUnreadStatusEvent, set_clearMessagesUnreadStatusEvent);
		L.RegVar("setMessageReceivedStatusEvent", get_setMessageReceivedStatusEvent, set_setMessageReceivedStatusEvent);
		L.RegVar("insertIncomingMessageEvent", get_insertIncomingMessageEvent, set_insertIncomingMessageEvent);
		L.RegVar("insertOutgoingMessageEvent", get_insertOutgoingMessageEvent, set_insertOutgoingMessageEvent);
		// getChatRoomInfoEvent uses System.Action<ChatRoomInfo> in both its getter and its setter,
		// unlike the CallBackData events around it.
		L.RegVar("getChatRoomInfoEvent", get_getChatRoomInfoEvent, set_getChatRoomInfoEvent);
		L.RegVar("joinChatRoomEvent", get_joinChatRoomEvent, set_joinChatRoomEvent);
		L.RegVar("joinExistChatRoomEvent", get_joinExistChatRoomEvent, set_joinExistChatRoomEvent);
		L.RegVar("quitChatRoomEvent", get_quitChatRoomEvent, set_quitChatRoomEvent);
		L.RegVar("getChatroomHistoryMessagesEvent", get_getChatroomHistoryMessagesEvent, set_getChatroomHistoryMessagesEvent);
		L.RegVar("getUnreadCountEvent", get_getUnreadCountEvent, set_getUnreadCountEvent);
		L.RegVar("getTotalUnreadCountEvent", get_getTotalUnreadCountEvent, set_getTotalUnreadCountEvent);
		L.RegVar("setConversationToTopEvent", get_setConversationToTopEvent, set_setConversationToTopEvent);
		L.RegVar("getTextMessageDraftEvent", get_getTextMessageDraftEvent, set_getTextMessageDraftEvent);
		L.RegVar("saveTextMessageDraftEvent", get_saveTextMessageDraftEvent, set_saveTextMessageDraftEvent);
		L.RegVar("removeNotificationQuietHoursEvent", get_removeNotificationQuietHoursEvent, set_removeNotificationQuietHoursEvent);
		L.RegVar("setNotificationQuietHoursEvent", get_setNotificationQuietHoursEvent, set_setNotificationQuietHoursEvent);
		L.RegVar("getConversationNotificationStatusEvent", get_getConversationNotificationStatusEvent, set_getConversationNotificationStatusEvent);
		L.RegVar("setConversationNotificationStatusEvent", get_setConversationNotificationStatusEvent, set_setConversationNotificationStatusEvent);
		L.RegVar("removeConversationEvent", get_removeConversationEvent, set_removeConversationEvent);
		L.RegVar("getConversationListEvent", get_getConversationListEvent, set_getConversationListEvent);
		L.RegVar("getConversationEvent", get_getConversationEvent, set_getConversationEvent);
		L.RegVar("addToBlacklistEvent", get_addToBlacklistEvent, set_addToBlacklistEvent);
		L.RegVar("removeFromBlacklistEvent", get_removeFromBlacklistEvent, set_removeFromBlacklistEvent);
		L.RegVar("getBlacklistStatusEvent", get_getBlacklistStatusEvent, set_getBlacklistStatusEvent);
		L.RegVar("getBlacklistEvent", get_getBlacklistEvent, set_getBlacklistEvent);
		L.RegVar("startCustomerServiceEvent", get_startCustomerServiceEvent, set_startCustomerServiceEvent);
		L.RegVar("getUnreadMentionedMessagesEvent", get_getUnreadMentionedMessagesEvent, set_getUnreadMentionedMessagesEvent);
		L.RegVar("recallMessageEvent", get_recallMessageEvent, set_recallMessageEvent);
		L.RegVar("sendReadReceiptRequestEvent", get_sendReadReceiptRequestEvent, set_sendReadReceiptRequestEvent);
		L.RegVar("sendReadReceiptResponseEvent", get_sendReadReceiptResponseEvent, set_sendReadReceiptResponseEvent);
		L.RegVar("syncConversationReadStatusEvent", get_syncConversationReadStatusEvent, set_syncConversationReadStatusEvent);
		L.RegVar("getOfflineMessageDurationEvent", get_getOfflineMessageDurationEvent, set_getOfflineMessageDurationEvent);
		L.RegVar("setOfflineMessageDurationEvent", get_setOfflineMessageDurationEvent, set_setOfflineMessageDurationEvent);
		L.RegVar("startRealTimeLocationEvent", get_startRealTimeLocationEvent, set_startRealTimeLocationEvent);
		L.RegVar("joinRealTimeLocationEvent", get_joinRealTimeLocationEvent, set_joinRealTimeLocationEvent);
		L.RegVar("quitRealTimeLocationEvent", get_quitRealTimeLocationEvent, set_quitRealTimeLocationEvent);
		L.RegVar("getRealTimeLocationParticipantsEvent", get_getRealTimeLocationParticipantsEvent, set_getRealTimeLocationParticipantsEvent);
		L.RegVar("getRealTimeLocationCurrentStatusEvent", get_getRealTimeLocationCurrentStatusEvent, set_getRealTimeLocationCurrentStatusEvent);
		L.RegVar("RealTimeLocationListenerEvent", get_RealTimeLocationListenerEvent, set_RealTimeLocationListenerEvent);
		// Closes the class definition. Any registration placed after this line would not attach to
		// RCEvent.
		L.EndClass();
	}
	
	/// <summary>
	/// Backs RCEvent.New and builds a fresh RCEvent only when the call carries no arguments at all.
	/// For example, RCEvent.New() leaves 0 values on the stack and gets one object back.
	/// RCEvent:New() passes the class table as a hidden first argument, which makes the count 1 and
	/// takes the error branch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _Createcn_rongcloud_sdk_RCEvent(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of values on this callback's stack, which holds exactly
			// the arguments Lua passed in.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				cn.rongcloud.sdk.RCEvent obj = new cn.rongcloud.sdk.RCEvent();
				// Wraps the new object as userdata on the Lua stack. The return of 1 tells Lua
				// that one result was pushed.
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// Any other argument count raises a Lua error carrying this message instead of
				// returning nil.
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: cn.rongcloud.sdk.RCEvent.New");
			}
		}
		catch(Exception e)
		{
			// An exception from the constructor is passed to tolua, so it reaches the calling
			// script as a Lua error.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Backs RCEvent.GetInstance and pushes whatever the static GetInstance returns, unlike New,
	/// which always constructs. It must be called with dot syntax. RCEvent:GetInstance() would pass
	/// the class table as one argument and fail the zero-count check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			// CheckArgsCount raises a Lua error when the count is not exactly 0, so the static
			// call never runs after a malformed call.
			ToLua.CheckArgsCount(L, 0);
			cn.rongcloud.sdk.RCEvent obj = cn.rongcloud.sdk.RCEvent.GetInstance();
			// Pushes the returned object as userdata and reports one result to Lua.
			ToLua.PushObject(L, obj);
			return 1;
		}
		catch (Exception e)
		{
			// A failure inside GetInstance comes back to the script as a Lua error instead of as a
			// nil result.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Every wrapper from here through setReadReceiptListener has this shape: slot 1 holds the
	/// RCEvent receiver and slot 2 the JsonData argument, so scripts must use colon syntax.
	/// ev:ConnectionStatus(data) leaves ev and data on the stack for a count of 2.
	/// ev.ConnectionStatus(data) leaves only data, a count of 1, and the check raises an error
	/// before any C# runs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ConnectionStatus(IntPtr L)
	{
		try
		{
			// The count must be exactly 2, and a trailing explicit nil still counts. So
			// ev:ConnectionStatus(data, nil) gives 3 and is rejected.
			ToLua.CheckArgsCount(L, 2);
			// CheckObject verifies that slot 1 holds an RCEvent and raises a Lua error otherwise.
			// The receiver is checked before the argument, so a wrong receiver is reported first.
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			// Slot 2 goes through the same typed check against JsonData, so the script has to pass
			// a JsonData object there.
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.ConnectionStatus(arg0);
			// Returns 0 because nothing is pushed. The Lua call evaluates to no values, so any
			// outcome of ConnectionStatus has to reach the script by another route.
			return 0;
		}
		catch(Exception e)
		{
			// An exception thrown inside ConnectionStatus, or by either typed check, returns to
			// the script as a Lua error.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Forwards the JsonData to the receiver's OnReceiveMessage. Whatever that method returns is
	/// not pushed, because the wrapper always reports 0 results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnReceiveMessage(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.OnReceiveMessage(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Connect takes its whole input as one JsonData in slot 2. Several settings travel inside that
	/// one object rather than as separate Lua arguments, since the count is fixed at 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Connect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.Connect(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// If the receiver is valid but slot 2 is not a JsonData, the second CheckObject raises the
	/// error and SendMessage is never entered.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendMessage(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.SendMessage(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Only forwards the JsonData to GetChatRoomInfo. This wrapper neither reads nor raises
	/// getChatRoomInfoEvent itself.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetChatRoomInfo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.GetChatRoomInfo(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The receiver may be the object from GetInstance or one made by New, because the check tests
	/// only the type in slot 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int JoinChatRoom(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.JoinChatRoom(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Although its name reads like a handler, this is an ordinary method wrapper, so a script can
	/// invoke it directly as ev:onNotificationMessageArrived(data).
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int onNotificationMessageArrived(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.onNotificationMessageArrived(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The int returned here is the count of values pushed onto the Lua stack, which is 0, not a
	/// status code from onNotificationMessageClicked.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int onNotificationMessageClicked(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.onNotificationMessageClicked(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The receiver and argument are held only in locals, so the wrapper keeps no reference to
	/// either after clearMessages returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int clearMessages(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.clearMessages(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For ev:deleteMessages(data), slot 1 is ev and slot 2 is data. Swapping them fails the
	/// RCEvent check on slot 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int deleteMessages(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.deleteMessages(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// deleteMessagesByIds gets its input only through the JsonData in slot 2, because the fixed
	/// count of 2 leaves room for no other argument.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int deleteMessagesByIds(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.deleteMessagesByIds(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// A missing argument, as in ev:deleteRemoteMessages(), gives a count of 1 and raises an error
	/// before any type check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int deleteRemoteMessages(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.deleteRemoteMessages(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Same two-slot contract. An exception from cleanHistoryMessages is caught and surfaces in Lua
	/// rather than ending the calling script silently.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int cleanHistoryMessages(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.cleanHistoryMessages(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Nothing comes back through the Lua return path, so local x = ev:getHistoryMessages(data)
	/// leaves x as nil.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getHistoryMessages(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getHistoryMessages(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Slot 2 must be a JsonData, so the timestamp and any other inputs have to travel inside that
	/// object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getHistoryMessagesByTimestamp(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getHistoryMessagesByTimestamp(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Forwards to getRemoteHistoryMessages with the receiver from slot 1. The static GetInstance
	/// object is not consulted here, only the instance the script passes.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getRemoteHistoryMessages(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getRemoteHistoryMessages(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Count first, then receiver, then argument. The first check that fails decides which error
	/// message the script sees.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int cleanRemoteHistoryMessages(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.cleanRemoteHistoryMessages(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// searchConversations receives exactly the JsonData object the script passed in slot 2, since
	/// the wrapper builds nothing new.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int searchConversations(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.searchConversations(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The wrapper adds no behavior of its own, so searchMessages decides what the JsonData must
	/// contain.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int searchMessages(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.searchMessages(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// A Lua value of the wrong type in slot 1, such as a table, fails CheckObject and raises an
	/// error before clearMessagesUnreadStatus runs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int clearMessagesUnreadStatus(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.clearMessagesUnreadStatus(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Same shape. The call is synchronous from Lua's side, because control returns only after
	/// setMessageReceivedStatus returns or throws.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setMessageReceivedStatus(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.setMessageReceivedStatus(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getUnreadCount pushes no count back through this wrapper. The return of 0 means the Lua call
	/// yields no values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getUnreadCount(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getUnreadCount(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The receiver and the argument are both required. Calling with nothing after the colon gives
	/// a count of 1 and an error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getConversation(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getConversation(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getConversationList receives the JsonData from slot 2 and reports its outcome to Lua only
	/// indirectly, since nothing is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getConversationList(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getConversationList(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// An exception from removeConversation ends this callback through the catch, and the script
	/// sees it as a raised error at the call site.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int removeConversation(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.removeConversation(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Any setting for setConversationNotificationStatus travels inside the JsonData, because the
	/// fixed count allows exactly one argument after the receiver.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setConversationNotificationStatus(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.setConversationNotificationStatus(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// As with the other get-style wrappers here, local s =
	/// ev:getConversationNotificationStatus(data) leaves s as nil, because 0 results are reported.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getConversationNotificationStatus(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getConversationNotificationStatus(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Forwards to setNotificationQuietHours. A call with two separate Lua values for a range would
	/// give a count of 3 and fail, so both ends must go inside the JsonData.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setNotificationQuietHours(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.setNotificationQuietHours(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// removeNotificationQuietHours still requires a JsonData in slot 2, even if the script has
	/// nothing to put in it, because the count must be exactly 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int removeNotificationQuietHours(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.removeNotificationQuietHours(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The draft text for saveTextMessageDraft must be wrapped in a JsonData. Passing a raw Lua
	/// string in slot 2 fails the JsonData check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int saveTextMessageDraft(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.saveTextMessageDraft(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getTextMessageDraft returns nothing to Lua through this wrapper, so a draft cannot be read
	/// from the call's result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTextMessageDraft(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getTextMessageDraft(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Same contract. The receiver's type is checked in slot 1 before setConversationToTop is
	/// reached.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setConversationToTop(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.setConversationToTop(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Like getUnreadCount, this pushes no number. The Lua expression ev:getTotalUnreadCount(data)
	/// evaluates to no values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTotalUnreadCount(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getTotalUnreadCount(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// addToBlacklist sees only the JsonData object in slot 2. The wrapper does no validation of
	/// its contents beyond the type check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int addToBlacklist(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.addToBlacklist(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Exceptions from removeFromBlacklist reach Lua as errors. The wrapper does not retry the call
	/// or hide the failure.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int removeFromBlacklist(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.removeFromBlacklist(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getBlacklistStatus runs on the instance from slot 1, and the call evaluates to nothing in
	/// Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getBlacklistStatus(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getBlacklistStatus(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The wrapper never pushes the blacklist itself, because the return of 0 leaves the Lua stack
	/// without results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getBlacklist(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getBlacklist(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// joinExistChatRoom takes its input as a single JsonData. Extra Lua arguments raise an error
	/// rather than being ignored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int joinExistChatRoom(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.joinExistChatRoom(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Same checks in the same order. A failure in quitChatRoom itself surfaces through the catch
	/// as a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int quitChatRoom(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.quitChatRoom(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getChatroomHistoryMessages is called on the receiver from slot 1. The history it fetches is
	/// not pushed back by this wrapper.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getChatroomHistoryMessages(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getChatroomHistoryMessages(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// startCustomerService is forwarded unchanged. Any parameters it needs must be packed into the
	/// slot 2 JsonData beforehand.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int startCustomerService(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.startCustomerService(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The call yields no Lua values, so a script reading getUnreadMentionedMessages' result
	/// directly gets nil.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getUnreadMentionedMessages(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getUnreadMentionedMessages(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// recallMessage receives the script's JsonData as given, so the object must already identify
	/// whatever is to be recalled.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int recallMessage(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.recallMessage(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Same two-slot rule. ev.sendReadReceiptRequest(ev, data) also works, because it places the
	/// same two values on the stack as the colon form.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int sendReadReceiptRequest(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.sendReadReceiptRequest(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// sendReadReceiptResponse runs on the checked receiver. An exception from it is reported to
	/// the script instead of propagating into the Lua runtime.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int sendReadReceiptResponse(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.sendReadReceiptResponse(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// syncConversationReadStatus is forwarded with the JsonData from slot 2 and reports no result
	/// back through the Lua return path.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int syncConversationReadStatus(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.syncConversationReadStatus(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getRealTimeLocationParticipants pushes nothing, so the participant data is not visible as
	/// the call's return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getRealTimeLocationParticipants(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getRealTimeLocationParticipants(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Despite its name, this is a callable method taking one JsonData, not the event registered as
	/// RealTimeLocationListenerEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RealTimeLocationListener(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.RealTimeLocationListener(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getOfflineMessageDuration yields no value to Lua here, so a script reading a duration from
	/// the call itself gets nil.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getOfflineMessageDuration(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getOfflineMessageDuration(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The duration for setOfflineMessageDuration must be inside the JsonData. A bare Lua number in
	/// slot 2 fails the JsonData check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setOfflineMessageDuration(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.setOfflineMessageDuration(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// onTypingStatusChanged can be invoked from Lua like any other wrapper. This does not
	/// subscribe to onTypingStatusChangedEvent, which has its own getter and setter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int onTypingStatusChanged(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.onTypingStatusChanged(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// A direct call into ReadReceiptListener with a JsonData. Subscribing to
	/// ReadReceiptListenerEvent goes through set_ReadReceiptListenerEvent instead.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadReceiptListener(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.ReadReceiptListener(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Calling onRCLogInfoOccurred from Lua runs the method once with the given JsonData. It does
	/// not attach anything to onRCLogInfoOccurredEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int onRCLogInfoOccurred(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.onRCLogInfoOccurred(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// onMessageRecalled is forwarded like the others. An exception from it becomes a Lua error at
	/// the script's call site.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int onMessageRecalled(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.onMessageRecalled(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// A direct invocation of onSyncConversationReadStatus. It is separate from the
	/// onSyncConversationReadStatusEvent field handled further down.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int onSyncConversationReadStatus(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.onSyncConversationReadStatus(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// startRealTimeLocation gets its settings only from the JsonData in slot 2, and the call
	/// returns no values to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int startRealTimeLocation(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.startRealTimeLocation(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// joinRealTimeLocation uses the same count and type checks, so it must be called as
	/// ev:joinRealTimeLocation(data).
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int joinRealTimeLocation(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.joinRealTimeLocation(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// quitRealTimeLocation is forwarded with the checked JsonData. An error inside it is caught
	/// and raised in Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int quitRealTimeLocation(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.quitRealTimeLocation(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getRealTimeLocationCurrentStatus pushes no status back. local s =
	/// ev:getRealTimeLocationCurrentStatus(data) leaves s as nil.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getRealTimeLocationCurrentStatus(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.getRealTimeLocationCurrentStatus(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The message to insert with insertIncomingMessage must be described inside the JsonData,
	/// since no other argument can be passed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int insertIncomingMessage(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.insertIncomingMessage(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// insertOutgoingMessage has the same contract as insertIncomingMessage, with exactly one
	/// JsonData after the receiver.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int insertOutgoingMessage(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.insertOutgoingMessage(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// This is the last instance-method wrapper. setReadReceiptListener is a callable method here,
	/// separate from the setReadReceiptListenerEvent field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setReadReceiptListener(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.RCEvent obj = (cn.rongcloud.sdk.RCEvent)ToLua.CheckObject<cn.rongcloud.sdk.RCEvent>(L, 1);
			RongCloudJson.JsonData arg0 = (RongCloudJson.JsonData)ToLua.CheckObject<RongCloudJson.JsonData>(L, 2);
			obj.setReadReceiptListener(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Reading connectionStatusEvent pushes a new EventObject tagged with CallBackData, not the
	/// event's current handlers, so a script cannot list or invoke subscribers through it. Unlike
	/// the other callbacks, the getters have no try/catch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_connectionStatusEvent(IntPtr L)
	{
		// A new EventObject is made on every read, so two reads yield two separate objects that
		// carry only the delegate type.
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		// One value is pushed, so the field read evaluates to that EventObject.
		return 1;
	}
	
	/// <summary>
	/// Reading connectEvent yields a fresh EventObject typed with CallBackData. It does not touch
	/// the static connectEvent itself.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_connectEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// The delegate type given here, CallBackData, matches the cast in
	/// set_onTypingStatusChangedEvent, so handlers built for this type pass that cast.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onTypingStatusChangedEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns a new EventObject for ReadReceiptListenerEvent. The object holds a type, not a
	/// reference to the event.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ReadReceiptListenerEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Each read of onRCLogInfoOccurredEvent allocates a new EventObject. Reads inside a frequent
	/// loop therefore allocate each time.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onRCLogInfoOccurredEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes an EventObject typed with CallBackData for onMessageRecalledEvent and reports one
	/// result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onMessageRecalledEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// For onSyncConversationReadStatusEvent the getter is a pure factory and leaves the static
	/// event untouched.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onSyncConversationReadStatusEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// setReadReceiptListenerEvent is a field distinct from the setReadReceiptListener method. This
	/// getter serves only the field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_setReadReceiptListenerEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// This getter uses ReceiveDelegate instead of CallBackData, matching the cast in
	/// set_onReceiveMessageEvent. A handler shaped for CallBackData would fail there.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onReceiveMessageEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.ReceiveDelegate)));
		return 1;
	}
	
	/// <summary>
	/// Pushes a CallBackData-typed EventObject for sendMessageEvent. The current subscribers stay
	/// inside the static event.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sendMessageEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// For onNotificationMessageArrivedEvent, reading the field gives a type tag only, so checking
	/// it for nil never tells whether anyone has subscribed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onNotificationMessageArrivedEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// A new CallBackData EventObject for onNotificationMessageClickedEvent, with one value
	/// returned to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onNotificationMessageClickedEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Reading clearMessagesEvent has no side effect on the event. The static handler list changes
	/// only through the setter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clearMessagesEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes the type tag for deleteMessagesEvent. Its delegate type, CallBackData, must agree
	/// with the setter's cast.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_deleteMessagesEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns a fresh EventObject for deleteMessagesByIdsEvent, typed with CallBackData.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_deleteMessagesByIdsEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// deleteRemoteMessagesEvent reads as a new CallBackData EventObject, and nothing is cached
	/// between reads.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_deleteRemoteMessagesEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// For cleanHistoryMessagesEvent, the getter neither validates its arguments nor looks at the
	/// receiver.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cleanHistoryMessagesEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// A fresh CallBackData EventObject for getHistoryMessagesEvent. The method of the same name is
	/// registered separately.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getHistoryMessagesEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes the CallBackData type tag for getHistoryMessagesByTimestampEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getHistoryMessagesByTimestampEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// getRemoteHistoryMessagesEvent reads as a new EventObject. An exception here would not pass
	/// through toluaL_exception, since there is no catch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getRemoteHistoryMessagesEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns a CallBackData EventObject for cleanRemoteHistoryMessagesEvent and reports one
	/// pushed value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cleanRemoteHistoryMessagesEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// For searchConversationsEvent the getter ignores every argument on the stack and always
	/// pushes the same kind of object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_searchConversationsEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes a new CallBackData EventObject for searchMessagesEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_searchMessagesEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Reading clearMessagesUnreadStatusEvent creates a CallBackData-tagged EventObject. It exposes
	/// no handler count.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clearMessagesUnreadStatusEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns the CallBackData type tag for setMessageReceivedStatusEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_setMessageReceivedStatusEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// A fresh EventObject for insertIncomingMessageEvent, typed with CallBackData to match its
	/// setter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_insertIncomingMessageEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes the CallBackData tag for insertOutgoingMessageEvent and returns 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_insertOutgoingMessageEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// The EventObject for getChatRoomInfoEvent is typed with System.Action&lt;ChatRoomInfo&gt;.
	/// Handlers for this event take a ChatRoomInfo, not the CallBackData shape used by most events
	/// here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getChatRoomInfoEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(System.Action<cn.rongcloud.sdk.ChatRoomInfo>)));
		return 1;
	}
	
	/// <summary>
	/// Returns a new CallBackData EventObject for joinChatRoomEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_joinChatRoomEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// For joinExistChatRoomEvent, the getter produces a type tag and leaves subscriptions to the
	/// setter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_joinExistChatRoomEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes a fresh CallBackData EventObject for quitChatRoomEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_quitChatRoomEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// getChatroomHistoryMessagesEvent reads as a new CallBackData-typed EventObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getChatroomHistoryMessagesEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns the CallBackData tag for getUnreadCountEvent. The unread count itself is not
	/// reachable through this read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getUnreadCountEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes a CallBackData EventObject for getTotalUnreadCountEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getTotalUnreadCountEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// A new EventObject for setConversationToTopEvent, typed with CallBackData.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_setConversationToTopEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns a CallBackData type tag for getTextMessageDraftEvent. No draft text is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getTextMessageDraftEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes a new CallBackData EventObject for saveTextMessageDraftEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_saveTextMessageDraftEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// removeNotificationQuietHoursEvent reads as a fresh CallBackData EventObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_removeNotificationQuietHoursEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns the CallBackData tag for setNotificationQuietHoursEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_setNotificationQuietHoursEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes a new CallBackData EventObject for getConversationNotificationStatusEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getConversationNotificationStatusEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// For setConversationNotificationStatusEvent, the read allocates a CallBackData-typed
	/// EventObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_setConversationNotificationStatusEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns a fresh CallBackData EventObject for removeConversationEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_removeConversationEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes the CallBackData tag for getConversationListEvent and reports one value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getConversationListEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// getConversationEvent reads as a new CallBackData EventObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getConversationEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns a CallBackData-typed EventObject for addToBlacklistEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_addToBlacklistEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes a fresh EventObject for removeFromBlacklistEvent, typed with CallBackData.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_removeFromBlacklistEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns the CallBackData tag for getBlacklistStatusEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getBlacklistStatusEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes a new CallBackData EventObject for getBlacklistEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getBlacklistEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// startCustomerServiceEvent reads as a fresh CallBackData EventObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_startCustomerServiceEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns the CallBackData tag for getUnreadMentionedMessagesEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getUnreadMentionedMessagesEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes a new CallBackData EventObject for recallMessageEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_recallMessageEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns a fresh CallBackData EventObject for sendReadReceiptRequestEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sendReadReceiptRequestEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes the CallBackData tag for sendReadReceiptResponseEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sendReadReceiptResponseEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// syncConversationReadStatusEvent reads as a new CallBackData-typed EventObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_syncConversationReadStatusEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns a CallBackData EventObject for getOfflineMessageDurationEvent. No duration value is
	/// pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getOfflineMessageDurationEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes the CallBackData tag for setOfflineMessageDurationEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_setOfflineMessageDurationEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns a fresh CallBackData EventObject for startRealTimeLocationEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_startRealTimeLocationEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes a new CallBackData EventObject for joinRealTimeLocationEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_joinRealTimeLocationEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// quitRealTimeLocationEvent reads as a fresh CallBackData EventObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_quitRealTimeLocationEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Returns the CallBackData tag for getRealTimeLocationParticipantsEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getRealTimeLocationParticipantsEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Pushes a new CallBackData EventObject for getRealTimeLocationCurrentStatusEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getRealTimeLocationCurrentStatusEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// This is the last getter. RealTimeLocationListenerEvent reads as a CallBackData EventObject,
	/// separate from the RealTimeLocationListener method.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RealTimeLocationListenerEvent(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(cn.rongcloud.sdk.CallBackData)));
		return 1;
	}
	
	/// <summary>
	/// Handles assignment to connectionStatusEvent. Slot 2 must be an EventObject carrying an
	/// operation and a delegate, and that delegate is added to or removed from the static event, so
	/// every RCEvent instance shares one handler list. Slot 1, the receiver or class table, is
	/// never read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_connectionStatusEvent(IntPtr L)
	{
		try
		{
			// Starts as null and is set only on the userdata branch. The other branch returns
			// before op is used.
			EventObject op = null;

			// lua_isuserdata is nonzero only for userdata, so a plain Lua function or table in
			// slot 2 takes the error branch.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				// The explicit cast throws InvalidCastException if the userdata wraps some other
				// object type, and the catch below turns that into a Lua error.
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				// A direct assignment such as RCEvent.connectionStatusEvent = f lands here when f
				// is not userdata, and the script receives this message.
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.connectionStatusEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			// Add subscribes the delegate. The cast to CallBackData throws if op.func holds a
			// different delegate type.
			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.connectionStatusEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				// -= removes the last matching occurrence of the delegate. If that delegate was
				// never added, the event is left unchanged and no error is raised.
				cn.rongcloud.sdk.RCEvent.connectionStatusEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			// An op value other than Add or Sub falls through both branches and returns 0 with the
			// event untouched.
			return 0;
		}
		catch(Exception e)
		{
			// Cast failures and exceptions from the event accessors surface here as Lua errors.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Same protocol for connectEvent. If one delegate is added twice, it runs twice each time the
	/// event fires, and one Sub removes only one of the two copies.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_connectEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.connectEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.connectEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.connectEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Adds or removes a CallBackData handler on the static onTypingStatusChangedEvent. Slot 1 is
	/// ignored, so an assignment made through any instance affects them all.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onTypingStatusChangedEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.onTypingStatusChangedEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.onTypingStatusChangedEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.onTypingStatusChangedEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For ReadReceiptListenerEvent, anything in slot 2 that is not userdata raises the error
	/// naming this event, which tells the script which assignment was wrong.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ReadReceiptListenerEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.ReadReceiptListenerEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.ReadReceiptListenerEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.ReadReceiptListenerEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Subscriptions to onRCLogInfoOccurredEvent persist on the static event until a matching Sub
	/// removes them. Nothing here clears them when an instance goes away.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onRCLogInfoOccurredEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.onRCLogInfoOccurredEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.onRCLogInfoOccurredEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.onRCLogInfoOccurredEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// onMessageRecalledEvent follows the same Add/Sub dispatch. A Sub with a delegate that was
	/// never added leaves the handler list as it was.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onMessageRecalledEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.onMessageRecalledEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.onMessageRecalledEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.onMessageRecalledEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For onSyncConversationReadStatusEvent, the cast happens inside each branch, so an unknown op
	/// value never triggers a cast error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onSyncConversationReadStatusEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.onSyncConversationReadStatusEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.onSyncConversationReadStatusEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.onSyncConversationReadStatusEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Manages subscriptions to setReadReceiptListenerEvent. This is separate from calling the
	/// setReadReceiptListener method, which takes a JsonData instead.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_setReadReceiptListenerEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.setReadReceiptListenerEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.setReadReceiptListenerEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.setReadReceiptListenerEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The only setter that casts to ReceiveDelegate. An EventObject whose func is a CallBackData
	/// fails the cast, and the script gets a Lua error instead of a subscription.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onReceiveMessageEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.onReceiveMessageEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				// Subscribes the ReceiveDelegate to the static onReceiveMessageEvent, which every
				// RCEvent instance shares.
				cn.rongcloud.sdk.RCEvent.onReceiveMessageEvent += (cn.rongcloud.sdk.ReceiveDelegate)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.onReceiveMessageEvent -= (cn.rongcloud.sdk.ReceiveDelegate)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Adds or removes a CallBackData handler on sendMessageEvent. The return value of 0 means the
	/// assignment yields nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sendMessageEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.sendMessageEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.sendMessageEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.sendMessageEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For onNotificationMessageArrivedEvent, the EventObject in slot 2 supplies both the operation
	/// and the delegate. The setter takes no other argument.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onNotificationMessageArrivedEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.onNotificationMessageArrivedEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.onNotificationMessageArrivedEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.onNotificationMessageArrivedEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// onNotificationMessageClickedEvent is updated only when op is Add or Sub. Otherwise the call
	/// succeeds without any change.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onNotificationMessageClickedEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.onNotificationMessageClickedEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.onNotificationMessageClickedEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.onNotificationMessageClickedEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Changes to clearMessagesEvent are visible to every RCEvent object at once, since the event
	/// is accessed through the type rather than an instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_clearMessagesEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.clearMessagesEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.clearMessagesEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.clearMessagesEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// deleteMessagesEvent uses the same checks. A non-userdata value in slot 2 returns the
	/// luaL_throw result before op is read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_deleteMessagesEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.deleteMessagesEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.deleteMessagesEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.deleteMessagesEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For deleteMessagesByIdsEvent, removal matches the delegate passed in. A new wrapper for the
	/// same Lua function may not count as a match, depending on how it was made.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_deleteMessagesByIdsEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.deleteMessagesByIdsEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.deleteMessagesByIdsEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.deleteMessagesByIdsEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Adds or removes a CallBackData handler on deleteRemoteMessagesEvent. A type mismatch raises
	/// an InvalidCastException, which the catch reports as a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_deleteRemoteMessagesEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.deleteRemoteMessagesEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.deleteRemoteMessagesEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.deleteRemoteMessagesEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// cleanHistoryMessagesEvent follows the same flow: userdata check, cast to EventObject, then
	/// Add or Sub on the static event.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cleanHistoryMessagesEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.cleanHistoryMessagesEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.cleanHistoryMessagesEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.cleanHistoryMessagesEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For getHistoryMessagesEvent, the setter ignores the receiver, so assigning through the class
	/// table and through an instance has the same effect.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getHistoryMessagesEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getHistoryMessagesEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getHistoryMessagesEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getHistoryMessagesEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Updates getHistoryMessagesByTimestampEvent. Its error text names this field, so a failed
	/// assignment points to the right event.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getHistoryMessagesByTimestampEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getHistoryMessagesByTimestampEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getHistoryMessagesByTimestampEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getHistoryMessagesByTimestampEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getRemoteHistoryMessagesEvent takes only CallBackData handlers. Any other delegate type in
	/// op.func fails the cast.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getRemoteHistoryMessagesEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getRemoteHistoryMessagesEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getRemoteHistoryMessagesEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getRemoteHistoryMessagesEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Adds to or removes from cleanRemoteHistoryMessagesEvent according to op.op, and returns 0 on
	/// every path that does not throw.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cleanRemoteHistoryMessagesEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.cleanRemoteHistoryMessagesEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.cleanRemoteHistoryMessagesEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.cleanRemoteHistoryMessagesEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For searchConversationsEvent, a handler added twice stays subscribed after one Sub, because
	/// -= removes a single occurrence.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_searchConversationsEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.searchConversationsEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.searchConversationsEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.searchConversationsEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// searchMessagesEvent uses the same Add/Sub dispatch on the static event, with CallBackData as
	/// the required delegate type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_searchMessagesEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.searchMessagesEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.searchMessagesEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.searchMessagesEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Manages clearMessagesUnreadStatusEvent. A plain assignment of a function raises the error
	/// below rather than replacing the existing handlers.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_clearMessagesUnreadStatusEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.clearMessagesUnreadStatusEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.clearMessagesUnreadStatusEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.clearMessagesUnreadStatusEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For setMessageReceivedStatusEvent, exceptions thrown while adding or removing are caught and
	/// reported to the script.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_setMessageReceivedStatusEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.setMessageReceivedStatusEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.setMessageReceivedStatusEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.setMessageReceivedStatusEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// insertIncomingMessageEvent accepts only an EventObject in slot 2. Its delegate must be a
	/// CallBackData.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_insertIncomingMessageEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.insertIncomingMessageEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.insertIncomingMessageEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.insertIncomingMessageEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Adds or removes a handler on insertOutgoingMessageEvent. An op value that is neither Add nor
	/// Sub changes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_insertOutgoingMessageEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.insertOutgoingMessageEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.insertOutgoingMessageEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.insertOutgoingMessageEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// The one setter that casts to System.Action&lt;ChatRoomInfo&gt;. A CallBackData placed in
	/// op.func here throws InvalidCastException, which the catch turns into a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getChatRoomInfoEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getChatRoomInfoEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				// Subscribes the Action<ChatRoomInfo> to the static getChatRoomInfoEvent, so it
				// receives a ChatRoomInfo rather than the CallBackData shape.
				cn.rongcloud.sdk.RCEvent.getChatRoomInfoEvent += (System.Action<cn.rongcloud.sdk.ChatRoomInfo>)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getChatRoomInfoEvent -= (System.Action<cn.rongcloud.sdk.ChatRoomInfo>)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// joinChatRoomEvent takes CallBackData handlers through the usual userdata check and Add/Sub
	/// dispatch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_joinChatRoomEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.joinChatRoomEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.joinChatRoomEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.joinChatRoomEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For joinExistChatRoomEvent, slot 1 is never validated, so the setter runs the same way
	/// whatever receiver the script used.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_joinExistChatRoomEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.joinExistChatRoomEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.joinExistChatRoomEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.joinExistChatRoomEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Adds or removes a CallBackData handler on quitChatRoomEvent, the static event every instance
	/// shares.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_quitChatRoomEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.quitChatRoomEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.quitChatRoomEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.quitChatRoomEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getChatroomHistoryMessagesEvent uses the standard flow. A failed userdata check returns
	/// before any cast.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getChatroomHistoryMessagesEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getChatroomHistoryMessagesEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getChatroomHistoryMessagesEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getChatroomHistoryMessagesEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For getUnreadCountEvent, the handler list changes only through Add or Sub. The getter cannot
	/// change it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getUnreadCountEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getUnreadCountEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getUnreadCountEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getUnreadCountEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getTotalUnreadCountEvent requires a CallBackData in op.func. A mismatched delegate fails the
	/// cast inside the branch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getTotalUnreadCountEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getTotalUnreadCountEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getTotalUnreadCountEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getTotalUnreadCountEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Manages setConversationToTopEvent. Removing a handler that was never added is silently
	/// ignored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_setConversationToTopEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.setConversationToTopEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.setConversationToTopEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.setConversationToTopEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For getTextMessageDraftEvent, the error message is specific to this field, and the script
	/// sees it when slot 2 is not userdata.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getTextMessageDraftEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getTextMessageDraftEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getTextMessageDraftEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getTextMessageDraftEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// saveTextMessageDraftEvent is updated through the static event, so the change is shared by
	/// all RCEvent objects.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_saveTextMessageDraftEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.saveTextMessageDraftEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.saveTextMessageDraftEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.saveTextMessageDraftEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// removeNotificationQuietHoursEvent uses the same Add/Sub dispatch, with CallBackData as the
	/// delegate type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_removeNotificationQuietHoursEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.removeNotificationQuietHoursEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.removeNotificationQuietHoursEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.removeNotificationQuietHoursEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For setNotificationQuietHoursEvent, an exception from the cast or the event accessor is
	/// caught and raised in Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_setNotificationQuietHoursEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.setNotificationQuietHoursEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.setNotificationQuietHoursEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.setNotificationQuietHoursEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Adds or removes a CallBackData handler on getConversationNotificationStatusEvent, following
	/// op.op.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getConversationNotificationStatusEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getConversationNotificationStatusEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getConversationNotificationStatusEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getConversationNotificationStatusEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// setConversationNotificationStatusEvent accepts only an EventObject in slot 2. Any other
	/// value raises this field's error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_setConversationNotificationStatusEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.setConversationNotificationStatusEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.setConversationNotificationStatusEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.setConversationNotificationStatusEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For removeConversationEvent, a handler stays subscribed until a matching Sub removes it,
	/// since nothing else in this class clears it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_removeConversationEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.removeConversationEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.removeConversationEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.removeConversationEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getConversationListEvent takes CallBackData handlers, and the setter returns 0 results on
	/// success.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getConversationListEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getConversationListEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getConversationListEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getConversationListEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Manages getConversationEvent on the static type. The receiver in slot 1 plays no part.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getConversationEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getConversationEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getConversationEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getConversationEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// addToBlacklistEvent uses the standard flow of userdata check, cast, then Add or Sub.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_addToBlacklistEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.addToBlacklistEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.addToBlacklistEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.addToBlacklistEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For removeFromBlacklistEvent, a duplicate Add produces a duplicate call each time the event
	/// fires.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_removeFromBlacklistEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.removeFromBlacklistEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.removeFromBlacklistEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.removeFromBlacklistEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getBlacklistStatusEvent requires CallBackData. Other delegate types fail the cast and are
	/// reported to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getBlacklistStatusEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getBlacklistStatusEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getBlacklistStatusEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getBlacklistStatusEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Adds or removes a handler on getBlacklistEvent. An unknown op value returns 0 without
	/// changes.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getBlacklistEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getBlacklistEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getBlacklistEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getBlacklistEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// startCustomerServiceEvent is shared by all instances because the setter writes to the static
	/// event.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_startCustomerServiceEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.startCustomerServiceEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.startCustomerServiceEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.startCustomerServiceEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For getUnreadMentionedMessagesEvent, non-userdata input raises this field's error before op
	/// is touched.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getUnreadMentionedMessagesEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getUnreadMentionedMessagesEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getUnreadMentionedMessagesEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getUnreadMentionedMessagesEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// recallMessageEvent uses the standard Add/Sub dispatch with a CallBackData cast in each
	/// branch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_recallMessageEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.recallMessageEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.recallMessageEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.recallMessageEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Manages sendReadReceiptRequestEvent. Exceptions are caught and returned to the script as Lua
	/// errors.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sendReadReceiptRequestEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.sendReadReceiptRequestEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.sendReadReceiptRequestEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.sendReadReceiptRequestEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For sendReadReceiptResponseEvent, a Sub removes only the most recently added matching copy
	/// of the delegate.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sendReadReceiptResponseEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.sendReadReceiptResponseEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.sendReadReceiptResponseEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.sendReadReceiptResponseEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// syncConversationReadStatusEvent takes CallBackData handlers through the usual userdata and
	/// op checks.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_syncConversationReadStatusEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.syncConversationReadStatusEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.syncConversationReadStatusEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.syncConversationReadStatusEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Adds or removes a handler on getOfflineMessageDurationEvent. The setter returns no value to
	/// Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getOfflineMessageDurationEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getOfflineMessageDurationEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getOfflineMessageDurationEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getOfflineMessageDurationEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For setOfflineMessageDurationEvent, slot 2 must be userdata wrapping an EventObject, or the
	/// script gets an error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_setOfflineMessageDurationEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.setOfflineMessageDurationEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.setOfflineMessageDurationEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.setOfflineMessageDurationEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// startRealTimeLocationEvent uses the same flow, and its change applies to every RCEvent
	/// object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_startRealTimeLocationEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.startRealTimeLocationEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.startRealTimeLocationEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.startRealTimeLocationEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For joinRealTimeLocationEvent, a delegate of the wrong type fails the CallBackData cast and
	/// surfaces as a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_joinRealTimeLocationEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.joinRealTimeLocationEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.joinRealTimeLocationEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.joinRealTimeLocationEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Manages quitRealTimeLocationEvent. Removing an absent handler leaves the event as it was.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_quitRealTimeLocationEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.quitRealTimeLocationEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.quitRealTimeLocationEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.quitRealTimeLocationEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// getRealTimeLocationParticipantsEvent follows the standard dispatch, and only Add and Sub
	/// change it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getRealTimeLocationParticipantsEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getRealTimeLocationParticipantsEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getRealTimeLocationParticipantsEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getRealTimeLocationParticipantsEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// For getRealTimeLocationCurrentStatusEvent, the setter ignores slot 1 and works on the static
	/// event.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getRealTimeLocationCurrentStatusEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.getRealTimeLocationCurrentStatusEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.getRealTimeLocationCurrentStatusEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.getRealTimeLocationCurrentStatusEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// This is the last setter. RealTimeLocationListenerEvent takes CallBackData handlers and is
	/// separate from the RealTimeLocationListener method, which a script calls with a JsonData.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_RealTimeLocationListenerEvent(IntPtr L)
	{
		try
		{
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'cn.rongcloud.sdk.RCEvent.RealTimeLocationListenerEvent' can only appear on the left hand side of += or -= when used outside of the type 'cn.rongcloud.sdk.RCEvent'");
			}

			if (op.op == EventOp.Add)
			{
				cn.rongcloud.sdk.RCEvent.RealTimeLocationListenerEvent += (cn.rongcloud.sdk.CallBackData)op.func;
			}
			else if (op.op == EventOp.Sub)
			{
				cn.rongcloud.sdk.RCEvent.RealTimeLocationListenerEvent -= (cn.rongcloud.sdk.CallBackData)op.func;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
