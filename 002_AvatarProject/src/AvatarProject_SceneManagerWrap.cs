/*
 * Exposes AvatarProject.SceneManager to Lua through tolua so Lua scripts can switch scenes, close
 * panels, drive per-frame updates and manage back-button handling. Register opens a class entry,
 * binds each Lua name to a static callback, adds a read-only CurrentOpenType field and then closes
 * the entry. Each callback reads its arguments from the Lua stack by position, with slot 1 always
 * holding the manager instance. It calls the matching C# method, pushes any result and returns how
 * many values it pushed. Overloaded methods are chosen by stack size, and managed exceptions are
 * turned into Lua errors before returning.
 */
using System;
using LuaInterface;

public class AvatarProject_SceneManagerWrap
{
	public static void Register(LuaState L)
	{
		// Links the Lua class to the binding of AttributeHandler<BaseScene>, its base type, so
		// members registered for that base are reachable on a SceneManager from Lua.
		L.BeginClass(typeof(AvatarProject.SceneManager), typeof(AttributeHandler<BaseScene>), null);
		L.RegFunction("GetCurScene", GetCurScene);
		L.RegFunction("SwitchScene", SwitchScene);
		L.RegFunction("GetPreviousPanel", GetPreviousPanel);
		L.RegFunction("IsContainPanel", IsContainPanel);
		L.RegFunction("Start", Start);
		L.RegFunction("Update", Update);
		L.RegFunction("LatedUpdate", LatedUpdate);
		L.RegFunction("Clear", Clear);
		L.RegFunction("Reset", Reset);
		L.RegFunction("ClosePanel", ClosePanel);
		L.RegFunction("CloseCurPanel", CloseCurPanel);
		L.RegFunction("ClearAllPanel", ClearAllPanel);
		L.RegFunction("SetBackClick", SetBackClick);
		L.RegFunction("SetBackClickOff", SetBackClickOff);
		L.RegFunction("GetAllScenes", GetAllScenes);
		L.RegFunction("NaiveOnBackPressed", NaiveOnBackPressed);
		L.RegFunction("NaiveAddOnBackPress", NaiveAddOnBackPress);
		L.RegFunction("NaiveRemoveOnBackPress", NaiveRemoveOnBackPress);
		// Lua creates instances with SceneManager.New(), which maps to the zero-argument
		// constructor wrapper below.
		L.RegFunction("New", _CreateAvatarProject_SceneManager);
		// Makes tostring() or print() on an instance in Lua go through ToLua.op_ToString.
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Passing null as the setter makes CurrentOpenType read-only from Lua; an assignment from
		// script has no setter to reach.
		L.RegVar("CurrentOpenType", get_CurrentOpenType, null);
		// Every RegFunction and RegVar call above must sit between BeginClass and EndClass,
		// because they register into the class that is currently open.
		L.EndClass();
	}

	/// <summary>
	/// Marks the static method as callable from native Lua code under AOT builds; every callback
	/// here returns how many values it left on the Lua stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateAvatarProject_SceneManager(IntPtr L)
	{
		try
		{
			// Only an empty argument list is accepted, so SceneManager.New() gives a count of 0,
			// and SceneManager.New(x) falls to the error branch.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				AvatarProject.SceneManager obj = new AvatarProject.SceneManager();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AvatarProject.SceneManager.New");
			}
		}
		catch(Exception e)
		{
			// Turns the managed exception into a Lua error so it does not unwind through the
			// native Lua frames.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurScene(IntPtr L)
	{
		try
		{
			// Exactly one stack slot is allowed, the instance from a colon call such as
			// mgr:GetCurScene(); any extra argument raises an error.
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			BaseScene o = obj.GetCurScene();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SwitchScene(IntPtr L)
	{
		try
		{
			// Chooses the overload from the stack size. Count 2 is the instance plus the scene
			// name, and each further slot adds, in fixed order, a SceneParam, a GComponent and an
			// Action. For example, mgr:SwitchScene(name, param) gives count 3 and calls the
			// two-argument overload. Because slots are positional, a GComponent cannot be passed
			// without a SceneParam before it.
			int count = LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
				// The enum is read with the non-generic CheckObject overload, which takes the
				// target type explicitly.
				AvatarProject.SceneData.ESceneName arg0 = (AvatarProject.SceneData.ESceneName)ToLua.CheckObject(L, 2, typeof(AvatarProject.SceneData.ESceneName));
				obj.SwitchScene(arg0);
				return 0;
			}
			else if (count == 3)
			{
				AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
				AvatarProject.SceneData.ESceneName arg0 = (AvatarProject.SceneData.ESceneName)ToLua.CheckObject(L, 2, typeof(AvatarProject.SceneData.ESceneName));
				SceneParam arg1 = (SceneParam)ToLua.CheckObject<SceneParam>(L, 3);
				obj.SwitchScene(arg0, arg1);
				return 0;
			}
			else if (count == 4)
			{
				AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
				AvatarProject.SceneData.ESceneName arg0 = (AvatarProject.SceneData.ESceneName)ToLua.CheckObject(L, 2, typeof(AvatarProject.SceneData.ESceneName));
				SceneParam arg1 = (SceneParam)ToLua.CheckObject<SceneParam>(L, 3);
				FairyGUI.GComponent arg2 = (FairyGUI.GComponent)ToLua.CheckObject<FairyGUI.GComponent>(L, 4);
				obj.SwitchScene(arg0, arg1, arg2);
				return 0;
			}
			else if (count == 5)
			{
				AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
				AvatarProject.SceneData.ESceneName arg0 = (AvatarProject.SceneData.ESceneName)ToLua.CheckObject(L, 2, typeof(AvatarProject.SceneData.ESceneName));
				SceneParam arg1 = (SceneParam)ToLua.CheckObject<SceneParam>(L, 3);
				FairyGUI.GComponent arg2 = (FairyGUI.GComponent)ToLua.CheckObject<FairyGUI.GComponent>(L, 4);
				// CheckDelegate wraps the Lua function in slot 5 as a C# Action that SwitchScene
				// can invoke later.
				Action arg3 = (Action)ToLua.CheckDelegate<Action>(L, 5);
				obj.SwitchScene(arg0, arg1, arg2, arg3);
				return 0;
			}
			else
			{
				// Stack sizes other than 2 to 5, including a call with only the instance, end here
				// as a Lua error.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: AvatarProject.SceneManager.SwitchScene");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPreviousPanel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			int o = obj.GetPreviousPanel();
			// The int result reaches Lua as a plain integer.
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsContainPanel(IntPtr L)
	{
		try
		{
			// Expects the instance and one scene-name enum, and answers with a Lua boolean.
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			AvatarProject.SceneData.ESceneName arg0 = (AvatarProject.SceneData.ESceneName)ToLua.CheckObject(L, 2, typeof(AvatarProject.SceneData.ESceneName));
			bool o = obj.IsContainPanel(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Start(IntPtr L)
	{
		try
		{
			// Start cannot be called without arguments from Lua: a SceneParam in slot 2 is
			// required.
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			SceneParam arg0 = (SceneParam)ToLua.CheckObject<SceneParam>(L, 2);
			obj.Start(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Update(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			// Update and LatedUpdate only forward the call; Lua decides when to call them each
			// frame.
			obj.Update();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LatedUpdate(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			obj.LatedUpdate();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Clear(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			obj.Clear();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Reset(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			obj.Reset();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClosePanel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			AvatarProject.SceneData.ESceneName arg0 = (AvatarProject.SceneData.ESceneName)ToLua.CheckObject(L, 2, typeof(AvatarProject.SceneData.ESceneName));
			obj.ClosePanel(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CloseCurPanel(IntPtr L)
	{
		try
		{
			// Overloads run from 1 to 4 slots: the instance, then an optional Action, then up to
			// two booleans in that order. Every branch pushes the boolean result, so Lua always
			// receives one value, e.g. mgr:CloseCurPanel(cb, true) has count 3 and calls
			// CloseCurPanel(cb, true).
			int count = LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
				bool o = obj.CloseCurPanel();
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 2)
			{
				AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
				Action arg0 = (Action)ToLua.CheckDelegate<Action>(L, 2);
				bool o = obj.CloseCurPanel(arg0);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 3)
			{
				AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
				Action arg0 = (Action)ToLua.CheckDelegate<Action>(L, 2);
				// luaL_checkboolean raises a Lua error if slot 3 is not a boolean.
				bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
				bool o = obj.CloseCurPanel(arg0, arg1);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 4)
			{
				AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
				Action arg0 = (Action)ToLua.CheckDelegate<Action>(L, 2);
				bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				bool o = obj.CloseCurPanel(arg0, arg1, arg2);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else
			{
				// A count of 0 or of 5 or more ends here as a Lua error.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: AvatarProject.SceneManager.CloseCurPanel");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllPanel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			obj.ClearAllPanel();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetBackClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			// The flag must be a Lua boolean; SetBackClickOff takes no argument besides the
			// instance.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetBackClick(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetBackClickOff(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			obj.SetBackClickOff();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAllScenes(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			System.Collections.Generic.Dictionary<int,BaseScene> o = obj.GetAllScenes();
			// PushSealed pushes the Dictionary<int,BaseScene> as userdata of that exact type, so
			// Lua works on a C# object rather than a Lua table.
			ToLua.PushSealed(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NaiveOnBackPressed(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			obj.NaiveOnBackPressed();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NaiveAddOnBackPress(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			// The Lua function in slot 2 is wrapped as an Action before it is handed to
			// NaiveAddOnBackPress.
			Action arg0 = (Action)ToLua.CheckDelegate<Action>(L, 2);
			obj.NaiveAddOnBackPress(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NaiveRemoveOnBackPress(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AvatarProject.SceneManager obj = (AvatarProject.SceneManager)ToLua.CheckObject<AvatarProject.SceneManager>(L, 1);
			Action arg0 = (Action)ToLua.CheckDelegate<Action>(L, 2);
			// Removal receives its own delegate conversion of the Lua function in slot 2.
			obj.NaiveRemoveOnBackPress(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CurrentOpenType(IntPtr L)
	{
		// Declared outside the try block so the catch can pass the instance to toluaL_exception,
		// which uses it to choose the nil-index message.
		object o = null;

		try
		{
			// ToObject does not check the type. If slot 1 holds nil, reading CurrentOpenType
			// throws, and the catch reports it as indexing a nil value.
			o = ToLua.ToObject(L, 1);
			AvatarProject.SceneData.ESceneName ret = ((AvatarProject.SceneManager)o).CurrentOpenType;
			// ToLua.Push hands the enum value to Lua through tolua's enum support.
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index CurrentOpenType on a nil value");
		}
	}
}
