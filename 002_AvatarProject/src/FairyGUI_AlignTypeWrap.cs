/*
 * Exposes the FairyGUI.AlignType enum to Lua as read-only Left, Center and Right values plus
 * IntToEnum. It also installs Push and CheckType into ToLua's generic traits, so other wrappers
 * can push and type-check AlignType arguments.
 */
using System;
using LuaInterface;
using EnumType = FairyGUI.AlignType;

public class FairyGUI_AlignTypeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(EnumType));
		L.RegVar("Left", get_Left, null);
		L.RegVar("Center", get_Center, null);
		L.RegVar("Right", get_Right, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
		TypeTraits<FairyGUI.AlignType>.Check = CheckType;
		StackTraits<FairyGUI.AlignType>.Push = Push;
	}

	static void Push(IntPtr L, FairyGUI.AlignType arg)
	{
		ToLua.Push(L, arg);
	}

	static bool CheckType(IntPtr L, int pos)
	{
		return TypeChecker.CheckEnumType(typeof(FairyGUI.AlignType), L, pos);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Left(IntPtr L)
	{
		ToLua.Push(L, EnumType.Left);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Center(IntPtr L)
	{
		ToLua.Push(L, EnumType.Center);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Right(IntPtr L)
	{
		ToLua.Push(L, EnumType.Right);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// There is no range check: lua_tonumber gives 0 for a non-number, and any integer, even
		// one matching no named member, is cast and pushed as an AlignType.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		EnumType o = (EnumType)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
