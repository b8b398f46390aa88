/// <summary>
/// Binds BumperCar.JoystickModule to a tolua LuaState using the same callback pattern. Register
/// maps Lua names to static callbacks, and each callback reads self from stack slot 1, converts its
/// arguments, touches the C# member, and returns the count of pushed results, turning exceptions
/// into Lua errors. Lua can build a module from a FairyGUI GComponent, pass a FairyGUI EventContext
/// to Trigger, and get or set three delegate fields and an integer radius. A Lua function assigned
/// through a delegate setter is stored on the C# object as a delegate.
/// </summary>
public class BumperCar_JoystickModuleWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Passing FairyGUI.EventDispatcher as the base type lets Lua reach members inherited from
		// it.
		L.BeginClass(typeof(BumperCar.JoystickModule), typeof(FairyGUI.EventDispatcher));
		L.RegFunction("Trigger", Trigger);
		L.RegFunction("New", _CreateBumperCar_JoystickModule);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("onMove", get_onMove, set_onMove);
		L.RegVar("onEnd", get_onEnd, set_onEnd);
		L.RegVar("onDragEnd", get_onDragEnd, set_onDragEnd);
		L.RegVar("radius", get_radius, set_radius);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateBumperCar_JoystickModule(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Exactly one argument is accepted and must be a GComponent, so New() or New(a, b)
			// raise the invalid-arguments error.
			if (count == 1)
			{
				FairyGUI.GComponent arg0 = (FairyGUI.GComponent)LuaInterface.ToLua.CheckObject<FairyGUI.GComponent>(L, 1);
				BumperCar.JoystickModule obj = new BumperCar.JoystickModule(arg0);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: BumperCar.JoystickModule.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Trigger(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			BumperCar.JoystickModule obj = (BumperCar.JoystickModule)LuaInterface.ToLua.CheckObject<BumperCar.JoystickModule>(L, 1);
			// Slot 2 must hold a FairyGUI EventContext; any other type raises a Lua error before
			// Trigger runs.
			FairyGUI.EventContext arg0 = (FairyGUI.EventContext)LuaInterface.ToLua.CheckObject<FairyGUI.EventContext>(L, 2);
			obj.Trigger(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_onMove(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.JoystickModule obj = (BumperCar.JoystickModule)o;
			// The getter pushes whatever delegate is stored, including one built from a Lua
			// function by the matching setter.
			System.Action<System.Single> ret = obj.onMove;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index onMove on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_onEnd(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.JoystickModule obj = (BumperCar.JoystickModule)o;
			// onEnd and onDragEnd are parameterless Action fields, unlike onMove, which takes a
			// float.
			System.Action ret = obj.onEnd;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index onEnd on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_onDragEnd(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.JoystickModule obj = (BumperCar.JoystickModule)o;
			System.Action ret = obj.onDragEnd;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index onDragEnd on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_radius(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.JoystickModule obj = (BumperCar.JoystickModule)o;
			System.Int32 ret = obj.radius;
			// The int radius is pushed as a Lua integer.
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index radius on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_onMove(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.JoystickModule obj = (BumperCar.JoystickModule)o;
			// CheckDelegate wraps the Lua function in slot 2 as an Action<float>, and the plain
			// assignment replaces any previous handler instead of adding to it.
			System.Action<System.Single> arg0 = (System.Action<System.Single>)LuaInterface.ToLua.CheckDelegate<System.Action<System.Single>>(L, 2);
			obj.onMove = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index onMove on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_onEnd(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.JoystickModule obj = (BumperCar.JoystickModule)o;
			// With no parameters, the Lua handler is wrapped as a plain Action, and assigning
			// replaces the earlier one.
			System.Action arg0 = (System.Action)LuaInterface.ToLua.CheckDelegate<System.Action>(L, 2);
			obj.onEnd = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index onEnd on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_onDragEnd(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.JoystickModule obj = (BumperCar.JoystickModule)o;
			// onDragEnd is set the same way as onEnd, replacing the stored Action.
			System.Action arg0 = (System.Action)LuaInterface.ToLua.CheckDelegate<System.Action>(L, 2);
			obj.onDragEnd = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index onDragEnd on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_radius(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			BumperCar.JoystickModule obj = (BumperCar.JoystickModule)o;
			// The Lua number is truncated toward zero, so 80.6 becomes a radius of 80.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.radius = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index radius on a nil value");
		}
	}
}
