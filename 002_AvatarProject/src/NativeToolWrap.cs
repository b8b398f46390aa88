/*
 * Exposes NativeTool to Lua as a class deriving from System.Object, with a zero-argument New
 * constructor and three instance methods for picture upload, keyboard text input and microphone
 * permission. Register must run first. Lua then creates an object with New and calls the methods
 * on it. The Lua functions it passes are wrapped by CheckDelegate into C# Action callbacks that go
 * to NativeTool.
 */
using System;
using LuaInterface;

public class NativeToolWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(NativeTool), typeof(System.Object), null);
		L.RegFunction("UploadPic", UploadPic);
		L.RegFunction("StartKeyboard", StartKeyboard);
		L.RegFunction("requestMicroPermission", requestMicroPermission);
		L.RegFunction("New", _CreateNativeTool);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateNativeTool(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only a call with no arguments builds an object; any argument makes New raise a Lua
			// error instead of being ignored.
			if (count == 0)
			{
				NativeTool obj = new NativeTool();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: NativeTool.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UploadPic(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Slot 1 is the NativeTool, and slots 2 and 3 are the two callbacks. With three
			// arguments the trailing flag defaults to true. A fourth argument must be a boolean
			// and is passed through unchanged.
			if (count == 3)
			{
				NativeTool obj = (NativeTool)ToLua.CheckObject<NativeTool>(L, 1);
				System.Action<System.String,System.String> arg0 = (System.Action<System.String,System.String>)ToLua.CheckDelegate<System.Action<System.String,System.String>>(L, 2);
				System.Action arg1 = (System.Action)ToLua.CheckDelegate<System.Action>(L, 3);
				obj.UploadPic(arg0, arg1, true);
				return 0;
			}
			else if (count == 4)
			{
				NativeTool obj = (NativeTool)ToLua.CheckObject<NativeTool>(L, 1);
				System.Action<System.String,System.String> arg0 = (System.Action<System.String,System.String>)ToLua.CheckDelegate<System.Action<System.String,System.String>>(L, 2);
				System.Action arg1 = (System.Action)ToLua.CheckDelegate<System.Action>(L, 3);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.UploadPic(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NativeTool.UploadPic");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartKeyboard(IntPtr L)
	{
		try
		{
			// Exactly seven values are required: the object plus six parameters, with the callback
			// last.
			ToLua.CheckArgsCount(L, 7);
			NativeTool obj = (NativeTool)ToLua.CheckObject<NativeTool>(L, 1);
			string defaultText;
			defaultText = ToLua.CheckString(L, 2);
			string tip;
			tip = ToLua.CheckString(L, 3);
			string keyboardType;
			keyboardType = ToLua.CheckString(L, 4);
			int x;
			// The int cast truncates Lua numbers toward zero, so 12.9 arrives as 12 and -3.5 as
			// -3.
			x = (int)LuaDLL.luaL_checknumber(L, 5);
			int y;
			y = (int)LuaDLL.luaL_checknumber(L, 6);
			System.Action<string> callback;
			callback = (System.Action<string>)ToLua.CheckDelegate<System.Action<string>>(L, 7);
			obj.StartKeyboard(defaultText, tip, keyboardType, x, y, callback);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int requestMicroPermission(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NativeTool obj = (NativeTool)ToLua.CheckObject<NativeTool>(L, 1);
			// The Lua function at slot 2 becomes an Action<string>; the wrapper pushes nothing, so
			// Lua gets no direct return value from this call.
			System.Action<string> arg0 = (System.Action<System.String>)ToLua.CheckDelegate<System.Action<System.String>>(L, 2);
			obj.requestMicroPermission(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
