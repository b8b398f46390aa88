// Stand-in for tolua's LuaInterface.ToLua: moving values between the Lua stack and C# (Check*/To*/Push*) as the wraps call it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// Converts values between the Lua stack and C#. Push picks a Lua form from the runtime type of
    /// the value. The To* readers turn a stack slot into a C# value and give null or a zero value
    /// on a mismatch. The Check* readers do the same but throw a LuaException that names the
    /// argument position and the expected type. Objects with no Lua form are stored as userdata
    /// through the LuaState that LuaState.Get finds for the stack pointer, and are read back the
    /// same way. CheckObject is the general path: it calls itself on each element to fill arrays
    /// and List&lt;T&gt;, and uses ChangeType to turn Lua doubles into enums and other primitive
    /// types.
    /// </summary>
    public static class ToLua
    {
        static LuaState State(IntPtr L)
        {
            return LuaState.Get(L);
        }

        static LuaTypes Type(IntPtr L, int pos)
        {
            return (LuaTypes)LuaDLL.lua_type(L, pos);
        }

        static Exception ArgError(IntPtr L, int pos, string expected)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", pos, expected, LuaState.TypeName(L, pos)));
        }

        #region push

        /// <summary>
        /// Strings, booleans and numbers go as Lua values, vectors and colours as tables with their
        /// fields, Lua references as themselves, everything else (enums included) as userdata.
        /// </summary>
        public static void Push(IntPtr L, object o)
        {
            if (o == null)
            {
                LuaDLL.lua_pushnil(L);
                return;
            }
            switch (o)
            {
                case string s: LuaDLL.lua_pushstring(L, s); return;
                case bool b: LuaDLL.lua_pushboolean(L, b); return;
                case int i: LuaDLL.lua_pushinteger(L, i); return;
                case long l: LuaDLL.lua_pushinteger(L, l); return;
                case uint ui: LuaDLL.lua_pushinteger(L, ui); return;
                case short sh: LuaDLL.lua_pushinteger(L, sh); return;
                case ushort us: LuaDLL.lua_pushinteger(L, us); return;
                case byte by: LuaDLL.lua_pushinteger(L, by); return;
                case sbyte sb: LuaDLL.lua_pushinteger(L, sb); return;
                case ulong ul: LuaDLL.lua_pushinteger(L, (long)ul); return;
                case char c: LuaDLL.lua_pushinteger(L, c); return;
                case float f: LuaDLL.lua_pushnumber(L, f); return;
                case double d: LuaDLL.lua_pushnumber(L, d); return;
                case decimal m: LuaDLL.lua_pushnumber(L, (double)m); return;
                case LuaBaseRef r: r.Push(L); return;
                case LuaByteBuffer bb: LuaDLL.tolua_pushlstring(L, bb.buffer, bb.buffer == null ? 0 : bb.buffer.Length); return;
                // Vectors, quaternions and colours are pushed here as plain tables with no
                // metatable. tolua instead pushes them as its Lua-side Vector3, Vector2, Vector4,
                // Quaternion and Color values, which carry metatables, so the Lua methods and
                // operators of those types are missing on what this stub pushes.
                case Vector3 v3: PushFields(L, "x", v3.x, "y", v3.y, "z", v3.z); return;
                case Vector2 v2: PushFields(L, "x", v2.x, "y", v2.y); return;
                case Vector4 v4: PushFields(L, "x", v4.x, "y", v4.y, "z", v4.z, "w", v4.w); return;
                case Quaternion q: PushFields(L, "x", q.x, "y", q.y, "z", q.z, "w", q.w); return;
                case Color col: PushFields(L, "r", col.r, "g", col.g, "b", col.b, "a", col.a); return;
            }
            State(L).PushUserData(L, o);
        }

        static void PushFields(IntPtr L, params object[] kv)
        {
            LuaDLL.lua_createtable(L, 0, kv.Length / 2);
            for (int i = 0; i < kv.Length; i += 2)
            {
                LuaDLL.lua_pushstring(L, (string)kv[i]);
                LuaDLL.lua_pushnumber(L, Convert.ToDouble(kv[i + 1]));
                LuaDLL.lua_rawset(L, -3);
            }
        }

        public static void PushObject(IntPtr L, object o)
        {
            if (o == null)
            {
                LuaDLL.lua_pushnil(L);
                return;
            }
            State(L).PushUserData(L, o);
        }

        public static void PushSealed<T>(IntPtr L, T o)
        {
            Push(L, o);
        }

        public static void PushValue<T>(IntPtr L, T o) where T : struct
        {
            Push(L, o);
        }

        public static void PusNullable<T>(IntPtr L, Nullable<T> o) where T : struct
        {
            if (o.HasValue)
            {
                Push(L, o.Value);
            }
            else
            {
                LuaDLL.lua_pushnil(L);
            }
        }

        public static int op_ToString(IntPtr L)
        {
            object obj = ToObject(L, 1);
            if (obj != null)
            {
                LuaDLL.lua_pushstring(L, obj.ToString());
            }
            else
            {
                LuaDLL.lua_pushnil(L);
            }
            return 1;
        }

        #endregion

        #region read

        /// <summary>The C# value at pos: userdata objects, numbers (double), strings, booleans, Lua tables and functions as LuaTable/LuaFunction; nil gives null.</summary>
        public static object ToObject(IntPtr L, int stackPos)
        {
            // Here ToObject converts every Lua type through ToVarObject. tolua's ToObject reads
            // only userdata objects, giving null for numbers, strings and tables, so callers that
            // rely on a non-null result for such values behave differently against this stub.
            return ToVarObject(L, stackPos);
        }

        public static object ToVarObject(IntPtr L, int stackPos)
        {
            switch (Type(L, stackPos))
            {
                case LuaTypes.LUA_TNUMBER:
                    return LuaDLL.lua_tonumber(L, stackPos);
                case LuaTypes.LUA_TSTRING:
                    return LuaDLL.lua_tostring(L, stackPos);
                case LuaTypes.LUA_TBOOLEAN:
                    return LuaDLL.lua_toboolean(L, stackPos);
                case LuaTypes.LUA_TUSERDATA:
                    return State(L).GetUserData(L, stackPos);
                case LuaTypes.LUA_TTABLE:
                    return State(L).ToLuaTable(L, LuaDLL.lua_absindex(L, stackPos));
                case LuaTypes.LUA_TFUNCTION:
                    return State(L).ToLuaFunction(L, LuaDLL.lua_absindex(L, stackPos));
                default:
                    return null;
            }
        }

        public static string ToString(IntPtr L, int stackPos)
        {
            LuaTypes t = Type(L, stackPos);
            if (t == LuaTypes.LUA_TSTRING || t == LuaTypes.LUA_TNUMBER)
            {
                return LuaDLL.lua_tostring(L, stackPos);
            }
            if (t == LuaTypes.LUA_TUSERDATA)
            {
                object o = ToObject(L, stackPos);
                return o != null ? o.ToString() : null;
            }
            return null;
        }

        static float Field(IntPtr L, int pos, string name, int index)
        {
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_rawget(L, pos);
            if (Type(L, -1) != LuaTypes.LUA_TNUMBER)
            {
                LuaDLL.lua_pop(L, 1);
                LuaDLL.lua_rawgeti(L, pos, index);
            }
            float v = (float)LuaDLL.lua_tonumber(L, -1);
            LuaDLL.lua_pop(L, 1);
            return v;
        }

        public static Vector3 ToVector3(IntPtr L, int stackPos)
        {
            if (Type(L, stackPos) == LuaTypes.LUA_TTABLE)
            {
                int pos = LuaDLL.lua_absindex(L, stackPos);
                return new Vector3(Field(L, pos, "x", 1), Field(L, pos, "y", 2), Field(L, pos, "z", 3));
            }
            object o = ToObject(L, stackPos);
            return o is Vector3 ? (Vector3)o : Vector3.zero;
        }

        public static Vector2 ToVector2(IntPtr L, int stackPos)
        {
            if (Type(L, stackPos) == LuaTypes.LUA_TTABLE)
            {
                int pos = LuaDLL.lua_absindex(L, stackPos);
                return new Vector2(Field(L, pos, "x", 1), Field(L, pos, "y", 2));
            }
            object o = ToObject(L, stackPos);
            return o is Vector2 ? (Vector2)o : Vector2.zero;
        }

        public static Color ToColor(IntPtr L, int stackPos)
        {
            if (Type(L, stackPos) == LuaTypes.LUA_TTABLE)
            {
                int pos = LuaDLL.lua_absindex(L, stackPos);
                return new Color(Field(L, pos, "r", 1), Field(L, pos, "g", 2), Field(L, pos, "b", 3), Field(L, pos, "a", 4));
            }
            object o = ToObject(L, stackPos);
            return o is Color ? (Color)o : new Color(0, 0, 0, 0);
        }

        #endregion

        #region check

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int c = LuaDLL.lua_gettop(L);
            if (c != count)
            {
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments", c));
            }
        }

        public static string CheckString(IntPtr L, int stackPos)
        {
            switch (Type(L, stackPos))
            {
                case LuaTypes.LUA_TNIL:
                    return null;
                case LuaTypes.LUA_TSTRING:
                case LuaTypes.LUA_TNUMBER:
                    return LuaDLL.lua_tostring(L, stackPos);
                case LuaTypes.LUA_TUSERDATA:
                    object o = ToObject(L, stackPos);
                    if (o is string)
                    {
                        return (string)o;
                    }
                    break;
            }
            throw ArgError(L, stackPos, "string");
        }

        public static object CheckObject<T>(IntPtr L, int stackPos)
        {
            return CheckObject(L, stackPos, typeof(T));
        }

        /// <summary>
        /// nil gives null; an object of the type (or a value Lua holds for it: number for an enum
        /// or numeric type, string, boolean, table, function) gives that value; anything else is an
        /// argument error.
        /// </summary>
        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            LuaTypes lt = Type(L, stackPos);
            if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
            {
                if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                {
                    throw ArgError(L, stackPos, type.FullName);
                }
                return null;
            }
            object o = ToVarObject(L, stackPos);
            if (type.IsInstanceOfType(o))
            {
                return o;
            }
            if (lt == LuaTypes.LUA_TNUMBER && (type.IsEnum || type.IsPrimitive))
            {
                return ChangeType(o, type);
            }
            if (lt == LuaTypes.LUA_TTABLE && typeof(Delegate).IsAssignableFrom(type) == false)
            {
                if (type == typeof(Vector3)) return ToVector3(L, stackPos);
                if (type == typeof(Vector2)) return ToVector2(L, stackPos);
                if (type == typeof(Color)) return ToColor(L, stackPos);
                Type element = type.IsArray ? type.GetElementType()
                    : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
                if (element != null)
                {
                    // A Lua array (1..n) for a C# array or List<T>.
                    int pos = LuaDLL.lua_absindex(L, stackPos);
                    int n = (int)LuaDLL.lua_rawlen(L, pos);
                    Array items = Array.CreateInstance(element, n);
                    for (int i = 0; i < n; i++)
                    {
                        LuaDLL.lua_rawgeti(L, pos, i + 1);
                        items.SetValue(CheckObject(L, -1, element), i);
                        LuaDLL.lua_pop(L, 1);
                    }
                    if (type.IsArray)
                    {
                        return items;
                    }
                    System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                    foreach (object item in items)
                    {
                        list.Add(item);
                    }
                    return list;
                }
            }
            if (lt == LuaTypes.LUA_TFUNCTION && typeof(Delegate).IsAssignableFrom(type))
            {
                return DelegateFactory.CreateDelegate(type, (LuaFunction)o);
            }
            throw ArgError(L, stackPos, type.FullName);
        }

        public static T CheckDelegate<T>(IntPtr L, int stackPos) where T : class
        {
            switch (Type(L, stackPos))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                    return null;
                case LuaTypes.LUA_TFUNCTION:
                    LuaFunction func = State(L).ToLuaFunction(L, LuaDLL.lua_absindex(L, stackPos));
                    return DelegateFactory.CreateDelegate(typeof(T), func) as T;
                case LuaTypes.LUA_TUSERDATA:
                    T d = ToObject(L, stackPos) as T;
                    if (d != null)
                    {
                        return d;
                    }
                    break;
            }
            throw ArgError(L, stackPos, typeof(T).FullName);
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int stackPos)
        {
            switch (Type(L, stackPos))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                    return null;
                case LuaTypes.LUA_TFUNCTION:
                    return State(L).ToLuaFunction(L, LuaDLL.lua_absindex(L, stackPos));
            }
            throw ArgError(L, stackPos, "function");
        }

        public static LuaTable CheckLuaTable(IntPtr L, int stackPos)
        {
            switch (Type(L, stackPos))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                    return null;
                case LuaTypes.LUA_TTABLE:
                    return State(L).ToLuaTable(L, LuaDLL.lua_absindex(L, stackPos));
            }
            throw ArgError(L, stackPos, "table");
        }

        /// <summary>A Lua string's bytes (a byte[] userdata is taken as it is); nil gives null.</summary>
        public static byte[] CheckByteBuffer(IntPtr L, int stackPos)
        {
            switch (Type(L, stackPos))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                    return null;
                case LuaTypes.LUA_TSTRING:
                    return LuaDLL.lua_tobytes(L, stackPos);
                case LuaTypes.LUA_TUSERDATA:
                    object o = ToObject(L, stackPos);
                    if (o is byte[])
                    {
                        return (byte[])o;
                    }
                    if (o is LuaByteBuffer)
                    {
                        return ((LuaByteBuffer)o).buffer;
                    }
                    break;
            }
            throw ArgError(L, stackPos, "string");
        }

        public static Nullable<T> CheckNullable<T>(IntPtr L, int stackPos) where T : struct
        {
            LuaTypes lt = Type(L, stackPos);
            if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
            {
                return null;
            }
            return (T)CheckObject(L, stackPos, typeof(T));
        }

        /// <summary>A Lua array (1..n) of objects of T, or a T[] userdata; nil gives null.</summary>
        public static T[] CheckObjectArray<T>(IntPtr L, int stackPos)
        {
            LuaTypes lt = Type(L, stackPos);
            if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
            {
                return null;
            }
            if (lt == LuaTypes.LUA_TUSERDATA)
            {
                object o = ToObject(L, stackPos);
                if (o is T[])
                {
                    return (T[])o;
                }
                throw ArgError(L, stackPos, typeof(T[]).FullName);
            }
            if (lt != LuaTypes.LUA_TTABLE)
            {
                throw ArgError(L, stackPos, typeof(T[]).FullName);
            }
            int pos = LuaDLL.lua_absindex(L, stackPos);
            int n = (int)LuaDLL.lua_rawlen(L, pos);
            T[] list = new T[n];
            for (int i = 0; i < n; i++)
            {
                LuaDLL.lua_rawgeti(L, pos, i + 1);
                list[i] = (T)CheckObject(L, -1, typeof(T));
                LuaDLL.lua_pop(L, 1);
            }
            return list;
        }

        public static T[] CheckNumberArray<T>(IntPtr L, int stackPos)
        {
            return CheckObjectArray<T>(L, stackPos);
        }

        /// <summary>A System.Type: a Type userdata, a bound class table (typeof) or a type name.</summary>
        public static Type CheckMonoType(IntPtr L, int stackPos)
        {
            LuaTypes lt = Type(L, stackPos);
            if (lt == LuaTypes.LUA_TNIL)
            {
                return null;
            }
            if (lt == LuaTypes.LUA_TSTRING)
            {
                Type t = LuaState.FindType(LuaDLL.lua_tostring(L, stackPos));
                if (t != null)
                {
                    return t;
                }
            }
            if (lt == LuaTypes.LUA_TUSERDATA)
            {
                Type t = ToObject(L, stackPos) as Type;
                if (t != null)
                {
                    return t;
                }
            }
            if (lt == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.lua_pushstring(L, ".name");
                LuaDLL.lua_rawget(L, stackPos);
                Type t = LuaState.FindType(LuaDLL.lua_tostring(L, -1));
                LuaDLL.lua_pop(L, 1);
                if (t != null)
                {
                    return t;
                }
            }
            throw ArgError(L, stackPos, "Type");
        }

        #endregion

        /// <summary>Converts a value read from Lua to a C# type (numbers arrive as double).</summary>
        public static object ChangeType(object o, Type t)
        {
            if (t == typeof(object) || t == null)
            {
                return o;
            }
            if (o == null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t.IsInstanceOfType(o))
            {
                return o;
            }
            Type u = Nullable.GetUnderlyingType(t);
            if (u != null)
            {
                return ChangeType(o, u);
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, Convert.ToInt64(o));
            }
            if (o is IConvertible && typeof(IConvertible).IsAssignableFrom(t))
            {
                return Convert.ChangeType(o, t);
            }
            return o;
        }
    }
}
