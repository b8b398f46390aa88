/*
 * Run state: entry switches the animation to its fight pose, then to the Run animation once that
 * change reports back through the callback.
 */
namespace BumperCar
{
    //进入跑步的状态
    public class RunState : ActorState
    {
        //构造函数
        public RunState()
        {
            ID = EActorStateID.RunState;
        }
        protected override void DoBeforeEntering()
        {
            // The null-conditional calls skip both steps when the actor has no animation
            // component.
            mActor.AnimationComponent?.ChangeAniToFight(() => {
                mActor.AnimationComponent?.ChangeAniState(E_ActorState.Run);
                });
            base.DoBeforeEntering();
        }
        protected override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
        }

        //更新
        public override void Update()
        {
            base.Update();
        }
    }
}
