// Stand-in for part of tolua's runtime: reaching public members of C# objects that no wrap binds (properties, fields, methods, indexers) by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LuaInterface
{
    public static class LuaReflection
    {
        /// <summary>A method of an object, callable from Lua as obj:Name(...) or obj.Name(...).</summary>
        public class MethodBinding
        {
            public object target;
            public string name;
            public MethodInfo[] methods;

            public override string ToString()
            {
                return "method " + name;
            }
        }

        const BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance;

        static MethodInfo[] Methods(Type t, string name)
        {
            List<MethodInfo> list = new List<MethodInfo>();
            foreach (MethodInfo m in t.GetMethods(Flags))
            {
                if (m.Name == name && !m.IsGenericMethodDefinition)
                {
                    list.Add(m);
                }
            }
            return list.ToArray();
        }

        static PropertyInfo Indexer(Type t, Type keyType)
        {
            foreach (PropertyInfo p in t.GetProperties(Flags))
            {
                ParameterInfo[] ps = p.GetIndexParameters();
                if (ps.Length == 1 && ps[0].ParameterType == keyType)
                {
                    return p;
                }
            }
            return null;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Index(IntPtr L)
        {
            object obj = ToLua.ToObject(L, 1);
            if (obj == null)
            {
                LuaDLL.lua_pushnil(L);
                return 1;
            }
            Type t = obj.GetType();
            if (LuaDLL.lua_type(L, 2) == (int)LuaTypes.LUA_TSTRING)
            {
                string key = LuaDLL.lua_tostring(L, 2);
                PropertyInfo prop = t.GetProperty(key, Flags);
                if (prop != null && prop.GetIndexParameters().Length == 0 && prop.CanRead)
                {
                    ToLua.Push(L, prop.GetValue(obj, null));
                    return 1;
                }
                FieldInfo field = t.GetField(key, Flags);
                if (field != null)
                {
                    ToLua.Push(L, field.GetValue(obj));
                    return 1;
                }
                MethodInfo[] methods = Methods(t, key);
                if (methods.Length > 0)
                {
                    ToLua.PushObject(L, new MethodBinding { target = obj, name = key, methods = methods });
                    return 1;
                }
                PropertyInfo byName = Indexer(t, typeof(string));
                if (byName != null)
                {
                    ToLua.Push(L, GetIndexed(byName, obj, key));
                    return 1;
                }
            }
            else if (LuaDLL.lua_type(L, 2) == (int)LuaTypes.LUA_TNUMBER)
            {
                PropertyInfo byIndex = Indexer(t, typeof(int));
                if (byIndex != null)
                {
                    ToLua.Push(L, GetIndexed(byIndex, obj, (int)LuaDLL.lua_tonumber(L, 2)));
                    return 1;
                }
            }
            LuaDLL.lua_pushnil(L);
            return 1;
        }

        static object GetIndexed(PropertyInfo indexer, object obj, object key)
        {
            try
            {
                return indexer.GetValue(obj, new object[] { key });
            }
            catch (TargetInvocationException e)
            {
                if (e.InnerException is KeyNotFoundException || e.InnerException is ArgumentOutOfRangeException
                    || e.InnerException is InvalidOperationException)
                {
                    return null;
                }
                throw;
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int NewIndex(IntPtr L)
        {
            object obj = ToLua.ToObject(L, 1);
            bool done = false;
            if (obj != null && LuaDLL.lua_type(L, 2) == (int)LuaTypes.LUA_TSTRING)
            {
                Type t = obj.GetType();
                string key = LuaDLL.lua_tostring(L, 2);
                PropertyInfo prop = t.GetProperty(key, Flags);
                FieldInfo field = t.GetField(key, Flags);
                if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
                {
                    prop.SetValue(obj, ToLua.CheckObject(L, 3, prop.PropertyType), null);
                    done = true;
                }
                else if (field != null && !field.IsInitOnly)
                {
                    field.SetValue(obj, ToLua.CheckObject(L, 3, field.FieldType));
                    done = true;
                }
            }
            LuaDLL.lua_pushboolean(L, done);
            return 1;
        }

        /// <summary>
        /// __call of a MethodBinding: the first overload whose parameter count and types fit the
        /// arguments (the object itself, when passed first by a colon call, is skipped).
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CallMethod(IntPtr L)
        {
            MethodBinding binding = (MethodBinding)ToLua.ToObject(L, 1);
            int first = 2;
            int top = LuaDLL.lua_gettop(L);
            if (top >= 2 && LuaDLL.lua_type(L, 2) == (int)LuaTypes.LUA_TUSERDATA && ReferenceEquals(ToLua.ToObject(L, 2), binding.target))
            {
                first = 3;
            }
            int count = top - first + 1;
            foreach (MethodInfo m in binding.methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != count)
                {
                    continue;
                }
                bool fits = true;
                for (int i = 0; i < count && fits; i++)
                {
                    fits = TypeChecker.CheckType(L, ps[i].ParameterType, first + i);
                }
                if (!fits)
                {
                    continue;
                }
                object[] args = new object[count];
                for (int i = 0; i < count; i++)
                {
                    args[i] = ToLua.CheckObject(L, first + i, ps[i].ParameterType);
                }
                object ret = m.Invoke(binding.target, args);
                if (m.ReturnType == typeof(void))
                {
                    return 0;
                }
                ToLua.Push(L, ret);
                return 1;
            }
            throw new LuaException(string.Format("invalid arguments to method: {0}.{1}", binding.target.GetType().FullName, binding.name));
        }
    }
}
