/*
 * Scene that hosts the auto-pinch UI and owns one AutoPitchFaceBridge. Init registers two commands
 * and starts a background download of match config files that are not yet on disk. Open shows
 * loading, then either creates the bridge, waiting for STHumanActionManager's auto-pinch config if
 * it is not ready, or resets the existing bridge, and finally calls InitBridge with the scene
 * component. The isDestroy flag blocks another Open until the back callback or Clear sets it
 * again, and Update forwards to the bridge.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using FairyGUI;

namespace AvatarProject
{
    [SceneHandlerAttribute(SceneData.ESceneName.AutoPitchFaceScene, "AutoPitchFacePackage", "AutoPitchFaceComponent", SceneData.SceneMode.DontUseLoading)]
    public class AutoPitchFaceScene : BaseScene
    {
        public AutoPitchFaceData mAutoPitchFaceData = new AutoPitchFaceData();
        private AutoPitchFaceBridge bridge;
        private Action OnBackHandler;
        /// <summary>
        /// Starts true so the first Open goes ahead. Open sets it false, and SetState or Clear set
        /// it back to true.
        /// </summary>
        private bool isDestroy = true;

        private int mPreviousScene;

        public override void Init()
        {
            base.Init();
            EventManager.instance.RegisterCommand<PF_SaveDataToSvrEvent, SaveDataToServerCmd>();
            EventManager.instance.RegisterCommand<SaveCaptureTexEvent, SaveCaptureTexCommand>();
            DownloadConfigFile();
        }

        private void DownloadConfigFile()
        {
            // All downloads run one after another on a single pool thread; Open does not wait for
            // them to finish.
            Task.Run(()=> {
                DownloadFileToLocal(AssetsDataPath.BoyHairMatchLocalPath, "http://config-store.example/config/BoyHairMatch.txt");
                DownloadFileToLocal(AssetsDataPath.GirlHairMatchLocalPath, "http://config-store.example/config/GirlHairMatch.txt");
                DownloadFileToLocal(AssetsDataPath.GlassMatchLocalPath, "http://config-store.example/config/GlassMatch.txt");
                DownloadFileToLocal(AssetsDataPath.EyelidMatchLocalPath, "http://config-store.example/config/EyelidMatch.txt");
                DownloadFileToLocal(AssetsDataPath.MustacheMatchLocalPath, AssetsDataPath.MustacheMatchServerPath);
                DownloadFileToLocal(AssetsDataPath.RegionLocalPath, "http://config-store.example/config/region.json");

            });
        }

        public void ResetState()
        {
            if (bridge!=null)
            {
                bridge.ResetState();
            }
        }

        private void DownloadFileToLocal(string localPath, string serverPath)
        {
            // An existing local file is never downloaded again by this method, so a cached copy is
            // not refreshed here.
            if (!File.Exists(localPath))
            {
                using (WebClient webClient = new WebClient())
                {
                    // Blocks the pool thread until the whole response is in memory.
                    byte[] buffer = webClient.DownloadData(serverPath);
                    PFDataManager.WriteConfigToFile(buffer, localPath, null);
                }
            }
        }

        protected override void OnBack(PanelInfo info)
        {
        }

        public override void Open(SceneParam param)
        {
            // Loading is shown before the isDestroy check; the early-return branch hides it again.
            AvatarManager.Manager<LoadingManager>().Show(1f, 5000);

            DebugHelper.Log("Auto Pitch Face Opened");
            base.Open(param);
            CurrentCom.MakeFullScreen(true);
            // isDestroy being false means the previous Open has not yet been ended by the back
            // callback or Clear.
            if (!isDestroy)
            {
                DebugHelper.Log("AutoPitchFace reject by State isDestroy");
                AvatarManager.Manager<LoadingManager>().Hide();
                return;
            }
            isDestroy = false;
            AutoPFSceneParam p = param as AutoPFSceneParam;
            OpenSync(p);
        }

        private void OpenSync(AutoPFSceneParam p)
        {
            if (bridge == null)
            {
                // The first Open, or the first one after Clear, creates the bridge and may have to
                // wait for config before InitBridge.
                bridge = new AutoPitchFaceBridge();
                bridge.Init();
                OnBackHandler = bridge.OnBackPressed;
                CheckAutoPFCfgInited(p);
            }
            else
            {
                // Reuse path: Reset disposes the old states before InitBridge rebuilds them with
                // this Open's callbacks.
                bridge.Reset();
                InitCom(p);
            }
        }

        private void CheckAutoPFCfgInited(AutoPFSceneParam p)
        {
            if (!STHumanActionManager.Instance.IsInitedAutoPFConfig)
            {
                // The config loads asynchronously, so InitCom and InitBridge run inside its
                // callback, not during Open.
                STHumanActionManager.Instance.InitAutoPitchFaceConfig(() =>
                {
                    InitCom(p);
                });
            }
            else
            {
                InitCom(p);
            }
        }

        private void InitCom(AutoPFSceneParam p)
        {
            // Removing first keeps a single SetState subscription when the same param object is
            // opened again. The combined delegate then goes to InitBridge, so the photo state's
            // back action also resets isDestroy.
            p.OnBack -= SetState;
            p.OnBack += SetState;
            bridge.InitBridge(CurrentCom, p.OnBack, p.OnComplete);
        }

        /// <summary>
        /// 这样可以保证只销毁一次
        /// </summary>
        private void SetState()
        {
            isDestroy = true;
        }

        public override void Update()
        {
            base.Update();
            if (bridge != null)
            {
                bridge.Update();
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Reports this scene's entry and exit times to user behavior analysis after the base
            // reset.
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(
                EAnalysisType.InOutScene,
                (int)SceneData.ESceneName.AutoPitchFaceScene,
                new UserAnalysisData() { inTime = InTime, outTime = OutTime },
                EAnalysisPlatform.UMeng
            );
        }

        //全部销毁一次
        public override void Clear()
        {
            DebugHelper.Log("Destroy Auto Pitch Face");
            base.Clear();
            // Clearing the bridge afterward makes the next Open take the creation path again.
            isDestroy = true;
            if (bridge != null)
            {
                bridge.Reset();
                bridge.OnDestroy();
            }
            bridge = null;
        }

        /// <summary>
        /// Callbacks for this scene: OnBack goes to the photo state, and OnComplete goes to both
        /// avatar-creation states.
        /// </summary>
        public class AutoPFSceneParam : SceneParam
        {
            public Action OnBack;
            public Action OnComplete;
        }
    }
}
