/*
 * Exposes the C# type AvatarProject.S2CCommonData to Lua through the ToLua binding layer. Register
 * declares the class in a LuaState and binds several things to static callbacks: a parameterless
 * New constructor, CopyFrom, a __tostring metamethod, and a getter/setter pair for each of twenty
 * fields. Lua calls each callback with a raw state pointer; the callback reads self at stack index
 * 1 and any value at index 2. It then does one field access or method call and returns how many
 * values it pushed back. Exceptions are caught inside every callback and turned into Lua errors,
 * so none escapes into the native Lua frames.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds no fields of its own, so all state lives on the Lua stack and in the wrapped S2CCommonData
/// instance.
/// </summary>
public class AvatarProject_S2CCommonDataWrap
{
	/// <summary>
	/// Must run on a LuaState before Lua code uses the class, since the callbacks below are
	/// reachable only through these registrations.
	/// </summary>
	public static void Register(LuaState L)
	{
		// BeginClass opens the scope that the following RegFunction and RegVar calls attach to,
		// with System.Object declared as the base. EndClass closes it, so registrations must stay
		// between the two calls.
		L.BeginClass(typeof(AvatarProject.S2CCommonData), typeof(System.Object));
		L.RegFunction("CopyFrom", CopyFrom);
		// Lua builds instances through this New entry, which is routed to the zero-argument
		// callback rather than directly to a C# constructor.
		L.RegFunction("New", _CreateAvatarProject_S2CCommonData);
		// Binding __tostring to the library's op_ToString lets Lua's tostring() and print show the
		// object through its C# ToString.
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a getter and a setter, so reading the field in Lua runs the get_
		// callback and assigning it runs the set_ callback. The string is the name Lua scripts
		// must use.
		L.RegVar("material", get_material, set_material);
		L.RegVar("bgColor", get_bgColor, set_bgColor);
		L.RegVar("birth", get_birth, set_birth);
		L.RegVar("city", get_city, set_city);
		L.RegVar("desc", get_desc, set_desc);
		L.RegVar("dress", get_dress, set_dress);
		L.RegVar("face", get_face, set_face);
		L.RegVar("gender", get_gender, set_gender);
		L.RegVar("icon", get_icon, set_icon);
		L.RegVar("name", get_name, set_name);
		L.RegVar("pose", get_pose, set_pose);
		L.RegVar("province", get_province, set_province);
		L.RegVar("sign", get_sign, set_sign);
		L.RegVar("uid", get_uid, set_uid);
		L.RegVar("tex", get_tex, set_tex);
		L.RegVar("figure", get_figure, set_figure);
		// The five integer fields, including this one, are read with lua_pushinteger and written
		// through a truncating number conversion.
		L.RegVar("initState", get_initState, set_initState);
		L.RegVar("fansCount", get_fansCount, set_fansCount);
		L.RegVar("focusCount", get_focusCount, set_focusCount);
		L.RegVar("followed", get_followed, set_followed);
		// Ending the class here finalises the twenty field bindings and three functions registered
		// above.
		L.EndClass();

	}

	/// <summary>
	/// The attribute marks the static method as a native-callable LuaCSFunction, which
	/// ahead-of-time compiled runtimes need for callbacks handed to unmanaged Lua.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAvatarProject_S2CCommonData(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments Lua passed. New accepts only zero, so
			// New(x) is rejected instead of silently ignoring x.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				AvatarProject.S2CCommonData obj = new AvatarProject.S2CCommonData();
				// Pushing the new object leaves one value on the stack, and returning 1 tells Lua
				// to take it as the call's result.
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// luaL_throw raises a Lua error carrying this message, and its return value is
				// passed straight back as the callback's result.
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AvatarProject.S2CCommonData.New");
			}
		}
		catch(Exception e)
		{
			// Converts any managed exception from construction into a Lua error, keeping it from
			// unwinding through the native Lua call.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CopyFrom(IntPtr L)
	{
		try
		{
			// The count includes self, so 2 means obj:CopyFrom(source) with exactly one source
			// argument; both overloads below require that.
			int count = LuaDLL.lua_gettop(L);

			// The overload is chosen by testing the type at index 2, and the UserInfo branch is
			// tried first. A value passing both checks therefore goes to CopyFrom(UserInfo).
			if (count == 2 && TypeChecker.CheckTypes<UserInfo>(L, 2))
			{
				// Self is fetched with the checked CheckObject. The argument uses plain ToObject
				// because its type was already tested by the branch condition.
				AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)ToLua.CheckObject<AvatarProject.S2CCommonData>(L, 1);
				UserInfo arg0 = (UserInfo)ToLua.ToObject(L, 2);
				obj.CopyFrom(arg0);
				// Returning 0 pushes nothing back to Lua; the only effect of the copy is on obj.
				return 0;
			}
			else if (count == 2 && TypeChecker.CheckTypes<AvatarProject.S2CCommonData>(L, 2))
			{
				// Same self handling as the first branch; only the static type of arg0, and so the
				// C# overload called, differs.
				AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)ToLua.CheckObject<AvatarProject.S2CCommonData>(L, 1);
				AvatarProject.S2CCommonData arg0 = (AvatarProject.S2CCommonData)ToLua.ToObject(L, 2);
				obj.CopyFrom(arg0);
				return 0;
			}
			else
			{
				// Reached for any other argument count or for a source of neither type, for
				// example calling CopyFrom with no argument or with a number.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: AvatarProject.S2CCommonData.CopyFrom");
			}
		}
		catch(Exception e)
		{
			// Exceptions thrown inside either CopyFrom overload are turned into Lua errors here,
			// after any part of the copy that already ran.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_material(IntPtr L)
	{
		// o is declared before the try so the catch can hand whatever was resolved from index 1 to
		// toluaL_exception.
		object o = null;

		try
		{
			// The getter relies on the cast below rather than a checked fetch. If o is null, the
			// cast yields null and reading obj.material throws NullReferenceException; an object
			// of another type throws InvalidCastException at the cast.
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			UserInfoMat ret = obj.material;
			// PushObject is used because material is of type UserInfoMat rather than a string,
			// number or boolean.
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// The resolved object and a nil-index message go to toluaL_exception together, so a
			// nil self can be reported as indexing material on nil rather than as a bare C#
			// exception.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index material on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_bgColor(IntPtr L)
	{
		object o = null;

		try
		{
			// Every string getter follows this pattern: a fetch and cast of self, a read of the
			// field, one lua_pushstring, and a return of 1.
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.bgColor;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bgColor on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_birth(IntPtr L)
	{
		object o = null;

		try
		{
			// Integer getters differ from the string ones only in pushing the field with
			// lua_pushinteger, so Lua receives a number.
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			int ret = obj.birth;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index birth on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_city(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.city;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index city on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_desc(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.desc;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index desc on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_dress(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.dress;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index dress on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_face(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.face;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index face on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_gender(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			int ret = obj.gender;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index gender on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_icon(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.icon;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index icon on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_name(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.name;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index name on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_pose(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.pose;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pose on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_province(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.province;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index province on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_sign(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.sign;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index sign on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_uid(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.uid;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uid on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_tex(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.tex;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index tex on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_figure(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string ret = obj.figure;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index figure on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_initState(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// initState is an int and goes out as a Lua number like the other integer fields.
			int ret = obj.initState;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index initState on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_fansCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// A fansCount of 1200 reaches Lua as the number 1200; nothing is scaled or clamped on
			// the way out.
			int ret = obj.fansCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index fansCount on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_focusCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// focusCount is read and pushed exactly like fansCount.
			int ret = obj.focusCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index focusCount on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_followed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			bool ret = obj.followed;
			// followed is pushed as a Lua boolean, so Lua code tests it directly instead of
			// comparing with 0 or 1.
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index followed on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_material(IntPtr L)
	{
		// Setters keep the same pattern as getters, with self at index 1, but they also read the
		// new value from index 2.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// CheckObject validates the value at index 2 as a UserInfoMat. A value of another type
			// raises an error before the assignment, so material keeps its previous value.
			UserInfoMat arg0 = (UserInfoMat)ToLua.CheckObject<UserInfoMat>(L, 2);
			obj.material = arg0;
			// Setters return 0 because a Lua assignment expects no result.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index material on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_bgColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// CheckString takes the value at index 2 as a string. A value it rejects raises an
			// error before bgColor is assigned.
			string arg0 = ToLua.CheckString(L, 2);
			obj.bgColor = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bgColor on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_birth(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// luaL_checknumber returns a double, and the int cast truncates toward zero: assigning
			// 3.9 stores 3, and assigning -2.5 stores -2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.birth = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index birth on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_city(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// Each string setter checks the value at index 2 with CheckString before assigning, so
			// a rejected value leaves the field untouched.
			string arg0 = ToLua.CheckString(L, 2);
			obj.city = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index city on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_desc(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.desc = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index desc on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_dress(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.dress = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index dress on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_face(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.face = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index face on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_gender(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// Uses the same truncating conversion as birth, so assigning 1.5 stores 1.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.gender = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index gender on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_icon(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.icon = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index icon on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_name(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.name = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index name on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_pose(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.pose = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pose on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_province(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.province = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index province on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_sign(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.sign = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index sign on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_uid(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string arg0 = ToLua.CheckString(L, 2);
			// uid is assigned from the checked string as-is; this setter does no format or length
			// check.
			obj.uid = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uid on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_tex(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.tex = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index tex on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_figure(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			string arg0 = ToLua.CheckString(L, 2);
			// figure follows the same checked-string assignment as the other string fields.
			obj.figure = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index figure on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_initState(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// A fractional initState such as 2.7 is stored as 2, since the conversion drops the
			// fraction.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.initState = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index initState on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_fansCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// An assigned 1200 stays 1200; only a fractional part would be dropped by the cast.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.fansCount = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index fansCount on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_focusCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// focusCount uses the same conversion as fansCount, and this setter does no range
			// check.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.focusCount = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index focusCount on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_followed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.S2CCommonData obj = (AvatarProject.S2CCommonData)o;
			// luaL_checkboolean reads index 2 as a boolean, so followed is set from a Lua true or
			// false rather than a number or string.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.followed = arg0;
			return 0;
		}
		catch(Exception e)
		{
			// Errors in this setter, including a nil self, end here before the assignment
			// completes, so followed keeps its previous value.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index followed on a nil value");
		}
	}
}
