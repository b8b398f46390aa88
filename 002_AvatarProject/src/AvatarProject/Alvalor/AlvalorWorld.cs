/*
 * Sets up the avatar camera, video recorder and record panel on a scene object and runs them each
 * frame. Awake only requests permissions; everything else waits until ManualAwake starts Init.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Android;
using AvatarProject;

namespace AvatarProject.Alvalor
{
    public class AlvalorWorld : MonoBehaviour
    {
        [Header("Unity Component")]
        public Camera Cam;
        public Sprite[] AspectSprites;
        private AlvalorCameraManager mCameraManager;
        private RecordPanel mPanel;
        private AlvalorVideoRecorder mRecorder;

        [Header("Targeted FPS")]
        public int FPS = 30;
        [Header("0 for max resolution")]
        public int width = 854;
        public int height = 480;

        private void Awake()
        {

            // Asks for permissions as early as possible. AlvalorCameraManager.Update keeps polling
            // and restarts the camera once webcam and camera permission are both granted.
            AuthorizationManager.RequestForAuthorization();
        }

        public void ManualAwake()
        {
            StartCoroutine(Init());
        }

        private IEnumerator Init()
        {
            // The recorder is built first so its UpdateCamSize can be assigned as the size handler
            // before the camera manager's Init calls it.
            mRecorder = new AlvalorVideoRecorder();
            mRecorder.Init(Cam);
            AvatarDriver m_Driver = GameObject.Find("Avatar").GetComponent<AvatarDriver>();
            m_Driver.InitAlignKeypoints();
            m_Driver.UpdateEyePinchState();
            m_Driver.SetActive(true);

            mCameraManager = new AlvalorCameraManager();
            mCameraManager.m_Driver = m_Driver;
            mCameraManager.UpdateCamSizeHandler = mRecorder.UpdateCamSize;
            mPanel = new RecordPanel(GameObject.Find("RecordUICanvas"));
            mPanel.Init();
            mPanel.SetAspectSprites(AspectSprites);
            mPanel.RegisteBtnClick(mCameraManager.SwitchCameraFacing, RecordPanel.ButtonClickType.SwitchCam);
            mPanel.RegisteBtnClick(mRecorder.StartRecord, RecordPanel.ButtonClickType.StartRec);
            mPanel.RegisteBtnClick(mRecorder.StopRecord, RecordPanel.ButtonClickType.StopRec);
            mPanel.RegisteBtnClick(mRecorder.CaptureScreen, RecordPanel.ButtonClickType.CaptureScreen);
            // The resolution button passes an int type to SetCameraSize, where 0 is 16:9, 1 is 4:3
            // and 2 fills the screen height.
            mPanel.RegisteBtnClick(mCameraManager.SetCameraSize, RecordPanel.ButtonClickType.ChangeRes);
            mPanel.SendCameraImage(mCameraManager.SetCamImage);
            // Runs after the panel has handed over its image, so the camera texture is bound as
            // soon as the camera starts.
            mCameraManager.Init();
            yield return new WaitForSeconds(.5f);
        }

        private void Update()
        {
            // The null checks keep Update harmless before ManualAwake has run.
            mCameraManager?.Update();
            mPanel?.Update();
        }

        // The camera manager is a plain object: its camera and native buffer go with this world.
        private void OnDestroy()
        {
            mCameraManager?.OnDestroy();
        }
    }
}
