/*
 * State for the personalised loading step: on entry it asks the scene manager to switch to
 * PersonAgeScene. Its update and exit hooks only defer to the FSMState base.
 */
using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// 个性化加载状态
    /// </summary>
    public class PersonBgState : FSMState
    {

        public override void OnEnter(FSMSystem owner)
        {
            base.OnEnter(owner);
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.PersonAgeScene);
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
