/*
 * Hands the manual edit step to the face change scene. Saving there opens the dress scene, and
 * moving on from dress clears the panels and navigates on the native side. Closing returns to
 * MZCreateAvatar or CreateAvatar, depending on how the user logged in. GetPath is empty, so
 * LoadScene loads no group, and OnInitEnd and Exit do nothing.
 */
using System;

namespace AvatarProject
{
    public class ManualPFState : IAutoPFState
    {
        public override void Enter()
        {
            // OnSave is wired to OnOpen, so saving the face opens the dress scene.
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.FaceChangeScene, new FaceChangeScene.PitchFaceParam
            {
                OnClose = OnClose,
                OnSave = OnOpen,
                isPrimaryLogin = true,
                isFromNative = false
            });
        }

        private void OnOpen()
        {
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.AvatarChangeDress, new AvatarChangeDress.AvatarChangeDressParams
            {
                isPrimaryLogin = true,
                OnNext = () =>
                {
                    // The auto-face scene is cleared and the face parameters are released before
                    // the switch to loading and the native navigation.
                    AvatarManager.Manager<SceneManager>().GetPanel<AutoPitchFaceScene>().Clear();
                    AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().ReleaseParams();
                    AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.LoadingScene, null);
                    CallNative.Instance.Navigate(1005);
                }
            });
        }

        public override void Exit()
        {
        }

        private void OnClose()
        {
            // The login source decides which create state the close returns to.
            if (NativeMsgManager.Instance.LoginFromMZ)
                Bridge.StateValue = EAutoPFState.MZCreateAvatar;
            else
                Bridge.StateValue = EAutoPFState.CreateAvatar;
        }

        protected override string GetPath()
        {
            return String.Empty;
        }

        protected override void OnInitEnd()
        {
        }

        public override void Dispose()
        {
            DebugHelper.Log("Manual State Dispoed");
        }
    }
}
