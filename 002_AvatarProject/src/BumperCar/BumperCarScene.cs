/*
 * Drives the bumper car scene from its home page through each round to exit. SelfInit builds the
 * ready, result and controller helpers on the scene's root component, looks up the home UI, binds
 * the buttons and subscribes EndGame to GameEndEvent. Open starts the run timer, loads the logo,
 * switches to the GameMain state and hooks the native back press. The start button runs StartGame,
 * which moves to GamePlay and starts matching. A GameEndEvent hides the controls and shows the
 * result page, and replay resets the actors and calls StartGame again. Exit asks for confirmation,
 * then a coroutine unloads to an empty scene before the loading scene is opened.
 */
using AvatarProject;
using static AvatarProject.SceneData;
using FairyGUI;
using DG.Tweening;
using CyviRio;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace BumperCar
{
    /// <summary>
    /// Registers the scene under id 39 with its package and main panel name; Reset reports the same
    /// id 39 to behaviour analysis.
    /// </summary>
    [SceneHandler(39, "GamePackage", "Panel - Main", SceneMode.DontUseCommoneScene)]
    public class BumperCarScene : BaseScene
    {
        /// <summary>
        /// The three helpers each bind to children of CurrentCom and are only created in SelfInit,
        /// so every member that uses them relies on SelfInit having run first.
        /// </summary>
        private GameReady gameReady;

        private GameResult gameResult;

        private GameController gameController;

        #region UI
        //首页
        GGroup homeGroup;//首页group 

        GGraph logoGraph;//logo图标
        GButton runGameBtn;//开始游戏按钮
        /// <summary>
        /// Assigned only inside the logo load callback, so it stays null until the asset has
        /// arrived.
        /// </summary>
        private Animator logoAni;
        #endregion

        public override void SelfInit()
        {
            base.SelfInit();

            // The helpers are built before InitUIEvent runs; GameResult looks up the same replay
            // button that InitUIEvent binds, and it controls when that button is visible.
            gameReady = new GameReady(CurrentCom);
            gameResult = new GameResult(CurrentCom);
            gameController = new GameController(CurrentCom);
            InitUICom();
            InitUIEvent();
            RegisterGlobalEvent();
        }

        //初始化通用UI
        private void InitUICom()
        {
            homeGroup = CurrentCom.GetChild("group - home").asGroup;
            logoGraph = CurrentCom.GetChild("graph - logo").asGraph;
            // Stretches the root panel to the screen so the home, ready and result groups share
            // the full-screen layout.
            CurrentCom.MakeFullScreen(true);
        }


        //绑定按钮
        private void InitUIEvent()
        {
            // onClick.Set replaces any handler already on the button, so running this again does
            // not add a second handler.
            CurrentCom.GetChild("btn - close").asButton.onClick.Set(() =>
            {
                HintTool.Show(ExitGame, EChoiceType.Multiple, "不多玩一会?");
            });

            runGameBtn = CurrentCom.GetChild("btn - start").asButton;
            runGameBtn.onClick.Set(StartGame);
            // Kept hidden until RenderLogo's load callback shows it, so a round cannot be started
            // before the logo has loaded.
            runGameBtn.visible = false;
            
            CurrentCom.GetChild("btn - replay").asButton.onClick.Set(RePlayGame);
        }
        
        /// <summary>
        /// 事件注册
        /// </summary>
        private void RegisterGlobalEvent()
        {
            // Removal in ClearGlobalEvent has to pass the same EndGame method for the listener to
            // be found; Clear does this.
            EventManager.instance.AddListener<GameEndEvent>(EndGame);
        }
        
        /// <summary>
        /// 移除事件注册
        /// </summary>
        private void ClearGlobalEvent()
        {
            EventManager.instance.RemoveListener<GameEndEvent>(EndGame);
        }
        
        private void RenderLogo()
        {
            string path = "LogoInAnima";
            // The callback runs after the effect asset has loaded. It takes the Animator from the
            // prefab's first child, enlarges the object 180 times, wraps it for the UI graph, and
            // only then reveals the start button.
            GameManager.ResourcesMgr.LoadResAsync(EGameResType.E_Effect, path, (res)=>{
                GameObject go = res.Res as GameObject;
                go.SetActive(true);
                logoAni =go.transform.GetChild(0).gameObject.GetComponent<Animator>();
                go.name = "logo";
                go.transform.localScale = Vector3.one * 180f;
                GoWrapper wrapper = new GoWrapper(go);
                logoGraph.SetNativeObject(wrapper);
                runGameBtn.visible =true;
            });
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private void StartGame()
        {
            homeGroup.visible = false;
            // The quit state changes Prepare, then Playing, then Statistics across a round;
            // ClearScene sends whichever one is current as the FromPage of the quit event.
            GameManager.GameConfigMgr.GameQuitState = EGameQuitState.Prepare;
            // Resetting the Loading timer here lets the LoadDone callback read the loading time
            // through GetDuring(Loading).
            GameManager.GameConfigMgr.RecordDuring(EGameDuringType.Loading);//重置读图时间
            GameManager.GameConfigMgr.RecordDuring(EGameDuringType.Match);//重置匹配时间
            
            // The same level index is reported as both Scene and Map in the click event.
            int level = GameManager.GameConfigMgr.levelIndex;
            int mode = (int)GameManager.GameConfigMgr.GameMode;
            GameAnalysis.RecordGameAys(new Game_PlayBtnClick_Event(){Mode = mode, Scene = level, Map = level}, EAnalysisPlatform.UMeng);
            GameAnalysis.RecordGameAys(new Game_LoadingBegin_Event(){FromPage = GameManager.GameConfigMgr.GameLoadState.ToString()}, EAnalysisPlatform.UMeng);
            // Records the player's starting height before the round begins.
            GameManager.GameConfigMgr.actorFirstY = GameManager.ActorMgr.self.position.y;
            
            GameManager.AudioMgr.PlayEffect(E_AudioEffect.BtnClick);

            // The state switches to GamePlay before the matching UI appears. AI actors are created
            // only when the camera animation ends, and actors are activated only when loading is
            // done.
            GameManager.SwitchToState(EStateType.GamePlay);
            gameReady.ShowMatching();
            
            GameManager.CameraMgr.PlayCameraAni(()=>
            {
                GameManager.ActorMgr.CreatAI();
            });
            
            // Once loading finishes, every actor is activated, the round is marked Playing, and
            // the loading time is reported. That time is measured from the Loading reset at the
            // top of this method.
            gameReady.LoadDone(()=>
            {
                GameManager.ActorMgr?.ActiveAllActor();
                GameManager.GameConfigMgr.GameQuitState = EGameQuitState.Playing;
                GameAnalysis.RecordGameAys(new Game_MatchBegin_Event(), EAnalysisPlatform.UMeng);
                int during = GameManager.GameConfigMgr.GetDuring(EGameDuringType.Loading);
                GameAnalysis.RecordGameAys(new Game_LoadingOver_Event(){FromPage = GameManager.GameConfigMgr.GameLoadState.ToString(),During = during}, EAnalysisPlatform.UMeng);
            });
            // Control starts right away instead of waiting for the LoadDone callback.
            gameController.StartControl();
        }

        /// <summary>
        /// 结果
        /// </summary>
        /// <param name="e"></param>
        public void EndGame(AvatarEvent e)
        {
            // Setting Statistics here means that leaving from the result page is reported with
            // that state.
            GameManager.GameConfigMgr.GameQuitState = EGameQuitState.Statistics;
            GameEndEvent twoParamsData = e as GameEndEvent;
            gameController.HideControl();
            gameResult.ShowGameResult(twoParamsData);
        }
        
        /// <summary>
        /// 再来一局
        /// </summary>
        private void RePlayGame()
        {
            // Replay is recorded first, so the LoadingBegin event in StartGame reports Replay as
            // its source. After that the result page closes, the state passes through GameResult,
            // and actors are reset. A random level is chosen and the player actor is recreated
            // with the camera near it before the new round starts.
            GameManager.GameConfigMgr.GameLoadState = EGameLoadState.Replay;
            gameResult.Close();
            GameManager.SwitchToState(EStateType.GameResult);
            GameManager.ActorMgr.Reset();
            
            GameManager.GameConfigMgr.RandomSelectLevel(null);
            GameManager.ActorMgr.CreatActor();
            GameManager.CameraMgr.SetCamNearActor();
            
            StartGame();
        }

        /// <summary>
        /// 退出游戏
        /// </summary>
        private void ExitGame()
        {
            // Runs as a coroutine because ClearScene has to wait for the empty scene to finish
            // loading.
            Coroutines.Run(ClearScene()); 
        }
        
        System.Collections.IEnumerator ClearScene()
        {
            // Run time is counted from the RecordDuring(Run) call in Open.
            int gameDuring = GameManager.GameConfigMgr.GetDuring(EGameDuringType.Run);
            GameAnalysis.RecordGameAys(new Game_Quit_Event(){During = gameDuring,FromPage = GameManager.GameConfigMgr.GameQuitState.ToString()}, EAnalysisPlatform.UMeng);
            // The result and ready helpers are cleared before the game quits and the scene
            // unloads.
            ClearCom();
            
            AvatarManager.Manager<LoadingManager>().Show(1f,5000);
            
            GameManager.Instance.QuitGame();
            
            // The colour buffer is cleared to black before and after the empty scene loads, around
            // the scene change.
            GL.Clear(false, true, Color.black);
        
            // Written with its full namespace because AvatarProject also has a SceneManager, which
            // is used further down.
            var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Empty");

            yield return async;
            
            GL.Clear(false, true, Color.black);
            
            // The project's scene manager then opens the loading scene, and the back press is
            // handed to the native side last.
            AvatarManager.Manager<AvatarProject.SceneManager>().SwitchScene(ESceneName.LoadingScene, null, null);

            CallNative.Instance.OnBackPressed();
            
        }

        public override void Open(SceneParam sceneParam = null)
        {
            base.Open(sceneParam);
            // Starts the Run timer that ClearScene reads when the player exits.
            GameManager.GameConfigMgr.RecordDuring(EGameDuringType.Run);
            RenderLogo();
            GameManager.SwitchToState(EStateType.GameMain);
            // Added here and removed in OnClose, so the back handler is live only while the scene
            // is open.
            NativeMsgManager.Instance.AddBackPressEvent(OnBackPressed);
        }
        
        public override void Reset()
        {
            base.Reset(); 
             // Reports the scene's entry and exit times under scene id 39.
             UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, 39, new UserAnalysisData()
             {
                 inTime = InTime,
                 outTime = OutTime
             }, EAnalysisPlatform.UMeng);
        }

        public override void OnClose()
        {
            base.OnClose();
            NativeMsgManager.Instance.RemoveBackPressEvent(OnBackPressed);
        }

        private void OnBackPressed()
        {
            // Only prompts when the bumper car scene is the one currently open, so a back press
            // from another scene is ignored.
            if (AvatarManager.Manager<AvatarProject.SceneManager>().CurrentOpenType == ESceneName.EBumperCar)
            {
                HintTool.Show(ExitGame, EChoiceType.Multiple, "不多玩一会?");
            }  
        }
      
        public override void Clear()
        {
            base.Clear();
            ClearGlobalEvent();
            ClearCom();
            // DOTween.Clear stops every tween in the game, not only the tweens this scene started.
            DOTween.Clear();
        }

        private void ClearCom()
        {
            // Called from Clear and from ClearScene on exit.
            gameResult.Clear();
            gameReady.Clear();
        }
    }
}
