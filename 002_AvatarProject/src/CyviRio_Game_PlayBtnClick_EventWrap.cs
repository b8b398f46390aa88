/*
 * Binds CyviRio.Game_PlayBtnClick_Event to Lua with GameAysData registered as its base class.
 * Instances created with New therefore also reach gid, ts and eventId through the base wrapper.
 * Mode, Scene and Map are integer properties: each getter pushes its field as a Lua integer, and
 * each setter truncates the assigned Lua number to int. A filled-in object of this type is what
 * Lua can pass where RecordGameAys takes a GameAysData argument.
 */
using System;
using LuaInterface;

public class CyviRio_Game_PlayBtnClick_EventWrap
{
	public static void Register(LuaState L)
	{
		// The second type is the Lua base class, so lookups not registered here fall through to
		// the GameAysData bindings.
		L.BeginClass(typeof(CyviRio.Game_PlayBtnClick_Event), typeof(CyviRio.GameAysData));
		L.RegFunction("New", new LuaCSFunction(_CreateCyviRio_Game_PlayBtnClick_Event));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("Mode", new LuaCSFunction(get_Mode), new LuaCSFunction(set_Mode));
		L.RegVar("Scene", new LuaCSFunction(get_Scene), new LuaCSFunction(set_Scene));
		L.RegVar("Map", new LuaCSFunction(get_Map), new LuaCSFunction(set_Map));
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateCyviRio_Game_PlayBtnClick_Event(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only a zero-argument New is accepted, and any arguments raise a Lua error.
			if (count == 0)
			{
				CyviRio.Game_PlayBtnClick_Event obj = new CyviRio.Game_PlayBtnClick_Event();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CyviRio.Game_PlayBtnClick_Event.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Mode(IntPtr L)
	{
		object o = null;

		try
		{
			// The receiver sits at stack index 1. If it is nil or of another type, the cast below
			// throws and the catch reports the error.
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_PlayBtnClick_Event obj = (CyviRio.Game_PlayBtnClick_Event)o;
			int ret = obj.Mode;
			// The 1 returned tells Lua that Mode was pushed as one result.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Mode on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Scene(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_PlayBtnClick_Event obj = (CyviRio.Game_PlayBtnClick_Event)o;
			// Scene is read the same way as Mode, as a plain int.
			int ret = obj.Scene;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Scene on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Map(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_PlayBtnClick_Event obj = (CyviRio.Game_PlayBtnClick_Event)o;
			// Map is pushed as a Lua integer like the other two fields.
			int ret = obj.Map;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Map on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_Mode(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_PlayBtnClick_Event obj = (CyviRio.Game_PlayBtnClick_Event)o;
			// A non-numeric value raises a Lua error here. A number is truncated toward zero, so
			// -2.5 stores -2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.Mode = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Mode on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_Scene(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_PlayBtnClick_Event obj = (CyviRio.Game_PlayBtnClick_Event)o;
			// The new value is at index 2, and the object stays at index 1.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.Scene = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Scene on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_Map(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_PlayBtnClick_Event obj = (CyviRio.Game_PlayBtnClick_Event)o;
			// The same truncation applies, so 4.99 stores 4.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.Map = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Map on a nil value");
		}
	}
}
