/*
 * Exposes the Game_LoadingBegin_Event class to Lua through ToLua. Register opens a class table
 * with GameAysData as its base, binds a zero-argument New, tostring support and a FromPage
 * property, then closes it. Each callback reads its arguments from the Lua stack, with the target
 * object at index 1, and returns how many values it pushed back.
 */
using System;
using LuaInterface;

public class CyviRio_Game_LoadingBegin_EventWrap {
	public static void Register(LuaState L) {
		// BeginClass and EndClass must bracket every RegFunction and RegVar call, because those
		// calls attach to the class currently being built.
		L.BeginClass(typeof(CyviRio.Game_LoadingBegin_Event), typeof(CyviRio.GameAysData), null);
		L.RegFunction("New", _CreateCyviRio_Game_LoadingBegin_Event);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("FromPage", get_FromPage, set_FromPage);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCyviRio_Game_LoadingBegin_Event(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);

			if (count == 0) {
				CyviRio.Game_LoadingBegin_Event obj = new CyviRio.Game_LoadingBegin_Event();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else {
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CyviRio.Game_LoadingBegin_Event.New");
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
			CyviRio.Game_LoadingBegin_Event obj = (CyviRio.Game_LoadingBegin_Event)o;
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
			CyviRio.Game_LoadingBegin_Event obj = (CyviRio.Game_LoadingBegin_Event)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.FromPage = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index FromPage on a nil value");
		}
	}
}
