/*
 * Game state that, on entry, asks the scene manager obtained from AvatarManager to switch to
 * CreateAvatarScene. Its init, update and exit hooks only defer to the FSMState base.
 */
namespace AvatarProject
{
    /// <summary>
    /// 缔造化身
    /// </summary>
    public class CreateAvatarSceneState : FSMState
    {
        public override void OnInit(FSMSystem owner)
        {
            base.OnInit(owner);
        }

        public override void OnEnter(FSMSystem owner)
        {
            base.OnEnter(owner);
            
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.CreateAvatarScene);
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
