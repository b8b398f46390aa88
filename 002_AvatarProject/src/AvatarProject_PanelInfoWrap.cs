/*
 * Exposes AvatarProject.PanelInfo to Lua through the tolua binding layer. Register is called with
 * a LuaState and declares the class, a New constructor, two instance methods and seven properties,
 * each tied to one of the static callbacks below. When Lua calls one of these callbacks it passes
 * a raw state pointer. The callback reads its arguments from the Lua stack, calls into PanelInfo,
 * pushes the result and returns how many values it pushed. Every property is registered with a
 * null setter, so Lua can read the panel settings but not assign them. Exceptions thrown on the C#
 * side are caught and turned into Lua errors instead of escaping across the native boundary.
 */
using System;
using LuaInterface;

public class AvatarProject_PanelInfoWrap
{
	public static void Register(LuaState L)
	{
		// Registrations made between BeginClass and EndClass attach to this class. Declaring
		// System.Object as the base means no other project type's members are inherited here.
		L.BeginClass(typeof(AvatarProject.PanelInfo), typeof(System.Object));
		L.RegFunction("GetPackName", GetPackName);
		L.RegFunction("GetComName", GetComName);
		L.RegFunction("New", _CreateAvatarProject_PanelInfo);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Passing null as the setter makes SceneName, and the six flags after it, read-only from
		// Lua.
		L.RegVar("SceneName", get_SceneName, null);
		L.RegVar("IsAutoDestroyScene", get_IsAutoDestroyScene, null);
		L.RegVar("IsHideScene", get_IsHideScene, null);
		L.RegVar("IsUseOpenSceneHandle", get_IsUseOpenSceneHandle, null);
		L.RegVar("IsNeedCommonScene", get_IsNeedCommonScene, null);
		L.RegVar("IsAsyncLoadScene", get_IsAsyncLoadScene, null);
		L.RegVar("IsNeedLoading", get_IsNeedLoading, null);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a LuaCSFunction callback, so native Lua code can invoke
	/// this static method on ahead-of-time builds.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAvatarProject_PanelInfo(IntPtr L)
	{
		try
		{
			// The overload is chosen only by the number of stack values. A count of 3 picks the
			// scene-name constructor and 4 adds a SceneMode; any other count, such as a call with
			// 2 arguments, falls through to the throw below.
			int count = LuaDLL.lua_gettop(L);

			if (count == 3)
			{
				System.String arg0 = ToLua.CheckString(L, 1);
				System.String arg1 = ToLua.CheckString(L, 2);
				// The enum arrives from the stack as a boxed object, so CheckObject verifies its
				// type before the unboxing cast.
				AvatarProject.SceneData.ESceneName arg2 = (AvatarProject.SceneData.ESceneName)ToLua.CheckObject(L, 3, typeof(AvatarProject.SceneData.ESceneName));
				AvatarProject.PanelInfo obj = new AvatarProject.PanelInfo(arg0, arg1, arg2);
				ToLua.PushObject(L, obj);
				return 1;
			}
			else if (count == 4)
			{
				System.String arg0 = ToLua.CheckString(L, 1);
				System.String arg1 = ToLua.CheckString(L, 2);
				AvatarProject.SceneData.ESceneName arg2 = (AvatarProject.SceneData.ESceneName)ToLua.CheckObject(L, 3, typeof(AvatarProject.SceneData.ESceneName));
				AvatarProject.SceneData.SceneMode arg3 = (AvatarProject.SceneData.SceneMode)ToLua.CheckObject(L, 4, typeof(AvatarProject.SceneData.SceneMode));
				AvatarProject.PanelInfo obj = new AvatarProject.PanelInfo(arg0, arg1, arg2, arg3);
				ToLua.PushObject(L, obj);
				return 1;
			}
			// luaL_throw raises a Lua error; the return statement only satisfies the int
			// signature.
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AvatarProject.PanelInfo.New");
		}
		catch (Exception e)
		{
			// Converting the exception here keeps C# exceptions from unwinding through native Lua
			// frames.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetPackName(IntPtr L)
	{
		try
		{
			// Exactly one argument, the PanelInfo itself, is expected, so Lua must call this with
			// colon syntax, as in panel:GetPackName(); a call with extra arguments fails this
			// check.
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.PanelInfo obj = (AvatarProject.PanelInfo)ToLua.CheckObject<AvatarProject.PanelInfo>(L, 1);
			System.String o = obj.GetPackName();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetComName(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.PanelInfo obj = (AvatarProject.PanelInfo)ToLua.CheckObject<AvatarProject.PanelInfo>(L, 1);
			System.String o = obj.GetComName();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_SceneName(IntPtr L)
	{
		object o = null;

		try
		{
			// ToObject does no type check. If slot 1 is nil, the cast yields null and reading
			// SceneName throws, which the catch below reports.
			o = ToLua.ToObject(L, 1);
			AvatarProject.PanelInfo obj = (AvatarProject.PanelInfo)o;
			AvatarProject.SceneData.ESceneName ret = obj.SceneName;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// o is passed along so the handler can use the nil-index message when the receiver was
			// nil rather than failing for another reason.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index SceneName on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IsAutoDestroyScene(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.PanelInfo obj = (AvatarProject.PanelInfo)o;
			System.Boolean ret = obj.IsAutoDestroyScene;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsAutoDestroyScene on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IsHideScene(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.PanelInfo obj = (AvatarProject.PanelInfo)o;
			System.Boolean ret = obj.IsHideScene;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsHideScene on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IsUseOpenSceneHandle(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.PanelInfo obj = (AvatarProject.PanelInfo)o;
			System.Boolean ret = obj.IsUseOpenSceneHandle;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsUseOpenSceneHandle on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IsNeedCommonScene(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.PanelInfo obj = (AvatarProject.PanelInfo)o;
			System.Boolean ret = obj.IsNeedCommonScene;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsNeedCommonScene on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IsAsyncLoadScene(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.PanelInfo obj = (AvatarProject.PanelInfo)o;
			System.Boolean ret = obj.IsAsyncLoadScene;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsAsyncLoadScene on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IsNeedLoading(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.PanelInfo obj = (AvatarProject.PanelInfo)o;
			System.Boolean ret = obj.IsNeedLoading;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsNeedLoading on a nil value");
		}
	}
}
