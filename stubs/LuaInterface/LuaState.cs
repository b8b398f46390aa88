// Stand-in for tolua's LuaInterface.LuaState: a real Lua 5.4 state (KeraLua's native library) with class/enum/static-lib registration for the generated *Wrap.cs bindings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace LuaInterface
{
    /// <summary>
    /// C# objects live in Lua as 4-byte userdata holding a handle into the state's object table.
    /// Each registered type has a class table that is the instance metatable: functions are stored
    /// in it raw, RegVar getters and setters in its ".get"/".set" tables, and ".base" links the base
    /// class's table. The class table is also what Lua sees by name (static members).
    /// </summary>
    public class LuaState : IDisposable
    {
        public IntPtr L;

        static readonly Dictionary<IntPtr, LuaState> stateMap = new Dictionary<IntPtr, LuaState>();
        static LuaState mainState;
        // Function pointers handed to Lua must stay reachable for the life of the process.
        static readonly List<Delegate> keepAlive = new List<Delegate>();

        // Handles of C# objects pushed to Lua.
        readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        readonly Dictionary<object, int> objectIndex = new Dictionary<object, int>(new ObjectKeyComparer());
        int nextHandle = 1;

        readonly Dictionary<Type, int> metaRefs = new Dictionary<Type, int>();
        readonly Dictionary<IntPtr, LuaFunction> funcCache = new Dictionary<IntPtr, LuaFunction>();
        readonly Dictionary<IntPtr, LuaTable> tableCache = new Dictionary<IntPtr, LuaTable>();
        readonly Stack<int> moduleStack = new Stack<int>();

        int errMarkerRef, wrapRef, instIndexRef, instNewIndexRef, staticMtRef, uboxRef, tracebackRef, globalsRef;
        int gcRef, toStringRef, eqRef;
        int currentRef = -1;
        bool disposed;

        static readonly string bootstrap = @"
local ERR = {}
local rawget, rawset, rawequal, getmetatable, error, select, tostring = rawget, rawset, rawequal, getmetatable, error, select, tostring
local function pass(...)
    if rawequal((...), ERR) then error((select(2, ...)), 2) end
    return ...
end
local function wrap(f) return function(...) return pass(f(...)) end end
local reflect_index, reflect_newindex
local function setreflect(ri, rn) reflect_index, reflect_newindex = ri, rn end
local function inst_index(obj, key)
    local mt = getmetatable(obj)
    while mt ~= nil do
        local v = rawget(mt, key)
        if v ~= nil then return v end
        local g = rawget(mt, '.get')
        if g ~= nil then
            local f = rawget(g, key)
            if f ~= nil then return f(obj) end
        end
        mt = rawget(mt, '.base')
    end
    if reflect_index ~= nil then return reflect_index(obj, key) end
    return nil
end
local function inst_newindex(obj, key, value)
    local mt = getmetatable(obj)
    while mt ~= nil do
        local s = rawget(mt, '.set')
        if s ~= nil then
            local f = rawget(s, key)
            if f ~= nil then f(obj, value) return end
        end
        mt = rawget(mt, '.base')
    end
    if reflect_newindex ~= nil and reflect_newindex(obj, key, value) then return end
    error('field or property ' .. tostring(key) .. ' does not exist', 2)
end
local static_mt = {}
static_mt.__index = function(cls, key)
    local t = cls
    while t ~= nil do
        if t ~= cls then
            local v = rawget(t, key)
            if v ~= nil then return v end
        end
        local g = rawget(t, '.get')
        if g ~= nil then
            local f = rawget(g, key)
            if f ~= nil then return f(cls) end
        end
        t = rawget(t, '.base')
    end
    return nil
end
static_mt.__newindex = function(cls, key, value)
    local t = cls
    while t ~= nil do
        local s = rawget(t, '.set')
        if s ~= nil then
            local f = rawget(s, key)
            if f ~= nil then f(cls, value) return end
        end
        t = rawget(t, '.base')
    end
    error('field or property ' .. tostring(key) .. ' does not exist', 2)
end
static_mt.__call = function(cls, ...)
    local ctor = rawget(cls, 'New')
    if ctor == nil then error('no constructor', 2) end
    return ctor(...)
end
local ubox = setmetatable({}, { __mode = 'v' })
return ERR, wrap, inst_index, inst_newindex, static_mt, ubox, debug.traceback, setreflect
";

        public LuaState()
        {
            L = LuaDLL.luaL_newstate();
            LuaDLL.luaL_openlibs(L);
            stateMap[L] = this;
            if (mainState == null)
            {
                mainState = this;
            }

            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, 2);
            globalsRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);

            byte[] chunk = Encoding.UTF8.GetBytes(bootstrap);
            if (LuaDLL.luaL_loadbuffer(L, chunk, "tolua") != 0 || LuaDLL.lua_pcall(L, 0, 8, 0) != 0)
            {
                throw new LuaException(LuaDLL.lua_tostring(L, -1));
            }
            int setReflectRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);
            tracebackRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);
            uboxRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);
            staticMtRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);
            instNewIndexRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);
            instIndexRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);
            wrapRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);
            errMarkerRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);

            PushRawCFunction(Collect);
            gcRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);
            PushCSFunction(ToLua.op_ToString);
            toStringRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);
            PushCSFunction(OpEquals);
            eqRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);

            // Built-in bindings: the event helper object of "x = x + f", typeof(), and the
            // reflection fallback for members no wrap binds.
            BeginClass(typeof(EventObject), typeof(object));
            RegFunction("__add", EventObject.OpAdd);
            RegFunction("__sub", EventObject.OpSub);
            EndClass();
            BeginClass(typeof(LuaReflection.MethodBinding), typeof(object));
            RegFunction("__call", LuaReflection.CallMethod);
            EndClass();
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, setReflectRef);
            PushCSFunction(LuaReflection.Index);
            PushCSFunction(LuaReflection.NewIndex);
            LuaDLL.lua_pcall(L, 2, 0, 0);
            LuaDLL.luaL_unref(L, LuaDLL.LUA_REGISTRYINDEX, setReflectRef);
            PushCSFunction(TypeOf);
            LuaDLL.lua_setglobal(L, "typeof");
            LuaDLL.lua_settop(L, 0);
        }

        public static LuaState Get(IntPtr ptr)
        {
            LuaState state;
            if (stateMap.TryGetValue(ptr, out state))
            {
                return state;
            }
            // A coroutine: find the state through its main thread.
            LuaDLL.lua_rawgeti(ptr, LuaDLL.LUA_REGISTRYINDEX, LuaDLL.LUA_RIDX_MAINTHREAD);
            IntPtr main = LuaDLL.lua_tothread(ptr, -1);
            LuaDLL.lua_pop(ptr, 1);
            if (stateMap.TryGetValue(main, out state))
            {
                return state;
            }
            return mainState;
        }

        /// <summary>
        /// Start does nothing in this stub, and the state is ready once the constructor returns.
        /// tolua's Start does more: it loads its base Lua libraries and caches their functions.
        /// </summary>
        public void Start()
        {
        }

        public void LuaSetTop(int newTop)
        {
            LuaDLL.lua_settop(L, newTop);
        }

        #region running code

        public void DoString(string chunk, string chunkName = "LuaState.cs")
        {
            byte[] buffer = Encoding.UTF8.GetBytes(chunk);
            LuaLoadBuffer(buffer, chunkName, 0);
        }

        public T DoString<T>(string chunk, string chunkName = "LuaState.cs")
        {
            byte[] buffer = Encoding.UTF8.GetBytes(chunk);
            object[] ret = LuaLoadBuffer(buffer, chunkName, 1);
            return ret.Length > 0 ? (T)ToLua.ChangeType(ret[0], typeof(T)) : default(T);
        }

        public void DoFile(string fileName)
        {
            string path = FindFile(fileName);
            if (path == null)
            {
                throw new LuaException(string.Format("cannot open {0}: No such file", fileName));
            }
            LuaLoadBuffer(File.ReadAllBytes(path), "@" + fileName, 0);
        }

        readonly List<string> searchPaths = new List<string>();

        /// <summary>
        /// These paths serve only DoFile's file lookup in this stub, and nothing is added to Lua's
        /// package.path, so require does not search them. tolua's AddSearchPath differs: it rejects
        /// a path that is not rooted and makes the folder visible to require.
        /// </summary>
        public void AddSearchPath(string fullPath)
        {
            if (!searchPaths.Contains(fullPath))
            {
                searchPaths.Add(fullPath);
            }
        }

        string FindFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                return fileName;
            }
            string name = fileName.EndsWith(".lua") ? fileName : fileName + ".lua";
            foreach (string dir in searchPaths)
            {
                string p = Path.Combine(dir, name);
                if (File.Exists(p))
                {
                    return p;
                }
            }
            return null;
        }

        object[] LuaLoadBuffer(byte[] buffer, string chunkName, int nresults)
        {
            int top = LuaDLL.lua_gettop(L);
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, tracebackRef);
            int errFunc = LuaDLL.lua_gettop(L);
            if (LuaDLL.luaL_loadbuffer(L, buffer, chunkName) != 0)
            {
                string err = LuaDLL.lua_tostring(L, -1);
                LuaDLL.lua_settop(L, top);
                throw new LuaException(err);
            }
            if (LuaDLL.lua_pcall(L, 0, LuaDLL.LUA_MULTRET, errFunc) != 0)
            {
                string err = LuaDLL.lua_tostring(L, -1);
                LuaDLL.lua_settop(L, top);
                throw new LuaException(err);
            }
            int n = LuaDLL.lua_gettop(L) - errFunc;
            object[] ret = new object[n];
            for (int i = 0; i < n; i++)
            {
                ret[i] = ToLua.ToVarObject(L, errFunc + 1 + i);
            }
            LuaDLL.lua_settop(L, top);
            return ret;
        }

        internal int TracebackRef
        {
            get { return tracebackRef; }
        }

        /// <summary>Pushes the value at a dotted global path ("a.b.c"), nil when missing.</summary>
        void PushPath(string fullPath)
        {
            string[] parts = fullPath.Split('.');
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, globalsRef);
            foreach (string part in parts)
            {
                if (LuaDLL.lua_type(L, -1) != (int)LuaTypes.LUA_TTABLE)
                {
                    LuaDLL.lua_pop(L, 1);
                    LuaDLL.lua_pushnil(L);
                    return;
                }
                LuaDLL.lua_pushstring(L, part);
                LuaDLL.lua_rawget(L, -2);
                LuaDLL.lua_remove(L, -2);
            }
        }

        public LuaFunction GetFunction(string funcName, bool beLogMiss = true)
        {
            PushPath(funcName);
            LuaFunction func = null;
            if (LuaDLL.lua_type(L, -1) == (int)LuaTypes.LUA_TFUNCTION)
            {
                func = ToLuaFunction(L, -1);
            }
            else if (beLogMiss)
            {
                UnityEngine.Debug.LogWarning("Lua function " + funcName + " not exists");
            }
            LuaDLL.lua_pop(L, 1);
            return func;
        }

        #endregion

        #region registration

        public void BeginModule(string name)
        {
            if (name == null)
            {
                LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, globalsRef);
            }
            else
            {
                PushCurrentModule();
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_rawget(L, -2);
                if (LuaDLL.lua_type(L, -1) != (int)LuaTypes.LUA_TTABLE)
                {
                    LuaDLL.lua_pop(L, 1);
                    LuaDLL.lua_newtable(L);
                    LuaDLL.lua_pushstring(L, name);
                    LuaDLL.lua_pushvalue(L, -2);
                    LuaDLL.lua_rawset(L, -4);
                }
                LuaDLL.lua_remove(L, -2);
            }
            moduleStack.Push(LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX));
        }

        public void EndModule()
        {
            if (moduleStack.Count > 0)
            {
                LuaDLL.luaL_unref(L, LuaDLL.LUA_REGISTRYINDEX, moduleStack.Pop());
            }
        }

        void PushCurrentModule()
        {
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, moduleStack.Count > 0 ? moduleStack.Peek() : globalsRef);
        }

        /// <summary>Puts the table on top of the stack into the current module under name; pops it.</summary>
        void SetInModule(string name)
        {
            PushCurrentModule();
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_pushvalue(L, -3);
            LuaDLL.lua_rawset(L, -3);
            LuaDLL.lua_pop(L, 2);
        }

        public int BeginClass(Type t, Type baseType, string name = null)
        {
            int reference = GetMetaRef(t);
            if (baseType != null && baseType != t)
            {
                int baseRef = GetMetaRef(baseType);
                LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, reference);
                LuaDLL.lua_pushstring(L, ".base");
                LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, baseRef);
                LuaDLL.lua_rawset(L, -3);
                LuaDLL.lua_pop(L, 1);
            }
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, reference);
            SetInModule(name ?? t.Name);
            currentRef = reference;
            return reference;
        }

        public void EndClass()
        {
            currentRef = -1;
        }

        public int BeginEnum(Type t)
        {
            return BeginClass(t, typeof(object), t.Name);
        }

        public void EndEnum()
        {
            currentRef = -1;
        }

        public void BeginStaticLibs(string name)
        {
            LuaDLL.lua_newtable(L);
            InitClassTable(null);
            currentRef = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, currentRef);
            SetInModule(name);
        }

        public void EndStaticLibs()
        {
            currentRef = -1;
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, currentRef >= 0 ? currentRef : CurrentModuleRef());
            LuaDLL.lua_pushstring(L, name);
            PushCSFunction(func);
            LuaDLL.lua_rawset(L, -3);
            LuaDLL.lua_pop(L, 1);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, currentRef);
            if (get != null)
            {
                LuaDLL.lua_getfield(L, -1, ".get");
                LuaDLL.lua_pushstring(L, name);
                PushCSFunction(get);
                LuaDLL.lua_rawset(L, -3);
                LuaDLL.lua_pop(L, 1);
            }
            if (set != null)
            {
                LuaDLL.lua_getfield(L, -1, ".set");
                LuaDLL.lua_pushstring(L, name);
                PushCSFunction(set);
                LuaDLL.lua_rawset(L, -3);
                LuaDLL.lua_pop(L, 1);
            }
            LuaDLL.lua_pop(L, 1);
        }

        public void RegConstant(string name, double d)
        {
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, currentRef);
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_pushnumber(L, d);
            LuaDLL.lua_rawset(L, -3);
            LuaDLL.lua_pop(L, 1);
        }

        int CurrentModuleRef()
        {
            return moduleStack.Count > 0 ? moduleStack.Peek() : globalsRef;
        }

        /// <summary>
        /// The class table of a type, made on first use (registered or not), with the base type's
        /// table as ".base"; System.Object's table ends every chain.
        /// </summary>
        int GetMetaRef(Type t)
        {
            int reference;
            if (metaRefs.TryGetValue(t, out reference))
            {
                return reference;
            }
            int baseRef = -1;
            if (t != typeof(object))
            {
                Type b = t.BaseType ?? typeof(object);
                baseRef = GetMetaRef(b);
            }
            LuaDLL.lua_newtable(L);
            InitClassTable(t);
            if (baseRef >= 0)
            {
                LuaDLL.lua_pushstring(L, ".base");
                LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, baseRef);
                LuaDLL.lua_rawset(L, -3);
            }
            reference = LuaDLL.luaL_ref(L, LuaDLL.LUA_REGISTRYINDEX);
            metaRefs[t] = reference;
            return reference;
        }

        void RawSetRef(string key, int reference)
        {
            LuaDLL.lua_pushstring(L, key);
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, reference);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>Fills the class table on top of the stack.</summary>
        void InitClassTable(Type t)
        {
            LuaDLL.lua_pushstring(L, ".get");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
            LuaDLL.lua_pushstring(L, ".set");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
            RawSetRef("__index", instIndexRef);
            RawSetRef("__newindex", instNewIndexRef);
            RawSetRef("__gc", gcRef);
            RawSetRef("__tostring", toStringRef);
            RawSetRef("__eq", eqRef);
            if (t != null)
            {
                LuaDLL.lua_pushstring(L, ".name");
                LuaDLL.lua_pushstring(L, t.FullName);
                LuaDLL.lua_rawset(L, -3);
            }
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, staticMtRef);
            LuaDLL.lua_setmetatable(L, -2);
        }

        /// <summary>Pushes a C# function as a Lua function that raises the errors it reports.</summary>
        public void PushCSFunction(LuaCSFunction func)
        {
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, wrapRef);
            PushRawCFunction(func);
            LuaDLL.lua_pcall(L, 1, 1, 0);
        }

        void PushRawCFunction(LuaCSFunction func)
        {
            LuaCSFunction trampoline = (IntPtr ptr) =>
            {
                try
                {
                    return func(ptr);
                }
                catch (Exception e)
                {
                    return LuaDLL.toluaL_exception(ptr, e);
                }
            };
            lock (keepAlive)
            {
                keepAlive.Add(trampoline);
            }
            LuaDLL.lua_pushcclosure(L, Marshal.GetFunctionPointerForDelegate(trampoline), 0);
        }

        internal static void PushErrorMarker(IntPtr ptr)
        {
            LuaState state = Get(ptr);
            LuaDLL.lua_rawgeti(ptr, LuaDLL.LUA_REGISTRYINDEX, state.errMarkerRef);
        }

        #endregion

        #region objects

        class ObjectKeyComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b)
            {
                if (a is ValueType || b is ValueType)
                {
                    return a != null && a.Equals(b);
                }
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(object o)
            {
                return o is ValueType ? o.GetHashCode() : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
            }
        }

        /// <summary>
        /// Pushes o as userdata. An object still alive in Lua is pushed as the same userdata, so
        /// Lua's == and table keys see one value per object.
        /// </summary>
        internal void PushUserData(IntPtr ptr, object o)
        {
            int handle;
            if (objectIndex.TryGetValue(o, out handle))
            {
                LuaDLL.lua_rawgeti(ptr, LuaDLL.LUA_REGISTRYINDEX, uboxRef);
                LuaDLL.lua_rawgeti(ptr, -1, handle);
                if (LuaDLL.lua_type(ptr, -1) == (int)LuaTypes.LUA_TUSERDATA)
                {
                    LuaDLL.lua_remove(ptr, -2);
                    return;
                }
                LuaDLL.lua_pop(ptr, 2);
            }
            handle = nextHandle++;
            objects[handle] = o;
            objectIndex[o] = handle;
            int meta = GetMetaRef(o.GetType());
            IntPtr p = LuaDLL.lua_newuserdatauv(ptr, (UIntPtr)4, 0);
            Marshal.WriteInt32(p, handle);
            LuaDLL.lua_rawgeti(ptr, LuaDLL.LUA_REGISTRYINDEX, meta);
            LuaDLL.lua_setmetatable(ptr, -2);
            LuaDLL.lua_rawgeti(ptr, LuaDLL.LUA_REGISTRYINDEX, uboxRef);
            LuaDLL.lua_pushvalue(ptr, -2);
            LuaDLL.lua_rawseti(ptr, -2, handle);
            LuaDLL.lua_pop(ptr, 1);
        }

        /// <summary>The C# object of a userdata made by PushUserData; null for any other value.</summary>
        internal object GetUserData(IntPtr ptr, int pos)
        {
            if (LuaDLL.lua_type(ptr, pos) != (int)LuaTypes.LUA_TUSERDATA)
            {
                return null;
            }
            if (LuaDLL.lua_getmetatable(ptr, pos) == 0)
            {
                return null;
            }
            LuaDLL.lua_pushstring(ptr, ".get");
            LuaDLL.lua_rawget(ptr, -2);
            bool ours = LuaDLL.lua_type(ptr, -1) == (int)LuaTypes.LUA_TTABLE;
            LuaDLL.lua_pop(ptr, 2);
            if (!ours)
            {
                return null;
            }
            int handle = Marshal.ReadInt32(LuaDLL.lua_touserdata(ptr, pos));
            object o;
            objects.TryGetValue(handle, out o);
            return o;
        }

        static int Collect(IntPtr ptr)
        {
            LuaState state = Get(ptr);
            IntPtr p = LuaDLL.lua_touserdata(ptr, 1);
            if (state == null || state.disposed || p == IntPtr.Zero)
            {
                return 0;
            }
            int handle = Marshal.ReadInt32(p);
            object o;
            if (state.objects.TryGetValue(handle, out o))
            {
                state.objects.Remove(handle);
                int current;
                if (state.objectIndex.TryGetValue(o, out current) && current == handle)
                {
                    state.objectIndex.Remove(o);
                }
            }
            return 0;
        }

        static int OpEquals(IntPtr ptr)
        {
            object a = ToLua.ToObject(ptr, 1);
            object b = ToLua.ToObject(ptr, 2);
            LuaDLL.lua_pushboolean(ptr, a == null ? b == null : a.Equals(b));
            return 1;
        }

        /// <summary>typeof(Class) or typeof("Full.Name") gives the System.Type.</summary>
        static int TypeOf(IntPtr ptr)
        {
            Type t = null;
            if (LuaDLL.lua_type(ptr, 1) == (int)LuaTypes.LUA_TSTRING)
            {
                t = FindType(LuaDLL.lua_tostring(ptr, 1));
            }
            else if (LuaDLL.lua_type(ptr, 1) == (int)LuaTypes.LUA_TTABLE)
            {
                LuaDLL.lua_pushstring(ptr, ".name");
                LuaDLL.lua_rawget(ptr, 1);
                string name = LuaDLL.lua_tostring(ptr, -1);
                LuaDLL.lua_pop(ptr, 1);
                LuaState state = Get(ptr);
                foreach (KeyValuePair<Type, int> pair in state.metaRefs)
                {
                    if (pair.Key.FullName == name)
                    {
                        t = pair.Key;
                        break;
                    }
                }
            }
            else
            {
                object o = ToLua.ToObject(ptr, 1);
                t = o as Type ?? (o != null ? o.GetType() : null);
            }
            ToLua.Push(ptr, t);
            return 1;
        }

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Type t = Type.GetType(name);
            if (t != null)
            {
                return t;
            }
            foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = asm.GetType(name);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        internal LuaFunction ToLuaFunction(IntPtr ptr, int pos)
        {
            IntPtr key = LuaDLL.lua_topointer(ptr, pos);
            LuaFunction func;
            if (!funcCache.TryGetValue(key, out func))
            {
                LuaDLL.lua_pushvalue(ptr, pos);
                func = new LuaFunction(LuaDLL.luaL_ref(ptr, LuaDLL.LUA_REGISTRYINDEX), this);
                funcCache[key] = func;
            }
            return func;
        }

        internal LuaTable ToLuaTable(IntPtr ptr, int pos)
        {
            IntPtr key = LuaDLL.lua_topointer(ptr, pos);
            LuaTable table;
            if (!tableCache.TryGetValue(key, out table))
            {
                LuaDLL.lua_pushvalue(ptr, pos);
                table = new LuaTable(LuaDLL.luaL_ref(ptr, LuaDLL.LUA_REGISTRYINDEX), this);
                tableCache[key] = table;
            }
            return table;
        }

        internal static string TypeName(IntPtr ptr, int pos)
        {
            switch ((LuaTypes)LuaDLL.lua_type(ptr, pos))
            {
                case LuaTypes.LUA_TNONE: return "no value";
                case LuaTypes.LUA_TNIL: return "nil";
                case LuaTypes.LUA_TBOOLEAN: return "boolean";
                case LuaTypes.LUA_TNUMBER: return "number";
                case LuaTypes.LUA_TSTRING: return "string";
                case LuaTypes.LUA_TTABLE: return "table";
                case LuaTypes.LUA_TFUNCTION: return "function";
                case LuaTypes.LUA_TTHREAD: return "thread";
                default:
                    LuaState state = Get(ptr);
                    object o = state != null ? state.GetUserData(ptr, pos) : null;
                    return o != null ? o.GetType().FullName : "userdata";
            }
        }

        #endregion

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            LuaDLL.lua_close(L);
            stateMap.Remove(L);
            if (mainState == this)
            {
                mainState = null;
            }
            objects.Clear();
            objectIndex.Clear();
            funcCache.Clear();
            tableCache.Clear();
            L = IntPtr.Zero;
        }

        public bool IsDisposed
        {
            get { return disposed; }
        }
    }
}
