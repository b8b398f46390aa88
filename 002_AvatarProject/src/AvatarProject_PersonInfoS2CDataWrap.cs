/*
 * Exposes AvatarProject.PersonInfoS2CData to Lua as a subclass of S2CCommonData, with a
 * zero-argument New and two properties, followed and tag, that Lua can both read and write. Every
 * getter and setter takes the object from stack slot 1. Setters also take the new value from slot
 * 2, assign it, and push nothing back.
 */
using System;
using LuaInterface;

public class AvatarProject_PersonInfoS2CDataWrap
{
	public static void Register(LuaState L)
	{
		// Naming S2CCommonData as the base lets Lua resolve members that are not registered here
		// through that base type's registration.
		L.BeginClass(typeof(AvatarProject.PersonInfoS2CData), typeof(AvatarProject.S2CCommonData));
		L.RegFunction("New", _CreateAvatarProject_PersonInfoS2CData);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("followed", get_followed, set_followed);
		L.RegVar("tag", get_tag, set_tag);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAvatarProject_PersonInfoS2CData(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only a call with no arguments constructs an object; a call such as
			// PersonInfoS2CData.New(x) reaches the throw below.
			if (count == 0)
			{
				AvatarProject.PersonInfoS2CData obj = new AvatarProject.PersonInfoS2CData();
				ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AvatarProject.PersonInfoS2CData.New");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_followed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.PersonInfoS2CData obj = (AvatarProject.PersonInfoS2CData)o;
			System.Boolean ret = obj.followed;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index followed on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_tag(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.PersonInfoS2CData obj = (AvatarProject.PersonInfoS2CData)o;
			System.String ret = obj.tag;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index tag on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_followed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.PersonInfoS2CData obj = (AvatarProject.PersonInfoS2CData)o;
			// Slot 2 holds the assigned value, after the object in slot 1, which matches how Lua
			// passes obj.followed = v to a property setter.
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.followed = arg0;
			// Returning 0 tells Lua that the setter pushes no results.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index followed on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_tag(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.PersonInfoS2CData obj = (AvatarProject.PersonInfoS2CData)o;
			// CheckString validates slot 2 before the assignment, so a failed check raises an
			// error and leaves tag unchanged.
			System.String arg0 = ToLua.CheckString(L, 2);
			obj.tag = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index tag on a nil value");
		}
	}
}
