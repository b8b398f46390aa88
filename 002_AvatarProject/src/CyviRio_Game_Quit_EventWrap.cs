/*
 * Binds CyviRio.Game_Quit_Event to Lua as a subclass of GameAysData, adding a string FromPage and
 * an integer During to the inherited fields. New builds an empty instance. Accessors read the
 * object at stack index 1, setters take the value at index 2, and any C# exception is converted
 * into a Lua error.
 */
using System;
using LuaInterface;

public class CyviRio_Game_Quit_EventWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(CyviRio.Game_Quit_Event), typeof(CyviRio.GameAysData));
		L.RegFunction("New", new LuaCSFunction(_CreateCyviRio_Game_Quit_Event));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("FromPage", new LuaCSFunction(get_FromPage), new LuaCSFunction(set_FromPage));
		L.RegVar("During", new LuaCSFunction(get_During), new LuaCSFunction(set_During));
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateCyviRio_Game_Quit_Event(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only a zero-argument New is supported, and extra arguments raise a Lua error.
			if (count == 0)
			{
				CyviRio.Game_Quit_Event obj = new CyviRio.Game_Quit_Event();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CyviRio.Game_Quit_Event.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_FromPage(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// A nil or wrongly typed receiver makes this cast throw, and the catch then reports
			// the nil-index message.
			CyviRio.Game_Quit_Event obj = (CyviRio.Game_Quit_Event)o;
			string ret = obj.FromPage;
			// FromPage is a string, so it is pushed with lua_pushstring rather than as an integer.
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index FromPage on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_During(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_Quit_Event obj = (CyviRio.Game_Quit_Event)o;
			// During is an int field and is returned as a Lua integer.
			int ret = obj.During;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index During on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_FromPage(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_Quit_Event obj = (CyviRio.Game_Quit_Event)o;
			// The value at index 2 must pass ToLua's string check before FromPage is replaced.
			string arg0 = ToLua.CheckString(L, 2);
			obj.FromPage = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index FromPage on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_During(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_Quit_Event obj = (CyviRio.Game_Quit_Event)o;
			// luaL_checknumber rejects non-numbers, and the cast truncates, so assigning 30.8
			// stores 30.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.During = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index During on a nil value");
		}
	}
}
