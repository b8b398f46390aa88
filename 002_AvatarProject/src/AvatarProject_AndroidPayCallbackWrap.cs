/*
 * Exposes AndroidPayCallback, an AndroidJavaProxy subclass, to Lua. Scripts can create one with
 * New, call onResult with an integer code, and read or replace its onFinish delegate. New accepts
 * no arguments, while onResult takes the callback object in slot 1 and the code in slot 2.
 */
using System;
using LuaInterface;

public class AvatarProject_AndroidPayCallbackWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AvatarProject.AndroidPayCallback), typeof(UnityEngine.AndroidJavaProxy), null);
		L.RegFunction("onResult", new LuaCSFunction(AvatarProject_AndroidPayCallbackWrap.onResult));
		L.RegFunction("New", new LuaCSFunction(AvatarProject_AndroidPayCallbackWrap._CreateAvatarProject_AndroidPayCallback));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("onFinish", new LuaCSFunction(AvatarProject_AndroidPayCallbackWrap.get_onFinish), new LuaCSFunction(AvatarProject_AndroidPayCallbackWrap.set_onFinish));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateAvatarProject_AndroidPayCallback(IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop counts the arguments. Only a call with none builds the object, and any
			// argument at all raises the invalid-arguments error.
			if (LuaDLL.lua_gettop(L) == 0)
			{
				AvatarProject.AndroidPayCallback obj = new AvatarProject.AndroidPayCallback();
				ToLua.PushObject(L, obj);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AvatarProject.AndroidPayCallback.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int onResult(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.AndroidPayCallback androidPayCallback = (AvatarProject.AndroidPayCallback)ToLua.CheckObject<AvatarProject.AndroidPayCallback>(L, 1);
			// The int cast truncates the Lua number toward zero, so 2.9 becomes 2 and -1.5 becomes
			// -1.
			int num = (int)LuaDLL.luaL_checknumber(L, 2);
			androidPayCallback.onResult(num);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_onFinish(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Action<int> onFinish = ((AvatarProject.AndroidPayCallback)obj).onFinish;
			// Push hands Lua the current Action<int>, so a script can inspect or call the existing
			// handler.
			ToLua.Push(L, onFinish);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index onFinish on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_onFinish(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarProject.AndroidPayCallback androidPayCallback = (AvatarProject.AndroidPayCallback)obj;
			// CheckDelegate<Action<int>> wraps the Lua function in slot 2, so onFinish can later
			// call back into Lua with an int.
			Action<int> onFinish = (Action<int>)ToLua.CheckDelegate<Action<int>>(L, 2);
			androidPayCallback.onFinish = onFinish;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index onFinish on a nil value");
		}
		return result;
	}
}
