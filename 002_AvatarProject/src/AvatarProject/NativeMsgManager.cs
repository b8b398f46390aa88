/*
 * Receives calls from the native side and turns them into Unity-side user state and scene changes.
 * User-info JSON from AwakeUnity, selfInfoChanged and mzSelfInfoChanged is parsed and passed to
 * SetUserInfo, which replaces the user on AvatarManager only when the token changes. Before the
 * app is inited, switchScene parks the switch in mSwitchSceneCount, which the InitUnityCount tasks
 * release once startup is done. After init it calls SwitchScene, which first leaves any running
 * game and then dispatches to one Open method per scene. Back presses and audio-mixing requests
 * are forwarded to handlers that other code registers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using UnityEngine;
using LitJson;
using CyviRio;
using System.IO;
using DG.Tweening;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace AvatarProject
{
    public class NativeMsgManager : IMsgManager, IMessageCallback
    {
        public System.Action<UserInfo> OnAwakeUnity;
        /// <summary>
        /// Invoked by OnBackFromMzGallery, and only while LoginFromMZ is true.
        /// </summary>
        public System.Action MZGalleryBackHandler;
        /// <summary>
        /// Compared with fromScene in OpenVirtualRecordScene; a match selects index 4 instead of 0.
        /// </summary>
        const int NATIVE_FROM_SCENE = 1011;
        /// <summary>
        /// A fromScene equal to this value marks the switch as a LoginFromMZ entry in
        /// OnLoginStateChange.
        /// </summary>
        const int NATIVE_FROM_ALVALOR = 1014;
        /// <summary>
        /// Set by mzSelfInfoChanged and OnLoginStateChange and cleared by selfInfoChanged. While it
        /// is true, SetTestUserInfo ignores users without a token, and gallery back presses reach
        /// MZGalleryBackHandler.
        /// </summary>
        public bool LoginFromMZ = false;
        NativeActionAgent mNativeAgent = null;
        /// <summary>
        /// Every Open method sets isFromNative to fromScene &gt; 949. For example, fromScene 1011
        /// gives true and fromScene 0 gives false.
        /// </summary>
        const int FromNativeValue = 949;
        /// <summary>
        /// Creates the agent on the first call and returns the same one afterwards.
        /// </summary>
        public NativeActionAgent GetNativeAgent()
        {
            if (mNativeAgent == null)
            {
                mNativeAgent = new NativeActionAgent();
            }
            return mNativeAgent;
        }
        /// <summary>
        /// Uses the same token rule as SetUserInfo, but it raises the account-change event at once
        /// and neither notifies native nor refreshes the HTTP token. A user without a token is
        /// dropped only while LoginFromMZ is true.
        /// </summary>
        public void SetTestUserInfo(UserInfo userInfo)
        {
            if (LoginFromMZ && string.IsNullOrEmpty(userInfo.token))
            {
                return;
            }
            if (MonoSingleton<AvatarManager>.instance.UserInfo == null ||
                MonoSingleton<AvatarManager>.instance.UserInfo.token != userInfo.token)
            {    
                DebugHelper.Log("SetTestUserInfo: " + MonoSingleton<AvatarManager>.instance.UserInfo?.uid + "  " + userInfo.uid);
                MonoSingleton<AvatarManager>.instance.UserInfo = userInfo;
                // Passes 0 only to fit the timer-callback signature; RaiseChangeAccount ignores
                // it.
                RaiseChangeAccount(0);

            }
            
        }

        /// <summary>
        /// An empty token returns before anything changes. A new or changed token notifies native,
        /// stores the user and refreshes the HTTP token. When the FirstInstall flag is set, it also
        /// schedules the account-change event through the frame timer. If the token is unchanged
        /// but the stored user has no face, the new object replaces it so its face value is kept.
        /// </summary>
        private void SetUserInfo(UserInfo userInfo)
        {
            DebugHelper.Log("SetUserInfo" + userInfo.uid);

            if (string.IsNullOrEmpty(userInfo.token))
            {
                return;
            }
            DebugHelper.Log("Before SetUserInfo");
            if (MonoSingleton<AvatarManager>.instance.UserInfo == null ||
                MonoSingleton<AvatarManager>.instance.UserInfo.token != userInfo.token)
            {
                CallNative.Instance.selfInfoChangComplete();
                MonoSingleton<AvatarManager>.instance.UserInfo = userInfo;
                HttpClient.instance.RefreshToken();
                // True only when the key exists and holds a nonzero int; a missing key or a 0
                // skips the event.
                bool bFirstInstall = SaveDataHelper.HasKey("FirstInstall", ESaveType.PlayerPrefs) &&
                                     SaveDataHelper.GetInt("FirstInstall", 0, ESaveType.PlayerPrefs) != 0;
                if (bFirstInstall)
                {
                    // Removes any timer already registered with RaiseChangeAccount before
                    // registering a new one.
                    AvatarManager.Manager<TimerManager>().RemoveTimer(RaiseChangeAccount);
                    AvatarManager.Manager<TimerManager>().AddFramer(1, 1, RaiseChangeAccount);
                }
            }
            else if ((string.IsNullOrEmpty(MonoSingleton<AvatarManager>.instance.UserInfo.face)))//用户信息没有变化直接赋值(重新上数平台)
            {
                MonoSingleton<AvatarManager>.instance.UserInfo = userInfo;
            }
        }

        /// <summary>
        /// Takes a frame sequence number only to match the TimerManager callback signature, then
        /// broadcasts UserInfo_AccountChange.
        /// </summary>
        void RaiseChangeAccount(int seq)
        {
            DebugHelper.Log("RaiseChangeAccount");
            EventManager.instance.Raise(eSimpleEventID.UserInfo_AccountChange);
            
        }

        /// <summary>
        /// Threshold 5. Its four tasks finish startup, and the TaskQueue_NativeMsgMgr event can
        /// also raise it directly.
        /// </summary>
        public CountRaiser InitUnityCount { get; private set; }
        /// <summary>
        /// Created with threshold 3; no task is added to it in this class.
        /// </summary>
        public CountRaiser DressModuleCount { get; private set; }
        /// <summary>
        /// Set to true when SwitchToGame starts a game, and to false when SwitchToScene dispatches
        /// or the AR scene finishes switching.
        /// </summary>
        public bool PreviousIsGameScene { get; private set; }

        /// <summary>
        /// Set once by the static constructor; the private constructor keeps it the only instance.
        /// </summary>
        public static NativeMsgManager Instance { get; private set; }

        public string APKVersion => apkVersion;

        /// <summary>
        /// Switches to LoadingScene and passes a callback that tells native the back button was
        /// pressed.
        /// </summary>
        public void BackToNative()
        {
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.LoadingScene, null, null,
                () => { CallNative.Instance.OnBackPressed(); });
        }

        static NativeMsgManager()
        {
            Instance = new NativeMsgManager();
        }

        private string apkVersion = "0.0.0";

        /// <summary>
        /// Holds the back-press listeners registered through AddBackPressEvent; onBackPressed
        /// invokes them all.
        /// </summary>
        public InsertableDelegate<System.Action> OnBackPress = new InsertableDelegate<Action>();

        private bool isUnityStart = true;

        /// <summary>
        /// Holds at most one parked scene switch. It has threshold 1 but is fired by Raise calls
        /// rather than by counting.
        /// </summary>
        CountRaiser mSwitchSceneCount = new CountRaiser(1);
        /// <summary>
        /// Task order matters. IsAppInited is set before the parked switch runs, the camera
        /// background clear is scheduled through AddFramer with 30, and initFinish tells native
        /// last. The two event listeners let other code fire either queue without reaching a count.
        /// </summary>
        private NativeMsgManager()
        {
            DressModuleCount = new CountRaiser(3);
            InitUnityCount = new CountRaiser(5);
            InitUnityCount.AddTask(() => { MonoSingleton<AvatarManager>.instance.IsAppInited = true; });//全部数据加载完毕，开始更新场景内容
            InitUnityCount.AddTask(mSwitchSceneCount.Raise);
            InitUnityCount.AddTask(() => AvatarManager.Manager<TimerManager>().AddFramer(30, 1, (int seq) =>
             MonoSingleton<AvatarManager>.instance.mMainCamera.backgroundColor = Color.clear));
            InitUnityCount.AddTask(CallNative.Instance.initFinish);

            EventManager.instance.AddListener(eSimpleEventID.TaskQueue_NativeMsgMgr, (AvatarEvent e) => { InitUnityCount.Raise(); });
            EventManager.instance.AddListener(eSimpleEventID.TaskQueue_SwitchScene, (AvatarEvent e) => { mSwitchSceneCount.Raise(); });
        }


        /// <summary>
        /// Empty input only logs. Otherwise the JSON becomes a UserInfo, passes through
        /// SetUserInfo's token checks, and a config request is scheduled through AddFramer with 3.
        /// </summary>
        public void AwakeUnity(string userInfo)
        {
            if (!string.IsNullOrEmpty(userInfo))
            {
                DebugHelper.Log("USERINFO received");
                UserInfo info = JsonUtility.FromJson<UserInfo>(userInfo);
                SetUserInfo(info);
                AvatarManager.Manager<TimerManager>().AddFramer(3, 1, (int seq) => AvatarManager.Manager<AvatarCreater>().RequestConfig());
            }
            DebugHelper.Log("UNITYLOG:UnityAwake");
        }

        /// <summary>
        /// Entering from source 1014 while a scene other than LoadingScene or None is open asks the host to
        /// restart that scene. Leaving that login state replaces the user with an empty UserInfo,
        /// dropping its token.
        /// </summary>
        void OnLoginStateChange(bool bLoginFromMz)
        {
            //除魅族登录外，其他状态，由魅族登录跳转过来 

            if (bLoginFromMz)
            {
                SceneData.ESceneName currentScene = AvatarManager.Manager<SceneManager>().CurrentOpenType;
                if (currentScene != SceneData.ESceneName.LoadingScene && currentScene != SceneData.ESceneName.None)
                {
                    CallNative.Instance.OnRestart((int)currentScene);
                }
            }
            else if (LoginFromMZ)
            {
                MonoSingleton<AvatarManager>.instance.UserInfo = new UserInfo();//魅族移除后，token销毁
            }

            // Stored only after the checks above, so the else branch compares against the previous
            // state. Leaving a 1014 entry clears the user once, and later non-1014 switches leave
            // it alone.
            LoginFromMZ = bLoginFromMz;
        }

        internal void OnBackFromMzGallery()
        {
            if (LoginFromMZ)
            {
                MZGalleryBackHandler?.Invoke();
            }
        }

        /// <summary>
        /// The login state is updated before the init check, so it changes even when the switch is
        /// parked. After init, if the bone data file is missing but the user has a face value, the
        /// face data is downloaded first; the switch then runs on success or failure. Otherwise it
        /// switches at once. Before init, Clear drops any earlier parked switch, so only the latest
        /// request runs when InitUnityCount fires, and a config request is scheduled.
        /// </summary>
        public void switchScene(string jsonData)
        {
            NativeSwitchSceneParam p = JsonUtility.FromJson<NativeSwitchSceneParam>(jsonData);
            SceneData.ESceneName t = (SceneData.ESceneName)p.scene;
            OnLoginStateChange((p.fromScene == NATIVE_FROM_ALVALOR));
            
            DebugHelper.Log($"SwitchSceneParam-->{jsonData}");
            if (MonoSingleton<AvatarManager>.instance.IsAppInited)
            {
                DebugHelper.Log($"SceneName: {t.ToString()}  uid:{p.uid}");
                DebugHelper.Log($"SwitchScene faceData:{MonoSingleton<AvatarManager>.instance.UserInfo?.face}");

                if (!File.Exists(AssetsDataPath.STBoneBytesData)
                    && !string.IsNullOrEmpty(MonoSingleton<AvatarManager>.instance.UserInfo?.face))
                {
                    PFDataManager.LoadConfigFromServer(MonoSingleton<AvatarManager>.instance.UserInfo.face, datas =>
                    {
                        // The file is written and the textures reloaded before switching, so the
                        // new scene reads the downloaded face data.
                        PFDataManager.WriteBytesToFile(datas, AssetsDataPath.STBoneBytesData);
                        DebugHelper.Log("SwitchScene 下载用户捏脸数据成功！读取捏脸文件到本地: " + MonoSingleton<AvatarManager>.instance.UserInfo.face);
                        MonoSingleton<AvatarTextureManager>.instance.FromJson();
                        SwitchScene(t, p);
                    },()=> {
                        SwitchScene(t, p);
                    });
                }
                else
                {
                    SwitchScene(t, p);
                }
            }
            else
            {
                mSwitchSceneCount.Clear();
                mSwitchSceneCount.AddTask(() => SwitchScene(t, p));
                AvatarManager.Manager<TimerManager>().AddFramer(3, 1, (int seq) => AvatarManager.Manager<AvatarCreater>().RequestConfig());
            }

        }

        /// <summary>
        /// Starts the pipeline refresh on every switch. Scene values of 10000 or more go to
        /// SwitchToGame. Otherwise any running game is left first, with the legacy GameManager
        /// state checked before NewGameManager, and SwitchToScene runs in the exit callback. For
        /// example, scene 10005 goes straight to SwitchToGame even while a game is running.
        /// </summary>
        void SwitchScene(SceneData.ESceneName t, NativeSwitchSceneParam p)
        {
            DebugHelper.Log("============NativeMsgManager sceneName:" + t.ToString() + "   " + p.scene + "    " + p.uid);

            //每次切scene都需要检查管线是否需要刷新
            UnityEngine.Experimental.Rendering.LightweightPipeline.LightweightRenderPipeline.StartRefreshPipeline();

            if (p.scene >= 10000)//从native直接进入游戏
            {
                SwitchToGame(p);
            }
            else if (GameManager.CurState != EStateType.None)
            {
                DebugHelper.Log("================CurState"+GameManager.CurState);
                Coroutines.Run(GameManager.Instance.QuitGameCo(() =>
                {
                    SwitchToScene(t, p);
                }));
            }
            else if (AvatarManager.Manager<NewGameManager>().IsInGame)
            {
                AvatarManager.Manager<NewGameManager>().LeaveGameByApp(() => SwitchToScene(t, p));
            }
            else
            {
                SwitchToScene(t, p);
            }


#region 埋点 
            // Recorded as soon as the switch starts, even when the actual scene change is still
            // waiting on a game exit.
            UserBehaviorAnalysis.Instance.PreviousScene = p.fromScene;
#endregion

        }

        /// <summary>
        /// Scenes that need extra parameters or an already-open check have their own Open method;
        /// any other value gets a plain SceneParam. PreviousIsGameScene is cleared as soon as the
        /// switch is requested, not when it completes.
        /// </summary>
        void SwitchToScene(SceneData.ESceneName t, NativeSwitchSceneParam p)
        {
            switch (t)
            {
                case SceneData.ESceneName.PersonAgeScene:
                    OpenPersonAgeScene(t, p);
                    break;
                case SceneData.ESceneName.AutoPitchFaceScene:
                    OpenAutoPitchFaceScene(t, p);
                    break;
                case SceneData.ESceneName.VirtualRecorder:
                    OpenVirtualRecordScene(t, p);
                    break;
                case SceneData.ESceneName.AvatarChangeDress:
                    OpenAvatarChangeDress(t, p);
                    break;
                case SceneData.ESceneName.FaceChangeScene:
                    OpenFaceChangeScene(t, p);
                    break;
                case SceneData.ESceneName.PersonBg:
                    OpenPersonBgScene(t, p);
                    break;
                case SceneData.ESceneName.EmoticonShareScene:
                    OpenEmoticonShareScene(t, p);
                    break;
                case SceneData.ESceneName.SurpriseBoxScene:
                    OpenSurpriseBoxScene(t, p);
                    break;
                case SceneData.ESceneName.ARScene:
                    OpenArScene(t, p);
                    break;
                default:
                    AvatarManager.Manager<SceneManager>().SwitchScene(t,
                        new SceneParam() { isFromNative = (p.fromScene > FromNativeValue) });
                    break;
            }

            PreviousIsGameScene = false;
        }


        /// <summary>
        /// Always opens ARScene whatever t is, and clears PreviousIsGameScene again in the switch
        /// callback.
        /// </summary>
        private void OpenArScene(SceneData.ESceneName t, NativeSwitchSceneParam p)
        {
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.ARScene,
                new ARScene.ARSceneParams() { isFromNative = (p.fromScene > FromNativeValue) },
                null, () => { PreviousIsGameScene = false; });
        }

        /// <summary>
        /// Rechecks the 10000 threshold, so a direct call with a lower scene value does nothing.
        /// </summary>
        void SwitchToGame(NativeSwitchSceneParam p)
        {
            if (p.scene >= 10000)
            {
                AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.LoadingScene, null);
                PreviousIsGameScene = true;//切换背景需要
                // The loading scene comes first. Then, on the timer, the scene value is cast to
                // GameType and stored as GameAnalysis.GameID. Test does nothing more, Bumper
                // initializes the bumper-car systems, and every other type passes p.type to
                // NewGameManager and starts game p.scene.
                AvatarManager.Manager<TimerManager>().AddFramer(1, 1, (int t) =>
                {
                    SceneData.GameType type = (SceneData.GameType)p.scene;
                    GameAnalysis.GameID = (int)type;

                    if (type == SceneData.GameType.Test)
                    {
                    }
                    else if(type == SceneData.GameType.Bumper)
                    {

                        GameManager.Instance.InitGameSystems(EGameSystemConfigType.EBumperCar);
                    }
                    else
                    {
                        AvatarManager.Manager<NewGameManager>().SetParam(p.type);
                        AvatarManager.Manager<NewGameManager>().StartGame(p.scene);
                    }
                });

            }
        }

        /// <summary>
        /// If the age scene is already open, its panel is reopened instead of the scene being
        /// reloaded. When p.uid is the current user, self info is fetched from native and run
        /// through SetUserInfo first.
        /// </summary>
        void OpenPersonAgeScene(SceneData.ESceneName t, NativeSwitchSceneParam p)
        {
            PersonAgeScene.PersonAgeParam sceneParam = new PersonAgeScene.PersonAgeParam() { UserID = p.uid.ToString(), isFromNative = (p.fromScene > FromNativeValue) };

            if (AvatarManager.Manager<SceneManager>().CurrentOpenType == t)
            {
                if (p.uid == MonoSingleton<AvatarManager>.instance.UserInfo.uid)
                {
                    UserInfo info = CallNative.Instance.selfInfo();
                    SetUserInfo(info);

                    S2CCommonData s2CCommonData = new S2CCommonData();
                    s2CCommonData.CopyFrom(info);
                    AvatarManager.Manager<SceneManager>().GetPanel<PersonAgeScene>().Open(sceneParam);
                }
                else
                {
                    AvatarManager.Manager<SceneManager>().GetPanel<PersonAgeScene>().Open(sceneParam);
                }
            }
            else
            {
                AvatarManager.Manager<SceneManager>().SwitchScene(t, sceneParam);
            }
        }

        /// <summary>
        /// An already-open scene is only reset; a newly opened one gets an OnBack that returns to
        /// LoadingScene.
        /// </summary>
        void OpenAutoPitchFaceScene(SceneData.ESceneName t, NativeSwitchSceneParam p)
        {
            if (AvatarManager.Manager<SceneManager>().CurrentOpenType == t)
            {
                AutoPitchFaceScene scenePanel = AvatarManager.Manager<SceneManager>().GetPanel<AutoPitchFaceScene>();
                scenePanel?.ResetState();
            }
            else
            {
                AvatarManager.Manager<SceneManager>().SwitchScene(t, new AutoPitchFaceScene.AutoPFSceneParam()
                {
                    OnBack = () =>
                    {
                        AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.LoadingScene);
                    },
                    isFromNative = (p.fromScene > FromNativeValue)
                });
            }
        }

        /// <summary>
        /// fromScene 1011 selects index 4 and anything else selects 0. When VirtualRecorder is
        /// already current, the switch goes through LoadingScene and reopens it in the callback, so
        /// the scene is rebuilt instead of reused.
        /// </summary>
        void OpenVirtualRecordScene(SceneData.ESceneName t, NativeSwitchSceneParam p)
        {
            int selectedIndex = 0;
            //魅族在这里特殊处理
            if (NATIVE_FROM_SCENE == p.fromScene)
            {
                selectedIndex = 4;
            }
            //处于VirtRecordScene时，需要重新加载，重新加载脸部个性化数据
            DebugHelper.Log("OpenVirtualRecordScene: " + AvatarManager.Manager<SceneManager>().CurrentOpenType + "   " +
                            (AvatarManager.Manager<SceneManager>().CurrentOpenType ==
                             SceneData.ESceneName.VirtualRecorder));
            if (AvatarManager.Manager<SceneManager>().CurrentOpenType ==
                SceneData.ESceneName.VirtualRecorder
                )
            {
                AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.LoadingScene, null, null,
                    () =>
                    {
                        AvatarManager.Manager<SceneManager>()
                        .SwitchScene(t,
                        new VirtualRecorder.VirtualRecorderParam()
                        {
                            OpenType = NativeGallery.EOpenType.CaptureModel,
                            selectIndex = selectedIndex,
                            isFromNative = p.fromScene > FromNativeValue
                        });
                    });
            }
            else
            {
                AvatarManager.Manager<SceneManager>().SwitchScene(t,
                    new VirtualRecorder.VirtualRecorderParam()
                    {
                        OpenType = NativeGallery.EOpenType.CaptureModel,
                        selectIndex = selectedIndex,
                        isFromNative = p.fromScene > FromNativeValue
                    });
                
            }

        }

        /// <summary>
        /// tabType takes p.type as given. An open dress scene reopens its panel; otherwise changed
        /// material data is fetched before switching.
        /// </summary>
        void OpenAvatarChangeDress(SceneData.ESceneName t, NativeSwitchSceneParam p)
        {
            DebugHelper.Log("OpenAvatarChangeDress: " + t);
            AvatarChangeDress.AvatarChangeDressParams mParam = new AvatarChangeDress.AvatarChangeDressParams()
            {
                isFromNative = (p.fromScene > FromNativeValue),
                tabType = p.type
            };
            //已经位于备份时，重新拉数据
            if (AvatarManager.Manager<SceneManager>().CurrentOpenType == t)
            {
                DebugHelper.Log("Testdev open dress!");
                AvatarManager.Manager<SceneManager>().GetPanel<AvatarChangeDress>().Open(mParam);
            }
            else
            {
                GetNewBackData(t, mParam);
            }
        }

        /// <summary>
        /// Asks the server which material categories have changed. It clears their cached data,
        /// refreshes any open dress or face panel, then switches scene. Entries that do not parse
        /// as SERVERMATTYPE are skipped.
        /// </summary>
        void GetNewBackData(SceneData.ESceneName t, SceneParam mParam)
        {
            HttpClient.instance.ReqPostHttp("/material/check/new", new Dictionary<string, string>(),
                (json) =>
                {
                    DebugHelper.Log("Testdev NewBackData:" + json);
                    BackNewRES res = JsonUtility.FromJson<BackNewRES>(json);
                    if (res.data != null && res.data.Count != 0)
                    {
                        List<string> judge = res.data;
                        for (int i = 0; i < judge.Count; i++)
                        {
                            SERVERMATTYPE SETYPE;
                            if (!Enum.TryParse(judge[i], out SETYPE))
                            {
                                continue;
                            }
                            //处理数据
                            AvatarManager.Manager<BackDataMgr>().ClearDic(SETYPE);
                            //刷新换装界面
                            if (AvatarManager.Manager<SceneManager>().IsContainPanel(SceneData.ESceneName.AvatarChangeDress))
                            {
                                DebugHelper.Log("Testdev Refresh DressPanel" + judge[i]);
                                AvatarManager.Manager<SceneManager>().GetPanel<AvatarChangeDress>()
                                  .RefreshBackDataHandler(SETYPE);
                            }
                            //刷新捏脸界面
                            if (AvatarManager.Manager<SceneManager>().IsContainPanel(SceneData.ESceneName.FaceChangeScene))
                            {
                                AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().RefreshBackList(SETYPE);
                            }
                        }

                    }
                    // Runs inside the response handler, so the switch waits for the reply. A null
                    // or empty data list switches without clearing anything.
                    AvatarManager.Manager<SceneManager>().SwitchScene(t, mParam);

                });
        }

        /// <summary>
        /// Follows the same flow as OpenAvatarChangeDress, but with no tab type.
        /// </summary>
        void OpenFaceChangeScene(SceneData.ESceneName t, NativeSwitchSceneParam p)
        {
            DebugHelper.Log("OpenFaceChangeScene: " + t);

            FaceChangeScene.PitchFaceParam mParam = new FaceChangeScene.PitchFaceParam()
            {
                isFromNative = (p.fromScene > FromNativeValue)
            };
            //已经位于备份时，重新拉数据
            if (AvatarManager.Manager<SceneManager>().CurrentOpenType == t)
            {
                AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().Open(mParam);
            }
            else
            {
                GetNewBackData(t, mParam);
            }
        }

        /// <summary>
        /// Reopens the panel when the scene is current, and otherwise switches to it.
        /// </summary>
        private void OpenPersonBgScene(SceneData.ESceneName t, NativeSwitchSceneParam p)
        {
            DebugHelper.Log("OpenPersonBgScene: " + t);
            PersonBgScene.PersonBgParam mParam = new PersonBgScene.PersonBgParam() { isFromNative = (p.fromScene > FromNativeValue) };
            if (AvatarManager.Manager<SceneManager>().CurrentOpenType == t)
            {
                AvatarManager.Manager<SceneManager>().GetPanel<PersonBgScene>().Open(mParam);
            }
            else
            {
                AvatarManager.Manager<SceneManager>().SwitchScene(t, mParam);
            }
        }

        /// <summary>
        /// DefaultBoxId takes the raw p.type string; the open-or-switch rule matches
        /// OpenPersonBgScene.
        /// </summary>
        void OpenSurpriseBoxScene(SceneData.ESceneName t, NativeSwitchSceneParam p)
        {
            SurpriseBoxScene.SurpriseBoxSceneParam mParam = new SurpriseBoxScene.SurpriseBoxSceneParam()
            {
                isFromNative = (p.fromScene > FromNativeValue),
                DefaultBoxId = p.type
            };

            if (AvatarManager.Manager<SceneManager>().CurrentOpenType == t)
            {
                AvatarManager.Manager<SceneManager>().GetPanel<SurpriseBoxScene>().Open(mParam);
            }
            else
            {
                AvatarManager.Manager<SceneManager>().SwitchScene(t, mParam);
            }
        }

        /// <summary>
        /// EmoticonActionSO is loaded asynchronously only while the static field is null, then
        /// cached there, and the switch happens in the load callback. Later opens switch at once.
        /// </summary>
        void OpenEmoticonShareScene(SceneData.ESceneName t, NativeSwitchSceneParam p)
        {
            DebugHelper.Log("OpenEmoticonShareScene: " + t);
            EmoticonShareScene.EmoticonShareSceneParam mParam = new EmoticonShareScene.EmoticonShareSceneParam()
            {
                isFromNative = (p.fromScene > FromNativeValue)
            };

            if (AvatarManager.Manager<SceneManager>().CurrentOpenType == t)
            {
                AvatarManager.Manager<SceneManager>().GetPanel<EmoticonShareScene>().Open(mParam);
            }
            else
            {
                if (EmoticonShareScene.emoticonActionSO == null)
                {
                    AvatarManager.Manager<ResourcesManager>().LoadAsset("EmoticonActionSO", (EmoticonActionSO arg1, string arg2) =>
                    {
                        EmoticonShareScene.emoticonActionSO = arg1;
                        AvatarManager.Manager<SceneManager>().SwitchScene(t, mParam);
                    }, ELoadType.Async, false, "App", EResMode.ENoIns);//首次读取，需要异步，解决预热过长的问题！
                }
                else
                {
                    AvatarManager.Manager<SceneManager>().SwitchScene(t, mParam);
                }
            }

        }


        /// <summary>
        /// Invoke with no arguments passes an empty array to DynamicInvoke, which matches the
        /// parameterless Action listeners.
        /// </summary>
        public void onBackPressed()
        {
            DebugHelper.Log("Back Pressed Invoke Stack Start :" + AvatarManager.Manager<SceneManager>().CurrentOpenType.ToString());
            OnBackPress?.Invoke();
        }

        /// <summary>
        /// Only the name is kept, exposed through APKVersion; the numeric code is not stored. Until
        /// this is called, APKVersion reads 0.0.0.
        /// </summary>
        public void handleVersionCode(int versionCode, string versionName)
        {
            apkVersion = versionName;
        }

        public void fileLoadState(int state)
        {
        }

        /// <summary>
        /// LoginFromMZ is set before SetUserInfo runs. The config request runs only when UserInfo
        /// is still null afterwards, which happens when the incoming token is empty, no user was
        /// stored before, and the raw JSON is non-empty.
        /// </summary>
        public void mzSelfInfoChanged(string userInfo)
        {
            LoginFromMZ = true;
            UserInfo info = JsonUtility.FromJson<UserInfo>(userInfo);
            SetUserInfo(info);
            DebugHelper.LogError($"MEIZUSELEINFOUID:{info.uid}");
            if (MonoSingleton<AvatarManager>.instance.UserInfo == null && !string.IsNullOrEmpty(userInfo))
            {
                AvatarManager.Manager<AvatarCreater>().RequestConfig();
            }
        }

        /// <summary>
        /// A raw string equal to the last accepted one returns early. In a LoginFromMZ session, or
        /// for a first user when none is stored, LoginFromMZ is cleared and config is requested
        /// after SetUserInfo. Otherwise the user is updated only after init or while the stored
        /// user lacks a face. For example, the same JSON sent twice runs the body once.
        /// </summary>
        public void selfInfoChanged(string userInfo)
        {
            //解决重复登录问题
            if (string.IsNullOrEmpty(mCurrSelfUserInfo) || !mCurrSelfUserInfo.Equals(userInfo))
            {
                mCurrSelfUserInfo = userInfo;
            }
            else
            {
                return;
            }
            DebugHelper.Log("selfInfoChanged");
            if (LoginFromMZ || (MonoSingleton<AvatarManager>.instance.UserInfo == null &&
                !string.IsNullOrEmpty(userInfo)))//LoginFromMZ为true表明为魅族账号登录 || 用户没有查看定制界面，且关闭过本应用
            {
                LoginFromMZ = false;
                DebugHelper.Log("selfInfoChanged  userInfo received");
                UserInfo info = JsonUtility.FromJson<UserInfo>(userInfo);

                SetUserInfo(info);
                AvatarManager.Manager<AvatarCreater>().RequestConfig();
            }
            else if (MonoSingleton<AvatarManager>.instance.IsAppInited || string.IsNullOrEmpty(MonoSingleton<AvatarManager>.instance.UserInfo.face))
            {
                if (!string.IsNullOrEmpty(userInfo))
                {
                    DebugHelper.Log("Self Info CHanged Else condition;");
                    //用于不刷新第一次读取
                    UserInfo info = JsonUtility.FromJson<UserInfo>(userInfo);
                    SetUserInfo(info);
                }
            }
        }

        /// <summary>
        /// Holds the last raw JSON accepted by selfInfoChanged. It starts empty, so an empty first
        /// string still passes.
        /// </summary>
        private string mCurrSelfUserInfo = string.Empty;

        /// <summary>
        /// Casts the native int directly to DebugHelper.LogLevel.
        /// </summary>
        public void SetLogLevel(int level)
        {
            DebugHelper.CurLevel = (DebugHelper.LogLevel)level;
        }

        public void AddBackPressEvent(Action action)
        {
            OnBackPress.Add(action);
        }

        public void RemoveBackPressEvent(Action action)
        {
            OnBackPress.Remove(action);
        }


        /// <summary>
        /// The audio methods below only forward to handlers that other code assigns. With no
        /// handler they do nothing, and any int result is discarded.
        /// </summary>
        public delegate int SetStartAudioMixingDel(string filePath, bool loopback, bool replace, int cycle,int playTime = 0);
        public event SetStartAudioMixingDel startAudioDel;
        public void StartAudioMixing(string filePath, bool loopback, bool replace, int cycle, int playTime = 0)
        {
            startAudioDel?.Invoke(filePath, loopback, replace, cycle, playTime);
        }

        public Func<int> stopAudioAction;
        public void StopAudioMixing()
        {
            stopAudioAction?.Invoke();
        }

        public Func<int> pauseAudioAction;
        public void PauseAudioMixing()
        {
            pauseAudioAction?.Invoke();
        }

        public Func<int> resumeAudioAction;
        public void ResumeAudioMixing()
        {
            resumeAudioAction?.Invoke();
        }

        public Action<int> adjustVolueAction;
        public void AdjustAudioMixingVolume(int value)
        {
            adjustVolueAction?.Invoke(value);
        }
    }

    /// <summary>
    /// Filled by JsonUtility from switchScene's JSON through public fields. scene is a scene value,
    /// or a game id when it is 10000 or more. fromScene is compared with 949, 1011 and 1014, and
    /// type is passed on as a tab type, box id or game parameter.
    /// </summary>
    public class NativeSwitchSceneParam
    {
        public int scene;
        public long uid=0;
        public int fromScene=0;
        public string type;

    }
}
