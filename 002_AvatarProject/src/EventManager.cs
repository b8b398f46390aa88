/*
 * Dispatches events through four separate registries: typed listeners and commands keyed by the
 * event's exact runtime type, listeners keyed by eSimpleEventID, net handlers keyed by command
 * int, and Lua functions keyed by LuaEventID. Each Raise overload reads one or more registries and
 * takes a ToArray snapshot of a handler list before calling it. A Raise with nothing registered
 * does nothing. Typed listeners are stored twice: as the caller's delegate, so removal can match
 * it, and as a wrapper that casts AvatarEvent to T for calling. Every listener and handler add
 * ignores null and duplicates.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// The app's event hub. Listeners are kept by event type (AddListener&lt;T&gt;), by simple id
/// (AddListener(eSimpleEventID, ...)), by net message id (RegisterNetEventHandler) and by Lua event
/// id (RegisterLuaEventHandler); commands are created and run for the event type they are
/// registered for.
/// </summary>
public class EventManager
{
    public delegate void EventDelegate<T>(T e) where T : AvatarEvent;
    public delegate void NetEventDelegate(NetWorkRspEvent e);

    /// <summary>
    /// Created lazily on first read of instance.
    /// </summary>
    private static EventManager mInstance;
    public static EventManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new EventManager();
            }
            return mInstance;
        }
    }

    // event type -> the listeners as added, and the wrappers that call them
    private Dictionary<Type, List<KeyValuePair<Delegate, EventDelegate<AvatarEvent>>>> mTypeListeners =
        new Dictionary<Type, List<KeyValuePair<Delegate, EventDelegate<AvatarEvent>>>>();
    /// <summary>
    /// Lists keep registration order, which is also the call order in RaiseId.
    /// </summary>
    private Dictionary<eSimpleEventID, List<EventDelegate<AvatarEvent>>> mIdListeners =
        new Dictionary<eSimpleEventID, List<EventDelegate<AvatarEvent>>>();
    private Dictionary<int, List<NetEventDelegate>> mNetHandlers = new Dictionary<int, List<NetEventDelegate>>();
    private Dictionary<LuaEventID, List<LuaFunction>> mLuaHandlers = new Dictionary<LuaEventID, List<LuaFunction>>();

    /// <summary>event type -> the command types run when it is raised</summary>
    public Dictionary<Type, List<Type>> commandMap = new Dictionary<Type, List<Type>>();

    public void AddListener<T>(EventDelegate<T> del) where T : AvatarEvent
    {
        if (del == null)
        {
            return;
        }
        List<KeyValuePair<Delegate, EventDelegate<AvatarEvent>>> list;
        if (!mTypeListeners.TryGetValue(typeof(T), out list))
        {
            list = new List<KeyValuePair<Delegate, EventDelegate<AvatarEvent>>>();
            mTypeListeners.Add(typeof(T), list);
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Delegate equality compares target and method, so the same method on the same object
            // is registered only once per event type.
            if (list[i].Key.Equals(del))
            {
                return;
            }
        }
        // The wrapper closes over del and casts back to T. Raise only calls it for events whose
        // runtime type is exactly T, so the cast holds.
        list.Add(new KeyValuePair<Delegate, EventDelegate<AvatarEvent>>(del, (e) => del((T)e)));
    }

    public void RemoveListener<T>(EventDelegate<T> del) where T : AvatarEvent
    {
        List<KeyValuePair<Delegate, EventDelegate<AvatarEvent>>> list;
        if (del == null || !mTypeListeners.TryGetValue(typeof(T), out list))
        {
            return;
        }
        // Walks backwards so RemoveAt doesn't shift unvisited entries; every entry equal to del is
        // removed.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i].Key.Equals(del))
            {
                list.RemoveAt(i);
            }
        }
    }

    public void AddListener(eSimpleEventID id, EventDelegate<AvatarEvent> del)
    {
        if (del == null)
        {
            return;
        }
        List<EventDelegate<AvatarEvent>> list;
        if (!mIdListeners.TryGetValue(id, out list))
        {
            list = new List<EventDelegate<AvatarEvent>>();
            mIdListeners.Add(id, list);
        }
        // Delegate equality compares method and target, so re-adding the same handler is ignored,
        // and Remove finds it even through a different but equal delegate instance.
        if (!list.Contains(del))
        {
            list.Add(del);
        }
    }

    public void RemoveListener(eSimpleEventID id, EventDelegate<AvatarEvent> del)
    {
        List<EventDelegate<AvatarEvent>> list;
        if (del != null && mIdListeners.TryGetValue(id, out list))
        {
            list.Remove(del);
        }
    }

    public void RegisterNetEventHandler(int cmd, NetEventDelegate del)
    {
        if (del == null)
        {
            return;
        }
        List<NetEventDelegate> list;
        if (!mNetHandlers.TryGetValue(cmd, out list))
        {
            list = new List<NetEventDelegate>();
            mNetHandlers.Add(cmd, list);
        }
        if (!list.Contains(del))
        {
            list.Add(del);
        }
    }

    public void UnRegisterNetEventHandler(int cmd, NetEventDelegate del)
    {
        List<NetEventDelegate> list;
        if (del != null && mNetHandlers.TryGetValue(cmd, out list))
        {
            list.Remove(del);
        }
    }

    public void RegisterLuaEventHandler(LuaEventID id, LuaFunction func)
    {
        if (func == null)
        {
            return;
        }
        List<LuaFunction> list;
        if (!mLuaHandlers.TryGetValue(id, out list))
        {
            list = new List<LuaFunction>();
            mLuaHandlers.Add(id, list);
        }
        if (!list.Contains(func))
        {
            list.Add(func);
        }
    }

    public void UnRegisterLuaEventHandler(LuaEventID id, LuaFunction func)
    {
        List<LuaFunction> list;
        if (func != null && mLuaHandlers.TryGetValue(id, out list))
        {
            list.Remove(func);
        }
    }

    /// <summary>
    /// The Lua handlers of id; false (and null) when there are none.
    /// </summary>
    public bool GetEventHandler(LuaEventID id, out List<LuaFunction> handlers)
    {
        // Hands out the stored list itself, not a copy; Raise(LuaEventID) iterates a ToArray copy
        // of it.
        if (mLuaHandlers.TryGetValue(id, out handlers) && handlers.Count > 0)
        {
            return true;
        }
        handlers = null;
        return false;
    }

    /// <summary>
    /// Stores only the command type; the new() constraint is what lets Raise build one with
    /// Activator.CreateInstance.
    /// </summary>
    public void RegisterCommand<TEvent, TCmd>() where TEvent : AvatarEvent where TCmd : ICommand, new()
    {
        List<Type> list;
        if (!commandMap.TryGetValue(typeof(TEvent), out list))
        {
            list = new List<Type>();
            commandMap.Add(typeof(TEvent), list);
        }
        if (!list.Contains(typeof(TCmd)))
        {
            list.Add(typeof(TCmd));
        }
    }

    public void UnregisterCommand<TEvent, TCmd>() where TEvent : AvatarEvent where TCmd : ICommand, new()
    {
        List<Type> list;
        if (commandMap.TryGetValue(typeof(TEvent), out list))
        {
            list.Remove(typeof(TCmd));
        }
    }

    /// <summary>
    /// Runs the commands of the event's type, then the listeners of its type, then the listeners
    /// of its EventID.
    /// </summary>
    public void Raise(AvatarEvent e)
    {
        if (e == null)
        {
            return;
        }
        // Matching uses the exact runtime type, so listeners and commands registered for a base
        // class are not run for a derived event.
        Type type = e.GetType();
        List<Type> cmds;
        if (commandMap.TryGetValue(type, out cmds))
        {
            // ToArray snapshots the list so a command that registers or unregisters commands
            // during Execute doesn't break the loop; each Raise creates fresh command instances.
            foreach (var cmdType in cmds.ToArray())
            {
                var cmd = (ICommand)Activator.CreateInstance(cmdType);
                cmd.Execute(e);
            }
        }

        List<KeyValuePair<Delegate, EventDelegate<AvatarEvent>>> list;
        if (mTypeListeners.TryGetValue(type, out list) && list.Count > 0)
        {
            foreach (var item in list.ToArray())
            {
                item.Value(e);
            }
        }

        // None is skipped here; Raise(eSimpleEventID, AvatarEvent) calls RaiseId itself for that
        // case.
        if (e.EventID != eSimpleEventID.None)
        {
            RaiseId(e.EventID, e);
        }
    }

    public void Raise(eSimpleEventID id)
    {
        // The event is a plain AvatarEvent, so type listeners and commands registered for
        // AvatarEvent itself run too.
        Raise(id, new AvatarEvent() { EventID = id });
    }

    public void Raise(eSimpleEventID id, AvatarEvent e)
    {
        if (e == null)
        {
            e = new AvatarEvent() { EventID = id };
        }
        // Trace: id A with e.EventID A runs commands, type listeners and then A's id listeners
        // through Raise(e). Id None with e.EventID None gets its id listeners from the branch
        // below. Id A with e.EventID B reaches only A's id listeners.
        if (e.EventID == id)
        {
            // Its type's listeners and commands too, then the id's listeners.
            Raise(e);
            if (id == eSimpleEventID.None)
            {
                RaiseId(id, e);
            }
        }
        else
        {
            RaiseId(id, e);
        }
    }

    private void RaiseId(eSimpleEventID id, AvatarEvent e)
    {
        List<EventDelegate<AvatarEvent>> list;
        if (mIdListeners.TryGetValue(id, out list) && list.Count > 0)
        {
            // A snapshot, so a listener may remove itself or others while the event is being
            // raised.
            foreach (var del in list.ToArray())
            {
                del(e);
            }
        }
    }

    /// <summary>
    /// Calls the Lua handlers of id with no argument.
    /// </summary>
    public void Raise(LuaEventID id)
    {
        List<LuaFunction> handlers;
        if (GetEventHandler(id, out handlers))
        {
            foreach (var func in handlers.ToArray())
            {
                func.Call();
            }
        }
    }

    /// <summary>
    /// A message from the long connection: the handlers registered for its command id.
    /// </summary>
    public void Raise(int cmd, NetWorkRspEvent e)
    {
        List<NetEventDelegate> list;
        if (mNetHandlers.TryGetValue(cmd, out list) && list.Count > 0)
        {
            // Handlers run in registration order, and a handler that throws stops the rest.
            foreach (var del in list.ToArray())
            {
                del(e);
            }
        }
    }

    /// <summary>
    /// Empties all four listener registries but leaves commandMap, so registered commands keep
    /// running on later raises.
    /// </summary>
    public void CleanUpEvents()
    {
        mTypeListeners.Clear();
        mIdListeners.Clear();
        mNetHandlers.Clear();
        mLuaHandlers.Clear();
    }
}
