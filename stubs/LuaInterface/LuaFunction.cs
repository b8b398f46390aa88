// Stand-in for tolua's LuaInterface.LuaBaseRef/LuaFunction/LuaTable: references to Lua values held in the registry, called through protected calls.
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public abstract class LuaBaseRef : IDisposable
    {
        protected int reference = -1;
        protected LuaState luaState;

        protected LuaBaseRef(int reference, LuaState state)
        {
            this.reference = reference;
            luaState = state;
        }

        public bool IsAlive
        {
            get { return reference >= 0 && luaState != null && !luaState.IsDisposed; }
        }

        internal void Push(IntPtr L)
        {
            if (!IsAlive)
            {
                LuaDLL.lua_pushnil(L);
                return;
            }
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, reference);
        }

        /// <summary>
        /// The state keeps one reference per Lua value for its whole life (so a function seen twice
        /// is the same LuaFunction and delegates made from it compare equal); Dispose leaves it.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    public class LuaFunction : LuaBaseRef
    {
        int beginTop = -1;
        int errFunc = -1;
        int argCount = 0;

        public LuaFunction(int reference, LuaState state) : base(reference, state)
        {
        }

        IntPtr L
        {
            get { return luaState.L; }
        }

        #region stepwise call

        public void BeginPCall()
        {
            if (!IsAlive)
            {
                throw new LuaException("LuaFunction has been disposed");
            }
            beginTop = LuaDLL.lua_gettop(L);
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, luaState.TracebackRef);
            errFunc = LuaDLL.lua_gettop(L);
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, reference);
            argCount = 0;
        }

        public void Push(object o)
        {
            ToLua.Push(L, o);
            argCount++;
        }

        public void PushArgs(object[] args)
        {
            if (args == null)
            {
                return;
            }
            foreach (object o in args)
            {
                Push(o);
            }
        }

        public void PCall()
        {
            if (LuaDLL.lua_pcall(L, argCount, LuaDLL.LUA_MULTRET, errFunc) != 0)
            {
                string err = LuaDLL.lua_tostring(L, -1) ?? "error in Lua function";
                LuaDLL.lua_settop(L, beginTop);
                beginTop = -1;
                throw new LuaException(err);
            }
        }

        public object[] GetResults()
        {
            int n = LuaDLL.lua_gettop(L) - errFunc;
            object[] ret = new object[n];
            for (int i = 0; i < n; i++)
            {
                ret[i] = ToLua.ToVarObject(L, errFunc + 1 + i);
            }
            return ret;
        }

        public void EndPCall()
        {
            if (beginTop >= 0)
            {
                LuaDLL.lua_settop(L, beginTop);
            }
            beginTop = -1;
            argCount = 0;
        }

        #endregion

        object[] CallWith(object[] args)
        {
            BeginPCall();
            try
            {
                PushArgs(args);
                PCall();
                return GetResults();
            }
            finally
            {
                EndPCall();
            }
        }

        public void Call()
        {
            CallWith(null);
        }

        public void Call<T1>(T1 arg1)
        {
            CallWith(new object[] { arg1 });
        }

        public void Call<T1, T2>(T1 arg1, T2 arg2)
        {
            CallWith(new object[] { arg1, arg2 });
        }

        static R First<R>(object[] ret)
        {
            return ret.Length > 0 ? (R)ToLua.ChangeType(ret[0], typeof(R)) : default(R);
        }

        public R Invoke<R>()
        {
            return First<R>(CallWith(null));
        }

        public R Invoke<T1, R>(T1 arg1)
        {
            return First<R>(CallWith(new object[] { arg1 }));
        }

        public R Invoke<T1, T2, R>(T1 arg1, T2 arg2)
        {
            return First<R>(CallWith(new object[] { arg1, arg2 }));
        }

        /// <summary>Calls with the given arguments and gives the first result converted to returnType.</summary>
        public object InvokeArgs(Type returnType, object[] args)
        {
            object[] ret = CallWith(args);
            if (returnType == null || returnType == typeof(void))
            {
                return null;
            }
            return ToLua.ChangeType(ret.Length > 0 ? ret[0] : null, returnType);
        }
    }

    public class LuaTable : LuaBaseRef
    {
        public LuaTable(int reference, LuaState state) : base(reference, state)
        {
        }

        IntPtr L
        {
            get { return luaState.L; }
        }

        object RawGet(object key)
        {
            Push(L);
            ToLua.Push(L, key);
            LuaDLL.lua_rawget(L, -2);
            object o = ToLua.ToVarObject(L, -1);
            LuaDLL.lua_pop(L, 2);
            return o;
        }

        void RawSet(object key, object value)
        {
            Push(L);
            ToLua.Push(L, key);
            ToLua.Push(L, value);
            LuaDLL.lua_rawset(L, -3);
            LuaDLL.lua_pop(L, 1);
        }

        public object this[string key]
        {
            get { return RawGet(key); }
            set { RawSet(key, value); }
        }

        public object this[int index]
        {
            get { return RawGet(index); }
            set { RawSet(index, value); }
        }

        public int Length
        {
            get
            {
                Push(L);
                int n = (int)LuaDLL.lua_rawlen(L, -1);
                LuaDLL.lua_pop(L, 1);
                return n;
            }
        }

        public LuaFunction GetLuaFunction(string key)
        {
            return RawGet(key) as LuaFunction;
        }

    }
}
