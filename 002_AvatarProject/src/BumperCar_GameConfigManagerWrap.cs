/// <summary>
/// Binds BumperCar.GameConfigManager to a tolua LuaState so Lua scripts can construct it, call its
/// methods, and read or write five of its fields. Register maps each Lua-visible name to a static
/// callback below. Each callback receives the raw Lua state, takes the instance from stack slot 1
/// (colon-call syntax), converts the remaining slots, calls the C# member, and returns how many
/// values it pushed back. Any C# exception is caught and raised as a Lua error, so failures surface
/// in the calling script instead of crossing the native boundary. Methods type-check their self
/// argument, while field accessors only cast it.
/// </summary>
public class BumperCar_GameConfigManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// The base type passed here lets Lua look up members inherited from CyviRio.CGameSystem,
		// so it must be registered before this class is used.
		L.BeginClass(typeof(BumperCar.GameConfigManager), typeof(CyviRio.CGameSystem));
		// Each RegFunction string is the key Lua code uses on the class table, so renaming one
		// changes the script-side API with no compile error.
		L.RegFunction("SysInitial", SysInitial);
		L.RegFunction("SysEnter", SysEnter);
		L.RegFunction("RandomSelectLevel", RandomSelectLevel);
		L.RegFunction("GetRandomLevelPoint", GetRandomLevelPoint);
		L.RegFunction("GetCurLevelConfig", GetCurLevelConfig);
		L.RegFunction("SysLeave", SysLeave);
		L.RegFunction("RecordDuring", RecordDuring);
		L.RegFunction("GetDuring", GetDuring);
		L.RegFunction("CacheUserData", CacheUserData);
		L.RegFunction("GetUserInfoByIndex", GetUserInfoByIndex);
		L.RegFunction("GetAICount", GetAICount);
		// New is exposed as the constructor, and __tostring lets Lua's tostring() print the
		// wrapped object through tolua's shared helper.
		L.RegFunction("New", _CreateBumperCar_GameConfigManager);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// RegVar pairs a getter with a setter, so reading or assigning these names in Lua goes
		// through the get_ and set_ callbacks below.
		L.RegVar("levelIndex", get_levelIndex, set_levelIndex);
		L.RegVar("actorFirstY", get_actorFirstY, set_actorFirstY);
		L.RegVar("GameQuitState", get_GameQuitState, set_GameQuitState);
		L.RegVar("GameLoadState", get_GameLoadState, set_GameLoadState);
		L.RegVar("GameMode", get_GameMode, set_GameMode);
		// EndClass must follow the last registration for this type, matching the BeginClass above.
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the static method as callable from native Lua code, which AOT
	/// builds need for managed callbacks.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateBumperCar_GameConfigManager(System.IntPtr L)
	{
		try
		{
			// lua_gettop gives the argument count, and only New() with zero arguments matches the
			// parameterless constructor; for example, New(5) has count 1 and takes the
			// invalid-arguments branch.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				BumperCar.GameConfigManager obj = new BumperCar.GameConfigManager();
				// The new instance is left on the stack as userdata, and returning 1 tells Lua one
				// result was pushed.
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: BumperCar.GameConfigManager.New");
			}
		}
		catch (System.Exception e)
		{
			// Any exception, including one from the constructor, becomes a Lua error through
			// toluaL_exception instead of propagating into native code.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SysInitial(System.IntPtr L)
	{
		try
		{
			// A count of 1 is just the self argument, so obj:SysInitial(x) fails here before the
			// method runs.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject raises a Lua error if slot 1 holds something other than a
			// GameConfigManager, such as a different wrapped object.
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)LuaInterface.ToLua.CheckObject<BumperCar.GameConfigManager>(L, 1);
			obj.SysInitial();
			// Returning 0 means the Lua call yields no values.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SysEnter(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)LuaInterface.ToLua.CheckObject<BumperCar.GameConfigManager>(L, 1);
			// The bool result is pushed as a Lua boolean, so the script sees SysEnter's outcome
			// directly.
			bool o = obj.SysEnter();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RandomSelectLevel(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)LuaInterface.ToLua.CheckObject<BumperCar.GameConfigManager>(L, 1);
			// CheckDelegate turns the Lua function in slot 2 into an Action<string> that
			// RandomSelectLevel can invoke with a string.
			System.Action<string> arg0 = (System.Action<string>)LuaInterface.ToLua.CheckDelegate<System.Action<string>>(L, 2);
			obj.RandomSelectLevel(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetRandomLevelPoint(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)LuaInterface.ToLua.CheckObject<BumperCar.GameConfigManager>(L, 1);
			// Slot 2 is converted to a UnityEngine.Vector3 value, and the Vector3 result goes back
			// through ToLua.Push.
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 o = obj.GetRandomLevelPoint(arg0);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetCurLevelConfig(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)LuaInterface.ToLua.CheckObject<BumperCar.GameConfigManager>(L, 1);
			// The LevelConfig result is pushed with PushObject, so Lua gets a handle to the C#
			// object rather than a copied table.
			BumperCar.LevelConfig o = obj.GetCurLevelConfig();
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SysLeave(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)LuaInterface.ToLua.CheckObject<BumperCar.GameConfigManager>(L, 1);
			obj.SysLeave();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RecordDuring(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)LuaInterface.ToLua.CheckObject<BumperCar.GameConfigManager>(L, 1);
			// The enum in slot 2 is checked against EGameDuringType and unboxed by the cast;
			// GetDuring converts its argument the same way, so both accept the same values.
			BumperCar.EGameDuringType arg0 = (BumperCar.EGameDuringType)LuaInterface.ToLua.CheckObject(L, 2, typeof(BumperCar.EGameDuringType));
			obj.RecordDuring(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetDuring(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)LuaInterface.ToLua.CheckObject<BumperCar.GameConfigManager>(L, 1);
			BumperCar.EGameDuringType arg0 = (BumperCar.EGameDuringType)LuaInterface.ToLua.CheckObject(L, 2, typeof(BumperCar.EGameDuringType));
			// The int result is pushed as a Lua integer.
			int o = obj.GetDuring(arg0);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CacheUserData(System.IntPtr L)
	{
		try
		{
			// Three slots are expected: self plus two strings, which are validated before
			// CacheUserData is called, so a bad argument stops the call with nothing cached.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)LuaInterface.ToLua.CheckObject<BumperCar.GameConfigManager>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			string arg1 = LuaInterface.ToLua.CheckString(L, 3);
			obj.CacheUserData(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetUserInfoByIndex(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)LuaInterface.ToLua.CheckObject<BumperCar.GameConfigManager>(L, 1);
			// luaL_checknumber returns a double, and the cast truncates toward zero, so an index
			// of 2.9 from Lua becomes 2 and -0.5 becomes 0.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			System.Collections.Generic.KeyValuePair<System.Int32,System.String> o = obj.GetUserInfoByIndex(arg0);
			// PushValue is the struct overload used for the KeyValuePair<int,string> result.
			LuaInterface.ToLua.PushValue(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetAICount(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)LuaInterface.ToLua.CheckObject<BumperCar.GameConfigManager>(L, 1);
			// The AI count is pushed as a Lua integer.
			System.Int32 o = obj.GetAICount();
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_levelIndex(System.IntPtr L)
	{
		// o is declared outside the try so the catch can hand it to toluaL_exception along with
		// the nil-value message for the case where self was nil.
		object o = null;

		try
		{
			// ToObject does no type check; a wrong type fails at the cast with
			// InvalidCastException, and a nil slot leaves obj null so the field read throws, both
			// ending in the catch.
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)o;
			System.Int32 ret = obj.levelIndex;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index levelIndex on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_actorFirstY(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)o;
			System.Single ret = obj.actorFirstY;
			// The float field is widened to a Lua number.
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index actorFirstY on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_GameQuitState(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)o;
			BumperCar.EGameQuitState ret = obj.GameQuitState;
			// Enum fields go through ToLua.Push rather than lua_pushinteger.
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index GameQuitState on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_GameLoadState(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)o;
			BumperCar.EGameLoadState ret = obj.GameLoadState;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index GameLoadState on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_GameMode(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)o;
			BumperCar.EGameModeType ret = obj.GameMode;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index GameMode on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_levelIndex(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)o;
			// The same truncation applies as in GetUserInfoByIndex, so assigning 3.7 stores 3.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.levelIndex = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index levelIndex on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_actorFirstY(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)o;
			// The double is narrowed to float, so values beyond float precision are rounded; for
			// example, 0.1 is stored as the nearest float.
			System.Single arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.actorFirstY = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index actorFirstY on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_GameQuitState(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)o;
			// Slot 2 must hold an EGameQuitState; otherwise CheckObject raises an error and the
			// field keeps its old value.
			BumperCar.EGameQuitState arg0 = (BumperCar.EGameQuitState)LuaInterface.ToLua.CheckObject(L, 2, typeof(BumperCar.EGameQuitState));
			obj.GameQuitState = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index GameQuitState on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_GameLoadState(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)o;
			// As with GameQuitState, a value of another type in slot 2 stops the assignment before
			// the field changes.
			BumperCar.EGameLoadState arg0 = (BumperCar.EGameLoadState)LuaInterface.ToLua.CheckObject(L, 2, typeof(BumperCar.EGameLoadState));
			obj.GameLoadState = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index GameLoadState on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_GameMode(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.GameConfigManager obj = (BumperCar.GameConfigManager)o;
			// GameMode only accepts an EGameModeType value from slot 2.
			BumperCar.EGameModeType arg0 = (BumperCar.EGameModeType)LuaInterface.ToLua.CheckObject(L, 2, typeof(BumperCar.EGameModeType));
			obj.GameMode = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index GameMode on a nil value");
		}
	}
}
