// Stand-in for tolua's LuaInterface.LuaDLL: the Lua 5.4 C API (KeraLua's native liblua54) and the tolua helpers the wraps call.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace LuaInterface
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    /// <summary>
    /// Raised by the C# side of a binding (argument checks, failed Lua calls). A C# callback never
    /// raises a Lua error itself: it returns the error marker and LuaState's Lua-side wrapper
    /// raises it, so no Lua error unwinds through managed frames.
    /// </summary>
    public class LuaException : Exception
    {
        public LuaException(string msg) : base(msg) { }
        public LuaException(string msg, Exception inner) : base(msg, inner) { }
    }

    public static class LuaDLL
    {
        const string LIB = "lua54";
        public const int LUA_REGISTRYINDEX = -1001000;
        public const int LUA_RIDX_MAINTHREAD = 1;
        public const int LUA_MULTRET = -1;

        // ---- native entry points (Lua 5.4) ----
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr luaL_newstate();
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void luaL_openlibs(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_close(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_gettop(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_settop(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_absindex(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushvalue(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_rotate(IntPtr L, int idx, int n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_type(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_isuserdata")] static extern int lua_isuserdata_native(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern long lua_tointegerx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_toboolean")] static extern int lua_toboolean_native(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern UIntPtr lua_rawlen(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_touserdata(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_tothread(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_topointer(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushnil(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_pushnumber")] static extern void lua_pushnumber_native(IntPtr L, double n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushinteger(IntPtr L, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_pushboolean")] static extern void lua_pushboolean_native(IntPtr L, int b);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_getfield(IntPtr L, int idx, string k);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_rawget(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_rawgeti(IntPtr L, int idx, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_createtable(IntPtr L, int narr, int nrec);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuvalue);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_getmetatable(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_setglobal(IntPtr L, string name);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_setfield(IntPtr L, int idx, string k);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_rawset(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_rawseti(IntPtr L, int idx, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_setmetatable(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr sz, string name, string mode);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int luaL_ref(IntPtr L, int t);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void luaL_unref(IntPtr L, int t, int r);

        // ---- macros and tolua-style helpers ----
        public static void lua_pop(IntPtr L, int n) { lua_settop(L, -n - 1); }
        public static void lua_newtable(IntPtr L) { lua_createtable(L, 0, 0); }
        public static void lua_remove(IntPtr L, int idx) { lua_rotate(L, idx, -1); lua_pop(L, 1); }
        public static int lua_isuserdata(IntPtr L, int idx) { return lua_isuserdata_native(L, idx); }
        public static double lua_tonumber(IntPtr L, int idx) { return lua_tonumberx(L, idx, IntPtr.Zero); }
        public static bool lua_toboolean(IntPtr L, int idx) { return lua_toboolean_native(L, idx) != 0; }
        public static void lua_pushboolean(IntPtr L, bool b) { lua_pushboolean_native(L, b ? 1 : 0); }

        /// <summary>
        /// tolua's scripts were written for Lua 5.1, where every number is a double and 7 prints
        /// as "7"; a whole number is pushed as a Lua 5.4 integer so it reads the same way.
        /// </summary>
        public static void lua_pushnumber(IntPtr L, double n)
        {
            // 7.0 is pushed as integer 7, while 7.5 and -0.0 stay floats, as does any whole number
            // of magnitude 2^53 or more. Lua's own lua_pushnumber always pushes a float.
            if (n == Math.Floor(n) && Math.Abs(n) < 9007199254740992d && !(n == 0 && double.IsNegative(n)))
            {
                lua_pushinteger(L, (long)n);
            }
            else
            {
                lua_pushnumber_native(L, n);
            }
        }

        public static void lua_pushstring(IntPtr L, string s)
        {
            if (s == null)
            {
                lua_pushnil(L);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            lua_pushlstring(L, bytes, (UIntPtr)bytes.Length);
        }

        public static void tolua_pushlstring(IntPtr L, byte[] buffer, int len)
        {
            if (buffer == null)
            {
                lua_pushnil(L);
                return;
            }
            lua_pushlstring(L, buffer, (UIntPtr)len);
        }

        public static byte[] lua_tobytes(IntPtr L, int idx)
        {
            UIntPtr len;
            IntPtr p = lua_tolstring(L, idx, out len);
            if (p == IntPtr.Zero)
            {
                return null;
            }
            byte[] bytes = new byte[(int)len];
            Marshal.Copy(p, bytes, 0, bytes.Length);
            return bytes;
        }

        public static string lua_tostring(IntPtr L, int idx)
        {
            // lua_tolstring converts a number in place; work on a copy so keys stay intact.
            int t = lua_type(L, idx);
            if (t != (int)LuaTypes.LUA_TSTRING && t != (int)LuaTypes.LUA_TNUMBER)
            {
                return null;
            }
            lua_pushvalue(L, idx);
            byte[] bytes = lua_tobytes(L, -1);
            lua_pop(L, 1);
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        public static int luaL_loadbuffer(IntPtr L, byte[] buff, string name)
        {
            return luaL_loadbufferx(L, buff, (UIntPtr)buff.Length, name, null);
        }

        public static int lua_pcall(IntPtr L, int nargs, int nresults, int errfunc)
        {
            return lua_pcallk(L, nargs, nresults, errfunc, IntPtr.Zero, IntPtr.Zero);
        }

        public static double luaL_checknumber(IntPtr L, int stackPos)
        {
            // A numeric string such as "3" is rejected here, whereas Lua's luaL_checknumber
            // converts it. The failure is thrown as a LuaException instead of being raised as a
            // Lua error.
            if (lua_type(L, stackPos) != (int)LuaTypes.LUA_TNUMBER)
            {
                throw new LuaException(string.Format("bad argument #{0} (number expected, got {1})", stackPos, LuaState.TypeName(L, stackPos)));
            }
            return lua_tonumber(L, stackPos);
        }

        public static bool luaL_checkboolean(IntPtr L, int stackPos)
        {
            if (lua_type(L, stackPos) != (int)LuaTypes.LUA_TBOOLEAN)
            {
                throw new LuaException(string.Format("bad argument #{0} (boolean expected, got {1})", stackPos, LuaState.TypeName(L, stackPos)));
            }
            return lua_toboolean(L, stackPos);
        }

        /// <summary>
        /// Raises msg as a Lua error at the caller: leaves the error marker and the message as the
        /// callback's two results; the Lua-side wrapper of every C# function raises them.
        /// </summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            LuaState.PushErrorMarker(L);
            lua_pushstring(L, message);
            return 2;
        }

        public static int toluaL_exception(IntPtr L, Exception e)
        {
            return toluaL_exception(L, e, null, null);
        }

        /// <summary>
        /// A member getter or setter on a nil object reports msg ("attempt to index x on a nil
        /// value"); otherwise the exception's message is reported.
        /// </summary>
        public static int toluaL_exception(IntPtr L, Exception e, object o, string msg)
        {
            Exception inner = e;
            while (inner is System.Reflection.TargetInvocationException && inner.InnerException != null)
            {
                inner = inner.InnerException;
            }
            string text = (o == null && msg != null) ? msg : inner.Message;
            if (!(inner is LuaException))
            {
                UnityEngine.Debug.LogError(inner.ToString());
            }
            return luaL_throw(L, text);
        }
    }
}
