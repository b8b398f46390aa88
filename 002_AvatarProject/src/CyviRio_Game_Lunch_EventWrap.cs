/*
 * Registers Game_Lunch_Event with Lua: a zero-argument New that pushes the new instance, a
 * tostring handler, and a FromPage property read and written as a Lua string.
 */
using System;
using LuaInterface;

public class CyviRio_Game_Lunch_EventWrap {
	public static void Register(LuaState L) {
		L.BeginClass(typeof(CyviRio.Game_Lunch_Event), typeof(CyviRio.GameAysData), null);
		L.RegFunction("New", _CreateCyviRio_Game_Lunch_Event);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("FromPage", get_FromPage, set_FromPage);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCyviRio_Game_Lunch_Event(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);

			if (count == 0) {
				CyviRio.Game_Lunch_Event obj = new CyviRio.Game_Lunch_Event();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else {
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CyviRio.Game_Lunch_Event.New");
			}
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FromPage(IntPtr L) {
		object o = null;

		try {
			// If the value at index 1 is nil, o stays null and reading FromPage throws, which the
			// catch turns into the nil-index error. A value of another type fails at the cast
			// instead.
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_Lunch_Event obj = (CyviRio.Game_Lunch_Event)o;
			string ret = obj.FromPage;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index FromPage on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_FromPage(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_Lunch_Event obj = (CyviRio.Game_Lunch_Event)o;
			// CheckString raises a Lua error unless argument 2 can be read as a string.
			string arg0 = ToLua.CheckString(L, 2);
			obj.FromPage = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index FromPage on a nil value");
		}
	}
}
