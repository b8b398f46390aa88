/*
 * Exposes the FairyGUI.GLoader.GradientType enum to Lua through tolua. Register lists three
 * read-only values and an IntToEnum converter, then installs CheckType and Push as this enum's
 * generic check and push hooks.
 */
using System;
using UnityEngine;
using LuaInterface;

public class FairyGUI_GLoader_GradientTypeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(FairyGUI.GLoader.GradientType));
		// The null setter makes these values read-only from Lua.
		L.RegVar("L2R", get_L2R, null);
		L.RegVar("T2B", get_T2B, null);
		L.RegVar("NONE", get_NONE, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
		TypeTraits<FairyGUI.GLoader.GradientType>.Check = CheckType;
		StackTraits<FairyGUI.GLoader.GradientType>.Push = Push;
	}

	static void Push(IntPtr L, FairyGUI.GLoader.GradientType arg)
	{
		ToLua.Push(L, arg);
	}

	static bool CheckType(IntPtr L, int pos)
	{
		return TypeChecker.CheckEnumType(typeof(FairyGUI.GLoader.GradientType), L, pos);
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_L2R(IntPtr L)
	{
		ToLua.Push(L, FairyGUI.GLoader.GradientType.L2R);
		// Returns 1, the count of values left on the Lua stack.
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_T2B(IntPtr L)
	{
		ToLua.Push(L, FairyGUI.GLoader.GradientType.T2B);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_NONE(IntPtr L)
	{
		ToLua.Push(L, FairyGUI.GLoader.GradientType.NONE);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// The Lua number is truncated toward zero, so 1.9 becomes 1; the cast then accepts any
		// int, even one that matches no named value.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		FairyGUI.GLoader.GradientType o = (FairyGUI.GLoader.GradientType)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
