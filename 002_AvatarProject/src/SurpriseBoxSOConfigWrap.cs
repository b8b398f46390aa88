/*
 * Exposes SurpriseBoxSOConfig to Lua as a class with a parameterless New, a tostring hook and four
 * read/write fields. Register must run on the LuaState before Lua code can use the type. It opens
 * the class, binds each Lua name to one of the static callbacks below, and closes it. Each
 * callback reads the object from stack slot 1 and any new value from slot 2. It returns how many
 * results it pushed. Exceptions are caught and turned into Lua errors.
 */
using System;
using LuaInterface;

public class SurpriseBoxSOConfigWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SurpriseBoxSOConfig), typeof(object), null);
		L.RegFunction("New", new LuaCSFunction(_CreateSurpriseBoxSOConfig));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter with a setter, so reading cfg.pos in Lua calls get_pos and
		// cfg.pos = v calls set_pos.
		L.RegVar("FBXName", new LuaCSFunction(get_FBXName), new LuaCSFunction(set_FBXName));
		L.RegVar("pos", new LuaCSFunction(get_pos), new LuaCSFunction(set_pos));
		L.RegVar("angle", new LuaCSFunction(get_angle), new LuaCSFunction(set_angle));
		L.RegVar("scale", new LuaCSFunction(get_scale), new LuaCSFunction(set_scale));
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a native callback, so Lua can call it on ahead-of-time
	/// compiled platforms.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateSurpriseBoxSOConfig(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only New() with no arguments builds an object; a call with one or more arguments
			// raises a Lua error.
			if (count == 0)
			{
				SurpriseBoxSOConfig config = new SurpriseBoxSOConfig();
				// Returning 1 tells Lua that one value, the wrapped config, was pushed.
				ToLua.PushObject(L, config);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: SurpriseBoxSOConfig.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_FBXName(IntPtr L)
	{
		object target = null;

		try
		{
			target = ToLua.ToObject(L, 1);
			// If slot 1 is nil, the cast yields null and reading the field throws, and the catch
			// reports it with the nil-index message.
			SurpriseBoxSOConfig config = (SurpriseBoxSOConfig)target;
			string ret = config.FBXName;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, target, "attempt to index FBXName on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_pos(IntPtr L)
	{
		object target = null;

		try
		{
			target = ToLua.ToObject(L, 1);
			SurpriseBoxSOConfig config = (SurpriseBoxSOConfig)target;
			UnityEngine.Vector3 ret = config.pos;
			// Vector3 is a struct, so ret is a copy, and editing it in Lua does not change
			// config.pos until it is assigned back through set_pos.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, target, "attempt to index pos on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_angle(IntPtr L)
	{
		object target = null;

		try
		{
			target = ToLua.ToObject(L, 1);
			SurpriseBoxSOConfig config = (SurpriseBoxSOConfig)target;
			UnityEngine.Vector3 ret = config.angle;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, target, "attempt to index angle on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_scale(IntPtr L)
	{
		object target = null;

		try
		{
			target = ToLua.ToObject(L, 1);
			SurpriseBoxSOConfig config = (SurpriseBoxSOConfig)target;
			UnityEngine.Vector3 ret = config.scale;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, target, "attempt to index scale on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_FBXName(IntPtr L)
	{
		object target = null;

		try
		{
			target = ToLua.ToObject(L, 1);
			SurpriseBoxSOConfig config = (SurpriseBoxSOConfig)target;
			// CheckString raises a Lua error when slot 2 is not a string, before the field is
			// changed.
			string value = ToLua.CheckString(L, 2);
			config.FBXName = value;
			// Setters push nothing, so they report zero results.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, target, "attempt to index FBXName on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_pos(IntPtr L)
	{
		object target = null;

		try
		{
			target = ToLua.ToObject(L, 1);
			SurpriseBoxSOConfig config = (SurpriseBoxSOConfig)target;
			UnityEngine.Vector3 value = ToLua.ToVector3(L, 2);
			config.pos = value;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, target, "attempt to index pos on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_angle(IntPtr L)
	{
		object target = null;

		try
		{
			target = ToLua.ToObject(L, 1);
			SurpriseBoxSOConfig config = (SurpriseBoxSOConfig)target;
			UnityEngine.Vector3 value = ToLua.ToVector3(L, 2);
			config.angle = value;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, target, "attempt to index angle on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_scale(IntPtr L)
	{
		object target = null;

		try
		{
			target = ToLua.ToObject(L, 1);
			SurpriseBoxSOConfig config = (SurpriseBoxSOConfig)target;
			UnityEngine.Vector3 value = ToLua.ToVector3(L, 2);
			config.scale = value;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, target, "attempt to index scale on a nil value");
		}
	}
}
