/*
 * Wraps a multicast delegate of type T. Add and Remove rebuild it with Delegate.Combine and
 * Delegate.Remove, Clear strips its whole invocation list and leaves null, and Invoke calls it
 * through DynamicInvoke with the given arguments.
 */
using System;
using System.Collections.Concurrent;

namespace AvatarProject
{
    /// <summary>
    /// 可插入懒人嵌套，但每次发生改变，都需要生成新的对象
    /// </summary>
    public class InsertableDelegate<T> where T : Delegate
    {
        private T mDelegate;
        public void Invoke(params object[] ps)
        {
            mDelegate?.DynamicInvoke(ps);
        }

        public void Add(T action)
        {
            mDelegate = (T) Delegate.Combine(mDelegate, action);
        }

        public void Remove(T action)
        {
            mDelegate = (T) Delegate.Remove(mDelegate, action);
        }

        public void Clear()
        {
            mDelegate = (T) Delegate.RemoveAll(mDelegate, mDelegate);
        }

    }
}
