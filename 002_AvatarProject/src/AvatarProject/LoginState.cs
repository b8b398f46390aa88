/*
 * Login state whose only behaviour is to switch the scene manager to the app login scene when the
 * machine enters it.
 */
using UnityEngine.UI;
using UnityEngine.Video;

namespace AvatarProject
{
    /// <summary>
    /// 登录状态
    /// </summary>
    public class LoginState : FSMState
    {
        public override void OnInit(FSMSystem owner)
        {
            base.OnInit(owner);
        }

        public override void OnEnter(FSMSystem owner)
        {
            base.OnEnter(owner);
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.AppLoginScene);
        }
    }
}
