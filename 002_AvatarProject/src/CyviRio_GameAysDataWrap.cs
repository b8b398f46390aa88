/*
 * Lets Lua read and write the gid, ts and eventId fields of a CyviRio.GameAysData object. No New
 * is registered, so Lua can only reach instances made elsewhere, such as the event types whose
 * wrappers name this type as their base. Every accessor takes the object from stack index 1, and
 * setters take the new value from index 2.
 */
using System;
using LuaInterface;

public class CyviRio_GameAysDataWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(CyviRio.GameAysData), typeof(System.Object));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("gid", new LuaCSFunction(get_gid), new LuaCSFunction(set_gid));
		L.RegVar("ts", new LuaCSFunction(get_ts), new LuaCSFunction(set_ts));
		L.RegVar("eventId", new LuaCSFunction(get_eventId), new LuaCSFunction(set_eventId));
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_gid(IntPtr L)
	{
		// o is declared outside the try so the catch can use it. If o is still null there,
		// toluaL_exception can report the nil-index message given below.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// A receiver of another type makes this cast throw, and the catch turns that into a
			// Lua error.
			CyviRio.GameAysData obj = (CyviRio.GameAysData)o;
			int ret = obj.gid;
			// The 1 returned tells Lua that exactly one value was pushed.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index gid on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ts(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.GameAysData obj = (CyviRio.GameAysData)o;
			string ret = obj.ts;
			// ts is a string field, so it is pushed as a Lua string.
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ts on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_eventId(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.GameAysData obj = (CyviRio.GameAysData)o;
			int ret = obj.eventId;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eventId on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_gid(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.GameAysData obj = (CyviRio.GameAysData)o;
			// luaL_checknumber raises a Lua error for a non-number, and the cast truncates toward
			// zero, so 12.6 stores 12.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.gid = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index gid on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ts(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.GameAysData obj = (CyviRio.GameAysData)o;
			// The value at index 2 must pass ToLua's string check before ts is overwritten.
			string arg0 = ToLua.CheckString(L, 2);
			obj.ts = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ts on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_eventId(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.GameAysData obj = (CyviRio.GameAysData)o;
			// eventId is converted the same way as gid, so -3.7 stores -3.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.eventId = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eventId on a nil value");
		}
	}
}
