/*
 * Exposes EventManager to Lua. Register binds instance methods for raising events, adding and
 * removing listeners, and registering net and Lua handlers, along with a zero-argument
 * constructor, the commandMap field, a read-only static instance, and two factories that wrap Lua
 * functions as the manager's delegate types. Instance methods expect the manager in stack slot 1,
 * so Lua calls them with colon syntax. Delegates built by the factories are the kind AddListener,
 * RemoveListener and the net handler functions convert from slot 3. Every callback catches C#
 * exceptions and reports them as Lua errors, and each returned int counts the values left on the
 * Lua stack.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class EventManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(EventManager), typeof(System.Object));
		L.RegFunction("CleanUpEvents", CleanUpEvents);
		L.RegFunction("Raise", Raise);
		L.RegFunction("AddListener", AddListener);
		L.RegFunction("RemoveListener", RemoveListener);
		L.RegFunction("RegisterNetEventHandler", RegisterNetEventHandler);
		L.RegFunction("UnRegisterNetEventHandler", UnRegisterNetEventHandler);
		L.RegFunction("RegisterLuaEventHandler", RegisterLuaEventHandler);
		L.RegFunction("UnRegisterLuaEventHandler", UnRegisterLuaEventHandler);
		L.RegFunction("GetEventHandler", GetEventHandler);
		// "New" maps to the constructor wrapper, so Lua creates instances with EventManager.New().
		L.RegFunction("New", _CreateEventManager);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("commandMap", get_commandMap, set_commandMap);
		// The null setter means instance can be read but not assigned from Lua.
		L.RegVar("instance", get_instance, null);
		L.RegFunction("EventDelegate_AvatarEvent", EventManager_EventDelegate_AvatarEvent);
		L.RegFunction("NetEventDelegate", EventManager_NetEventDelegate);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateEventManager(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only an empty argument list is accepted; EventManager.New(x) with any argument
			// raises a Lua error rather than ignoring the extra value.
			if (count == 0)
			{
				EventManager obj = new EventManager();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: EventManager.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanUpEvents(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
			obj.CleanUpEvents();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Raise(IntPtr L)
	{
		try
		{
			// Overloads are chosen by argument count (self included) and by the types from slot 2
			// onward, tested in this order, and the first match wins. So for a single argument
			// beyond self, eSimpleEventID is tried before AvatarEvent and LuaEventID.
			int count = LuaDLL.lua_gettop(L);

			if (count == 2 && TypeChecker.CheckTypes<eSimpleEventID>(L, 2))
			{
				EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
				eSimpleEventID arg0 = (eSimpleEventID)ToLua.ToObject(L, 2);
				obj.Raise(arg0);
				return 0;
			}
			else if (count == 2 && TypeChecker.CheckTypes<AvatarEvent>(L, 2))
			{
				EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
				AvatarEvent arg0 = (AvatarEvent)ToLua.ToObject(L, 2);
				obj.Raise(arg0);
				return 0;
			}
			else if (count == 2 && TypeChecker.CheckTypes<LuaEventID>(L, 2))
			{
				EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
				LuaEventID arg0 = (LuaEventID)ToLua.ToObject(L, 2);
				obj.Raise(arg0);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<eSimpleEventID, AvatarEvent>(L, 2))
			{
				EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
				eSimpleEventID arg0 = (eSimpleEventID)ToLua.ToObject(L, 2);
				AvatarEvent arg1 = (AvatarEvent)ToLua.ToObject(L, 3);
				obj.Raise(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<int, NetWorkRspEvent>(L, 2))
			{
				EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
				// The lua_tonumber result is cast to int with truncation toward zero, so an id of
				// 3.7 becomes 3.
				int arg0 = (int)LuaDLL.lua_tonumber(L, 2);
				NetWorkRspEvent arg1 = (NetWorkRspEvent)ToLua.ToObject(L, 3);
				obj.Raise(arg0, arg1);
				return 0;
			}
			else
			{
				// Reached when no overload matches, for example a call with no argument beyond
				// self (count 1).
				return LuaDLL.luaL_throw(L, "invalid arguments to method: EventManager.Raise");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddListener(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
			// CheckObject with the enum type raises a Lua error if slot 2 is not an
			// eSimpleEventID.
			eSimpleEventID arg0 = (eSimpleEventID)ToLua.CheckObject(L, 2, typeof(eSimpleEventID));
			// CheckDelegate converts slot 3 into an EventManager.EventDelegate<AvatarEvent>,
			// raising a Lua error if it cannot.
			EventManager.EventDelegate<AvatarEvent> arg1 = (EventManager.EventDelegate<AvatarEvent>)ToLua.CheckDelegate<EventManager.EventDelegate<AvatarEvent>>(L, 3);
			obj.AddListener(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveListener(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
			eSimpleEventID arg0 = (eSimpleEventID)ToLua.CheckObject(L, 2, typeof(eSimpleEventID));
			EventManager.EventDelegate<AvatarEvent> arg1 = (EventManager.EventDelegate<AvatarEvent>)ToLua.CheckDelegate<EventManager.EventDelegate<AvatarEvent>>(L, 3);
			obj.RemoveListener(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RegisterNetEventHandler(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
			// luaL_checknumber raises a Lua error for a non-number, unlike the lua_tonumber used
			// in Raise; the double is then truncated to int.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			EventManager.NetEventDelegate arg1 = (EventManager.NetEventDelegate)ToLua.CheckDelegate<EventManager.NetEventDelegate>(L, 3);
			obj.RegisterNetEventHandler(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnRegisterNetEventHandler(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			EventManager.NetEventDelegate arg1 = (EventManager.NetEventDelegate)ToLua.CheckDelegate<EventManager.NetEventDelegate>(L, 3);
			obj.UnRegisterNetEventHandler(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RegisterLuaEventHandler(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
			LuaEventID arg0 = (LuaEventID)ToLua.CheckObject(L, 2, typeof(LuaEventID));
			// The Lua function is passed on as a LuaFunction reference rather than wrapped in a
			// delegate.
			LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			obj.RegisterLuaEventHandler(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnRegisterLuaEventHandler(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
			LuaEventID arg0 = (LuaEventID)ToLua.CheckObject(L, 2, typeof(LuaEventID));
			LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			obj.UnRegisterLuaEventHandler(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEventHandler(IntPtr L)
	{
		try
		{
			// Lua passes three values, but only slots 1 and 2 are read; the list comes back
			// through the out parameter.
			ToLua.CheckArgsCount(L, 3);
			EventManager obj = (EventManager)ToLua.CheckObject<EventManager>(L, 1);
			LuaEventID arg0 = (LuaEventID)ToLua.CheckObject(L, 2, typeof(LuaEventID));
			List<LuaFunction> arg1;
			bool o = obj.GetEventHandler(arg0, out arg1);
			// Two results are pushed in order, first the boolean from GetEventHandler and then the
			// list, so Lua receives them as found, handlers.
			LuaDLL.lua_pushboolean(L, o);
			ToLua.PushSealed(L, arg1);
			return 2;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_commandMap(IntPtr L)
	{
		// Kept outside the try so the catch can report what slot 1 held together with the
		// nil-index message.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			Dictionary<Type,List<Type>> ret = ((EventManager)o).commandMap;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index commandMap on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_instance(IntPtr L)
	{
		try
		{
			ToLua.PushObject(L, EventManager.instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_commandMap(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			EventManager obj = (EventManager)o;
			// The replacement must be a Dictionary<Type, List<Type>> in slot 2; anything else
			// raises a Lua error before the field is assigned.
			Dictionary<Type,List<Type>> arg0 = (Dictionary<Type,List<Type>>)ToLua.CheckObject(L, 2, typeof(Dictionary<Type,List<Type>>));
			obj.commandMap = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index commandMap on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EventManager_EventDelegate_AvatarEvent(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			// With one argument the delegate calls func directly. With a second, slot 2 must be a
			// table and is bound as self, which suits functions defined with colon syntax on that
			// table.
			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<EventManager.EventDelegate<AvatarEvent>>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<EventManager.EventDelegate<AvatarEvent>>.Create(func, self);
				ToLua.Push(L, arg0);
			}

			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EventManager_NetEventDelegate(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// Same pattern as the AvatarEvent factory, producing the NetEventDelegate that
			// RegisterNetEventHandler and UnRegisterNetEventHandler expect in slot 3.
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<EventManager.NetEventDelegate>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<EventManager.NetEventDelegate>.Create(func, self);
				ToLua.Push(L, arg0);
			}

			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
