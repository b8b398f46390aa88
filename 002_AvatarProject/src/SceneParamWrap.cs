/*
 * Exposes SceneParam to Lua. Register binds a constructor named New that takes no arguments, a
 * string conversion, and isFromNative as a read-write boolean. Each callback reads its instance
 * from Lua stack index 1 and turns any exception it throws into a Lua error.
 */
using System;
using LuaInterface;

public class SceneParamWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SceneParam), typeof(System.Object), null);
		L.RegFunction("New", _CreateSceneParam);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("isFromNative", get_isFromNative, set_isFromNative);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSceneParam(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// A call with any arguments fails, so only SceneParam.New() with no arguments creates
			// an object.
			if (count == 0)
			{
				SceneParam obj = new SceneParam();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: SceneParam.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isFromNative(IntPtr L)
	{
		object o = null;

		try
		{
			// The instance is kept in o, declared before the try, so the catch can pass it to
			// toluaL_exception along with the nil message.
			o = ToLua.ToObject(L, 1);
			bool ret = ((SceneParam)o).isFromNative;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index isFromNative on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isFromNative(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SceneParam obj = (SceneParam)o;
			// The value at index 2 is checked before the assignment, so a failed check leaves
			// isFromNative unchanged.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.isFromNative = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index isFromNative on a nil value");
		}
	}
}
