/*
 * Makes Game_MatchBegin_Event constructible from Lua with New(), which accepts no arguments, and
 * gives it tostring support. It registers no properties of its own, only the link to its
 * GameAysData base.
 */
using System;
using LuaInterface;

public class CyviRio_Game_MatchBegin_EventWrap {
	public static void Register(LuaState L) {
		L.BeginClass(typeof(CyviRio.Game_MatchBegin_Event), typeof(CyviRio.GameAysData), null);
		L.RegFunction("New", _CreateCyviRio_Game_MatchBegin_Event);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCyviRio_Game_MatchBegin_Event(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);

			if (count == 0) {
				CyviRio.Game_MatchBegin_Event obj = new CyviRio.Game_MatchBegin_Event();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else {
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CyviRio.Game_MatchBegin_Event.New");
			}
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
