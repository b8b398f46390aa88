/*
 * Recycles objects in one stack per exact runtime type: Get<T> pops from the stack for typeof(T)
 * or makes a new T, and Return wipes the object and pushes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CyviRio
{
    /// <summary>
    /// Pools of reusable objects by type. Returned lists are cleared; returned command data is
    /// cleared through its Clear method.
    /// </summary>
    public static class ObjectPool
    {
        private static readonly Dictionary<Type, Stack<object>> sPools = new Dictionary<Type, Stack<object>>();

        public static T Get<T>() where T : new()
        {
            Stack<object> pool;
            if (sPools.TryGetValue(typeof(T), out pool) && pool.Count > 0)
            {
                return (T)pool.Pop();
            }
            return new T();
        }

        public static void Return(object obj)
        {
            if (obj == null)
            {
                return;
            }
            var list = obj as IList;
            if (list != null)
            {
                list.Clear();
            }
            var data = obj as BumperCar.InputCommandData;
            if (data != null)
            {
                data.Clear();
            }
            Stack<object> pool;
            // A subclass instance lands in its own type's stack, which Get of the base type never
            // reads.
            if (!sPools.TryGetValue(obj.GetType(), out pool))
            {
                pool = new Stack<object>();
                sPools.Add(obj.GetType(), pool);
            }
            // Contains scans the stack, so a second Return of the same object is dropped and the
            // object can't be handed out twice.
            if (!pool.Contains(obj))
            {
                pool.Push(obj);
            }
        }
    }
}
