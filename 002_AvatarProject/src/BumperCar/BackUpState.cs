/*
 * Knock-back state: turning is blocked and the BackUp animation plays. The actor returns to Run
 * once the length of the "tankai" clip has passed since entry.
 */
using UnityEngine;
namespace BumperCar
{
    //倒退的状态
    public class BackUpState : ActorState
    {
        //倒退可能要播动画，比如撞到墙
        private float mPushDuration;
        //构造函数
        public BackUpState()
        {
            ID = EActorStateID.BackUpState;
        }
        protected override void DoBeforeEntering()
        {
            mActor.CanChangeForward = false;
            mActor.AnimationComponent.ChangeAniState(E_ActorState.BackUp);
            // The duration is read from the clip on every entry.
            mPushDuration = mActor.AnimationComponent.GetAnimationClipLength("tankai");

            base.DoBeforeEntering();
        }
        protected override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            // Turning is restored on leaving, whether the next state is Run or Die.
            mActor.CanChangeForward = true;
        }

        //更新，当倒退动画结束后，跑步状态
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
