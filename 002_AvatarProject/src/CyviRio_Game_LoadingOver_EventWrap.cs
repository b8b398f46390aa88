/*
 * Binds Game_LoadingOver_Event for Lua in the same way as the other event wrappers, adding an
 * integer During property next to the string FromPage. Getters take the instance from stack index
 * 1 and push one result, while setters take the new value from index 2 and push nothing. Failures
 * inside any callback are caught and passed to toluaL_exception together with the target object,
 * so they surface as Lua errors instead of escaping into native code.
 */
using System;
using LuaInterface;

public class CyviRio_Game_LoadingOver_EventWrap {
	public static void Register(LuaState L) {
		L.BeginClass(typeof(CyviRio.Game_LoadingOver_Event), typeof(CyviRio.GameAysData), null);
		L.RegFunction("New", _CreateCyviRio_Game_LoadingOver_Event);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("FromPage", get_FromPage, set_FromPage);
		L.RegVar("During", get_During, set_During);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCyviRio_Game_LoadingOver_Event(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);

			// Only a call with no arguments builds an object. Calling it with a colon, as
			// Event:New(), leaves the class table on the stack, so count is 1 and the call is
			// rejected.
			if (count == 0) {
				CyviRio.Game_LoadingOver_Event obj = new CyviRio.Game_LoadingOver_Event();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else {
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CyviRio.Game_LoadingOver_Event.New");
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
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_LoadingOver_Event obj = (CyviRio.Game_LoadingOver_Event)o;
			string ret = obj.FromPage;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index FromPage on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_During(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_LoadingOver_Event obj = (CyviRio.Game_LoadingOver_Event)o;
			int ret = obj.During;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index During on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_FromPage(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_LoadingOver_Event obj = (CyviRio.Game_LoadingOver_Event)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.FromPage = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index FromPage on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_During(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_LoadingOver_Event obj = (CyviRio.Game_LoadingOver_Event)o;
			// luaL_checknumber rejects non-numbers, and the cast truncates toward zero, so 4.9
			// becomes 4.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.During = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index During on a nil value");
		}
	}
}
