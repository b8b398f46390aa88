// Stand-in for tolua's LuaInterface.EventObject: what a bound C# event's getter gives Lua, so that "ev = ev + f" / "ev = ev - f" reach the setter as Add/Sub with a delegate.
using System;

namespace LuaInterface
{
    public class EventObject
    {
        public EventOp op = EventOp.None;
        public Delegate func = null;
        public Type type;

        public EventObject(Type t)
        {
            type = t;
        }

        static Delegate ToDelegate(IntPtr L, Type t, int pos)
        {
            LuaTypes lt = (LuaTypes)LuaDLL.lua_type(L, pos);
            if (lt == LuaTypes.LUA_TFUNCTION)
            {
                return DelegateFactory.CreateDelegate(t, ToLua.CheckLuaFunction(L, pos));
            }
            Delegate d = ToLua.ToObject(L, pos) as Delegate;
            if (d == null)
            {
                throw new LuaException(string.Format("bad argument #{0} (function expected, got {1})", pos, LuaState.TypeName(L, pos)));
            }
            return d;
        }

        static int Op(IntPtr L, EventOp op)
        {
            EventObject ev = ToLua.ToObject(L, 1) as EventObject;
            if (ev == null)
            {
                throw new LuaException("event expected on the left hand side of + or -");
            }
            EventObject result = new EventObject(ev.type);
            result.op = op;
            result.func = ToDelegate(L, ev.type, 2);
            ToLua.PushObject(L, result);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OpAdd(IntPtr L)
        {
            return Op(L, EventOp.Add);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OpSub(IntPtr L)
        {
            return Op(L, EventOp.Sub);
        }

        public override string ToString()
        {
            return "event " + (type != null ? type.Name : "");
        }
    }
}
