// Stand-in for tolua's TypeChecker, TypeTraits<T>, StackTraits<T> and DelegateTraits<T>: argument type tests for overload choice and typed push/check hooks.
using System;

namespace LuaInterface
{
    public static class TypeChecker
    {
        /// <summary>
        /// Whether the Lua value at pos can be passed as t: nil for reference types, numbers for
        /// numeric types, strings, booleans, functions for delegates, tables for LuaTable/vectors,
        /// and userdata whose object is a t. Enums take only their own userdata.
        /// </summary>
        public static bool CheckType(IntPtr L, Type t, int pos)
        {
            LuaTypes lt = (LuaTypes)LuaDLL.lua_type(L, pos);
            if (t == typeof(object))
            {
                return lt != LuaTypes.LUA_TNONE;
            }
            switch (lt)
            {
                case LuaTypes.LUA_TNIL:
                    return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
                case LuaTypes.LUA_TNUMBER:
                    return t.IsPrimitive && t != typeof(bool) || t == typeof(decimal) || (Nullable.GetUnderlyingType(t) ?? typeof(void)).IsPrimitive;
                case LuaTypes.LUA_TSTRING:
                    return t == typeof(string) || t == typeof(byte[]) || t == typeof(LuaByteBuffer);
                case LuaTypes.LUA_TBOOLEAN:
                    return t == typeof(bool) || t == typeof(bool?);
                case LuaTypes.LUA_TFUNCTION:
                    return t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t);
                case LuaTypes.LUA_TTABLE:
                    return t == typeof(LuaTable) || t == typeof(UnityEngine.Vector3) || t == typeof(UnityEngine.Vector2)
                        || t == typeof(UnityEngine.Color) || t.IsArray || t == typeof(UnityEngine.Vector3?)
                        || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>);
                case LuaTypes.LUA_TUSERDATA:
                    object o = ToLua.ToObject(L, pos);
                    return o != null && t.IsInstanceOfType(o);
                default:
                    return false;
            }
        }

        public static bool CheckEnumType(Type type, IntPtr L, int pos)
        {
            if (LuaDLL.lua_type(L, pos) != (int)LuaTypes.LUA_TUSERDATA)
            {
                return false;
            }
            object o = ToLua.ToObject(L, pos);
            return o != null && o.GetType() == type;
        }

        public static bool CheckTypes<T1>(IntPtr L, int pos)
        {
            return TypeTraits<T1>.Check(L, pos);
        }

        public static bool CheckTypes<T1, T2>(IntPtr L, int pos)
        {
            return TypeTraits<T1>.Check(L, pos) && TypeTraits<T2>.Check(L, pos + 1);
        }

        public static bool CheckTypes<T1, T2, T3>(IntPtr L, int pos)
        {
            return CheckTypes<T1, T2>(L, pos) && TypeTraits<T3>.Check(L, pos + 2);
        }

        public static bool CheckTypes<T1, T2, T3, T4>(IntPtr L, int pos)
        {
            return CheckTypes<T1, T2, T3>(L, pos) && TypeTraits<T4>.Check(L, pos + 3);
        }

        public static bool CheckTypes<T1, T2, T3, T4, T5>(IntPtr L, int pos)
        {
            return CheckTypes<T1, T2, T3, T4>(L, pos) && TypeTraits<T5>.Check(L, pos + 4);
        }

        public static bool CheckTypes<T1, T2, T3, T4, T5, T6>(IntPtr L, int pos)
        {
            return CheckTypes<T1, T2, T3, T4, T5>(L, pos) && TypeTraits<T6>.Check(L, pos + 5);
        }
    }

    /// <summary>Type test for T; an enum wrap sets Check to its own test when registered.</summary>
    public static class TypeTraits<T>
    {
        public static Func<IntPtr, int, bool> Check = DefaultCheck;

        static bool DefaultCheck(IntPtr L, int pos)
        {
            if (typeof(T).IsEnum)
            {
                return TypeChecker.CheckEnumType(typeof(T), L, pos);
            }
            return TypeChecker.CheckType(L, typeof(T), pos);
        }
    }

    /// <summary>Typed push and check of T; an enum wrap sets Push to its own.</summary>
    public static class StackTraits<T>
    {
        public static Action<IntPtr, T> Push = DefaultPush;
        public static Func<IntPtr, int, T> Check = DefaultCheck;

        static void DefaultPush(IntPtr L, T value)
        {
            ToLua.Push(L, value);
        }

        static T DefaultCheck(IntPtr L, int pos)
        {
            object o = ToLua.CheckObject(L, pos, typeof(T));
            return o == null ? default(T) : (T)o;
        }
    }

    /// <summary>Makes a delegate of type T that calls a Lua function (as a method of self when given).</summary>
    public static class DelegateTraits<T> where T : Delegate
    {
        public static T Create(LuaFunction func)
        {
            return (T)DelegateFactory.CreateDelegate(typeof(T), func);
        }

        public static T Create(LuaFunction func, LuaTable self)
        {
            return (T)DelegateFactory.CreateDelegate(typeof(T), func, self);
        }
    }
}
