/*
 * Runs the confirm-avatar screen: it builds its own full-screen FairyGUI component, shows the
 * bridge's avatar in a rotatable render, and on confirm runs three save tasks before handing
 * control to the host. Init goes to LoadScene, which creates mRoot and Scene once and then lets
 * the base call OnInitEnd to wire the buttons and fetch BG and RoleHolder. Enter needs those
 * fields and creates the renderer and rotater on first entry. Enter and Exit pair the back-press
 * registration, render start and stop, and rotation on and off.
 */
using FairyGUI;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace AvatarProject
{
    public class AlvalorCreateAvatarState : IAutoPFState
    {
        private const string PACKAGE_NAME = "AutoPitchFacePackage";
        /// <summary>
        /// This is both the component's name in the package and the name of the group child inside
        /// it that becomes Scene.
        /// </summary>
        private const string SCENE_RES_PATH = "AlvalorCreateAvatarScene";

        GLoader mBG;
        GGraph roleHolder;
        /// <summary>
        /// Created on the first Enter and reused after that; only its Avatar target is refreshed.
        /// </summary>
        RotateAvatar mRotater;
        RenderImage mRenderImage;

        public Action OnComplete;

        /// <summary>
        /// This is the group named by GetPath() in the bridge scene, the same group
        /// CreateAvatarState shows, and it is kept hidden while this screen is up.
        /// </summary>
        private GGroup mCreateAvatarGroup;
        private GComponent mRoot;

        /// <summary>
        /// Expects Enter to have run, since mRenderImage and mRotater are only created there.
        /// </summary>
        public override void Exit()
        {
            if (mRoot.visible)
            {
                mRoot.visible = false;
            }
            mRenderImage.EndRender();
            SetCanRotateAvatarOp(false);
            Bridge.SetAvatarVisable(false);
            NativeMsgManager.Instance.OnBackPress.Remove(OnBack);
        }

        public override void Enter()
        {
            // Added here and removed in Exit and in OnBack, so back presses reach this state only
            // while it is active.
            NativeMsgManager.Instance.OnBackPress.Add(OnBack);

            if (mRoot != null)
            {
                if (!mRoot.visible)
                    mRoot.visible = true;
            }

            if (mRenderImage == null)
            {
                mRenderImage = new RenderImage(roleHolder, true);
            }

            if (mRotater == null)
            {
                mRotater = new RotateAvatar(Bridge.Avatar.transform, mBG, 0.2f);
            }
            // OnBack destroys Bridge.Avatar, so a reused rotater is pointed at the current avatar
            // on each entry.
            mRotater.Avatar = Bridge.Avatar.transform;

            if (mCreateAvatarGroup != null)
            {
                mCreateAvatarGroup.visible = false;

            }
            SetCanRotateAvatarOp(true);
            mRenderImage.BeginRender(Bridge.Avatar.transform, new Vector3(0, -0.75f, 5f));
            // The perspective camera and its 30 degree field of view are set after BeginRender on
            // each entry.
            mRenderImage.RenderCamera.orthographic = false;
            mRenderImage.RenderCamera.fieldOfView = 30f;
            Debug.LogError("mRenderImage.RenderCamera.enable: " + mRenderImage.RenderCamera.enabled);
            Debug.LogError("mRenderImage.RenderCamera.visable: " + mRenderImage.RenderCamera.gameObject.activeSelf);
            // Each entry wraps the background texture from the texture manager's bgcolor entry in
            // a new NTexture.
            mBG.texture = new NTexture(MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture);
            SetAnimatorProperty(Bridge.Avatar, true);
            AvatarManager.Manager<LoadingManager>().Hide();
        }
        public override void Dispose()
        {
        }

        /// <summary>
        /// The avatar is destroyed before moving to TakePhoto, so the next Enter works on a newly
        /// set Bridge.Avatar.
        /// </summary>
        public override void OnBack()
        {
            if (Bridge.Avatar != null)
                GameObject.Destroy(Bridge.Avatar);
            Bridge.StateValue = EAutoPFState.TakePhoto;
            NativeMsgManager.Instance.OnBackPress.Remove(OnBack);
        }

        /// <summary>
        /// Because Scene is already set by LoadScene, the base never looks this path up; it is used
        /// only to find mCreateAvatarGroup.
        /// </summary>
        protected override string GetPath()
        {
            return "CreateAvatarScene";
        }

        protected override void OnInitEnd()
        {
            mRoot.GetChildInGroup(Scene, "BackButton").asButton.onClick.Add(OnBack);
            mRoot.GetChildInGroup(Scene, "ButtonConfirm").asButton.onClick.Add(OnConfirm);
            mBG = mRoot.GetChildInGroup(Scene, "BG").asLoader;
            roleHolder = mRoot.GetChildInGroup(Scene, "RoleHolder").asGraph;
            roleHolder.SetPivot(0.5f, 0.5f);
        }

        /// <summary>
        /// The loading indicator shown here is hidden by NextStepAsync only on failure; on success
        /// it is left to the host after OnFinish.
        /// </summary>
        private void OnConfirm()
        {
            AvatarManager.Manager<LoadingManager>().Show();
            Coroutines.Run(NextStepAsync());
        }

        /// <summary>
        /// Every save task reports to shared counters through onSucess or onFailed, and the
        /// coroutine polls until all of them have reported. The capture save is awaited first; the
        /// bone save and the server send then start back to back and may report in any order. For
        /// example, capture ok, bone save failed and server ok give 2 successes and 1 error, so the
        /// sum reaches 3, the loop ends and the error branch runs.
        /// </summary>
        IEnumerator NextStepAsync()
        {
            int sucessCount = 0;
            int errorCount = 0;
            // The lambdas capture the local counters, so callbacks that fire later update the same
            // values the wait loop reads.
            Action onSucess = ()=> { sucessCount++; };
            Action onFailed = () => { errorCount++; };
            yield return Coroutines.Run(MZCaptureTextureHelper.Instance.SaveAllCo());
            if (MZCaptureTextureHelper.Instance.IsSucess())
            {
                onSucess?.Invoke();
            }
            else {
                onFailed?.Invoke();
            }
            PFDataManager.SaveBoneData(Bridge.Avatar.transform,null,(bSucess)=> {
                if (bSucess)
                {
                    onSucess?.Invoke();
                }
                else
                {
                    onFailed?.Invoke();
                }
            });
            DressDataMgr.Instance.DressModel.SendDataToServerOld((json) => {

                Debug.Log("save Json result :" + json);
                bool bCodeOk = false;
                // Success needs a response that parses as JSON with a "code" whose string form is
                // "200", such as {"code":"200"}. A parse error or a missing key is caught and
                // counts as a failure.
                try { bCodeOk = JsonMapper.ToObject(json)["code"].ToString() == "200"; } catch (Exception) { }
                if (bCodeOk)
                {
                    onSucess?.Invoke();
                }
                else {
                    onFailed?.Invoke();
                }
            });

            // Checks once per frame. TotalSaveTaskCount must equal the number of tasks that
            // report: with fewer reports the loop keeps waiting, and with more it ends early.
            while (sucessCount + errorCount < TotalSaveTaskCount)
            {
                yield return null;
            }
            // With any failure the host is not notified and loading is hidden here.
            if (errorCount == 0)
            {
                CallNative.Instance.OnFinish();
            }
            else
            {
                AvatarManager.Manager<LoadingManager>().Hide();
            }
        }

        /// <summary>
        /// 协程中的保存任务数
        /// </summary>
        protected const int TotalSaveTaskCount = 3;
         

        /// <summary>
        /// The first call creates the component and adds it to the bridge scene; later calls reuse
        /// it. Because Scene is set, base.LoadScene skips its own lookup and only calls OnInitEnd.
        /// </summary>
        protected override void LoadScene()
        {
            if (Scene == null)
            {
                mRoot = UIPackage.CreateObject(PACKAGE_NAME, SCENE_RES_PATH).asCom;
                Bridge.Scene.AddChild(mRoot);
                Scene = mRoot.GetChild(SCENE_RES_PATH).asGroup;
                mRoot.MakeFullScreen(true);
            }
            mCreateAvatarGroup = Bridge.Scene.GetChild(GetPath()).asGroup;
            // Both the component and the shared group start hidden; Enter later shows only mRoot.
            mRoot.visible = false;
            mCreateAvatarGroup.visible = false;
            base.LoadScene();
        }

        private void SetCanRotateAvatarOp(bool canRot)
        {
            mRotater.CanRotate = canRot;
        }

        /// <summary>
        /// Turns both the animator and the animation component on or off through the avatar
        /// creator's controller.
        /// </summary>
        private void SetAnimatorProperty(GameObject avatar, bool isEnable)
        {
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimatorEnabled(avatar, isEnable);
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimComponentEnabled(avatar, isEnable);
        }
    }
}
