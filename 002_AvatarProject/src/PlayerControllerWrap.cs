/*
 * Exposes the PlayerController component to Lua scripts through ToLua. Register builds one Lua
 * class table whose C# type is PlayerController and whose base is MonoBehaviour, binding each Lua
 * name to a static callback in this class. Every callback reads its arguments from the Lua stack,
 * with slot 1 holding the PlayerController instance, then calls or reads the matching member,
 * pushes any result and returns how many values it pushed. Any exception inside a callback is
 * caught and handed to LuaDLL.toluaL_exception so that it surfaces as a Lua error instead of
 * escaping into native code.
 */
using System;
using LuaInterface;

public class PlayerControllerWrap
{
	/// <summary>
	/// Must run against a LuaState before any Lua script indexes PlayerController; every
	/// RegFunction and RegVar call between BeginClass and EndClass adds to the same class table.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Passing MonoBehaviour as the base type lets Lua lookups that miss here fall through to
		// the MonoBehaviour wrapper, provided that wrapper is registered too.
		L.BeginClass(typeof(PlayerController), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("Jump", Jump);
		L.RegFunction("StopJump", StopJump);
		L.RegFunction("Move", Move);
		L.RegFunction("MoveTo", MoveTo);
		L.RegFunction("ResetMoveToTargetPosState", ResetMoveToTargetPosState);
		L.RegFunction("ChangeOldForward", ChangeOldForward);
		L.RegFunction("ChangeForward", ChangeForward);
		L.RegFunction("ChangeForwardSpecificAxis", ChangeForwardSpecificAxis);
		L.RegFunction("GetDropY", GetDropY);
		L.RegFunction("GetOldDegree", GetOldDegree);
		// The __eq metamethod routes Lua == between two wrapped objects to op_Equality below
		// rather than comparing the userdata references.
		L.RegFunction("__eq", op_Equality);
		// Uses the shared ToLua helper for __tostring, so printing an instance in Lua gives its C#
		// ToString text.
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a getter and a setter callback, so Lua reads such as obj.WalkSpeed and
		// assignments such as obj.WalkSpeed = 3 become calls into the static methods below.
		L.RegVar("IsNewShadowShow", get_IsNewShadowShow, set_IsNewShadowShow);
		L.RegVar("GlobalShadowColor", get_GlobalShadowColor, set_GlobalShadowColor);
		L.RegVar("m_Jump", get_m_Jump, set_m_Jump);
		L.RegVar("actorController", get_actorController, set_actorController);
		L.RegVar("isJumping", get_isJumping, set_isJumping);
		L.RegVar("ChaseTarget", get_ChaseTarget, set_ChaseTarget);
		L.RegVar("ChaseTargetDis", get_ChaseTargetDis, set_ChaseTargetDis);
		L.RegVar("isGravity", get_isGravity, set_isGravity);
		L.RegVar("moveToState", get_moveToState, set_moveToState);
		L.RegVar("WalkSpeed", get_WalkSpeed, set_WalkSpeed);
		// The setter is null, so MoveDir is read-only from Lua and an assignment to it fails.
		L.RegVar("MoveDir", get_MoveDir, null);
		L.RegVar("IsLockMove", get_IsLockMove, set_IsLockMove);
		L.RegVar("IsTriggerObject", get_IsTriggerObject, set_IsTriggerObject);
		L.RegVar("IsUpdateMove", get_IsUpdateMove, set_IsUpdateMove);
		L.RegVar("GravityMultiplier", get_GravityMultiplier, set_GravityMultiplier);
		L.RegVar("JumpSpeed", get_JumpSpeed, set_JumpSpeed);
		L.RegVar("DropSpeed", get_DropSpeed, set_DropSpeed);
		L.RegVar("StickToGroundForce", get_StickToGroundForce, set_StickToGroundForce);
		// Closes the class table opened by BeginClass; further registrations for this type need
		// another BeginClass.
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets an ahead-of-time compiled build hand this static method to the native Lua
	/// library as a function pointer; every callback in this class carries it for that reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Jump(IntPtr L)
	{
		try
		{
			// Exactly one stack value is allowed, the instance itself, so Lua must call obj:Jump()
			// with a colon; obj.Jump() leaves zero values and raises an argument-count error.
			ToLua.CheckArgsCount(L, 1);
			PlayerController obj = (PlayerController)ToLua.CheckObject<PlayerController>(L, 1);
			// Returning 0 tells Lua that no values were pushed, so the call yields nothing on the
			// Lua side.
			obj.Jump();
			return 0;
		}
		catch (Exception e)
		{
			// The return value of toluaL_exception is handed straight back to Lua, so this line is
			// where a C# exception becomes a Lua error.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopJump(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			PlayerController obj = (PlayerController)ToLua.CheckObject<PlayerController>(L, 1);
			obj.StopJump();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Move(IntPtr L)
	{
		try
		{
			// Two values are required: the instance and one boolean.
			ToLua.CheckArgsCount(L, 2);
			PlayerController obj = (PlayerController)ToLua.CheckObject<PlayerController>(L, 1);
			// luaL_checkboolean raises a Lua error when slot 2 is not a boolean, so passing a
			// number such as 1 fails instead of being treated as true.
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.Move(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MoveTo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			PlayerController obj = (PlayerController)ToLua.CheckObject<PlayerController>(L, 1);
			// ToVector3 reads slot 2 as a UnityEngine.Vector3 without the strict type check used
			// for the boolean and number arguments elsewhere in this class.
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Boolean o = obj.MoveTo(arg0);
			// The bool returned by MoveTo is pushed and the method returns 1, so Lua receives one
			// boolean result.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetMoveToTargetPosState(IntPtr L)
	{
		try
		{
			// Takes only the instance; the reset happens entirely inside PlayerController.
			ToLua.CheckArgsCount(L, 1);
			PlayerController obj = (PlayerController)ToLua.CheckObject<PlayerController>(L, 1);
			obj.ResetMoveToTargetPosState();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeOldForward(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			PlayerController obj = (PlayerController)ToLua.CheckObject<PlayerController>(L, 1);
			// luaL_checknumber returns a double that is narrowed to float, so a Lua value of 0.1
			// reaches C# as the nearest float, about 0.100000001.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.ChangeOldForward(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeForward(IntPtr L)
	{
		try
		{
			// The argument count is read directly because ChangeForward has two C# overloads and
			// the branch is chosen by inspecting the stack instead of calling CheckArgsCount.
			int count = LuaDLL.lua_gettop(L);

			// The number test is made first, so obj:ChangeForward(90) takes this branch and the
			// float overload runs with 90.
			if (count == 2 && TypeChecker.CheckTypes<System.Single>(L, 2))
			{
				PlayerController obj = (PlayerController)ToLua.CheckObject<PlayerController>(L, 1);
				// lua_tonumber needs no further check here because CheckTypes has already
				// confirmed that slot 2 is a number.
				System.Single arg0 = (float)LuaDLL.lua_tonumber(L, 2);
				obj.ChangeForward(arg0);
				return 0;
			}
			else if (count == 2 && TypeChecker.CheckTypes<UnityEngine.Vector3>(L, 2))
			{
				PlayerController obj = (PlayerController)ToLua.CheckObject<PlayerController>(L, 1);
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				obj.ChangeForward(arg0);
				return 0;
			}
			// Any other case, such as a string argument or a count other than 2, raises this Lua
			// error; no overload is called.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: PlayerController.ChangeForward");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeForwardSpecificAxis(IntPtr L)
	{
		try
		{
			// Three values are required: the instance, a number and a Transform, in that order.
			ToLua.CheckArgsCount(L, 3);
			PlayerController obj = (PlayerController)ToLua.CheckObject<PlayerController>(L, 1);
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			// CheckObject raises a Lua error when slot 3 is not a Transform, so a GameObject
			// cannot be passed in its place.
			UnityEngine.Transform arg1 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 3);
			obj.ChangeForwardSpecificAxis(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDropY(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			PlayerController obj = (PlayerController)ToLua.CheckObject<PlayerController>(L, 1);
			// The float result is widened to a Lua number by lua_pushnumber, and the method
			// returns 1 for that single value.
			System.Single o = obj.GetDropY();
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOldDegree(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			PlayerController obj = (PlayerController)ToLua.CheckObject<PlayerController>(L, 1);
			// Same pattern as GetDropY: one float read from the instance, pushed as the single
			// return value.
			System.Single o = obj.GetOldDegree();
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check, so an operand that is not a UnityEngine.Object makes
			// the cast throw and the comparison ends as a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// The UnityEngine.Object == operator is used, which also treats a destroyed object as
			// equal to null, so it can differ from a plain reference comparison.
			bool o = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsNewShadowShow(IntPtr L)
	{
		// o is declared outside the try so the catch block can tell toluaL_exception what, if
		// anything, was found in slot 1.
		object o = null;

		try
		{
			// ToObject does not check the type; a value that is not a PlayerController makes the
			// cast throw, and a nil slot leaves obj null so the member access throws.
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Boolean ret = obj.IsNewShadowShow;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// The custom message is passed for the case where slot 1 held no object, so indexing a
			// nil instance reports this property by name.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsNewShadowShow on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GlobalShadowColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			UnityEngine.Color ret = obj.GlobalShadowColor;
			// Color is a struct, so ToLua.Push hands Lua its value; changing fields of the Lua
			// copy does not change the component until it is assigned back through the setter.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GlobalShadowColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_Jump(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Boolean ret = obj.m_Jump;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_Jump on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_actorController(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			UnityEngine.CharacterController ret = obj.actorController;
			// The CharacterController reference is pushed as-is; if it is null, Lua receives nil.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index actorController on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isJumping(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Boolean ret = obj.isJumping;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isJumping on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ChaseTarget(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			UnityEngine.GameObject ret = obj.ChaseTarget;
			// GameObject is a sealed class, so its static type is its exact runtime type, which is
			// what PushSealed relies on when it picks the Lua metatable.
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ChaseTarget on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ChaseTargetDis(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Single ret = obj.ChaseTargetDis;
			// A float widened to a Lua number keeps the float's error, so a stored 0.1f reads back
			// in Lua as about 0.10000000149.
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ChaseTargetDis on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isGravity(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Boolean ret = obj.isGravity;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isGravity on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_moveToState(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			MoveToTargetPosState ret = obj.moveToState;
			// The MoveToTargetPosState value is pushed through the general ToLua.Push overload.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index moveToState on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WalkSpeed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Single ret = obj.WalkSpeed;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index WalkSpeed on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MoveDir(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// Only this getter exists for MoveDir; it returns the Vector3 value and Lua cannot
			// write it back.
			UnityEngine.Vector3 ret = obj.MoveDir;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index MoveDir on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsLockMove(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Boolean ret = obj.IsLockMove;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsLockMove on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsTriggerObject(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Boolean ret = obj.IsTriggerObject;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsTriggerObject on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsUpdateMove(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Boolean ret = obj.IsUpdateMove;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsUpdateMove on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GravityMultiplier(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Single ret = obj.GravityMultiplier;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GravityMultiplier on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_JumpSpeed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Single ret = obj.JumpSpeed;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index JumpSpeed on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DropSpeed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Single ret = obj.DropSpeed;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DropSpeed on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_StickToGroundForce(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Single ret = obj.StickToGroundForce;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index StickToGroundForce on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsNewShadowShow(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// luaL_checkboolean raises a Lua error for anything but a boolean, so nil cannot be
			// used to switch this flag off.
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.IsNewShadowShow = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsNewShadowShow on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_GlobalShadowColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// ToColor reads slot 2 as a UnityEngine.Color and the whole struct then replaces the
			// stored value in one assignment.
			UnityEngine.Color arg0 = ToLua.ToColor(L, 2);
			obj.GlobalShadowColor = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GlobalShadowColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_Jump(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.m_Jump = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_Jump on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_actorController(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// CheckObject raises a Lua error unless slot 2 is a CharacterController, so a
			// component of another type cannot be assigned here.
			UnityEngine.CharacterController arg0 = (UnityEngine.CharacterController)ToLua.CheckObject<UnityEngine.CharacterController>(L, 2);
			obj.actorController = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index actorController on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isJumping(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.isJumping = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isJumping on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ChaseTarget(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// The non-generic CheckObject form checks slot 2 against the GameObject type before
			// the cast.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.ChaseTarget = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ChaseTarget on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ChaseTargetDis(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// The Lua number is narrowed to float before storing, so very large or very precise
			// values are rounded to float precision.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.ChaseTargetDis = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ChaseTargetDis on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isGravity(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.isGravity = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isGravity on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_moveToState(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// Slot 2 is checked against the MoveToTargetPosState type before the cast, so a value
			// of another type raises a Lua error.
			MoveToTargetPosState arg0 = (MoveToTargetPosState)ToLua.CheckObject(L, 2, typeof(MoveToTargetPosState));
			obj.moveToState = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index moveToState on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_WalkSpeed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// Same narrowing as the other float setters; WalkSpeed = 2.5 is stored exactly because
			// 2.5 fits in a float.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.WalkSpeed = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index WalkSpeed on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsLockMove(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// A non-boolean value raises a Lua error before IsLockMove is touched, leaving the old
			// value in place.
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.IsLockMove = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsLockMove on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsTriggerObject(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.IsTriggerObject = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsTriggerObject on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsUpdateMove(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// The value is checked before the assignment, so a failed check leaves IsUpdateMove
			// unchanged.
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.IsUpdateMove = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsUpdateMove on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_GravityMultiplier(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// No range check is made here; any Lua number, including a negative one or zero, is
			// stored as a float.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.GravityMultiplier = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GravityMultiplier on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_JumpSpeed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// As with the other numeric setters, a non-number in slot 2 raises a Lua error before
			// JumpSpeed is assigned.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.JumpSpeed = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index JumpSpeed on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DropSpeed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// luaL_checknumber rejects non-numbers; a numeric string may still pass, following the
			// usual Lua string-to-number conversion.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.DropSpeed = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DropSpeed on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_StickToGroundForce(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PlayerController obj = (PlayerController)o;
			// Last numeric setter; like the others it stores the value narrowed to float, with no
			// range check, and pushes nothing, so it returns 0.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.StickToGroundForce = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index StickToGroundForce on a nil value");
		}
	}
}
