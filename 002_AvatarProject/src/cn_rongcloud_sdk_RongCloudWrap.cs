/// <summary>
/// Exposes the RongCloud SDK class to Lua scripts through the tolua LuaInterface binding, one
/// static callback per Lua-visible function. Register builds the class table in a LuaState and maps
/// each Lua name to a callback below. Each callback reads or counts its arguments on the Lua stack,
/// converts each slot to the C# parameter type, calls the SDK and returns how many values it pushed
/// back. Overloaded SDK methods are chosen first by argument count and, where two overloads share a
/// count, by a type check tried in a fixed order. Any exception thrown during conversion or the
/// call is caught and turned into a Lua error, so it does not unwind through native Lua frames;
/// deleteRemoteMessages is the only callback that works on an instance rather than the static API.
/// </summary>
public class cn_rongcloud_sdk_RongCloudWrap
{
	/// <summary>
	/// Must run on the LuaState before any Lua script indexes this class. Each RegFunction pairs a
	/// Lua-visible key with one callback, so renaming a key changes the API that scripts see, while
	/// renaming a C# callback only changes this table.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// BeginClass opens the table for RongCloud with System.Object as its base type; the
		// RegFunction calls that follow fill that table until EndClass closes it.
		L.BeginClass(typeof(cn.rongcloud.sdk.RongCloud), typeof(System.Object));
		// Keys keep the SDK's camel-case names, so a Lua script calls, for example,
		// RongCloud.init(key) with the same spelling the C# API uses.
		L.RegFunction("init", init);
		L.RegFunction("connect", connect);
		L.RegFunction("getCurrentUserId", getCurrentUserId);
		L.RegFunction("getCurrentConnectionStatus", getCurrentConnectionStatus);
		L.RegFunction("logout", logout);
		L.RegFunction("disconnect", disconnect);
		L.RegFunction("sendMessage", sendMessage);
		L.RegFunction("sendMediaMessage", sendMediaMessage);
		// A directional message reaches only the users listed in its sixth argument; see
		// sendDirectionalMessage below for how that list must be passed.
		L.RegFunction("sendDirectionalMessage", sendDirectionalMessage);
		L.RegFunction("clearMessages", clearMessages);
		L.RegFunction("deleteMessages", deleteMessages);
		L.RegFunction("cleanHistoryMessages", cleanHistoryMessages);
		L.RegFunction("getHistoryMessages", getHistoryMessages);
		L.RegFunction("getRemoteHistoryMessages", getRemoteHistoryMessages);
		L.RegFunction("cleanRemoteHistoryMessages", cleanRemoteHistoryMessages);
		// deleteRemoteMessages is registered like the others, but its callback expects a RongCloud
		// instance as its first argument, so scripts call it with colon syntax on an object made
		// by New.
		L.RegFunction("deleteRemoteMessages", deleteRemoteMessages);
		L.RegFunction("searchConversations", searchConversations);
		L.RegFunction("searchMessages", searchMessages);
		L.RegFunction("searchMessagesByUser", searchMessagesByUser);
		L.RegFunction("clearMessagesUnreadStatus", clearMessagesUnreadStatus);
		L.RegFunction("setMessageReceivedStatus", setMessageReceivedStatus);
		L.RegFunction("insertOutgoingMessage", insertOutgoingMessage);
		L.RegFunction("insertIncomingMessage", insertIncomingMessage);
		L.RegFunction("getConversation", getConversation);
		L.RegFunction("getConversationList", getConversationList);
		L.RegFunction("getConversationListByPage", getConversationListByPage);
		L.RegFunction("removeConversation", removeConversation);
		L.RegFunction("setConversationNotificationStatus", setConversationNotificationStatus);
		L.RegFunction("getConversationNotificationStatus", getConversationNotificationStatus);
		L.RegFunction("setNotificationQuietHours", setNotificationQuietHours);
		L.RegFunction("removeNotificationQuietHours", removeNotificationQuietHours);
		L.RegFunction("saveTextMessageDraft", saveTextMessageDraft);
		L.RegFunction("getTextMessageDraft", getTextMessageDraft);
		L.RegFunction("setConversationToTop", setConversationToTop);
		L.RegFunction("getTotalUnreadCount", getTotalUnreadCount);
		L.RegFunction("getUnreadCount", getUnreadCount);
		// The chat room functions take a room id as a plain string and, for joinChatRoom and
		// joinExistChatRoom, an integer count as the second argument.
		L.RegFunction("joinChatRoom", joinChatRoom);
		L.RegFunction("getChatRoomInfo", getChatRoomInfo);
		L.RegFunction("joinExistChatRoom", joinExistChatRoom);
		L.RegFunction("quitChatRoom", quitChatRoom);
		L.RegFunction("getChatroomHistoryMessages", getChatroomHistoryMessages);
		L.RegFunction("addToBlacklist", addToBlacklist);
		L.RegFunction("removeFromBlacklist", removeFromBlacklist);
		L.RegFunction("getBlacklistStatus", getBlacklistStatus);
		L.RegFunction("getBlacklist", getBlacklist);
		L.RegFunction("startCustomerService", startCustomerService);
		L.RegFunction("switchToHumanMode", switchToHumanMode);
		L.RegFunction("selectCustomServiceGroup", selectCustomServiceGroup);
		L.RegFunction("evaluateCustomService", evaluateCustomService);
		L.RegFunction("stopCustomService", stopCustomService);
		// Read receipt, typing and real-time location functions below all follow the same
		// conversation type plus target id argument pattern.
		L.RegFunction("getUnreadMentionedMessages", getUnreadMentionedMessages);
		L.RegFunction("recallMessage", recallMessage);
		L.RegFunction("sendReadReceiptMessage", sendReadReceiptMessage);
		L.RegFunction("sendReadReceiptRequest", sendReadReceiptRequest);
		L.RegFunction("sendReadReceiptResponse", sendReadReceiptResponse);
		L.RegFunction("syncConversationReadStatus", syncConversationReadStatus);
		L.RegFunction("sendTypingStatus", sendTypingStatus);
		L.RegFunction("getRealTimeLocation", getRealTimeLocation);
		L.RegFunction("startRealTimeLocation", startRealTimeLocation);
		L.RegFunction("joinRealTimeLocation", joinRealTimeLocation);
		L.RegFunction("quitRealTimeLocation", quitRealTimeLocation);
		L.RegFunction("getRealTimeLocationParticipants", getRealTimeLocationParticipants);
		L.RegFunction("getRealTimeLocationCurrentState", getRealTimeLocationCurrentState);
		L.RegFunction("addRealTimeLocationListener", addRealTimeLocationListener);
		L.RegFunction("removeRealTimeLocationObserver", removeRealTimeLocationObserver);
		L.RegFunction("getOfflineMessageDuration", getOfflineMessageDuration);
		L.RegFunction("setOfflineMessageDuration", setOfflineMessageDuration);
		// New is the constructor name Lua calls; it maps to the creator callback, which accepts
		// only zero arguments.
		L.RegFunction("New", _Createcn_rongcloud_sdk_RongCloud);
		// The __tostring metamethod routes Lua's tostring() on a pushed RongCloud userdata through
		// tolua's generic op_ToString.
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Closes the table opened by BeginClass; every RegFunction for this class must sit between
		// the two calls.
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the static method as callable from native Lua code through a
	/// function pointer, which ahead-of-time compiled platforms need; each callback in this class
	/// carries it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _Createcn_rongcloud_sdk_RongCloud(System.IntPtr L)
	{
		try
		{
			// At entry the stack holds only this call's arguments, so lua_gettop gives the
			// argument count directly.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only the parameterless constructor is bound: RongCloud.New() yields one userdata,
			// while New(x) with any argument at all falls through to the error below.
			if (count == 0)
			{
				cn.rongcloud.sdk.RongCloud obj = new cn.rongcloud.sdk.RongCloud();
				// PushObject wraps the new instance as userdata on the stack; returning 1 tells
				// Lua that one result was pushed.
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			// luaL_throw raises a Lua error carrying this message; its return value is passed back
			// only to satisfy the int signature.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: cn.rongcloud.sdk.RongCloud.New");
		}
		catch (System.Exception e)
		{
			// Any C# exception from construction becomes a Lua error here instead of escaping into
			// native code.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int init(System.IntPtr L)
	{
		try
		{
			// CheckArgsCount fails the call with a Lua error unless exactly one argument was
			// passed, and CheckString then requires slot 1 to be a string, so init(123) or init()
			// both raise errors.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			cn.rongcloud.sdk.RongCloud.init(arg0);
			// Returning 0 means the Lua call evaluates to no values.
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int connect(System.IntPtr L)
	{
		try
		{
			// Same shape as init: exactly one string argument, and nothing is pushed back, so the
			// Lua expression connect(token) yields no values.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			cn.rongcloud.sdk.RongCloud.connect(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getCurrentUserId(System.IntPtr L)
	{
		try
		{
			// Zero arguments are required; getCurrentUserId(x) raises an error instead of ignoring
			// x.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			string o = cn.rongcloud.sdk.RongCloud.getCurrentUserId();
			// lua_pushstring copies the C# string onto the Lua stack, and returning 1 makes it the
			// single result of the Lua call.
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getCurrentConnectionStatus(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			cn.rongcloud.sdk.ConnectionStatus o = cn.rongcloud.sdk.RongCloud.getCurrentConnectionStatus();
			// The ConnectionStatus value goes through tolua's generic Push, so Lua receives it in
			// whatever form tolua uses for this enum type.
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int logout(System.IntPtr L)
	{
		try
		{
			// Zero-argument guard: logout() works, while logout(anything) raises a Lua error
			// before the SDK is called.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			cn.rongcloud.sdk.RongCloud.logout();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int disconnect(System.IntPtr L)
	{
		try
		{
			// Same guard as logout; disconnect takes no arguments and returns none.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			cn.rongcloud.sdk.RongCloud.disconnect();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int sendMessage(System.IntPtr L)
	{
		try
		{
			// Six sendMessage overloads share this entry point and are separated by argument
			// count: 2, 4 (two candidates), 5 (two candidates) and 6.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// The two-string overload is the only one with two parameters, so it needs no type
			// probe; CheckString raises an error naming the slot when either argument is not a
			// string.
			if (count == 2)
			{
				string arg0 = LuaInterface.ToLua.CheckString(L, 1);
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				cn.rongcloud.sdk.RongCloud.sendMessage(arg0, arg1);
				return 0;
			}
			else if (count == 4 && LuaInterface.TypeChecker.CheckTypes<cn.rongcloud.sdk.Message, string, string, string>(L, 1))
			{
				// For four arguments this branch wins when slot 1 is a Message and slots 2 to 4
				// are strings; CheckTypes has already validated all four slots, so ToObject and
				// ToString can read them without further checks.
				cn.rongcloud.sdk.Message arg0 = (cn.rongcloud.sdk.Message)LuaInterface.ToLua.ToObject(L, 1);
				string arg1 = LuaInterface.ToLua.ToString(L, 2);
				string arg2 = LuaInterface.ToLua.ToString(L, 3);
				string arg3 = LuaInterface.ToLua.ToString(L, 4);
				cn.rongcloud.sdk.RongCloud.sendMessage(arg0, arg1, arg2, arg3);
				return 0;
			}
			else if (count == 4 && LuaInterface.TypeChecker.CheckTypes<cn.rongcloud.sdk.ConversationType, string, cn.rongcloud.sdk.MessageContent, string>(L, 1))
			{
				// The second four-argument candidate, tried only if the Message form failed:
				// ConversationType, target string, MessageContent, string.
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.ToObject(L, 1);
				string arg1 = LuaInterface.ToLua.ToString(L, 2);
				cn.rongcloud.sdk.MessageContent arg2 = (cn.rongcloud.sdk.MessageContent)LuaInterface.ToLua.ToObject(L, 3);
				string arg3 = LuaInterface.ToLua.ToString(L, 4);
				cn.rongcloud.sdk.RongCloud.sendMessage(arg0, arg1, arg2, arg3);
				return 0;
			}
			else if (count == 5 && LuaInterface.TypeChecker.CheckTypes<cn.rongcloud.sdk.ConversationType, string, cn.rongcloud.sdk.MessageContent, string, string>(L, 1))
			{
				// First five-argument candidate: the ConversationType form with two trailing
				// strings; a call whose slot 1 is a Message skips to the next branch.
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.ToObject(L, 1);
				string arg1 = LuaInterface.ToLua.ToString(L, 2);
				cn.rongcloud.sdk.MessageContent arg2 = (cn.rongcloud.sdk.MessageContent)LuaInterface.ToLua.ToObject(L, 3);
				string arg3 = LuaInterface.ToLua.ToString(L, 4);
				string arg4 = LuaInterface.ToLua.ToString(L, 5);
				cn.rongcloud.sdk.RongCloud.sendMessage(arg0, arg1, arg2, arg3, arg4);
				return 0;
			}
			else if (count == 5 && LuaInterface.TypeChecker.CheckTypes<cn.rongcloud.sdk.Message, string, string, bool, string>(L, 1))
			{
				// Second five-argument candidate: Message, two strings, a boolean in slot 4 and a
				// string in slot 5.
				cn.rongcloud.sdk.Message arg0 = (cn.rongcloud.sdk.Message)LuaInterface.ToLua.ToObject(L, 1);
				string arg1 = LuaInterface.ToLua.ToString(L, 2);
				string arg2 = LuaInterface.ToLua.ToString(L, 3);
				// lua_toboolean is used instead of a checking read because CheckTypes already
				// confirmed slot 4 is a boolean.
				bool arg3 = LuaInterface.LuaDLL.lua_toboolean(L, 4);
				string arg4 = LuaInterface.ToLua.ToString(L, 5);
				cn.rongcloud.sdk.RongCloud.sendMessage(arg0, arg1, arg2, arg3, arg4);
				return 0;
			}
			else if (count == 6)
			{
				// Only one overload has six parameters, so no probe is made; each Check call
				// raises an error on a mismatched slot instead of falling through to the generic
				// message.
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				cn.rongcloud.sdk.MessageContent arg2 = (cn.rongcloud.sdk.MessageContent)LuaInterface.ToLua.CheckObject<cn.rongcloud.sdk.MessageContent>(L, 3);
				string arg3 = LuaInterface.ToLua.CheckString(L, 4);
				string arg4 = LuaInterface.ToLua.CheckString(L, 5);
				string arg5 = LuaInterface.ToLua.CheckString(L, 6);
				cn.rongcloud.sdk.RongCloud.sendMessage(arg0, arg1, arg2, arg3, arg4, arg5);
				return 0;
			}
			// Reached for counts 0, 1, 3 or 7 and more, or for four or five arguments matching
			// neither type list; sendMessage("a") with one argument ends here.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: cn.rongcloud.sdk.RongCloud.sendMessage");
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int sendMediaMessage(System.IntPtr L)
	{
		try
		{
			// Exactly four arguments: a Message followed by three strings, each checked strictly.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			// CheckObject<Message> requires slot 1 to hold a Message userdata and raises an error
			// otherwise.
			cn.rongcloud.sdk.Message arg0 = (cn.rongcloud.sdk.Message)LuaInterface.ToLua.CheckObject<cn.rongcloud.sdk.Message>(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			string arg3 = LuaInterface.ToLua.CheckString(L, 4);
			cn.rongcloud.sdk.RongCloud.sendMediaMessage(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int sendDirectionalMessage(System.IntPtr L)
	{
		try
		{
			// Exactly seven arguments are required; there is no shorter form of this call.
			LuaInterface.ToLua.CheckArgsCount(L, 7);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.MessageContent arg2 = (cn.rongcloud.sdk.MessageContent)LuaInterface.ToLua.CheckObject<cn.rongcloud.sdk.MessageContent>(L, 3);
			string arg3 = LuaInterface.ToLua.CheckString(L, 4);
			string arg4 = LuaInterface.ToLua.CheckString(L, 5);
			// Slot 6 must hold an object of type List<string>, checked by CheckObject against that
			// exact generic type, and it is passed to the SDK as is.
			System.Collections.Generic.List<System.String> arg5 = (System.Collections.Generic.List<System.String>)LuaInterface.ToLua.CheckObject(L, 6, typeof(System.Collections.Generic.List<System.String>));
			string arg6 = LuaInterface.ToLua.CheckString(L, 7);
			cn.rongcloud.sdk.RongCloud.sendDirectionalMessage(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int clearMessages(System.IntPtr L)
	{
		try
		{
			// Two arguments, a ConversationType then a target id string, the pattern most
			// conversation calls below share.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.clearMessages(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int deleteMessages(System.IntPtr L)
	{
		try
		{
			// Two overloads selected purely by count: one argument means a set of message ids, two
			// means a whole conversation.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				// CheckNumberArray<int> converts slot 1 into a C# int[]; deleteMessages({1, 2, 3})
				// therefore reaches the SDK as an array of three ids.
				int[] arg0 = LuaInterface.ToLua.CheckNumberArray<int>(L, 1);
				cn.rongcloud.sdk.RongCloud.deleteMessages(arg0);
				return 0;
			}
			else if (count == 2)
			{
				// With two arguments slot 1 must be a ConversationType, so deleteMessages(type,
				// "target") takes this path.
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				cn.rongcloud.sdk.RongCloud.deleteMessages(arg0, arg1);
				return 0;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: cn.rongcloud.sdk.RongCloud.deleteMessages");
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int cleanHistoryMessages(System.IntPtr L)
	{
		try
		{
			// Exactly four arguments: conversation type, target id, a number read as long, and a
			// boolean.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// luaL_checknumber returns a double, and the cast to long drops any fraction toward
			// zero, so 12.9 becomes 12; integers above 2^53 have already lost precision as doubles
			// before the cast.
			long arg2 = (long)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			// luaL_checkboolean requires a real boolean in slot 4; a number or string there raises
			// an error.
			bool arg3 = LuaInterface.LuaDLL.luaL_checkboolean(L, 4);
			cn.rongcloud.sdk.RongCloud.cleanHistoryMessages(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getHistoryMessages(System.IntPtr L)
	{
		try
		{
			// Four overloads: count 4, two five-argument forms told apart by the type of slot 3,
			// and count 6.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 4)
			{
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				// The casts to int truncate toward zero, so getHistoryMessages(type, "id", 10.7,
				// 20) passes 10 and 20.
				int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
				int arg3 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
				cn.rongcloud.sdk.RongCloud.getHistoryMessages(arg0, arg1, arg2, arg3);
				return 0;
			}
			else if (count == 5 && LuaInterface.TypeChecker.CheckTypes<string, int, int>(L, 3))
			{
				// For five arguments CheckTypes probes only slots 3 to 5, while slots 1 and 2 are
				// still read with strict Check calls below; a string in slot 3 selects this
				// overload and a number selects the next one.
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				string arg2 = LuaInterface.ToLua.ToString(L, 3);
				// lua_tonumber is enough here because CheckTypes already proved slots 4 and 5 hold
				// numbers.
				int arg3 = (int)LuaInterface.LuaDLL.lua_tonumber(L, 4);
				int arg4 = (int)LuaInterface.LuaDLL.lua_tonumber(L, 5);
				cn.rongcloud.sdk.RongCloud.getHistoryMessages(arg0, arg1, arg2, arg3, arg4);
				return 0;
			}
			else if (count == 5 && LuaInterface.TypeChecker.CheckTypes<long, int, int>(L, 3))
			{
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				// Reached when slot 3 is a number: the same conversation read, keyed by a long
				// rather than a string in slot 3.
				long arg2 = (long)LuaInterface.LuaDLL.lua_tonumber(L, 3);
				int arg3 = (int)LuaInterface.LuaDLL.lua_tonumber(L, 4);
				int arg4 = (int)LuaInterface.LuaDLL.lua_tonumber(L, 5);
				cn.rongcloud.sdk.RongCloud.getHistoryMessages(arg0, arg1, arg2, arg3, arg4);
				return 0;
			}
			else if (count == 6)
			{
				// Six arguments add a GetMessageDirection in slot 6; every slot here is checked
				// strictly because no other overload takes six parameters.
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				string arg2 = LuaInterface.ToLua.CheckString(L, 3);
				int arg3 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
				int arg4 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
				cn.rongcloud.sdk.GetMessageDirection arg5 = (cn.rongcloud.sdk.GetMessageDirection)LuaInterface.ToLua.CheckObject(L, 6, typeof(cn.rongcloud.sdk.GetMessageDirection));
				cn.rongcloud.sdk.RongCloud.getHistoryMessages(arg0, arg1, arg2, arg3, arg4, arg5);
				return 0;
			}
			// Any other count, or five arguments whose slots 3 to 5 fit neither probe, raises this
			// error.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: cn.rongcloud.sdk.RongCloud.getHistoryMessages");
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getRemoteHistoryMessages(System.IntPtr L)
	{
		try
		{
			// Exactly four arguments: conversation type, target id, a long read from slot 3 and an
			// int count from slot 4.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			long arg2 = (long)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			int arg3 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			cn.rongcloud.sdk.RongCloud.getRemoteHistoryMessages(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int cleanRemoteHistoryMessages(System.IntPtr L)
	{
		try
		{
			// Exactly three arguments; slot 3 is truncated to a long in the same way as in
			// cleanHistoryMessages.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			long arg2 = (long)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			cn.rongcloud.sdk.RongCloud.cleanRemoteHistoryMessages(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int deleteRemoteMessages(System.IntPtr L)
	{
		try
		{
			// The only callback here that calls an instance method: slot 1 must be a RongCloud
			// userdata, so obj:deleteRemoteMessages(type, "id", msgs) in Lua supplies four
			// arguments with obj first.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			cn.rongcloud.sdk.RongCloud obj = (cn.rongcloud.sdk.RongCloud)LuaInterface.ToLua.CheckObject<cn.rongcloud.sdk.RongCloud>(L, 1);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 2, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 3);
			// CheckObjectArray<Message> converts slot 4 into a Message[] and raises an error if
			// the slot cannot be converted.
			cn.rongcloud.sdk.Message[] arg2 = LuaInterface.ToLua.CheckObjectArray<cn.rongcloud.sdk.Message>(L, 4);
			obj.deleteRemoteMessages(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int searchConversations(System.IntPtr L)
	{
		try
		{
			// Three arguments: a search string, then two list objects.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// Slots 2 and 3 must hold objects of the exact List types named here, one of
			// conversation types and one of strings.
			System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType> arg1 = (System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType>));
			System.Collections.Generic.List<string> arg2 = (System.Collections.Generic.List<string>)LuaInterface.ToLua.CheckObject(L, 3, typeof(System.Collections.Generic.List<string>));
			cn.rongcloud.sdk.RongCloud.searchConversations(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int searchMessages(System.IntPtr L)
	{
		try
		{
			// Five arguments, all required: type, target id, search string, an int count and a
			// long.
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			int arg3 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			// The long parameter comes from a double truncated toward zero, so fractional Lua
			// numbers lose their fraction.
			long arg4 = (long)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			cn.rongcloud.sdk.RongCloud.searchMessages(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int searchMessagesByUser(System.IntPtr L)
	{
		try
		{
			// Same five-slot layout as searchMessages, with slot 3 read as a string for the
			// user-based search.
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			int arg3 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			long arg4 = (long)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			cn.rongcloud.sdk.RongCloud.searchMessagesByUser(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int clearMessagesUnreadStatus(System.IntPtr L)
	{
		try
		{
			// Two overloads split by count: two arguments clear by conversation alone, three add a
			// long from slot 3.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				cn.rongcloud.sdk.RongCloud.clearMessagesUnreadStatus(arg0, arg1);
				return 0;
			}
			else if (count == 3)
			{
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				// luaL_checknumber raises an error if slot 3 is not a number; its value is then
				// truncated to long.
				long arg2 = (long)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
				cn.rongcloud.sdk.RongCloud.clearMessagesUnreadStatus(arg0, arg1, arg2);
				return 0;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: cn.rongcloud.sdk.RongCloud.clearMessagesUnreadStatus");
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int setMessageReceivedStatus(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Slot 1 is a number truncated to int, so recall-style message ids must fit in 32 bits
			// to arrive unchanged; C# gives an unspecified result for out-of-range doubles in this
			// cast.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			// Slot 2 must hold a ReceivedStatus value, checked by CheckObject against that enum
			// type.
			cn.rongcloud.sdk.ReceivedStatus arg1 = (cn.rongcloud.sdk.ReceivedStatus)LuaInterface.ToLua.CheckObject(L, 2, typeof(cn.rongcloud.sdk.ReceivedStatus));
			cn.rongcloud.sdk.RongCloud.setMessageReceivedStatus(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int insertOutgoingMessage(System.IntPtr L)
	{
		try
		{
			// Four arguments insert with the SDK's default behaviour for the missing value; five
			// add a long in slot 5 passed to the longer overload.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 4)
			{
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				// Slot 3 carries a SentStatus enum value, checked against that type.
				cn.rongcloud.sdk.SentStatus arg2 = (cn.rongcloud.sdk.SentStatus)LuaInterface.ToLua.CheckObject(L, 3, typeof(cn.rongcloud.sdk.SentStatus));
				cn.rongcloud.sdk.MessageContent arg3 = (cn.rongcloud.sdk.MessageContent)LuaInterface.ToLua.CheckObject<cn.rongcloud.sdk.MessageContent>(L, 4);
				cn.rongcloud.sdk.RongCloud.insertOutgoingMessage(arg0, arg1, arg2, arg3);
				return 0;
			}
			else if (count == 5)
			{
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				cn.rongcloud.sdk.SentStatus arg2 = (cn.rongcloud.sdk.SentStatus)LuaInterface.ToLua.CheckObject(L, 3, typeof(cn.rongcloud.sdk.SentStatus));
				cn.rongcloud.sdk.MessageContent arg3 = (cn.rongcloud.sdk.MessageContent)LuaInterface.ToLua.CheckObject<cn.rongcloud.sdk.MessageContent>(L, 4);
				// The extra fifth argument is a number truncated to long.
				long arg4 = (long)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
				cn.rongcloud.sdk.RongCloud.insertOutgoingMessage(arg0, arg1, arg2, arg3, arg4);
				return 0;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: cn.rongcloud.sdk.RongCloud.insertOutgoingMessage");
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int insertIncomingMessage(System.IntPtr L)
	{
		try
		{
			// Five or six arguments; the sixth, when present, is a number truncated to long and
			// selects the longer SDK overload.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 5)
			{
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				string arg2 = LuaInterface.ToLua.CheckString(L, 3);
				// Incoming inserts take a sender id string in slot 3 and a ReceivedStatus in slot
				// 4, where outgoing inserts take a SentStatus in slot 3.
				cn.rongcloud.sdk.ReceivedStatus arg3 = (cn.rongcloud.sdk.ReceivedStatus)LuaInterface.ToLua.CheckObject(L, 4, typeof(cn.rongcloud.sdk.ReceivedStatus));
				cn.rongcloud.sdk.MessageContent arg4 = (cn.rongcloud.sdk.MessageContent)LuaInterface.ToLua.CheckObject<cn.rongcloud.sdk.MessageContent>(L, 5);
				cn.rongcloud.sdk.RongCloud.insertIncomingMessage(arg0, arg1, arg2, arg3, arg4);
				return 0;
			}
			else if (count == 6)
			{
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
				string arg1 = LuaInterface.ToLua.CheckString(L, 2);
				string arg2 = LuaInterface.ToLua.CheckString(L, 3);
				cn.rongcloud.sdk.ReceivedStatus arg3 = (cn.rongcloud.sdk.ReceivedStatus)LuaInterface.ToLua.CheckObject(L, 4, typeof(cn.rongcloud.sdk.ReceivedStatus));
				cn.rongcloud.sdk.MessageContent arg4 = (cn.rongcloud.sdk.MessageContent)LuaInterface.ToLua.CheckObject<cn.rongcloud.sdk.MessageContent>(L, 5);
				long arg5 = (long)LuaInterface.LuaDLL.luaL_checknumber(L, 6);
				cn.rongcloud.sdk.RongCloud.insertIncomingMessage(arg0, arg1, arg2, arg3, arg4, arg5);
				return 0;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: cn.rongcloud.sdk.RongCloud.insertIncomingMessage");
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getConversation(System.IntPtr L)
	{
		try
		{
			// Two arguments; the SDK call's outcome is not pushed, so the Lua call yields no
			// values.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.getConversation(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getConversationList(System.IntPtr L)
	{
		try
		{
			// Exactly one argument, which must be a List of ConversationType objects rather than a
			// single type.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType> arg0 = (System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType>));
			cn.rongcloud.sdk.RongCloud.getConversationList(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getConversationListByPage(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			// Slot 1 is truncated to long and slot 2 to int, so getConversationListByPage(0, 20,
			// list) passes 0 and 20.
			long arg0 = (long)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType> arg2 = (System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType>)LuaInterface.ToLua.CheckObject(L, 3, typeof(System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType>));
			cn.rongcloud.sdk.RongCloud.getConversationListByPage(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int removeConversation(System.IntPtr L)
	{
		try
		{
			// Conversation type plus target id; extra arguments raise an error through
			// CheckArgsCount.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.removeConversation(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int setConversationNotificationStatus(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// luaL_checkboolean requires slot 3 to be true or false; nil or a number raises an
			// error.
			bool arg2 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
			cn.rongcloud.sdk.RongCloud.setConversationNotificationStatus(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getConversationNotificationStatus(System.IntPtr L)
	{
		try
		{
			// Two arguments; nothing is pushed back to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.getConversationNotificationStatus(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int setNotificationQuietHours(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Slot 1 is a string and slot 2 a number truncated to int.
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			cn.rongcloud.sdk.RongCloud.setNotificationQuietHours(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int removeNotificationQuietHours(System.IntPtr L)
	{
		try
		{
			// No arguments are accepted.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			cn.rongcloud.sdk.RongCloud.removeNotificationQuietHours();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int saveTextMessageDraft(System.IntPtr L)
	{
		try
		{
			// Three arguments: conversation type, target id and the draft text, all checked
			// strictly.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			cn.rongcloud.sdk.RongCloud.saveTextMessageDraft(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getTextMessageDraft(System.IntPtr L)
	{
		try
		{
			// Two arguments; the Lua call itself yields no draft value because nothing is pushed.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.getTextMessageDraft(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int setConversationToTop(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// Slot 3 must be a boolean; luaL_checkboolean rejects other types.
			bool arg2 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
			cn.rongcloud.sdk.RongCloud.setConversationToTop(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getTotalUnreadCount(System.IntPtr L)
	{
		try
		{
			// Two overloads by count: zero arguments call the parameterless form, one argument
			// must be a List of Conversation objects.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				cn.rongcloud.sdk.RongCloud.getTotalUnreadCount();
				return 0;
			}
			else if (count == 1)
			{
				// CheckObject requires slot 1 to hold a List<Conversation>, which differs from the
				// List<ConversationType> used by getUnreadCount.
				System.Collections.Generic.List<cn.rongcloud.sdk.Conversation> arg0 = (System.Collections.Generic.List<cn.rongcloud.sdk.Conversation>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.List<cn.rongcloud.sdk.Conversation>));
				cn.rongcloud.sdk.RongCloud.getTotalUnreadCount(arg0);
				return 0;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: cn.rongcloud.sdk.RongCloud.getTotalUnreadCount");
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getUnreadCount(System.IntPtr L)
	{
		try
		{
			// Three overloads: one argument takes a list of types; two arguments are resolved by
			// probing slots 1 and 2 in the order shown.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType> arg0 = (System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType>));
				cn.rongcloud.sdk.RongCloud.getUnreadCount(arg0);
				return 0;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes<cn.rongcloud.sdk.ConversationType, string>(L, 1))
			{
				// Chosen when slot 1 is a ConversationType and slot 2 a string; the probe has
				// already validated both, so unchecked reads follow.
				cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.ToObject(L, 1);
				string arg1 = LuaInterface.ToLua.ToString(L, 2);
				cn.rongcloud.sdk.RongCloud.getUnreadCount(arg0, arg1);
				return 0;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes<System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType>, bool>(L, 1))
			{
				// Chosen when slot 1 is a List<ConversationType> and slot 2 a boolean; two
				// arguments matching neither probe reach the error below.
				System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType> arg0 = (System.Collections.Generic.List<cn.rongcloud.sdk.ConversationType>)LuaInterface.ToLua.ToObject(L, 1);
				bool arg1 = LuaInterface.LuaDLL.lua_toboolean(L, 2);
				cn.rongcloud.sdk.RongCloud.getUnreadCount(arg0, arg1);
				return 0;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: cn.rongcloud.sdk.RongCloud.getUnreadCount");
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int joinChatRoom(System.IntPtr L)
	{
		try
		{
			// Two arguments: a room id string and a number truncated to int.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			cn.rongcloud.sdk.RongCloud.joinChatRoom(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getChatRoomInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			// Slot 3 must be a ChatRoomMemberOrder value; slot 2 is an int count truncated from a
			// Lua number.
			cn.rongcloud.sdk.ChatRoomMemberOrder arg2 = (cn.rongcloud.sdk.ChatRoomMemberOrder)LuaInterface.ToLua.CheckObject(L, 3, typeof(cn.rongcloud.sdk.ChatRoomMemberOrder));
			cn.rongcloud.sdk.RongCloud.getChatRoomInfo(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int joinExistChatRoom(System.IntPtr L)
	{
		try
		{
			// Same argument layout as joinChatRoom.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			cn.rongcloud.sdk.RongCloud.joinExistChatRoom(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int quitChatRoom(System.IntPtr L)
	{
		try
		{
			// A single room id string.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			cn.rongcloud.sdk.RongCloud.quitChatRoom(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getChatroomHistoryMessages(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// Slot 2 is truncated to long and slot 3 to int.
			long arg1 = (long)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			// Slot 4 must hold a TimestampOrder value, checked against that enum type.
			cn.rongcloud.sdk.TimestampOrder arg3 = (cn.rongcloud.sdk.TimestampOrder)LuaInterface.ToLua.CheckObject(L, 4, typeof(cn.rongcloud.sdk.TimestampOrder));
			cn.rongcloud.sdk.RongCloud.getChatroomHistoryMessages(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int addToBlacklist(System.IntPtr L)
	{
		try
		{
			// Exactly one user id string.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			cn.rongcloud.sdk.RongCloud.addToBlacklist(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int removeFromBlacklist(System.IntPtr L)
	{
		try
		{
			// Mirror of addToBlacklist with the same one-string check.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			cn.rongcloud.sdk.RongCloud.removeFromBlacklist(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getBlacklistStatus(System.IntPtr L)
	{
		try
		{
			// One user id string; the Lua call yields no values.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			cn.rongcloud.sdk.RongCloud.getBlacklistStatus(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getBlacklist(System.IntPtr L)
	{
		try
		{
			// No arguments are accepted and none are returned.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			cn.rongcloud.sdk.RongCloud.getBlacklist();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int startCustomerService(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// Slot 2 must hold a CSCustomServiceInfo object, checked by the generic CheckObject.
			cn.rongcloud.sdk.CSCustomServiceInfo arg1 = (cn.rongcloud.sdk.CSCustomServiceInfo)LuaInterface.ToLua.CheckObject<cn.rongcloud.sdk.CSCustomServiceInfo>(L, 2);
			cn.rongcloud.sdk.RongCloud.startCustomerService(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int switchToHumanMode(System.IntPtr L)
	{
		try
		{
			// One string argument.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			cn.rongcloud.sdk.RongCloud.switchToHumanMode(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int selectCustomServiceGroup(System.IntPtr L)
	{
		try
		{
			// Two string arguments, both checked strictly.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.selectCustomServiceGroup(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int evaluateCustomService(System.IntPtr L)
	{
		try
		{
			// Two overloads by count: three arguments for the short form, seven for the detailed
			// one; any other count raises the error below.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 3)
			{
				string arg0 = LuaInterface.ToLua.CheckString(L, 1);
				// The short form's slot 2 must be a boolean.
				bool arg1 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
				string arg2 = LuaInterface.ToLua.CheckString(L, 3);
				cn.rongcloud.sdk.RongCloud.evaluateCustomService(arg0, arg1, arg2);
				return 0;
			}
			else if (count == 7)
			{
				string arg0 = LuaInterface.ToLua.CheckString(L, 1);
				// The detailed form's slot 2 is a number truncated to int.
				int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				// Slot 3 must hold a CSEvaSolveStatus value; slots 4 to 7 are all strings.
				cn.rongcloud.sdk.CSEvaSolveStatus arg2 = (cn.rongcloud.sdk.CSEvaSolveStatus)LuaInterface.ToLua.CheckObject(L, 3, typeof(cn.rongcloud.sdk.CSEvaSolveStatus));
				string arg3 = LuaInterface.ToLua.CheckString(L, 4);
				string arg4 = LuaInterface.ToLua.CheckString(L, 5);
				string arg5 = LuaInterface.ToLua.CheckString(L, 6);
				string arg6 = LuaInterface.ToLua.CheckString(L, 7);
				cn.rongcloud.sdk.RongCloud.evaluateCustomService(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
				return 0;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: cn.rongcloud.sdk.RongCloud.evaluateCustomService");
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int stopCustomService(System.IntPtr L)
	{
		try
		{
			// One string argument.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			cn.rongcloud.sdk.RongCloud.stopCustomService(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getUnreadMentionedMessages(System.IntPtr L)
	{
		try
		{
			// Conversation type plus target id; nothing is returned to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.getUnreadMentionedMessages(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int recallMessage(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Slot 1 is truncated to int and slot 2 must be a string.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.recallMessage(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int sendReadReceiptMessage(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// The number is passed as a double with no truncation, unlike the long and int
			// conversions elsewhere in this class.
			double arg2 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			cn.rongcloud.sdk.RongCloud.sendReadReceiptMessage(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int sendReadReceiptRequest(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// One numeric argument truncated to int.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			cn.rongcloud.sdk.RongCloud.sendReadReceiptRequest(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int sendReadReceiptResponse(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// Slot 3 must hold a List<Message> object of that exact type.
			System.Collections.Generic.List<cn.rongcloud.sdk.Message> arg2 = (System.Collections.Generic.List<cn.rongcloud.sdk.Message>)LuaInterface.ToLua.CheckObject(L, 3, typeof(System.Collections.Generic.List<cn.rongcloud.sdk.Message>));
			cn.rongcloud.sdk.RongCloud.sendReadReceiptResponse(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int syncConversationReadStatus(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// As in sendReadReceiptMessage, slot 3 stays a double.
			double arg2 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			cn.rongcloud.sdk.RongCloud.syncConversationReadStatus(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int sendTypingStatus(System.IntPtr L)
	{
		try
		{
			// Three string-typed slots after the conversation type; all are checked strictly.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			cn.rongcloud.sdk.RongCloud.sendTypingStatus(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getRealTimeLocation(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// Unlike most calls here, the SDK's result is kept: a RealTimeLocationErrorCode value.
			cn.rongcloud.sdk.RealTimeLocationErrorCode o = cn.rongcloud.sdk.RongCloud.getRealTimeLocation(arg0, arg1);
			// Push hands the enum to Lua and returning 1 makes it the call's only result.
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int startRealTimeLocation(System.IntPtr L)
	{
		try
		{
			// Conversation type plus target id; no value is returned to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.startRealTimeLocation(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int joinRealTimeLocation(System.IntPtr L)
	{
		try
		{
			// Same two-argument layout as startRealTimeLocation.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.joinRealTimeLocation(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int quitRealTimeLocation(System.IntPtr L)
	{
		try
		{
			// Same two-argument layout; extra arguments raise an error.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.quitRealTimeLocation(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getRealTimeLocationParticipants(System.IntPtr L)
	{
		try
		{
			// Two arguments; the participants are not pushed back by this callback.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.getRealTimeLocationParticipants(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getRealTimeLocationCurrentState(System.IntPtr L)
	{
		try
		{
			// Two arguments; no state value is pushed back to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.getRealTimeLocationCurrentState(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int addRealTimeLocationListener(System.IntPtr L)
	{
		try
		{
			// Conversation type plus target id; the registration call yields no values.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.addRealTimeLocationListener(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int removeRealTimeLocationObserver(System.IntPtr L)
	{
		try
		{
			// Takes the same conversation type and target id as addRealTimeLocationListener.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			cn.rongcloud.sdk.ConversationType arg0 = (cn.rongcloud.sdk.ConversationType)LuaInterface.ToLua.CheckObject(L, 1, typeof(cn.rongcloud.sdk.ConversationType));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			cn.rongcloud.sdk.RongCloud.removeRealTimeLocationObserver(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int getOfflineMessageDuration(System.IntPtr L)
	{
		try
		{
			// No arguments, and no value is pushed back to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			cn.rongcloud.sdk.RongCloud.getOfflineMessageDuration();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int setOfflineMessageDuration(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// One number truncated to int, so setOfflineMessageDuration(3.5) passes 3.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			cn.rongcloud.sdk.RongCloud.setOfflineMessageDuration(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
