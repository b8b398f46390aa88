/*
 * Exposes the static members of LuaNetWorkProxy to Lua as a library table of the same name.
 * Register maps six functions and six static fields to the callbacks below. Each callback
 * validates its Lua arguments, forwards the call or field access to LuaNetWorkProxy, and returns
 * the number of values it pushed. The fields are static state, so a value set from Lua is the one
 * every other reader of those fields sees. Exceptions are caught and raised as Lua errors.
 */
using System;
using LuaInterface;

public class LuaNetWorkProxyWrap
{
	public static void Register(LuaState L)
	{
		// BeginStaticLibs and EndStaticLibs bracket a table of static members rather than a class,
		// so the getters take no object from the stack.
		L.BeginStaticLibs("LuaNetWorkProxy");
		L.RegFunction("bytesToHexString", bytesToHexString);
		L.RegFunction("SendMessage", SendMessage);
		L.RegFunction("AddEventHandler", AddEventHandler);
		L.RegFunction("HandleNetEvent", HandleNetEvent);
		L.RegFunction("SendStreamBind", SendStreamBind);
		L.RegFunction("SendStream", SendStream);
		L.RegVar("protocolBuffer", get_protocolBuffer, set_protocolBuffer);
		L.RegVar("messageID", get_messageID, set_messageID);
		L.RegVar("module", get_module, set_module);
		L.RegVar("streamCode", get_streamCode, set_streamCode);
		L.RegVar("connectionType", get_connectionType, set_connectionType);
		L.RegVar("luaNetEventHandlers", get_luaNetEventHandlers, set_luaNetEventHandlers);
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int bytesToHexString(IntPtr L)
	{
		try
		{
			// Exactly one argument is allowed, and CheckByteBuffer reads it as a byte array from a
			// Lua string.
			ToLua.CheckArgsCount(L, 1);
			System.Byte[] arg0 = ToLua.CheckByteBuffer(L, 1);
			string o = LuaNetWorkProxy.bytesToHexString(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendMessage(IntPtr L)
	{
		try
		{
			// Takes no arguments; any arguments that are passed cause an error.
			ToLua.CheckArgsCount(L, 0);
			LuaNetWorkProxy.SendMessage();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddEventHandler(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The handler must be a Lua function, and it is handed on to
			// LuaNetWorkProxy.AddEventHandler.
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 1);
			LuaNetWorkProxy.AddEventHandler(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HandleNetEvent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// StackTraits<ResMessageItem>.Check reads slot 1 as a ResMessageItem and raises an
			// error for any other type.
			ResMessageItem arg0 = StackTraits<ResMessageItem>.Check(L, 1);
			LuaNetWorkProxy.HandleNetEvent(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendStreamBind(IntPtr L)
	{
		try
		{
			// Exactly one argument, which CheckString reads as the string passed to
			// SendStreamBind.
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			LuaNetWorkProxy.SendStreamBind(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendStream(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			LuaNetWorkProxy.SendStream();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_protocolBuffer(IntPtr L)
	{
		try
		{
			// The explicit length makes the bytes arrive as a Lua string with embedded zero bytes
			// intact. A null buffer throws on Length, which is then reported as a Lua error.
			LuaDLL.tolua_pushlstring(L, LuaNetWorkProxy.protocolBuffer, LuaNetWorkProxy.protocolBuffer.Length);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_messageID(IntPtr L)
	{
		try
		{
			// The byte and ushort fields widen to Lua numbers without loss.
			LuaDLL.lua_pushnumber(L, LuaNetWorkProxy.messageID);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_module(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushnumber(L, LuaNetWorkProxy.module);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_streamCode(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushnumber(L, LuaNetWorkProxy.streamCode);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_connectionType(IntPtr L)
	{
		try
		{
			// The enum value is pushed through ToLua.Push, so Lua receives an EConnectionType
			// object rather than a bare number.
			ToLua.Push(L, LuaNetWorkProxy.connectionType);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaNetEventHandlers(IntPtr L)
	{
		try
		{
			ToLua.PushSealed(L, LuaNetWorkProxy.luaNetEventHandlers);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_protocolBuffer(IntPtr L)
	{
		try
		{
			// Static setters read the new value from slot 2 of the stack.
			LuaNetWorkProxy.protocolBuffer = ToLua.CheckByteBuffer(L, 2);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_messageID(IntPtr L)
	{
		try
		{
			// The Lua number is cast to byte, so a fraction is truncated toward zero: 3.7 becomes
			// 3.
			LuaNetWorkProxy.messageID = (System.Byte)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_module(IntPtr L)
	{
		try
		{
			// The same kind of cast to UInt16 applies here: 65535.9 becomes 65535.
			LuaNetWorkProxy.module = (System.UInt16)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_streamCode(IntPtr L)
	{
		try
		{
			// streamCode takes the same byte cast as messageID: 2.9 becomes 2.
			LuaNetWorkProxy.streamCode = (System.Byte)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_connectionType(IntPtr L)
	{
		try
		{
			// The value must be an EConnectionType object. CheckObject raises an error for
			// anything else before the field changes.
			LuaNetWorkProxy.connectionType = (EConnectionType)ToLua.CheckObject(L, 2, typeof(EConnectionType));
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaNetEventHandlers(IntPtr L)
	{
		try
		{
			// Replaces the whole handler list with the one passed from Lua, which must be a
			// List<LuaFunction> object.
			LuaNetWorkProxy.luaNetEventHandlers = (System.Collections.Generic.List<LuaInterface.LuaFunction>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<LuaInterface.LuaFunction>));
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
