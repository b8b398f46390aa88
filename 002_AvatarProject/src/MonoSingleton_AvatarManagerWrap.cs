/*
 * Binds the AvatarManager singleton to Lua as a class named MonoSingleton_AvatarManager that
 * inherits from MonoBehaviour. It exposes static lifecycle calls, an instance-level DestroySelf,
 * Unity object equality and a read-only instance property. Register must run on the LuaState
 * first. Each callback validates the argument count, calls through to MonoSingleton<AvatarManager>
 * and pushes at most one result.
 */
using System;
using LuaInterface;

public class MonoSingleton_AvatarManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(MonoSingleton<AvatarManager>), typeof(UnityEngine.MonoBehaviour), "MonoSingleton_AvatarManager");
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("DestroyInstance", DestroyInstance);
		L.RegFunction("ClearDestroy", ClearDestroy);
		L.RegFunction("DestroySelf", DestroySelf);
		L.RegFunction("HasInstance", HasInstance);
		// __eq casts both operands to UnityEngine.Object so Unity's overloaded == decides, which
		// treats a destroyed object as equal to null; an operand that is not a Unity object fails
		// the cast and becomes a Lua error.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Passing null as the setter makes instance read-only from Lua; only the getter
		// get_instance is bound.
		L.RegVar("instance", get_instance, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			AvatarManager o = MonoSingleton<AvatarManager>.GetInstance();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroyInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			MonoSingleton<AvatarManager>.DestroyInstance();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearDestroy(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			MonoSingleton<AvatarManager>.ClearDestroy();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroySelf(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// DestroySelf is an instance method, so the singleton object must be the first
			// argument, as in a colon call obj:DestroySelf().
			MonoSingleton<AvatarManager> obj = (MonoSingleton<AvatarManager>)ToLua.CheckObject<MonoSingleton<AvatarManager>>(L, 1);
			obj.DestroySelf();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HasInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool o = MonoSingleton<AvatarManager>.HasInstance();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_instance(IntPtr L)
	{
		try
		{
			// Unlike the other callbacks there is no argument-count check; the getter pushes the
			// current static instance value as it stands.
			ToLua.Push(L, MonoSingleton<AvatarManager>.instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
