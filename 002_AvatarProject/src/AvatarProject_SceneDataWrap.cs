/*
 * Exposes SceneData to Lua as a class with a New constructor that takes no arguments, and uses
 * ToLua.op_ToString for Lua's tostring.
 */
using System;
using AvatarProject;
using LuaInterface;

public class AvatarProject_SceneDataWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AvatarProject.SceneData), typeof(System.Object), null);
		L.RegFunction("New", _CreateAvatarProject_SceneData);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAvatarProject_SceneData(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// New accepts only an empty argument list; any argument raises a Lua error, and C#
			// exceptions from the constructor become Lua errors as well.
			if (count == 0)
			{
				AvatarProject.SceneData obj = new AvatarProject.SceneData();
				ToLua.PushObject(L, obj);
				return 1;
			}

			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AvatarProject.SceneData.New");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
