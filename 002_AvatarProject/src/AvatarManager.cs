/*
 * Boots the application as a Unity singleton. Awake chooses test or live endpoints and requests
 * the server's asset-bundle version. Only after that request succeeds does InitCom register every
 * manager, run each manager's Init, then run each scene's Init from SceneManager, and show the
 * preload panel. Other code reaches managers through the static Manager<T>(), Manager(Type) and
 * GetManager(name) lookups, which return null for types that are not registered. Update stays idle
 * until UserInfo is set; after that it updates running scenes first and then every manager. A
 * coroutine started in Start paces frames toward Rate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using AvatarProject;
using Debug = System.Diagnostics.Debug;
using Random = UnityEngine.Random;
using System.Threading;
using Object = UnityEngine.Object;

public class AvatarManager : MonoSingleton<AvatarManager>
{
    [HideInInspector] public string ClientABVersion = "0.0.1";
    /// <summary>
    /// Filled from the version response in getABRes.
    /// </summary>
    [HideInInspector] public string ServerABVersion = "";

    /// <summary>
    /// Target frames per second for WaitForNextFrame. For example, 60 gives a step of 1/60 ≈ 0.0167
    /// s.
    /// </summary>
    public float Rate = 60;

    /// <summary>
    /// Empty until InitCom replaces it with SceneManager's scenes, so Update visits no scenes
    /// before then.
    /// </summary>
    private Dictionary<int, BaseScene> mScenes = new Dictionary<int, BaseScene>();
    /// <summary>
    /// Keyed by the exact registered type, so Manager&lt;T&gt; must name that concrete type rather
    /// than a base type or interface.
    /// </summary>
    private Dictionary<Type, IManager> mManagers = new Dictionary<Type, IManager>();

    /// <summary>
    /// Reused to time successive startup stages; each stage restarts and resets it.
    /// </summary>
    private System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

    /// <summary> 是否初始化完成</summary>
    public bool IsAppInited;
    public GameObject PreLoadPanel;

    public List<Shader> shaderPreloader;
    /// <summary>
    /// Measures from Awake until the first Update that sees IsAppInited set.
    /// </summary>
    private System.Diagnostics.Stopwatch totalSw = new System.Diagnostics.Stopwatch();
    /// <summary>
    /// Update does nothing while this is null.
    /// </summary>
    [HideInInspector] public UserInfo UserInfo;

    [HideInInspector] public Camera mMainCamera;
    public GameObject bgCamera;
    //--------------常驻场景数据变量-------------
    [Header("常驻场景变量")]
    public GameObject[] constObj;
    public GameObject cameraObj;
    public AnimationClip Clip;

    [HideInInspector] public ExpressionCom ExpressionCom;

    public const string FirstInstall = "FirstInstall";  //用于判断当前设备的游戏是不是首次安装的Key
    public static bool isEditor => false;
    public static bool isNative => false;
    public static bool isIOS => false;

    public static bool isTestEnv = false;

    /// <summary>
    /// Ensures the total startup time is logged only once.
    /// </summary>
    private bool IsShowTime;

    void Start()
    {
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 9999;
        // Seeding the deadline before the coroutine starts puts its first deadline one Rate step
        // after startup.
        currentFrameTime = Time.realtimeSinceStartup;
        StartCoroutine("WaitForNextFrame");
        QualitySettings.lodBias = 1f;
        ExpressionCom = gameObject.AddComponent<ExpressionCom>();
        CallNative.Instance.getVersionCode();
        // The 0 is written only when the key is absent, so existing installs keep their stored
        // value.
        if (!SaveDataHelper.HasKey(FirstInstall, ESaveType.PlayerPrefs))
        {
            SaveDataHelper.SetInt(FirstInstall, 0, ESaveType.PlayerPrefs);
        }
    }

    float currentFrameTime;
    /// <summary>
    /// At the end of each frame, the deadline advances by 1/Rate. The coroutine sleeps until about
    /// 10 ms before the deadline and busy-waits the rest. Example: with Rate 60 and the deadline
    /// 0.0167 s ahead, sleepTime is 0.0067 s, so Thread.Sleep(6), then spin. Both the sleep and the
    /// spin block the main thread.
    /// </summary>
    IEnumerator WaitForNextFrame()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            currentFrameTime += (1f / Rate);
            var t = Time.realtimeSinceStartup;
            // When a frame ran late, sleepTime is negative and t already passes the deadline, so
            // no waiting happens. Because the deadline moves only one step per frame, following
            // frames run without waiting until real time falls behind the deadline again.
            var sleepTime = currentFrameTime - t - 0.01f;
            if (sleepTime > 0)
                Thread.Sleep((int)(sleepTime * 1000));
            while (t < currentFrameTime)
            {
                t = Time.realtimeSinceStartup;
            }
        }
    }

    void getABRes()
    {
        //请求OSS版本和线上服务器做比对
        UnityABResRequest request = new UnityABResRequest();
        // InitCom runs only from this success handler, so manager and scene setup waits for this
        // response.
        request.OnSuccess += (data) =>
        {
            //----修改成服务器AB包版本
            ServerABVersion = data.data.ver;
            // The download root is reset before InitCom, so managers initialised there see the
            // server's URL.
            DownloadManager.ReSetDownloadRootURL(data.data.url);
            InitCom();
        };
        request.Request();
    }

    protected override void Awake()
    {
        // The test flag is read first, and the HTTP and OSS roots are set from it before getABRes
        // sends its request.
        isTestEnv = CallNative.Instance.IsTesting();
        HttpURL.SetHttpRoot(isTestEnv);
        SDKConfig.SetOssConfigUrl(isTestEnv);

        totalSw.Start();

        sw.Start();
        // Logs a zero-padded integer from 1 to 18, since the integer Range excludes its upper
        // bound.
        DebugHelper.Log(Random.Range(1, 19).ToString("D2"));
        //请求OSS版本和线上服务器做比对
        getABRes();

        UserInfo = null;
        DebugHelper.CurLevel = DebugHelper.LogLevel.Max;
        UnityEngine.Rendering.GraphicsSettings.useScriptableRenderPipelineBatching = false;

        // Caches whichever camera is tagged MainCamera when Awake runs.
        mMainCamera = Camera.main;

        SetConstObj();
        base.Awake();
    }

    private void InitCom()
    {
        // sw was started in Awake and not stopped, so this first measurement also includes the
        // time spent waiting for the version response.
        sw.Start();
        //Register Manager
        RegisterManager();

        //CameraType
        Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.CameraToPersonAgeScene);

        AssetsDataPath.Active();
        //Init ManagerList
        foreach (var item in mManagers)
        {
            item.Value.Init();
        }

        sw.Stop();
        DebugHelper.Log(string.Format("<color=red>Manager's Init() Methods Excute take {0} millseconds</color>",
            sw.ElapsedMilliseconds));

        sw.Reset();
        //======================================================================
        sw.Start();
        // Scenes are initialised only after every manager has finished Init.
        mScenes = Manager<SceneManager>().GetAllScenes();

        foreach (var item in mScenes)
        {
            item.Value.Init();
        }

        sw.Stop();
        DebugHelper.Log(string.Format("<color=red>Scenes Init() Methods Excute take : {0} millSeconds</color>",
            sw.ElapsedMilliseconds));
        sw.Reset();

        sw.Start();
        //Load Preloading panel
        var mainThread = MainThreadQueue.instance;
        loadPreLoading();
        CallNative.Instance.RegisteInterface();

        // Stopped without a log or reset, so the next measurement, for example in InitHumanAction,
        // adds this stage's elapsed time.
        sw.Stop();

        Manager<OssManager>().InitUnityPati();
    }

    public void InitHumanAction()
    {
        sw.Start();

        // Reading Instance is what gets timed here.
        var m_Instance = STHumanActionManager.Instance;
        sw.Stop();
        DebugHelper.Log(string.Format("<color=red>STHumanActionManager Instance create take : {0} millseconds</color>",
            sw.ElapsedMilliseconds));

        sw.Reset();
    }

    private void loadPreLoading()
    {
        if (PreLoadPanel != null)
        {
            PreLoadPanel.CustomSetActive(true);
            // The null-conditional chain skips the fullscreen call when the panel has no UIPanel
            // component or no ui.
            PreLoadPanel.GetComponent<FairyGUI.UIPanel>()?.ui?.MakeFullScreen();
        }
    }

    void OnHandleVideoEvent(VideoChatParam videoChatParam)
    {
        // Switches to the video chat scene and passes the event parameters through.
        Manager<SceneManager>().SwitchScene(SceneData.ESceneName.VideoChatScene, videoChatParam, null);
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so running this a second time throws at the first
    /// registration.
    /// </summary>
    private void RegisterManager()
    {
        mManagers.Add(typeof(TimerManager), (IManager)Activator.CreateInstance(typeof(TimerManager)));
        mManagers.Add(typeof(DownloadManager), (IManager)Activator.CreateInstance(typeof(DownloadManager)));
        mManagers.Add(typeof(ResourcesManager), (IManager)Activator.CreateInstance(typeof(ResourcesManager)));
        mManagers.Add(typeof(CameraMgr), (IManager)Activator.CreateInstance(typeof(CameraMgr)));
        mManagers.Add(typeof(SceneManager), (IManager)Activator.CreateInstance(typeof(SceneManager)));
        mManagers.Add(typeof(AvatarCreater), (IManager)Activator.CreateInstance(typeof(AvatarCreater)));
        mManagers.Add(typeof(OssManager), (IManager)Activator.CreateInstance(typeof(OssManager)));
        mManagers.Add(typeof(AsynDownloadManager), (IManager)Activator.CreateInstance(typeof(AsynDownloadManager)));
        mManagers.Add(typeof(PictureManager), (IManager)Activator.CreateInstance(typeof(PictureManager)));
        mManagers.Add(typeof(WebTexManager), (IManager)Activator.CreateInstance(typeof(WebTexManager)));
        mManagers.Add(typeof(LoadingManager), (IManager)Activator.CreateInstance(typeof(LoadingManager)));
        mManagers.Add(typeof(WebAudioManager), (IManager)Activator.CreateInstance(typeof(WebAudioManager)));
        mManagers.Add(typeof(FantasticShowManager), (IManager)Activator.CreateInstance(typeof(FantasticShowManager)));
        mManagers.Add(typeof(LuaClient), (IManager)Activator.CreateInstance(typeof(LuaClient)));
        mManagers.Add(typeof(ScreenShotManager), (IManager)Activator.CreateInstance(typeof(ScreenShotManager)));
        mManagers.Add(typeof(NewGameManager), (IManager)Activator.CreateInstance(typeof(NewGameManager)));
        mManagers.Add(typeof(BackDataMgr), (IManager)Activator.CreateInstance(typeof(BackDataMgr)));
        mManagers.Add(typeof(GPUAnimationManager), (IManager)Activator.CreateInstance(typeof(GPUAnimationManager)));
        mManagers.Add(typeof(KeepAliveNetwork), new KeepAliveNetwork());
        mManagers.Add(typeof(GPUSkinningAnimationManager), new GPUSkinningAnimationManager());
        // Fetched through Manager<T>() by registered screens (chat, video chat, rooms, first-login page,
        // expression relay).
        mManagers.Add(typeof(VoiceManager), new VoiceManager());
        mManagers.Add(typeof(SingnaleManager), new SingnaleManager());
        mManagers.Add(typeof(SMManager), new SMManager());
        mManagers.Add(typeof(VideoPlayerManager), new VideoPlayerManager());
        mManagers.Add(typeof(InputAdaptManager), new InputAdaptManager());
    }

    /// <summary>
    /// 加载lua管理器之后执行的回调
    /// </summary>
    /// <param name="callBack">回调</param>
    public void LoadLuaMgr(Action callBack)
    {
        // The callback is attached before InitLua starts, so it is in place when Lua finishes.
        // Each call adds one more subscription.
        Manager<LuaClient>().delegateMethod += callBack.Invoke;

        if (Manager<LuaClient>().useAB)
        {
            // With bundles, Lua starts only after the Common manifest succeeds; on failure, this
            // code does not start InitLua.
            AbTypeVersion.SetDoneManifest("Common", (isSuccess) =>
            {
                if (isSuccess)
                {
                    Coroutines.Run(Manager<LuaClient>().InitLua());
                }
            });
        }
        else
        {
            Coroutines.Run(Manager<LuaClient>().InitLua());
        }
    }


    /// <summary>
    /// Type.GetType resolves a plain name only for types in the calling assembly or mscorlib; other
    /// types need an assembly-qualified name.
    /// </summary>
    public static IManager GetManager(string managerName)
    {
        Type type = Type.GetType(managerName);

        IManager m = null;
        if (AvatarManager.GetInstance().mManagers.TryGetValue(type, out m))
        {
            return m;
        }

        return null;
    }

    public static LoadingManager LoadingMgr => Manager<LoadingManager>();
    /// <summary>
    /// Returns default(T), which is null for class types, when T was not registered.
    /// </summary>
    public static T Manager<T>() where T : IManager
    {
        IManager m = null;
        if (AvatarManager.GetInstance().mManagers.TryGetValue(typeof(T), out m))
        {
            return (T)m;
        }

        return default(T);
    }

    public static IManager Manager(Type type)
    {
        IManager m = null;
        AvatarManager.GetInstance().mManagers.TryGetValue(type, out m);
        return m;
    }

    void Update()
    {
        if (this.UserInfo == null)
            return;

        // Only scenes whose MIsRunning flag is set are updated, and all of them before any
        // manager.
        foreach (var item in mScenes)
        {
            if (item.Value.MIsRunning)
            {
                item.Value.Update();
            }
        }

        UpdateMgr();

        if (!IsShowTime && IsAppInited)
        {
            IsShowTime = true;
            totalSw.Stop();
            DebugHelper.Log(string.Format("Unity Start Total Take {0} millseconds",
                totalSw.ElapsedMilliseconds));
        }
    }

    void UpdateMgr()
    {
        foreach (var item in mManagers)
        {
            item.Value.Update();
        }
    }

    /// <summary>
    /// A pause only raises the pause event. A resume raises the resume event, then calls the
    /// current VirtualRecorder or WonderCameraScene panel, but only when that scene is the open one
    /// and is running.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            EventManager.instance.Raise(eSimpleEventID.AR_ApplicationPause);
        }
        else
        {
            EventManager.instance.Raise(eSimpleEventID.AR_ApplicationResume);
            var sm = Manager<SceneManager>();
            if (sm != null && sm.CurrentOpenType == SceneData.ESceneName.VirtualRecorder &&
                Manager<SceneManager>().GetPanel<VirtualRecorder>() != null &&
                Manager<SceneManager>().GetPanel<VirtualRecorder>().MIsRunning)
            {
                Manager<SceneManager>().GetPanel<VirtualRecorder>().OnApplicationUnPause();
            }
            if (sm != null && sm.CurrentOpenType == SceneData.ESceneName.WonderCameraScene &&
                Manager<SceneManager>().GetPanel<WonderCameraScene>() != null &&
                Manager<SceneManager>().GetPanel<WonderCameraScene>().MIsRunning)
            {
                Manager<SceneManager>().GetPanel<WonderCameraScene>().OnApplicationPause();
            }
        }
    }

    /// <summary>
    /// A null constObj array returns before the two cameras are marked persistent as well.
    /// </summary>
    void SetConstObj()
    {
        if (constObj == null)
        {
            return;
        }

        int lens = constObj.Length;
        for (int i = 0; i < lens; i++)
        {
            DontDestroyOnLoad(constObj[i]);
        }

        //常住的Camera和BackgroupCamera，主要是为了点击RawImage，而不在Scene
        DontDestroyOnLoad(cameraObj);
        DontDestroyOnLoad(bgCamera);
    }

    public void DisableBGCamera()
    {
        bgCamera.SetActive(false);
    }

    /// <summary>
    /// Shows every constant object and hides the background camera; DisEnableConstObj does the
    /// reverse. Both index constObj without a null check.
    /// </summary>
    public void EnableConstObj()
    {
        int lens = constObj.Length;
        for (int i = 0; i < lens; i++)
        {
            constObj[i].SetActive(true);
        }
        bgCamera.CustomSetActive(false);
    }

    public void DisEnableConstObj()
    {
        int lens = constObj.Length;
        for (int i = 0; i < lens; i++)
        {
            constObj[i].SetActive(false);
        }
        bgCamera.CustomSetActive(true);
    }
    /// <summary>
    /// 判断当前是否在游戏
    /// </summary>
    public static bool IsInGame()
    {
        // Depends on NewGameManager being registered; before InitCom this lookup yields null.
        return Manager<NewGameManager>().IsInGame;
    }

    public static void GC()
    {
        // Forces a full collection of all generations.
        System.GC.Collect();
    }
}
