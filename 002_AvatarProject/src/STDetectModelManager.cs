/*
 * Loads model files once, caches their bytes by path, and hands them to callbacks that run on
 * thread-pool tasks, while letting the main thread wait for those callbacks to finish.
 * AddModelAction runs on the main thread. It registers a waiter task, fetches bytes through
 * GetModelBytes, then starts invokeAddAction, which runs the callback and signals the waiter.
 * WaitUntilAllDone blocks on every registered waiter and then clears the list. Separately,
 * RunInMainThread queues actions that Update runs one per frame. GetInstance finds or creates the
 * single manager object and records the main thread id.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;

public delegate void OnModelLoadFinish(byte[] modelBytes);

public class STDetectModelManager:MonoBehaviour {

    // 需要在主线程执行的Action放到队列里，然后在主线程执行
    private ConcurrentQueue<Action> mainActionQueue = new ConcurrentQueue<Action>();

    /// <summary>
    /// init sets this to the thread that first calls GetInstance. While it is -1, AddModelAction
    /// skips its main-thread check.
    /// </summary>
    private int MainThreadId = -1;


    /// <summary>
    /// Counts adds in flight. AddModelAction increments it, and invokeAddAction decrements it once
    /// per add after the callback ends or is skipped.
    /// </summary>
    private static int numLock = 0;
    // key为modelpath，value为下载请求
    private ConcurrentDictionary<string, UnityWebRequest> cachedDic = new ConcurrentDictionary<string, UnityWebRequest>();
    // key为modelpath,value为task
    private ConcurrentDictionary<string, Task<byte[]>> cachedTask = new ConcurrentDictionary<string, Task<byte[]>>();
    // key为modelpath,value为模型数据
    private ConcurrentDictionary<string, byte[]> cachedBytes = new ConcurrentDictionary<string, byte[]>();
    // 异步任务list
    private List<Task> addSubModelTask = new List<Task>();



    private static STDetectModelManager instance = null;

    /// <summary>
    /// Milliseconds a waiter blocks for its signal, that is 10 seconds. After that the waiter ends
    /// even if its callback has not finished.
    /// </summary>
    private const int MaxWait = 10000;
    /// <summary>
    /// 获取实例
    /// </summary>
    public static STDetectModelManager GetInstance() {
        // The first call must happen on Unity's main thread, because it uses GameObject.Find and
        // init records the calling thread as the main thread. An existing object named
        // DetectModelManager is reused rather than created again.
        if (instance == null)
        {
            // 获取一个Manager 
            GameObject go = GameObject.Find("DetectModelManager");
            if (go == null)
            {
                go = new GameObject();
                go.name = "DetectModelManager";
                go.AddComponent<STDetectModelManager>();
            }
            instance = go.GetComponent<STDetectModelManager>();
            instance.init();
        }
        return instance;
    }

    public void RunInMainThread(Action mainAction)
    {
        if (mainAction != null)
        {
            // Null actions are dropped. Queued actions run one per frame in Update, so three
            // actions queued together take three frames to run.
            mainActionQueue.Enqueue(mainAction);
        }
    }

    /// <summary>
    /// 在主线程中调用 等待所有异步任务完成，释放异步任务资源
    /// </summary>
    public void WaitUntilAllDone()
    {
        // Blocks the calling thread until every waiter ends, either when its add signals or after
        // MaxWait. Clearing the list under the same lock keeps AddModelAction from adding to it
        // during the wait.
        if (addSubModelTask.Count>0)
        {
            lock (addSubModelTask)
            {
                Debug.LogFormat("wait add sub model task done");
                Task.WaitAll(addSubModelTask.ToArray());
                addSubModelTask.Clear();
            }

        }
    }
    /// <summary>
    /// 异步添加Model。模型数据的添加在子线程中进行。
    /// </summary>
    /// <param name="modelPath"></param>
    /// <param name="addAction"></param>
    public void AddModelAction(string modelPath, OnModelLoadFinish addAction) {
        // 检查是否在主线程
            if (MainThreadId != -1 && MainThreadId != Thread.CurrentThread.ManagedThreadId)
            {
                Debug.LogError("AddModelAction must call in main thread!!!");
                return;
            }

        // 为添加模型同步优化增加锁
        Interlocked.Increment(ref numLock);
        // This single bool serves as both the done flag and the monitor object shared with
        // invokeAddAction.
        bool[] lockObj = new bool[1];
        lock (addSubModelTask)
        {
            // This task waits for the pulse from invokeAddAction, letting WaitUntilAllDone detect
            // that the add finished. If the add already finished before the wait starts, the done
            // flag lets the task end without waiting.
            addSubModelTask.Add(Task.Run(()=> {
                lock (lockObj)
                {
                    if (!lockObj[0])
                        Monitor.Wait(lockObj,MaxWait);
                    Debug.Log("finish addAction "+modelPath);
                }
            } 
            
            ));
        }
        // Bytes are fetched on the calling main thread before the callback task starts.
        // GetModelBytes also stores them, so a later add of the same path reuses the cached bytes.
        if (!cachedBytes.ContainsKey(modelPath))
        {
            cachedBytes[modelPath] = GetModelBytes(modelPath);
        }
        invokeAddAction(addAction,cachedBytes[modelPath],lockObj,modelPath);
        
    }

    public byte[] GetModelBytes(string path)
    {
        if (String.IsNullOrEmpty(path))
        {
            UnityEngine.Debug.LogError("get model bytes path is null!");
            return null;
        }
        byte[] bytes = null;
        // Lookups go in this order: cached bytes, a pending Android request in cachedDic, a
        // pending task in cachedTask, a fresh Android request, then a direct file read. Android
        // goes through UnityWebRequest because streaming assets there sit inside the package,
        // where File cannot open them.
        if (cachedBytes.ContainsKey(path))
        {
            bytes = cachedBytes[path];
        }
        else if (Application.platform == RuntimePlatform.Android && cachedDic.ContainsKey(path))
        {
            UnityWebRequest www = cachedDic[path];
            // Spins on the calling thread, logging on each pass, until the request completes.
            while (!www.isDone)
            {
                DebugHelper.Log("down loading "+path);
            }
            bytes = www.downloadHandler.data;
        }
        else if (cachedTask.ContainsKey(path))
        {
            // Result blocks the caller until the task finishes.
            bytes = cachedTask[path].Result;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            UnityWebRequest www = UnityWebRequest.Get(path);
            www.SendWebRequest();
            while (!www.isDone)
            { }
            bytes = www.downloadHandler.data;
            www.Dispose();
        }
        else
        {
            bytes = File.ReadAllBytes(path);
        }
        // Every branch reaches this line, so later calls for the same path are served by the first
        // branch.
        cached(path, bytes);
        return bytes;
    }

    private void cached(string path, byte[] byts)
    {
        cachedBytes[path] = byts;
    }

    private bool TryInvokeMainAction()
    {
        if (!mainActionQueue.IsEmpty)
        {
            Action act = null;
            // Returns true whenever the queue looked nonempty, even if another consumer dequeued
            // the action first.
            if(mainActionQueue.TryDequeue(out act))
            {
                act();
            }
            return true;
        }
        return false;
    }

    private void init()
    {
        MainThreadId = Thread.CurrentThread.ManagedThreadId;
        DontDestroyOnLoad(gameObject);
    }

	// Update is called once per frame
	void Update () {
        // 每帧在主线程处理队列中的一个Action
        TryInvokeMainAction();
	}

    private void invokeAddAction(OnModelLoadFinish addAction,byte[] bytes,object notifyObj,string modelPath="")
    {
        Task.Run(() => {
            // Null or empty bytes skip the callback, but the signalling code below still runs, so
            // the waiter is always released.
            if (addAction != null && bytes != null && bytes.Length != 0)
            {
                try
                {
                    addAction(bytes);

                }
                catch (Exception e)
                {
                    // Exceptions from the callback are logged and not rethrown, so the decrement
                    // and the signal below still happen.
                    UnityEngine.Debug.LogErrorFormat("Error {0}\r\n{1}", modelPath, e.ToString());
                    bytes = null;
                }
            }
            // 为添加模型同步优化增加锁
            Interlocked.Decrement(ref numLock);
            DebugHelper.Log("begin notify "+ modelPath);
            // The flag is set inside the same lock the waiter holds while checking it. So a signal
            // sent before the waiter begins waiting is not lost: the waiter sees true and skips
            // Monitor.Wait.
            lock (notifyObj)
            {
                bool[] doneFlag = notifyObj as bool[];
                if (doneFlag != null)
                    doneFlag[0] = true;
                Monitor.PulseAll(notifyObj);
            }
            DebugHelper.Log("notify end " + modelPath);

        });
        
    }
}
