/*
 * Shows the automatically built avatar in the bridge scene's CreateAvatarScene group as a
 * rotatable render, with back, skip and dress actions. Skip saves the bone data, updates the face
 * panel, captures head and pose, and rebuilds the app avatar. It then either runs OnComplete or
 * hands off to the native side. Dress saves the bones to a path, rebuilds the avatar and moves the
 * state machine to ManualPitchFace. Enter and Exit pair the back-press registration, rendering and
 * rotation, and they rely on the fields that OnInitEnd fills during Init.
 */
using System;
using System.Collections;
using DG.Tweening;
using FairyGUI;
using LitJson;
using UnityEngine;

namespace AvatarProject
{
    public class CreateAvatarState : IAutoPFState
    {
        /// <summary>
        /// When this is set, it replaces the default hand-off to the native side in
        /// AfterCreateAvatar.
        /// </summary>
        public Action OnComplete;

        GLoader mBG;
        GGraph mGraph;
        GGraph roleHolder;
        RotateAvatar mRotater;
        RenderImage mRenderImage;


        public override void Enter()
        {
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, 36, null, EAnalysisPlatform.UMeng);

            NativeMsgManager.Instance.OnBackPress.Add(OnBack);
            // Scene was hidden by the base LoadScene and is shown again on each entry.
            if (Scene != null)
            {
                if (!Scene.visible)
                    Scene.visible = true;
            }
            if (mRenderImage == null)
            {
                mRenderImage = new RenderImage(roleHolder, true);
            }
            if (mRotater == null)
            {
                mRotater = new RotateAvatar(Bridge.Avatar.transform, mBG, 0.2f);
            }
            // A reused rotater is pointed at the current Bridge.Avatar, because OnBack destroys
            // the previous one.
            mRotater.Avatar = Bridge.Avatar.transform;
            SetCanRotateAvatarOp(true);
            mRenderImage.BeginRender(Bridge.Avatar.transform, new Vector3(0f, -0.75f, 5f));
            mRenderImage.RenderCamera.orthographic = false;
            mRenderImage.RenderCamera.fieldOfView = 30f;
            mBG.texture = new NTexture(MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture);
            SetAnimatorProperty(Bridge.Avatar, true);
            AvatarManager.Manager<LoadingManager>().Hide();
        }

        /// <summary>
        /// Expects Enter to have run, since mRenderImage and mRotater are created there.
        /// </summary>
        public override void Exit()
        {
            DebugHelper.Log("CreateAvatarState Exit");
            if (Scene.visible)
            {
                Scene.visible = false;
            }
            mRenderImage.EndRender();
            SetCanRotateAvatarOp(false);
            Bridge.SetAvatarVisable(false);
            // Also disposes the screenshot manager whenever this state is left.
            AvatarManager.Manager<ScreenShotManager>().Dispose();
            NativeMsgManager.Instance.OnBackPress.Remove(OnBack);
        }

        private void SetCanRotateAvatarOp(bool canRot)
        {
            mRotater.CanRotate = canRot;
        }

        protected override string GetPath()
        {
            return "CreateAvatarScene";
        }

        protected override void OnInitEnd()
        {
            // Each control is looked up by name inside the Scene group of the bridge scene.
            Bridge.Scene.GetChildInGroup(Scene, "BackButton").asButton.onClick.Add(OnBack);
            Bridge.Scene.GetChildInGroup(Scene, "SkipBtn").asButton.onClick.Add(OnNext);
            // Bones are saved to the fixed path before the avatar is rebuilt. The state changes to
            // ManualPitchFace, and loading is hidden, only in the rebuild callback.
            Bridge.Scene.GetChildInGroup(Scene, "DressBtn").asButton.onClick.Add(delegate ()
            {
                AvatarManager.Manager<LoadingManager>().Show();
                PFDataManager.SaveBoneDataToPath(Bridge.Avatar.transform, AssetsDataPath.STBoneBytesData);
                AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, delegate (sAvatar savatar)
                {
                    UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.LoginSceneGoDressClick, 8, null, EAnalysisPlatform.UMeng);
                    Bridge.StateValue = EAutoPFState.ManualPitchFace;
                    AvatarManager.Manager<LoadingManager>().Hide();
                });
            });

            mBG = Bridge.Scene.GetChildInGroup(Scene, "BG").asLoader;
            // The head texture component stays hidden on this screen.
            Bridge.Scene.GetChildInGroup(Scene, "HeadTexCom").asCom.visible = false;
            roleHolder = Bridge.Scene.GetChildInGroup(Scene, "RoleHolder").asGraph;
            roleHolder.SetPivot(0.5f, 0.5f);
        }

        public override void OnBack()
        {
            DebugHelper.Log(">>>>>>>>>>返回TakePhotoScene");
            if (Bridge.Avatar != null)
                GameObject.Destroy(Bridge.Avatar);
            Bridge.StateValue = EAutoPFState.TakePhoto;
            NativeMsgManager.Instance.OnBackPress.Remove(OnBack);
        }

        private void OnNext()
        {
            DebugHelper.Log("自动捏脸完成,保存捏脸数据、头像、Pose");
            AvatarManager.Manager<LoadingManager>().Show();
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.LoginSceneGoMainClick, 8, null, EAnalysisPlatform.UMeng);
            // Loading stays visible across the save, the capture and the rebuild, and
            // AfterCreateAvatar hides it.
            Coroutines.Run(NextStepAsync());
        }

        IEnumerator NextStepAsync()
        {
            // Puts the save work off by one frame after the loading indicator is shown.
            yield return null;
            // The bone data is saved and then applied to the face panel before the head capture
            // starts.
            PFDataManager.SaveBoneData(Bridge.Avatar.transform);
            AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().UpdatePF(Bridge.Avatar.transform);
            // Short delay after updating the face panel and before the head is captured.
            yield return new WaitForSeconds(0.05f);

            ShotHeadTex(Bridge.Avatar.transform);
        }

        private void ShotHeadTex(Transform avatar)
        {
            // The capture runs asynchronously for head and pose under the data name "idle". It
            // keeps the avatar alive, which lets the later steps still use Bridge.Avatar.
            SaveCaptureTexEvent saveEvent = new SaveCaptureTexEvent();
            saveEvent.avatar = avatar;
            saveEvent.type = ECaptureTexType.HeadAndPose;
            saveEvent.isAsync = true;
            saveEvent.dataName = "idle";
            // Failure and success both lead to CreateAvatarLater, so the flow continues whatever
            // the capture outcome.
            saveEvent.onHeadFailed += CreateAvatarLater;
            saveEvent.OnHeadSuccess += CreateAvatarLater;
            saveEvent.AutoDestroyAvatar = false;
            EventManager.instance.Raise(saveEvent);
        }

        private void CreateAvatarLater()
        {
            // The rebuilt avatar passed to the callback is not used; the callback only signals
            // that the next step can run.
            AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, (savatar) =>
            {
                AfterCreateAvatar();
            });
        }
        /// <summary>
        /// Both branches end by hiding the loading indicator.
        /// </summary>
        private void AfterCreateAvatar()
        {
            if (OnComplete != null)
            {
                DebugHelper.Log("OnComplete");
                OnComplete.Invoke();
            }
            else
            {
                DebugHelper.Log("Excute Navigate to NativeScene");
                // Without OnComplete, the code re-enables animation on the main avatar, releases
                // the face panel parameters, switches to the loading scene, clears the auto-face
                // scene and then navigates on the native side.
                SetAnimatorProperty(AvatarManager.Manager<AvatarCreater>().MainAvatarProperty.go, true);
                AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().ReleaseParams();
                AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.LoadingScene, null);
                AvatarManager.Manager<SceneManager>().GetPanel<AutoPitchFaceScene>().Clear();
                CallNative.Instance.Navigate(1005);
            }
            AvatarManager.Manager<LoadingManager>().Hide();
        }

        private void SetAnimatorProperty(GameObject avatar, bool isEnable)
        {
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimatorEnabled(avatar, isEnable);
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimComponentEnabled(avatar, isEnable);
        }

        /// <summary>
        /// Removes the back handler, and disposes the render image only if Enter created it.
        /// </summary>
        public override void Dispose()
        {
            NativeMsgManager.Instance.OnBackPress.Remove(OnBack);
            if (mRenderImage != null)
            {
                mRenderImage.Dispose();
            }
        }
    }
}
