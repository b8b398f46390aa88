/// <summary>
/// Exposes AvatarProject.RotateAvatar to Lua through the ToLua binding layer. Register builds the
/// Lua class table and maps each Lua-visible name to one of the static callbacks below. Each
/// callback reads its arguments from the Lua stack by position, calls the matching constructor,
/// method or member on the RotateAvatar instance, and pushes any result back. A callback returns
/// how many values it pushed, and any .NET exception is caught and turned into a Lua error by
/// toluaL_exception. The Avatar member can only be assigned from Lua.
/// </summary>
public class AvatarProject_RotateAvatarWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// BeginClass and EndClass bracket the registrations, so every RegFunction and RegVar must
		// stay between them to land on this class table.
		L.BeginClass(typeof(AvatarProject.RotateAvatar), typeof(System.Object));
		L.RegFunction("SetRotateAxis", SetRotateAxis);
		L.RegFunction("New", _CreateAvatarProject_RotateAvatar);
		// Lets Lua's tostring describe a wrapped instance through ToLua's shared op_ToString.
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("OnBeginRotate", get_OnBeginRotate, set_OnBeginRotate);
		L.RegVar("OnRotating", get_OnRotating, set_OnRotating);
		L.RegVar("OnEndRotate", get_OnEndRotate, set_OnEndRotate);
		L.RegVar("CanRotate", get_CanRotate, set_CanRotate);
		// The getter is null, so Lua has no way to read Avatar back; it can only assign it.
		L.RegVar("Avatar", null, set_Avatar);
		L.EndClass();
	}

	/// <summary>
	/// Marks the method as a LuaCSFunction callback that the native Lua runtime invokes; every
	/// callback in this class carries it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateAvatarProject_RotateAvatar(System.IntPtr L)
	{
		try
		{
			// The number of values on the Lua stack picks the constructor overload; when there are
			// two, their types also decide.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				// CheckObject raises a Lua error if slot 1 is not a GObject, so a single wrong
				// argument fails here.
				FairyGUI.GObject arg0 = (FairyGUI.GObject)LuaInterface.ToLua.CheckObject<FairyGUI.GObject>(L, 1);
				AvatarProject.RotateAvatar obj = new AvatarProject.RotateAvatar(arg0);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes<FairyGUI.GObject, float>(L, 1))
			{
				// CheckTypes has already matched both slots, so the unchecked ToObject and
				// lua_tonumber are enough; for example, New(gobj, 30) takes this branch with arg1
				// = 30.
				FairyGUI.GObject arg0 = (FairyGUI.GObject)LuaInterface.ToLua.ToObject(L, 1);
				float arg1 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 2);
				AvatarProject.RotateAvatar obj = new AvatarProject.RotateAvatar(arg0, arg1);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes<UnityEngine.Transform, FairyGUI.GObject>(L, 1))
			{
				// This branch is reached only when the pair is not (GObject, number), e.g.
				// New(transform, gobj).
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 1);
				FairyGUI.GObject arg1 = (FairyGUI.GObject)LuaInterface.ToLua.ToObject(L, 2);
				AvatarProject.RotateAvatar obj = new AvatarProject.RotateAvatar(arg0, arg1);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else if (count == 3)
			{
				// With three arguments every slot is checked strictly, so a non-number third value
				// raises an error.
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 1);
				FairyGUI.GObject arg1 = (FairyGUI.GObject)LuaInterface.ToLua.CheckObject<FairyGUI.GObject>(L, 2);
				float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
				AvatarProject.RotateAvatar obj = new AvatarProject.RotateAvatar(arg0, arg1, arg2);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// Any other count, or two arguments matching neither pairing, such as New(gobj,
				// "x"), ends here.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AvatarProject.RotateAvatar.New");
			}
		}
		catch (System.Exception e)
		{
			// Exceptions thrown by a RotateAvatar constructor are reported to Lua as errors.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetRotateAxis(System.IntPtr L)
	{
		try
		{
            // Two slots are required: the instance, when called with colon syntax, and the axis.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            AvatarProject.RotateAvatar obj = (AvatarProject.RotateAvatar)LuaInterface.ToLua.CheckObject<AvatarProject.RotateAvatar>(L, 1);
            UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
            obj.SetRotateAxis(arg0);
            return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_OnBeginRotate(System.IntPtr L)
	{
		// o is declared outside the try so the catch can pass it to toluaL_exception along with
		// the nil-index message used for this member.
		object o = null;

		try
		{
			// ToObject does no type check, so a wrong self type fails at the cast below and is
			// reported through the catch.
			o = LuaInterface.ToLua.ToObject(L, 1);
			AvatarProject.RotateAvatar obj = (AvatarProject.RotateAvatar)o;
			System.EventHandler ret = obj.OnBeginRotate;
			// Pushes whatever delegate is stored now, which may be null.
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnBeginRotate on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_OnRotating(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AvatarProject.RotateAvatar obj = (AvatarProject.RotateAvatar)o;
			System.EventHandler ret = obj.OnRotating;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnRotating on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_OnEndRotate(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AvatarProject.RotateAvatar obj = (AvatarProject.RotateAvatar)o;
			System.EventHandler ret = obj.OnEndRotate;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnEndRotate on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_CanRotate(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AvatarProject.RotateAvatar obj = (AvatarProject.RotateAvatar)o;
			bool ret = obj.CanRotate;
			// The C# bool is pushed as a native Lua boolean.
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index CanRotate on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_OnBeginRotate(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AvatarProject.RotateAvatar obj = (AvatarProject.RotateAvatar)o;
			// CheckDelegate turns the Lua value into an EventHandler; the assignment below
			// replaces any handler already stored.
			System.EventHandler arg0 = (System.EventHandler)LuaInterface.ToLua.CheckDelegate<System.EventHandler>(L, 2);
			obj.OnBeginRotate = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnBeginRotate on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_OnRotating(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AvatarProject.RotateAvatar obj = (AvatarProject.RotateAvatar)o;
			System.EventHandler arg0 = (System.EventHandler)LuaInterface.ToLua.CheckDelegate<System.EventHandler>(L, 2);
			obj.OnRotating = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnRotating on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_OnEndRotate(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AvatarProject.RotateAvatar obj = (AvatarProject.RotateAvatar)o;
			System.EventHandler arg0 = (System.EventHandler)LuaInterface.ToLua.CheckDelegate<System.EventHandler>(L, 2);
			obj.OnEndRotate = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnEndRotate on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_CanRotate(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AvatarProject.RotateAvatar obj = (AvatarProject.RotateAvatar)o;
			// luaL_checkboolean raises a Lua error for a non-boolean value.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.CanRotate = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index CanRotate on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_Avatar(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AvatarProject.RotateAvatar obj = (AvatarProject.RotateAvatar)o;
			// CheckObject rejects any value that is not a Transform before the assignment.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			obj.Avatar = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Avatar on a nil value");
		}
	}
}
