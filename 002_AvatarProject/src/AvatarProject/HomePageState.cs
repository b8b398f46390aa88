/*
 * Home page state. On entry it switches to the main scene, disables the AvatarManager's main
 * camera when one is set, and requests an APP_AVATAR avatar for the current user's uid through
 * AvatarCreater.
 */
using UnityEngine;

namespace AvatarProject
{
    public class HomePageState : FSMState
    {
        public override void OnInit(FSMSystem owner)
        {
            base.OnInit(owner);
        }

        public override void OnEnter(FSMSystem owner)
        {
            base.OnEnter(owner);
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.MainScene);

            // The null check lets entry continue when no main camera is assigned.
            if (MonoSingleton<AvatarManager>.instance.mMainCamera != null)
            {
                MonoSingleton<AvatarManager>.instance.mMainCamera.enabled = false;
            }
            AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR,null,
                MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(),null,null,null
                ,null,EExpAvatarType.None);
        }

        public override void OnUpdate(FSMSystem owner)
        {
            base.OnUpdate(owner);
        }

        public override void OnExit(FSMSystem owner)
        {
            base.OnExit(owner);
        }
    }
}
