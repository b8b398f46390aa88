/*
 * Exposes the SurpriseBoxSO asset type to Lua as a subclass of ScriptableObject, with a
 * parameterless New, equality and tostring hooks, and a read/write BoxConfigs array. Register must
 * be called on the LuaState first. The callbacks use the same stack layout as the config wrapper:
 * object in slot 1, new value in slot 2.
 */
using System;
using LuaInterface;

public class SurpriseBoxSOWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SurpriseBoxSO), typeof(UnityEngine.ScriptableObject), null);
		L.RegFunction("New", new LuaCSFunction(_CreateSurpriseBoxSO));
		L.RegFunction("__eq", new LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("BoxConfigs", new LuaCSFunction(get_BoxConfigs), new LuaCSFunction(set_BoxConfigs));
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateSurpriseBoxSO(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				SurpriseBoxSO box = new SurpriseBoxSO();
				// The box is pushed through the UnityEngine.Object overload, so Lua receives it as
				// a Unity object.
				ToLua.Push(L, (UnityEngine.Object)box);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: SurpriseBoxSO.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Uses Unity's overloaded ==, so a destroyed object compares equal to a nil argument.
			bool ret = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_BoxConfigs(IntPtr L)
	{
		object target = null;

		try
		{
			target = ToLua.ToObject(L, 1);
			SurpriseBoxSO box = (SurpriseBoxSO)target;
			SurpriseBoxSOConfig[] ret = box.BoxConfigs;
			// The cast to Array selects the general array overload of Push.
			ToLua.Push(L, (Array)ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, target, "attempt to index BoxConfigs on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_BoxConfigs(IntPtr L)
	{
		object target = null;

		try
		{
			target = ToLua.ToObject(L, 1);
			SurpriseBoxSO box = (SurpriseBoxSO)target;
			// CheckObjectArray raises a Lua error when slot 2 cannot be read as a
			// SurpriseBoxSOConfig array; otherwise the whole array replaces BoxConfigs.
			SurpriseBoxSOConfig[] value = ToLua.CheckObjectArray<SurpriseBoxSOConfig>(L, 2);
			box.BoxConfigs = value;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, target, "attempt to index BoxConfigs on a nil value");
		}
	}
}
