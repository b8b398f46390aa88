/*
 * Exposes SurpriseBoxSceneParam to Lua as a subclass of the SceneParam binding, with a
 * zero-argument New constructor and a readable and writable string field, DefaultBoxId. The getter
 * and setter take the instance from stack slot 1, and the setter takes the new value from slot 2.
 */
using System;
using LuaInterface;

public class AvatarProject_SurpriseBoxScene_SurpriseBoxSceneParamWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AvatarProject.SurpriseBoxScene.SurpriseBoxSceneParam), typeof(SceneParam), null);
		L.RegFunction("New", _CreateAvatarProject_SurpriseBoxScene_SurpriseBoxSceneParam);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Unlike CurrentOpenType on SceneManager, both accessors are registered, so Lua can read
		// and assign the field.
		L.RegVar("DefaultBoxId", get_DefaultBoxId, set_DefaultBoxId);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateAvatarProject_SurpriseBoxScene_SurpriseBoxSceneParam(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				AvatarProject.SurpriseBoxScene.SurpriseBoxSceneParam obj = new AvatarProject.SurpriseBoxScene.SurpriseBoxSceneParam();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// Any argument passed to New is rejected with a Lua error.
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AvatarProject.SurpriseBoxScene.SurpriseBoxSceneParam.New");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DefaultBoxId(IntPtr L)
	{
		// Kept outside the try so a nil instance can be reported as a nil-index error rather than
		// as a bare exception.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			string ret = ((AvatarProject.SurpriseBoxScene.SurpriseBoxSceneParam)o).DefaultBoxId;
			// The string result is pushed with lua_pushstring.
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DefaultBoxId on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DefaultBoxId(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.SurpriseBoxScene.SurpriseBoxSceneParam obj = (AvatarProject.SurpriseBoxScene.SurpriseBoxSceneParam)o;
			// CheckString validates the value in slot 2 before it is assigned.
			string arg0 = ToLua.CheckString(L, 2);
			obj.DefaultBoxId = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DefaultBoxId on a nil value");
		}
	}
}
