/*
 * Bump state: plays the Bumper animation on entry and returns to Run 0.3 seconds later.
 */
using UnityEngine;
namespace BumperCar
{
    //进入挤的状态
    public class PushState : ActorState
    {
        //需要动画执行一段时间
        private float mPushDuration;

        //构造函数
        public PushState()
        {
            ID = EActorStateID.PushState;
        }
        protected override void DoBeforeEntering()
        {
            // The base hook is not called here; it is empty, and BeforeEntering has already
            // stamped mEnteringTime before this runs.
            mActor.AnimationComponent.ChangeAniState(E_ActorState.Bumper);
            mPushDuration = 0.3f;
        }

        //更新，挤完以后还原到running
        public override void Update()
        {
            if ((Time.time - mEnteringTime) >= mPushDuration)
            {
                mActor.StateController.PerformTransition(EActorStateTransition.ToRun);
            }
            base.Update();
        }
    }
}
