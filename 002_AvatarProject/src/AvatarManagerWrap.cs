/*
 * Exposes AvatarManager to Lua through the ToLua binding. Register builds the Lua class table, and
 * each other method is a LuaCSFunction callback: it reads arguments off the Lua stack, calls into
 * AvatarManager, pushes any result and returns how many values it pushed. Instance members expect
 * the AvatarManager object in stack slot 1, so Lua calls them with colon syntax. The static calls
 * read their own arguments from slot 1 onward, or take none. Every callback wraps its work in
 * try/catch and turns a C# exception into a Lua error through LuaDLL.toluaL_exception, so the
 * exception never crosses back into native Lua code. Register must run on the LuaState before any
 * script uses these names.
 */
using System;
using LuaInterface;

public class AvatarManagerWrap
{
	/// <summary>
	/// BeginClass and EndClass bracket the registrations, so every RegFunction and RegVar must sit
	/// between them. Passing MonoSingleton&lt;AvatarManager&gt; as the base type keeps members
	/// registered for that base reachable from Lua.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AvatarManager), typeof(MonoSingleton<AvatarManager>), null);
		L.RegFunction("InitHumanAction", new LuaCSFunction(AvatarManagerWrap.InitHumanAction));
		L.RegFunction("LoadLuaMgr", new LuaCSFunction(AvatarManagerWrap.LoadLuaMgr));
		L.RegFunction("Manager", new LuaCSFunction(AvatarManagerWrap.Manager));
		L.RegFunction("DisableBGCamera", new LuaCSFunction(AvatarManagerWrap.DisableBGCamera));
		L.RegFunction("EnableConstObj", new LuaCSFunction(AvatarManagerWrap.EnableConstObj));
		L.RegFunction("DisEnableConstObj", new LuaCSFunction(AvatarManagerWrap.DisEnableConstObj));
		L.RegFunction("IsInGame", new LuaCSFunction(AvatarManagerWrap.IsInGame));
		L.RegFunction("GetManager", new LuaCSFunction(AvatarManagerWrap.GetManager));
		L.RegFunction("GC", new LuaCSFunction(AvatarManagerWrap.GC));
		// __eq maps Lua's == onto op_Equality, so comparing two wrapped objects in Lua uses
		// Unity's object equality rather than userdata identity.
		L.RegFunction("__eq", new LuaCSFunction(AvatarManagerWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter with a setter: reading obj.Name from Lua calls the getter,
		// and assigning to it calls the setter.
		L.RegVar("ClientABVersion", new LuaCSFunction(AvatarManagerWrap.get_ClientABVersion), new LuaCSFunction(AvatarManagerWrap.set_ClientABVersion));
		L.RegVar("ServerABVersion", new LuaCSFunction(AvatarManagerWrap.get_ServerABVersion), new LuaCSFunction(AvatarManagerWrap.set_ServerABVersion));
		L.RegVar("IsAppInited", new LuaCSFunction(AvatarManagerWrap.get_IsAppInited), new LuaCSFunction(AvatarManagerWrap.set_IsAppInited));
		L.RegVar("UserInfo", new LuaCSFunction(AvatarManagerWrap.get_UserInfo), new LuaCSFunction(AvatarManagerWrap.set_UserInfo));
		L.RegVar("PreLoadPanel", new LuaCSFunction(AvatarManagerWrap.get_PreLoadPanel), new LuaCSFunction(AvatarManagerWrap.set_PreLoadPanel));
		L.RegVar("shaderPreloader", new LuaCSFunction(AvatarManagerWrap.get_shaderPreloader), new LuaCSFunction(AvatarManagerWrap.set_shaderPreloader));
		L.RegVar("Rate", new LuaCSFunction(AvatarManagerWrap.get_Rate), new LuaCSFunction(AvatarManagerWrap.set_Rate));
		L.RegVar("mMainCamera", new LuaCSFunction(AvatarManagerWrap.get_mMainCamera), new LuaCSFunction(AvatarManagerWrap.set_mMainCamera));
		L.RegVar("bgCamera", new LuaCSFunction(AvatarManagerWrap.get_bgCamera), new LuaCSFunction(AvatarManagerWrap.set_bgCamera));
		L.RegVar("constObj", new LuaCSFunction(AvatarManagerWrap.get_constObj), new LuaCSFunction(AvatarManagerWrap.set_constObj));
		L.RegVar("cameraObj", new LuaCSFunction(AvatarManagerWrap.get_cameraObj), new LuaCSFunction(AvatarManagerWrap.set_cameraObj));
		L.RegVar("Clip", new LuaCSFunction(AvatarManagerWrap.get_Clip), new LuaCSFunction(AvatarManagerWrap.set_Clip));
		L.RegVar("ExpressionCom", new LuaCSFunction(AvatarManagerWrap.get_ExpressionCom), new LuaCSFunction(AvatarManagerWrap.set_ExpressionCom));
		// FirstInstall, isEditor, isNative, isIOS and LoadingMgr are registered with a null
		// setter, so Lua can read them but has no setter to assign through.
		L.RegVar("FirstInstall", new LuaCSFunction(AvatarManagerWrap.get_FirstInstall), null);
		L.RegVar("isTestEnv", new LuaCSFunction(AvatarManagerWrap.get_isTestEnv), new LuaCSFunction(AvatarManagerWrap.set_isTestEnv));
		L.RegVar("isEditor", new LuaCSFunction(AvatarManagerWrap.get_isEditor), null);
		L.RegVar("isNative", new LuaCSFunction(AvatarManagerWrap.get_isNative), null);
		L.RegVar("isIOS", new LuaCSFunction(AvatarManagerWrap.get_isIOS), null);
		L.RegVar("LoadingMgr", new LuaCSFunction(AvatarManagerWrap.get_LoadingMgr), null);
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback lets native Lua code call this static method on ahead-of-time compiled
	/// platforms; every callback in this class carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitHumanAction(IntPtr L)
	{
		int result;
		try
		{
			// Exactly one argument is allowed: the AvatarManager itself in slot 1. A dot call
			// without self, or any extra argument, fails this count check and surfaces as a Lua
			// error.
			ToLua.CheckArgsCount(L, 1);
			// CheckObject<AvatarManager> rejects a slot-1 value of any other type, so a misrouted
			// call fails here instead of reaching the wrong object.
			AvatarManager avatarManager = (AvatarManager)ToLua.CheckObject<AvatarManager>(L, 1);
			avatarManager.InitHumanAction();
			// Returns 0 because nothing was pushed; the return value is always the number of
			// results Lua should take from the stack.
			result = 0;
		}
		catch (Exception e)
		{
			// toluaL_exception raises the C# exception as a Lua error, and its return value is
			// handed back as the result count.
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadLuaMgr(IntPtr L)
	{
		int result;
		try
		{
			// Two arguments: the manager in slot 1 and a function in slot 2.
			ToLua.CheckArgsCount(L, 2);
			AvatarManager avatarManager = (AvatarManager)ToLua.CheckObject<AvatarManager>(L, 1);
			// CheckDelegate<Action> wraps the Lua function in slot 2 as a C# Action, so LoadLuaMgr
			// receives Lua code it can invoke like any other delegate.
			Action act = (Action)ToLua.CheckDelegate<Action>(L, 2);
			avatarManager.LoadLuaMgr(act);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Manager(IntPtr L)
	{
		int result;
		try
		{
			// Manager is static: slot 1 holds a type, read through CheckMonoType, not an
			// AvatarManager instance.
			ToLua.CheckArgsCount(L, 1);
			IManager o = AvatarManager.Manager(ToLua.CheckMonoType(L, 1));
			// PushObject wraps whatever IManager came back, based on its runtime type, and 1 is
			// returned for that single value.
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DisableBGCamera(IntPtr L)
	{
		int result;
		try
		{
			// Same colon-call shape as InitHumanAction: only the manager in slot 1, with nothing
			// pushed back.
			ToLua.CheckArgsCount(L, 1);
			AvatarManager avatarManager = (AvatarManager)ToLua.CheckObject<AvatarManager>(L, 1);
			avatarManager.DisableBGCamera();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnableConstObj(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarManager avatarManager = (AvatarManager)ToLua.CheckObject<AvatarManager>(L, 1);
			avatarManager.EnableConstObj();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DisEnableConstObj(IntPtr L)
	{
		int result;
		try
		{
			// DisEnableConstObj mirrors EnableConstObj. Both take only the manager and return no
			// values to Lua.
			ToLua.CheckArgsCount(L, 1);
			AvatarManager avatarManager = (AvatarManager)ToLua.CheckObject<AvatarManager>(L, 1);
			avatarManager.DisEnableConstObj();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsInGame(IntPtr L)
	{
		int result;
		try
		{
			// Zero arguments, so Lua must call this with a dot; a colon call adds a self argument
			// and fails the count check.
			ToLua.CheckArgsCount(L, 0);
			bool b = AvatarManager.IsInGame();
			// The C# bool becomes a Lua boolean, and 1 is returned for that value.
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetManager(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// GetManager is static, so slot 1 is read as a string name rather than an
			// AvatarManager.
			IManager o = AvatarManager.GetManager(ToLua.CheckString(L, 1));
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GC(IntPtr L)
	{
		int result;
		try
		{
			// GC takes no arguments and returns nothing to Lua. Like IsInGame, it must be called
			// with a dot.
			ToLua.CheckArgsCount(L, 0);
			AvatarManager.GC();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check. A value in either slot that is not a UnityEngine.Object
			// makes this cast throw, and the catch turns that into a Lua error.
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, under which a destroyed object
			// compares equal to null, not plain reference equality.
			bool b = x == y;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ClientABVersion(IntPtr L)
	{
		// obj is declared outside the try so the catch can pass it to toluaL_exception. When slot
		// 1 was nil, obj stays null and the error carries the nil-value message below.
		object obj = null;
		int result;
		try
		{
			// ToObject reads slot 1 without a type check; an object of another type throws
			// InvalidCastException at the cast on the next line.
			obj = ToLua.ToObject(L, 1);
			string clientABVersion = ((AvatarManager)obj).ClientABVersion;
			// Lua's pushstring treats a null string as nil, so an unset version reaches Lua as nil
			// rather than an empty string.
			LuaDLL.lua_pushstring(L, clientABVersion);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index ClientABVersion on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ServerABVersion(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			// Same pattern as get_ClientABVersion, applied to the server-side version string.
			string serverABVersion = ((AvatarManager)obj).ServerABVersion;
			LuaDLL.lua_pushstring(L, serverABVersion);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index ServerABVersion on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsAppInited(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			// The bool is pushed as a Lua boolean, not a number.
			bool isAppInited = ((AvatarManager)obj).IsAppInited;
			LuaDLL.lua_pushboolean(L, isAppInited);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index IsAppInited on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_UserInfo(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UserInfo userInfo = ((AvatarManager)obj).UserInfo;
			// UserInfo goes through PushObject, which uses the value's runtime type when wrapping
			// it for Lua.
			ToLua.PushObject(L, userInfo);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index UserInfo on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_PreLoadPanel(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UnityEngine.GameObject preLoadPanel = ((AvatarManager)obj).PreLoadPanel;
			// GameObject, Camera and AnimationClip values go through PushSealed. constObj and
			// ExpressionCom use Push, and UserInfo uses PushObject, so each getter picks its own
			// push helper for its type.
			ToLua.PushSealed(L, preLoadPanel);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index PreLoadPanel on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_shaderPreloader(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			System.Collections.Generic.List<UnityEngine.Shader> shaderPreloader = ((AvatarManager)obj).shaderPreloader;
			ToLua.PushSealed(L, shaderPreloader);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index shaderPreloader on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Rate(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			float rate = ((AvatarManager)obj).Rate;
			// The float widens to a double for Lua's number type without loss; set_Rate narrows it
			// back.
			LuaDLL.lua_pushnumber(L, (double)rate);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index Rate on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mMainCamera(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UnityEngine.Camera mMainCamera = ((AvatarManager)obj).mMainCamera;
			ToLua.PushSealed(L, mMainCamera);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index mMainCamera on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_bgCamera(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UnityEngine.GameObject bgCamera = ((AvatarManager)obj).bgCamera;
			ToLua.PushSealed(L, bgCamera);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index bgCamera on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_constObj(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UnityEngine.GameObject[] constObj = ((AvatarManager)obj).constObj;
			// constObj is pushed as a whole GameObject[] in one value rather than element by
			// element.
			ToLua.Push(L, constObj);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index constObj on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_cameraObj(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UnityEngine.GameObject cameraObj = ((AvatarManager)obj).cameraObj;
			ToLua.PushSealed(L, cameraObj);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index cameraObj on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Clip(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UnityEngine.AnimationClip clip = ((AvatarManager)obj).Clip;
			ToLua.PushSealed(L, clip);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index Clip on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ExpressionCom(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ExpressionCom expressionCom = ((AvatarManager)obj).ExpressionCom;
			ToLua.Push(L, expressionCom);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index ExpressionCom on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_FirstInstall(IntPtr L)
	{
		int result;
		try
		{
			// This getter pushes the fixed string "FirstInstall" and reads nothing from the stack
			// or from AvatarManager.
			LuaDLL.lua_pushstring(L, "FirstInstall");
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isTestEnv(IntPtr L)
	{
		int result;
		try
		{
			// isTestEnv is static, so the getter ignores slot 1 and reads the field directly.
			LuaDLL.lua_pushboolean(L, AvatarManager.isTestEnv);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isEditor(IntPtr L)
	{
		int result;
		try
		{
			LuaDLL.lua_pushboolean(L, AvatarManager.isEditor);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isNative(IntPtr L)
	{
		int result;
		try
		{
			// isEditor, isNative and isIOS follow the same static, read-only pattern as
			// isTestEnv's getter.
			LuaDLL.lua_pushboolean(L, AvatarManager.isNative);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isIOS(IntPtr L)
	{
		int result;
		try
		{
			LuaDLL.lua_pushboolean(L, AvatarManager.isIOS);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LoadingMgr(IntPtr L)
	{
		int result;
		try
		{
			// LoadingMgr is static and pushed with PushObject, with no instance read from the
			// stack.
			ToLua.PushObject(L, AvatarManager.LoadingMgr);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ClientABVersion(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			// Setters get the target in slot 1 and the new value in slot 2, and return 0 because
			// nothing is pushed back.
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			// CheckString validates slot 2 before the assignment, so a rejected value leaves the
			// old version in place.
			string clientABVersion = ToLua.CheckString(L, 2);
			avatarManager.ClientABVersion = clientABVersion;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index ClientABVersion on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ServerABVersion(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			string serverABVersion = ToLua.CheckString(L, 2);
			avatarManager.ServerABVersion = serverABVersion;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index ServerABVersion on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_IsAppInited(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			// luaL_checkboolean requires a Lua boolean in slot 2 and raises an error for any other
			// type.
			bool isAppInited = LuaDLL.luaL_checkboolean(L, 2);
			avatarManager.IsAppInited = isAppInited;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index IsAppInited on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_UserInfo(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			// The generic CheckObject<UserInfo> checks slot 2's type before the property is
			// replaced.
			UserInfo userInfo = (UserInfo)ToLua.CheckObject<UserInfo>(L, 2);
			avatarManager.UserInfo = userInfo;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index UserInfo on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_PreLoadPanel(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			// CheckObject with typeof(GameObject) checks slot 2 against that type before the cast,
			// and the same form is used for the other Unity-typed setters.
			UnityEngine.GameObject preLoadPanel = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			avatarManager.PreLoadPanel = preLoadPanel;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index PreLoadPanel on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_shaderPreloader(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			System.Collections.Generic.List<UnityEngine.Shader> shaderPreloader = (System.Collections.Generic.List<UnityEngine.Shader>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<UnityEngine.Shader>));
			avatarManager.shaderPreloader = shaderPreloader;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index shaderPreloader on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_Rate(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			// Worked example: a Lua value of 0.1 arrives as a double, and the float cast stores
			// about 0.100000001, so reading Rate back does not give exactly 0.1.
			float rate = (float)LuaDLL.luaL_checknumber(L, 2);
			avatarManager.Rate = rate;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index Rate on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mMainCamera(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			UnityEngine.Camera mMainCamera = (UnityEngine.Camera)ToLua.CheckObject(L, 2, typeof(UnityEngine.Camera));
			avatarManager.mMainCamera = mMainCamera;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index mMainCamera on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_bgCamera(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			UnityEngine.GameObject bgCamera = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			avatarManager.bgCamera = bgCamera;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index bgCamera on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_constObj(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			// CheckObjectArray<GameObject> builds a GameObject[] from slot 2, and the property is
			// replaced with that array as a whole.
			UnityEngine.GameObject[] constObj = ToLua.CheckObjectArray<UnityEngine.GameObject>(L, 2);
			avatarManager.constObj = constObj;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index constObj on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_cameraObj(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			UnityEngine.GameObject cameraObj = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			avatarManager.cameraObj = cameraObj;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index cameraObj on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_Clip(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			UnityEngine.AnimationClip clip = (UnityEngine.AnimationClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AnimationClip));
			avatarManager.Clip = clip;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index Clip on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ExpressionCom(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			AvatarManager avatarManager = (AvatarManager)obj;
			// ExpressionCom uses the generic CheckObject<T>, while the Unity types above pass
			// typeof; both forms check slot 2 before assigning.
			ExpressionCom expressionCom = (ExpressionCom)ToLua.CheckObject<ExpressionCom>(L, 2);
			avatarManager.ExpressionCom = expressionCom;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index ExpressionCom on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_isTestEnv(IntPtr L)
	{
		int result;
		try
		{
			// isTestEnv is static, so slot 1 is ignored and the new value comes from slot 2; no
			// AvatarManager instance is involved.
			AvatarManager.isTestEnv = LuaDLL.luaL_checkboolean(L, 2);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
}
