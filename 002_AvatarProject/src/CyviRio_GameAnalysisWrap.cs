/*
 * Exposes the static members of CyviRio.GameAnalysis to Lua. Register binds each Lua name to a
 * callback. Each callback reads its arguments from the Lua stack, calls the matching static C#
 * member and returns how many values it pushed. Overloads are chosen by argument count from
 * lua_gettop. Any C# exception becomes a Lua error through toluaL_exception instead of escaping
 * into native code. GameID is shared static state that Lua both reads and assigns through a getter
 * and setter pair.
 */
using System;
using LuaInterface;

public class CyviRio_GameAnalysisWrap
{
	public static void Register(LuaState L)
	{
		// Opens the class table that every RegFunction and RegVar attaches to, so those calls must
		// stay between BeginClass and EndClass.
		L.BeginClass(typeof(CyviRio.GameAnalysis), typeof(System.Object));
		L.RegFunction("RecordGameAys", new LuaCSFunction(RecordGameAys));
		L.RegFunction("OnEvent", new LuaCSFunction(OnEvent));
		L.RegFunction("UMengOnEvent", new LuaCSFunction(UMengOnEvent));
		// The Lua names differ from the C# calls: UMeng_QMNLOnEvent calls UMeng_BELVILIAOnEvent,
		// and QMNLOnEvent calls BELVILIAOnEvent.
		L.RegFunction("UMeng_QMNLOnEvent", new LuaCSFunction(UMeng_QMNLOnEvent));
		L.RegFunction("QMNLOnEvent", new LuaCSFunction(QMNLOnEvent));
		L.RegFunction("New", new LuaCSFunction(_CreateCyviRio_GameAnalysis));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Reading GameID from Lua runs get_GameID, and assigning it runs set_GameID.
		L.RegVar("GameID", new LuaCSFunction(get_GameID), new LuaCSFunction(set_GameID));
		L.EndClass();
	}

	/// <summary>
	/// This attribute lets ahead-of-time compiled builds pass the static method to native Lua as a
	/// callback.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateCyviRio_GameAnalysis(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only the no-argument constructor is exposed, so New with any argument raises a Lua
			// error.
			if (count == 0)
			{
				CyviRio.GameAnalysis obj = new CyviRio.GameAnalysis();
				ToLua.PushObject(L, obj);
				// The return value is the number of results pushed, here the one new object.
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CyviRio.GameAnalysis.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RecordGameAys(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// The overload is chosen by count: 0, 1 or 2 arguments map to the three C# overloads,
			// and 3 or more raise a Lua error.
			if (count == 0)
			{
				CyviRio.GameAnalysis.RecordGameAys();
				return 0;
			}
			else if (count == 1)
			{
				CyviRio.GameAysData arg0 = (CyviRio.GameAysData)ToLua.CheckObject<CyviRio.GameAysData>(L, 1);
				CyviRio.GameAnalysis.RecordGameAys(arg0);
				return 0;
			}
			else if (count == 2)
			{
				CyviRio.GameAysData arg0 = (CyviRio.GameAysData)ToLua.CheckObject<CyviRio.GameAysData>(L, 1);
				AvatarProject.EAnalysisPlatform arg1 = (AvatarProject.EAnalysisPlatform)ToLua.CheckObject(L, 2, typeof(AvatarProject.EAnalysisPlatform));
				CyviRio.GameAnalysis.RecordGameAys(arg0, arg1);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: CyviRio.GameAnalysis.RecordGameAys");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnEvent(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				// ToLua's string check must accept the first argument, otherwise a Lua error is
				// raised.
				string arg0 = ToLua.CheckString(L, 1);
				CyviRio.GameAnalysis.OnEvent(arg0);
				return 0;
			}
			else if (count == 2)
			{
				string arg0 = ToLua.CheckString(L, 1);
				AvatarProject.EAnalysisPlatform arg1 = (AvatarProject.EAnalysisPlatform)ToLua.CheckObject(L, 2, typeof(AvatarProject.EAnalysisPlatform));
				CyviRio.GameAnalysis.OnEvent(arg0, arg1);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: CyviRio.GameAnalysis.OnEvent");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UMengOnEvent(IntPtr L)
	{
		try
		{
			// Exactly one argument is required, and CheckArgsCount raises a Lua error for any
			// other count.
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			CyviRio.GameAnalysis.UMengOnEvent(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UMeng_QMNLOnEvent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			CyviRio.GameAnalysis.UMeng_BELVILIAOnEvent(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int QMNLOnEvent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			CyviRio.GameAnalysis.BELVILIAOnEvent(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_GameID(IntPtr L)
	{
		try
		{
			// GameID is returned as a Lua integer, and the 1 tells Lua one value was pushed.
			LuaDLL.lua_pushinteger(L, CyviRio.GameAnalysis.GameID);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_GameID(IntPtr L)
	{
		try
		{
			// For a static property, index 1 holds the class table and index 2 the assigned value.
			// luaL_checknumber rejects non-numbers, and the cast truncates toward zero, so
			// assigning 7.9 stores 7.
			CyviRio.GameAnalysis.GameID = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
