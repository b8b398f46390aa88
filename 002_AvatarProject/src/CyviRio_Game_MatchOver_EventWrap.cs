/*
 * Exposes Game_MatchOver_Event to Lua with a zero-argument New, tostring support and six integer
 * properties: PlayerRank, During, Mode, Scene, Map and IfQuit. Every property has a getter that
 * reads the instance at stack index 1 and pushes the field with lua_pushinteger. Each also has a
 * setter that reads a number at index 2, truncates it to int and stores it. All callbacks share
 * one shape: they catch any exception and hand it, together with the target object and a
 * property-specific nil-index message, to toluaL_exception.
 */
using System;
using LuaInterface;

public class CyviRio_Game_MatchOver_EventWrap {
	public static void Register(LuaState L) {
		// The class is registered with GameAysData as its base type, the same as the other event
		// wrappers, so all of them share one Lua parent.
		L.BeginClass(typeof(CyviRio.Game_MatchOver_Event), typeof(CyviRio.GameAysData), null);
		L.RegFunction("New", _CreateCyviRio_Game_MatchOver_Event);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar binds a name to a getter and setter pair. To add a property, write both
		// callbacks and register them here before EndClass.
		L.RegVar("PlayerRank", get_PlayerRank, set_PlayerRank);
		L.RegVar("During", get_During, set_During);
		L.RegVar("Mode", get_Mode, set_Mode);
		L.RegVar("Scene", get_Scene, set_Scene);
		L.RegVar("Map", get_Map, set_Map);
		L.RegVar("IfQuit", get_IfQuit, set_IfQuit);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCyviRio_Game_MatchOver_Event(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);

			// Any argument, including the class table passed by a colon call, makes count nonzero
			// and sends the call to luaL_throw with the constructor message.
			if (count == 0) {
				CyviRio.Game_MatchOver_Event obj = new CyviRio.Game_MatchOver_Event();
				// PushObject hands the new instance to Lua, and returning 1 tells Lua that one
				// result is on the stack.
				ToLua.PushObject(L, obj);
				return 1;
			}
			else {
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CyviRio.Game_MatchOver_Event.New");
			}
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PlayerRank(IntPtr L) {
		// o is declared outside the try so the catch can report whether the target itself was nil.
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			// A null o throws NullReferenceException here, and a wrong type throws
			// InvalidCastException one line earlier; both are caught below.
			int ret = obj.PlayerRank;
			// lua_pushinteger puts the field on the stack as the single return value.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PlayerRank on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_During(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			int ret = obj.During;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index During on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Mode(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			int ret = obj.Mode;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Mode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Scene(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			int ret = obj.Scene;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Scene on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Map(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			int ret = obj.Map;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Map on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IfQuit(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			// IfQuit is carried as an int like the others, so Lua sees a number, not a boolean. A
			// test such as if e.IfQuit then is true even for 0, because Lua treats only nil and
			// false as false.
			int ret = obj.IfQuit;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IfQuit on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PlayerRank(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			// Setters take the value at index 2. luaL_checknumber raises a Lua error for a
			// non-number, and the cast truncates toward zero, so 2.8 stores 2 and -2.8 stores -2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.PlayerRank = arg0;
			// Returning 0 pushes no results, so the assignment in Lua yields nothing.
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PlayerRank on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_During(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.During = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index During on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Mode(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.Mode = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Mode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Scene(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.Scene = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Scene on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Map(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.Map = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Map on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IfQuit(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			CyviRio.Game_MatchOver_Event obj = (CyviRio.Game_MatchOver_Event)o;
			// Booleans are rejected by luaL_checknumber, so IfQuit must be set from Lua with a
			// number.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.IfQuit = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IfQuit on a nil value");
		}
	}
}
