/*
 * Collects deferred actions and runs them in queue order once a counter reaches a threshold.
 * Callers add tasks with AddTask and advance the count with IncreaseRaiseTime. When the count
 * reaches the threshold with tasks queued, IncreaseRaiseTime calls Raise, which drains the queue
 * and resets the count. When it reaches the threshold with no tasks, the count is left as it is.
 * Raise can also be called directly to run the tasks without counting.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace AvatarProject
{

    public sealed class CountRaiser
    {
        private int mID = -1;
        private int mThreshold;
        private int mRaiseTime;

        private readonly Queue<Action> mTasks = new Queue<Action>();
        private Action<int> mRaiseHandler;
        public CountRaiser(int threshold)
        {
            mThreshold = threshold;
        }
        public CountRaiser(int id, int threshold, Action<int> releaseCallback)
        {
            mThreshold = threshold;
            mID = id;
            mRaiseHandler = releaseCallback;
        }
        public void AddTask(Action task)
        {
            mTasks.Enqueue(task);
        }

        public void Raise()
        {
            // Tasks enqueued by a running task are also run, because the loop rechecks Count
            // before each dequeue.
            while (mTasks.Count > 0)
            {
                mTasks.Dequeue()?.Invoke();
            }
            Clear();
        }

        public void Clear()
        {
            mTasks.Clear();
            mRaiseTime = 0;
        }

        public void IncreaseRaiseTime(int increasement = 1)
        {
            Interlocked.Add(ref mRaiseTime, increasement);
            DebugHelper.Log($"<color=yellow>current count times is :{mRaiseTime}; raise threshold is {mThreshold}</color> ");
            if (mRaiseTime >= mThreshold)
            {
                if (mTasks.Count<=0)
                {
                    DebugHelper.Log("no task to raise");
                    return;
                }
                Raise();
            }
        }
        /// <summary>
        /// Zeroing the threshold means every later IncreaseRaiseTime call reaches it, until
        /// SetThreshold sets a new value.
        /// </summary>
        private void Reset()
        {
            mThreshold = 0;
            Clear();
        }

        public void SetThreshold(int t)
        {
            mThreshold = t;
        }
        /// <summary>
        /// 外部调用，记得返回对象！！！
        /// </summary>
        public void Release()
        {
            Reset();
            mRaiseHandler?.Invoke(mID);
        }



    }
}
