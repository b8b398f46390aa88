/*
 * Lets code hand actions to Unity's main thread. AddTask puts each action in a concurrent queue,
 * and the component's Update drains that queue every frame, running each non-null action in order.
 * The instance property finds an existing component, or creates a persistent GameObject for one
 * and places it under BootObj when that object exists. A lock keeps that lookup from running twice
 * at once.
 */
using System;
using System.Collections.Concurrent;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace AvatarProject
{
    /// <summary>
    /// 主线程开启机制，持续监听主线程是否有事件要求执行
    /// </summary>
    public class MainThreadQueue : MonoBehaviour
    {
        private static MainThreadQueue mInstance;
        private static object mSyncObj = new object();
        public static MainThreadQueue instance
        {
            get
            {
                lock (mSyncObj)
                {
                    if (mInstance == null)
                    {
                        var module = FindObjectOfType<MainThreadQueue>();
                        if (module == null)
                        {
                            var go = new GameObject("MainThreadQueue");
                            DontDestroyOnLoad(go);
                            mInstance = go.AddComponent<MainThreadQueue>();
                            go.transform.SetParent(GameObject.Find("BootObj")?.transform);
                        }
                        else
                        {
                            mInstance = module;
                        }
                    }
                    return mInstance;
                }
            }
        }

        private ConcurrentQueue<Action> mQueue = new ConcurrentQueue<Action>();
        public void AddTask(Action task)
        {
            mQueue.Enqueue(task);
        }

        void Update()
        {
            // Actions enqueued during the drain, including by a running action, run in the same
            // frame because the loop rechecks IsEmpty.
            while (!mQueue.IsEmpty)
            {
                // Dequeue
                if (mQueue.TryDequeue(out Action task))
                {
                    if (task != null)
                    {
                        //调用代码块
                        task();
                    }
                }
            }
        }
    }
}
