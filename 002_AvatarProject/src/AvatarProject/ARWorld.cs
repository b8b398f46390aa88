/*
 * Sets up the AR recording scene once ManualAwake is called. A coroutine creates the video
 * recorder, camera manager and record panel, and connects panel buttons and camera-switch events
 * between them. It then shows the panel after a one-second wait and hides the loading screen.
 * After that, Update passes per-frame ticks to the camera manager and panel, and Dispose tears
 * both down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AvatarProject;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace AvatarProject
{
    public class ARWorld : MonoBehaviour, IARWorld
    {
        [Header("Unity Component")] public Camera Cam;

        public GameObject UI;
        public AvatarDriver Driver;
        [Header("Resources")] public Sprite RecordingSprite;

        private ARCameraManager mCameraManager;

        private RecordPanel mPanel;

        private ARVideoRecorder mRecorder;

        private void Awake()
        {
            // Authorization is requested as soon as the component wakes, before ManualAwake can
            // start Init.
            AuthorizationManager.RequestForAuthorization();
        }

        public void ManualAwake(bool isFromNative)
        {
            // Init is not started from Awake or Start, so nothing below runs until this is called.
            StartCoroutine(Init(isFromNative));
        }

        private IEnumerator Init(bool isFromNative)
        {
            // The recorder is created first because the camera manager's size callback is bound to
            // it a few lines below.
            mRecorder = new ARVideoRecorder();
            mRecorder.Init(Cam);

            mCameraManager = new ARCameraManager();
            mCameraManager.m_Driver = Driver;
            mCameraManager.Camera = Cam;
            mCameraManager.UpdateCamSizeHandler = mRecorder.UpdateCamSize;
            

            mPanel = new RecordPanel(UI, RecordingSprite, isFromNative);
            mPanel.Init();

            mPanel.RegisteBtnClick(mCameraManager.SwitchCameraFacing, RecordPanel.ButtonClickType.SwitchCam);
            mPanel.RegisteBtnClick(mRecorder.StartRecord, RecordPanel.ButtonClickType.StartRec);
            mPanel.RegisteBtnClick(mRecorder.StopRecord, RecordPanel.ButtonClickType.StopRec);
            mPanel.RegisteBtnClick(mRecorder.CaptureScreen, RecordPanel.ButtonClickType.CaptureScreen);
            mPanel.SendCameraImage(mCameraManager.SetCamImage);
            // While the camera facing changes, the avatar is hidden and the switch button is
            // disabled; the OnSwitchComplete handler restores both.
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


            // Called after both switch handlers are attached, so switch events raised from here on
            // reach them.
            mCameraManager.Init();

            mRecorder.OnImageRefresh = mPanel.GetFirstImage;

            // The panel stays hidden for one second after WarmTween starts, then is shown and the
            // loading screen is hidden.
            mPanel.gameObject.SetActive(false);

            mCameraManager.WarmTween();
            yield return new WaitForSeconds(1.0f);
            mPanel.gameObject.SetActive(true);
            AvatarManager.Manager<LoadingManager>().Hide();
        }

        public void Dispose()
        {
            mPanel?.Dispose();
            mCameraManager?.OnDestroy();
        }

        // Update is called once per frame
        private void Update()
        {
            mCameraManager?.Update();
            mPanel?.Update();
        }
    }
}
