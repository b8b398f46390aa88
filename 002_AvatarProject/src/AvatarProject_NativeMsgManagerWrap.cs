/*
 * Exposes AvatarProject.NativeMsgManager to Lua through ToLua. Register builds the Lua class table
 * and binds each method name and field accessor to a static callback in this class. Each callback
 * reads its arguments from the Lua stack at L, with the manager at index 1 for instance members.
 * It then calls the matching member, pushes any result, and returns how many values it pushed.
 * Exceptions are caught and turned into Lua errors so they do not cross the native boundary. The
 * startAudioDel event works as a pair: its getter hands Lua an EventObject, and its setter applies
 * the += or -= that Lua performed on it.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds only static members and keeps no state between calls, so every read or write goes straight
/// to the manager object that Lua passes in.
/// </summary>
public class AvatarProject_NativeMsgManagerWrap
{
	/// <summary>
	/// Every RegFunction and RegVar between BeginClass and EndClass adds to this one class table,
	/// so a new member has to be registered before EndClass. A RegVar with a null setter makes that
	/// field read-only from Lua, which is how InitUnityCount, DressModuleCount,
	/// PreviousIsGameScene, Instance and APKVersion are exposed.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AvatarProject.NativeMsgManager), typeof(System.Object), null);
		L.RegFunction("GetNativeAgent", new LuaCSFunction(GetNativeAgent));
		L.RegFunction("SetTestUserInfo", new LuaCSFunction(SetTestUserInfo));
		L.RegFunction("BackToNative", new LuaCSFunction(BackToNative));
		L.RegFunction("AwakeUnity", new LuaCSFunction(AwakeUnity));
		L.RegFunction("switchScene", new LuaCSFunction(switchScene));
		L.RegFunction("onBackPressed", new LuaCSFunction(onBackPressed));
		L.RegFunction("handleVersionCode", new LuaCSFunction(handleVersionCode));
		L.RegFunction("fileLoadState", new LuaCSFunction(fileLoadState));
		L.RegFunction("mzSelfInfoChanged", new LuaCSFunction(mzSelfInfoChanged));
		L.RegFunction("selfInfoChanged", new LuaCSFunction(selfInfoChanged));
		L.RegFunction("SetLogLevel", new LuaCSFunction(SetLogLevel));
		L.RegFunction("AddBackPressEvent", new LuaCSFunction(AddBackPressEvent));
		L.RegFunction("RemoveBackPressEvent", new LuaCSFunction(RemoveBackPressEvent));
		L.RegFunction("StartAudioMixing", new LuaCSFunction(StartAudioMixing));
		L.RegFunction("StopAudioMixing", new LuaCSFunction(StopAudioMixing));
		L.RegFunction("PauseAudioMixing", new LuaCSFunction(PauseAudioMixing));
		L.RegFunction("ResumeAudioMixing", new LuaCSFunction(ResumeAudioMixing));
		L.RegFunction("AdjustAudioMixingVolume", new LuaCSFunction(AdjustAudioMixingVolume));
		// Routes Lua's tostring on a manager object through ToLua's generic op_ToString.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("OnAwakeUnity", new LuaCSFunction(get_OnAwakeUnity), new LuaCSFunction(set_OnAwakeUnity));
		L.RegVar("OnBackPress", new LuaCSFunction(get_OnBackPress), new LuaCSFunction(set_OnBackPress));
		L.RegVar("MZGalleryBackHandler", new LuaCSFunction(get_MZGalleryBackHandler), new LuaCSFunction(set_MZGalleryBackHandler));
		L.RegVar("LoginFromMZ", new LuaCSFunction(get_LoginFromMZ), new LuaCSFunction(set_LoginFromMZ));
		L.RegVar("stopAudioAction", new LuaCSFunction(get_stopAudioAction), new LuaCSFunction(set_stopAudioAction));
		L.RegVar("pauseAudioAction", new LuaCSFunction(get_pauseAudioAction), new LuaCSFunction(set_pauseAudioAction));
		L.RegVar("resumeAudioAction", new LuaCSFunction(get_resumeAudioAction), new LuaCSFunction(set_resumeAudioAction));
		L.RegVar("adjustVolueAction", new LuaCSFunction(get_adjustVolueAction), new LuaCSFunction(set_adjustVolueAction));
		L.RegVar("InitUnityCount", new LuaCSFunction(get_InitUnityCount), null);
		L.RegVar("DressModuleCount", new LuaCSFunction(get_DressModuleCount), null);
		L.RegVar("PreviousIsGameScene", new LuaCSFunction(get_PreviousIsGameScene), null);
		L.RegVar("Instance", new LuaCSFunction(get_Instance), null);
		L.RegVar("APKVersion", new LuaCSFunction(get_APKVersion), null);
		// startAudioDel is an event rather than a field, so its getter yields an EventObject and
		// its setter accepts only the result of += or -= on it.
		L.RegVar("startAudioDel", new LuaCSFunction(get_startAudioDel), new LuaCSFunction(set_startAudioDel));
		// The Lua name SetStartAudioMixingDel maps to a factory that wraps a Lua function as the
		// delegate type the event stores.
		L.RegFunction("SetStartAudioMixingDel", new LuaCSFunction(AvatarProject_NativeMsgManager_SetStartAudioMixingDel));
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets this static method be handed to native Lua as a callback under
	/// ahead-of-time compilation, and each callback below carries it for the same reason.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetNativeAgent(IntPtr L)
	{
		try
		{
			// CheckArgsCount counts the receiver too, so 1 means only the manager itself, as in
			// mgr:GetNativeAgent(). Any other count raises a Lua error.
			ToLua.CheckArgsCount(L, 1);
			// CheckObject raises a Lua type error if index 1 holds an object of a different type.
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			AvatarProject.NativeActionAgent o = obj.GetNativeAgent();
			// Returning 1 tells Lua that one result, the pushed agent, is on the stack.
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			// Converts the caught exception into a Lua error so it does not unwind through the
			// native Lua frames.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetTestUserInfo(IntPtr L)
	{
		try
		{
			// Two slots: the manager at 1 and a UserInfo object at 2.
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			// The UserInfo has to be a C# object that was pushed to Lua earlier, because a Lua
			// table in this slot fails the type check.
			UserInfo arg0 = (UserInfo)ToLua.CheckObject<UserInfo>(L, 2);
			obj.SetTestUserInfo(arg0);
			// Returning 0 tells Lua that the call yields no values.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BackToNative(IntPtr L)
	{
		try
		{
			// Only the receiver is accepted, and extra values are an error rather than being
			// ignored.
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			obj.BackToNative();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AwakeUnity(IntPtr L)
	{
		try
		{
			// Manager plus one string, which is passed to AwakeUnity as read.
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.AwakeUnity(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int switchScene(IntPtr L)
	{
		try
		{
			// Same shape as AwakeUnity: the manager plus one string holding the scene argument.
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.switchScene(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int onBackPressed(IntPtr L)
	{
		try
		{
			// No arguments beyond the receiver.
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			obj.onBackPressed();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int handleVersionCode(IntPtr L)
	{
		try
		{
			// Three slots, in order: manager, number, string.
			ToLua.CheckArgsCount(L, 3);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			// luaL_checknumber returns a double, and the cast to Int32 drops the fraction toward
			// zero, so 3.9 becomes 3 and -3.9 becomes -3.
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.handleVersionCode(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int fileLoadState(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			// The same truncating cast applies here, so a Lua value of 2.5 reaches fileLoadState
			// as 2.
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			obj.fileLoadState(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int mzSelfInfoChanged(IntPtr L)
	{
		try
		{
			// Manager plus one string, as with selfInfoChanged below.
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.mzSelfInfoChanged(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int selfInfoChanged(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.selfInfoChanged(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetLogLevel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			// The log level arrives truncated to an integer, so 1.8 is passed as 1.
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			obj.SetLogLevel(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddBackPressEvent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			// CheckDelegate converts the Lua function in slot 2 into a System.Action before
			// AddBackPressEvent receives it.
			System.Action arg0 = (System.Action)ToLua.CheckDelegate<System.Action>(L, 2);
			obj.AddBackPressEvent(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RemoveBackPressEvent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			// Slot 2 is converted the same way as in AddBackPressEvent before being handed to
			// RemoveBackPressEvent.
			System.Action arg0 = (System.Action)ToLua.CheckDelegate<System.Action>(L, 2);
			obj.RemoveBackPressEvent(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StartAudioMixing(IntPtr L)
	{
		try
		{
			// lua_gettop gives the total count including the receiver, so this overload is chosen
			// by arity instead of through CheckArgsCount.
			int count = LuaDLL.lua_gettop(L);

			// Five values means the trailing integer was left out. For example,
			// mgr:StartAudioMixing("a", true, false, 1) has top 5 and calls StartAudioMixing("a",
			// true, false, 1, 0).
			if (count == 5)
			{
				AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
				string arg0 = ToLua.CheckString(L, 2);
				// luaL_checkboolean requires real booleans in slots 3 and 4.
				System.Boolean arg1 = LuaDLL.luaL_checkboolean(L, 3);
				System.Boolean arg2 = LuaDLL.luaL_checkboolean(L, 4);
				System.Int32 arg3 = (System.Int32)LuaDLL.luaL_checknumber(L, 5);
				obj.StartAudioMixing(arg0, arg1, arg2, arg3, 0);
				return 0;
			}
			else if (count == 6)
			{
				// Six values pass all five arguments through, with each integer truncated from its
				// Lua number.
				AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
				string arg0 = ToLua.CheckString(L, 2);
				System.Boolean arg1 = LuaDLL.luaL_checkboolean(L, 3);
				System.Boolean arg2 = LuaDLL.luaL_checkboolean(L, 4);
				System.Int32 arg3 = (System.Int32)LuaDLL.luaL_checknumber(L, 5);
				System.Int32 arg4 = (System.Int32)LuaDLL.luaL_checknumber(L, 6);
				obj.StartAudioMixing(arg0, arg1, arg2, arg3, arg4);
				return 0;
			}
			else
			{
				// Any other count, such as also omitting the first integer (top 4), raises a Lua
				// error that names the method.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: AvatarProject.NativeMsgManager.StartAudioMixing");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StopAudioMixing(IntPtr L)
	{
		try
		{
			// Takes only the receiver, like Pause and Resume below.
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			obj.StopAudioMixing();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int PauseAudioMixing(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			obj.PauseAudioMixing();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ResumeAudioMixing(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			obj.ResumeAudioMixing();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AdjustAudioMixingVolume(IntPtr L)
	{
		try
		{
			// Manager plus one number, which is cast to Int32 by truncation, so 55.9 becomes 55.
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject<AvatarProject.NativeMsgManager>(L, 1);
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			obj.AdjustAudioMixingVolume(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnAwakeUnity(IntPtr L)
	{
		// o is declared outside the try so the catch can pass it, together with a message naming
		// the field, to toluaL_exception for reporting a nil receiver.
		object o = null;

		try
		{
			// ToObject performs no type check, so a receiver of another type fails at the cast
			// below and ends up in the catch.
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			// The field is read at the moment of the call, so Lua gets whatever delegate it holds
			// right then.
			System.Action<UserInfo> ret = obj.OnAwakeUnity;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index OnAwakeUnity on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnBackPress(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			// InsertableDelegate is a plain object rather than a delegate type, so it is pushed
			// with PushObject as userdata.
			AvatarProject.InsertableDelegate<System.Action> ret = obj.OnBackPress;
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index OnBackPress on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_MZGalleryBackHandler(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			System.Action ret = obj.MZGalleryBackHandler;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index MZGalleryBackHandler on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_LoginFromMZ(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			System.Boolean ret = obj.LoginFromMZ;
			// The bool is pushed as a Lua boolean, so Lua sees true or false rather than an
			// object.
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoginFromMZ on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_stopAudioAction(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			// Getter for the Func<int> field. The pause and resume getters below follow the same
			// pattern.
			System.Func<System.Int32> ret = obj.stopAudioAction;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index stopAudioAction on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_pauseAudioAction(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			System.Func<System.Int32> ret = obj.pauseAudioAction;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pauseAudioAction on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_resumeAudioAction(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			System.Func<System.Int32> ret = obj.resumeAudioAction;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index resumeAudioAction on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_adjustVolueAction(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			// adjustVolueAction is an Action<int>, keeping that exact spelling as its Lua name.
			System.Action<System.Int32> ret = obj.adjustVolueAction;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index adjustVolueAction on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_InitUnityCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			// Read-only from Lua: Register gives InitUnityCount no setter, so this getter is its
			// only accessor.
			AvatarProject.CountRaiser ret = obj.InitUnityCount;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InitUnityCount on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_DressModuleCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			// Read-only in the same way as InitUnityCount.
			AvatarProject.CountRaiser ret = obj.DressModuleCount;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DressModuleCount on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PreviousIsGameScene(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			// Read-only boolean, pushed as a Lua boolean.
			System.Boolean ret = obj.PreviousIsGameScene;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PreviousIsGameScene on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			// Instance is static, so no receiver is read from the stack, and Lua reads it from the
			// class table itself.
			ToLua.PushObject(L, AvatarProject.NativeMsgManager.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_APKVersion(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			System.String ret = obj.APKVersion;
			// Read-only string, pushed as a Lua string.
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index APKVersion on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_startAudioDel(IntPtr L)
	{
		// Has no try block and reads no receiver. It creates a new EventObject tagged with the
		// delegate type on every read, and Lua combines that object with a function through + or
		// -.
		ToLua.Push(L, new EventObject(typeof(AvatarProject.NativeMsgManager.SetStartAudioMixingDel)));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_OnAwakeUnity(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			// Assignment replaces the whole OnAwakeUnity delegate, dropping any handlers that were
			// combined into it before.
			System.Action<UserInfo> arg0 = (System.Action<UserInfo>)ToLua.CheckDelegate<System.Action<UserInfo>>(L, 2);
			obj.OnAwakeUnity = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index OnAwakeUnity on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_OnBackPress(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			// Uses CheckObject rather than CheckDelegate because the value is an
			// InsertableDelegate object, which Lua must have obtained from C#.
			AvatarProject.InsertableDelegate<System.Action> arg0 = (AvatarProject.InsertableDelegate<System.Action>)ToLua.CheckObject<AvatarProject.InsertableDelegate<System.Action>>(L, 2);
			obj.OnBackPress = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index OnBackPress on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_MZGalleryBackHandler(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			System.Action arg0 = (System.Action)ToLua.CheckDelegate<System.Action>(L, 2);
			obj.MZGalleryBackHandler = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index MZGalleryBackHandler on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_LoginFromMZ(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			// luaL_checkboolean raises a Lua error unless slot 2 holds a boolean.
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.LoginFromMZ = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoginFromMZ on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_stopAudioAction(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			// Assignment replaces stopAudioAction outright, and the pause, resume and volume
			// setters below do the same for their fields.
			System.Func<System.Int32> arg0 = (System.Func<System.Int32>)ToLua.CheckDelegate<System.Func<System.Int32>>(L, 2);
			obj.stopAudioAction = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index stopAudioAction on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_pauseAudioAction(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			System.Func<System.Int32> arg0 = (System.Func<System.Int32>)ToLua.CheckDelegate<System.Func<System.Int32>>(L, 2);
			obj.pauseAudioAction = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pauseAudioAction on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_resumeAudioAction(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			System.Func<System.Int32> arg0 = (System.Func<System.Int32>)ToLua.CheckDelegate<System.Func<System.Int32>>(L, 2);
			obj.resumeAudioAction = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index resumeAudioAction on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_adjustVolueAction(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)o;
			System.Action<System.Int32> arg0 = (System.Action<System.Int32>)ToLua.CheckDelegate<System.Action<System.Int32>>(L, 2);
			obj.adjustVolueAction = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index adjustVolueAction on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_startAudioDel(IntPtr L)
	{
		try
		{
			// The non-generic CheckObject with an explicit Type performs the same receiver check
			// as the other wrappers.
			AvatarProject.NativeMsgManager obj = (AvatarProject.NativeMsgManager)ToLua.CheckObject(L, 1, typeof(AvatarProject.NativeMsgManager));
			EventObject op = null;

			// Only userdata can be the EventObject produced by += or -=, so a function or nil
			// assigned directly is rejected with the message below.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				// A userdata of another type fails this cast and is reported through the catch.
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'AvatarProject.NativeMsgManager.startAudioDel' can only appear on the left hand side of += or -= when used outside of the type 'AvatarProject.NativeMsgManager'");
			}

			// Add and Sub come from Lua's + and - on the value returned by get_startAudioDel. An
			// EventObject carrying any other op falls through both branches and changes nothing.
			if (op.op == EventOp.Add)
			{
				// op.func is cast to the event's delegate type, so a function wrapped as a
				// different delegate type fails here.
				AvatarProject.NativeMsgManager.SetStartAudioMixingDel ev = (AvatarProject.NativeMsgManager.SetStartAudioMixingDel)op.func;
				obj.startAudioDel += ev;
			}
			else if (op.op == EventOp.Sub)
			{
				AvatarProject.NativeMsgManager.SetStartAudioMixingDel ev = (AvatarProject.NativeMsgManager.SetStartAudioMixingDel)op.func;
				// Removal follows C# delegate equality: only a delegate equal to one already added
				// is taken off, and otherwise the event stays as it was.
				obj.startAudioDel -= ev;
			}

			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AvatarProject_NativeMsgManager_SetStartAudioMixingDel(IntPtr L)
	{
		try
		{
			// count is read before slot 1 is checked, so it includes the function itself.
			int count = LuaDLL.lua_gettop(L);
			// Slot 1 has to be a Lua function, so a call with no arguments fails here.
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			// One argument builds a delegate that calls the function on its own, as in
			// SetStartAudioMixingDel(f).
			if (count == 1)
			{
				System.Delegate d = DelegateTraits<AvatarProject.NativeMsgManager.SetStartAudioMixingDel>.Create(func);
				ToLua.Push(L, d);
			}
			else
			{
				// With two or more arguments, slot 2 has to be a table, which is bound as self, as
				// in SetStartAudioMixingDel(f, obj). Values past slot 2 are not read.
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				System.Delegate d = DelegateTraits<AvatarProject.NativeMsgManager.SetStartAudioMixingDel>.Create(func, self);
				ToLua.Push(L, d);
			}

			// Either branch leaves exactly one delegate on the stack.
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
