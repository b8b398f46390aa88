/*
 * Exposes LuaMonoBehaviour to Lua through the tolua binding. Register declares the type with
 * MonoBehaviour as its base and maps equality, string conversion and eight fields to the static
 * callbacks below. Each callback receives the raw Lua state and reads the target object from stack
 * slot 1. It then either pushes one field value and returns 1, or reads a new value from slot 2,
 * stores it and returns 0. Every exception is caught and turned into a Lua error, so none escapes
 * the callback into the Lua runtime.
 */
using System;
using LuaInterface;

public class LuaMonoBehaviourWrap
{
	public static void Register(LuaState L)
	{
		// Every RegFunction and RegVar call must sit between BeginClass and EndClass, which
		// bracket the class table for LuaMonoBehaviour.
		L.BeginClass(typeof(LuaMonoBehaviour), typeof(UnityEngine.MonoBehaviour));
		// __eq is the Lua metamethod used when two of these values are compared with ==.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Each RegVar pairs a field name with a getter and a setter below, so reads of and
		// assignments to that name from Lua go to those callbacks.
		L.RegVar("luaScriptFile", get_luaScriptFile, set_luaScriptFile);
		L.RegVar("bSingleton", get_bSingleton, set_bSingleton);
		L.RegVar("luaUpdate", get_luaUpdate, set_luaUpdate);
		L.RegVar("luaFixedUpdate", get_luaFixedUpdate, set_luaFixedUpdate);
		L.RegVar("luaLateUpdate", get_luaLateUpdate, set_luaLateUpdate);
		L.RegVar("luaColliderEnter", get_luaColliderEnter, set_luaColliderEnter);
		L.RegVar("luaEnable", get_luaEnable, set_luaEnable);
		L.RegVar("luaDisable", get_luaDisable, set_luaDisable);
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets the method be called back from the native Lua runtime under ahead-of-time
	/// compilation. The int returned is the number of results left on the Lua stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			// Exactly two operands are required, and any other count raises an error through the
			// catch block.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, so a destroyed object compares equal
			// to null and two references to the same live object compare true.
			bool o = obj == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			// The two-argument form raises the exception as a Lua error without any object
			// context.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaScriptFile(IntPtr L)
	{
		// o is declared outside the try so the catch can pass along whatever was read from slot 1,
		// together with a message naming the field.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// A plain cast: if slot 1 holds some other type, the InvalidCastException becomes a
			// Lua error in the catch.
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			string ret = obj.luaScriptFile;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaScriptFile on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bSingleton(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			bool ret = obj.bSingleton;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bSingleton on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaUpdate(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			// Pushes the stored LuaFunction back to Lua with ToLua.Push. The five other
			// function-field getters below have the same shape and differ only in the field they
			// read.
			LuaInterface.LuaFunction ret = obj.luaUpdate;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaUpdate on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaFixedUpdate(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			LuaInterface.LuaFunction ret = obj.luaFixedUpdate;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaFixedUpdate on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaLateUpdate(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			LuaInterface.LuaFunction ret = obj.luaLateUpdate;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaLateUpdate on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaColliderEnter(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			LuaInterface.LuaFunction ret = obj.luaColliderEnter;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaColliderEnter on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaEnable(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			LuaInterface.LuaFunction ret = obj.luaEnable;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaEnable on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaDisable(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			LuaInterface.LuaFunction ret = obj.luaDisable;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaDisable on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaScriptFile(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			// Slot 2 holds the assigned value. CheckString raises an error on a value it cannot
			// read as a string, and the assignment below then never runs.
			string arg0 = ToLua.CheckString(L, 2);
			obj.luaScriptFile = arg0;
			// Setters leave nothing on the stack, hence 0.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaScriptFile on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bSingleton(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			// luaL_checkboolean validates slot 2 before the field is touched.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.bSingleton = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bSingleton on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaUpdate(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			// CheckLuaFunction turns slot 2 into a LuaFunction wrapper. The remaining function
			// setters use the same step for their own fields.
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.luaUpdate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaUpdate on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaFixedUpdate(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.luaFixedUpdate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaFixedUpdate on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaLateUpdate(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.luaLateUpdate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaLateUpdate on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaColliderEnter(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.luaColliderEnter = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaColliderEnter on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaEnable(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.luaEnable = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaEnable on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaDisable(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			LuaMonoBehaviour obj = (LuaMonoBehaviour)o;
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.luaDisable = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaDisable on a nil value");
		}
	}
}
