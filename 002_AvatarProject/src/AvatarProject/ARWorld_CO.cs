/*
 * Builds the AR recording screen. ManualAwake starts Init, which creates an ARVideoRecorder, an
 * ARCameraManager and a RecordPanel_CO, then connects the panel's button events to their methods.
 * The recorder is created first because the camera manager and the panel are handed its methods.
 * Update and Dispose forward to the manager and the panel with null checks, since both exist only
 * after Init has run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AvatarProject
{
    public class ARWorld_CO : MonoBehaviour,IARWorld
    {
        [Header("Unity Component")]
        public Camera Cam;      //AR相机
        public AvatarDriver Driver; //驱动器
        public GameObject UI;       //UI界面
        
        private ARCameraManager mCameraManager; //相机管理器
        private RecordPanel_CO  mPanel;  //UI视图管理器
        private ARVideoRecorder mRecorder;       //视频管理器
        
        private AudioSource mAudioSource;

        #region Life Cycle

        private void Awake()
        {
            AuthorizationManager.RequestForAuthorization();
            mAudioSource = GetComponent<AudioSource>();
        }

        public void ManualAwake(bool isFromNative)
        {
            StartCoroutine(Init());
        }

        #endregion

        #region Init
        
        private System.Collections.IEnumerator Init()
        {
            //初始化各个组件
            mRecorder = new ARVideoRecorder();
            mRecorder.Init(Cam);
            
            mCameraManager = new ARCameraManager();
            mCameraManager.m_Driver = Driver;
            mCameraManager.Camera = Cam;
            // Camera size changes are passed to the recorder, so later captures and recordings use
            // the new width and height.
            mCameraManager.UpdateCamSizeHandler = mRecorder.UpdateCamSize;
            
            mPanel = new RecordPanel_CO(UI);
            mPanel.Init();
            //UI事件与组建事件关联
            mPanel.RegisteEvent(mCameraManager.SwitchCameraFacing,RecordPanel_CO.EARUIEventType.SwitchCam);
            mPanel.RegisteEvent(mRecorder.StartRecord,RecordPanel_CO.EARUIEventType.StartRec);
            mPanel.RegisteEvent(mRecorder.StopRecord,RecordPanel_CO.EARUIEventType.StopRec);
            mPanel.RegisteEvent(mRecorder.CaptureScreen,RecordPanel_CO.EARUIEventType.CaptureScreen);
            mPanel.RegisteEvent(mCameraManager.SetCameraSize,RecordPanel_CO.EARUIEventType.ChangeRes);
            mPanel.RegisteEvent(mCameraManager.OnAppPause,RecordPanel_CO.EARUIEventType.OnAppPause);
            
            mPanel.SendCameraImage(mCameraManager.SetCamImage);

            // While the camera switches, the avatar is hidden and the switch button is disabled,
            // so no second switch can be requested until OnSwitchComplete enables it again.
            mCameraManager.OnSwitchStart += () =>
            {
                Driver.SetAvatarVisable(false);
                mPanel.SetSwitchCamBtnInteractable(false);
            };
            mCameraManager.OnSwitchComplete += () =>
            {
                Driver.SetAvatarVisable(true);
                mPanel.SetSwitchCamBtnInteractable(true);
            };
            
            mCameraManager.Init();

            // Must be assigned before the recorder's first scan reply, because the recorder
            // invokes it without a null check.
            mRecorder.OnImageRefresh = mPanel.GetFirstImage;
            
            //预热
            UI.SetActive(false);
            // The UI stays hidden for one second while WarmTween runs; then it is shown and the
            // loading screen is hidden.
            mCameraManager.WarmTween();
            
            yield return new WaitForSeconds(1f);
            
            UI.SetActive(true);
            AvatarManager.Manager<LoadingManager>().Hide();
        }
        
        #endregion
        
        public void Dispose()
        {
            mPanel?.Dispose();
            mCameraManager?.OnDestroy();
        }

        private void Update()
        {
            mCameraManager?.Update();
            mPanel?.Update();
        }

        private void PlayAudio(RecordPanel_CO.EAudioType type)
        {
            // Reads the system volume from the native side and only logs it.
            var volumeScale = CallNative.Instance.getSystemVolume();
            DebugHelper.Log($"the scale of volume is {volumeScale}");
        }
    }

}
