/*
 * Spawn state: entry resets the animation to normal and allows turning. Movement and the shadow
 * are enabled only on leaving, and the machine leaves it only toward Run.
 */
namespace BumperCar
{
    //出生状态
    public class BornState : ActorState
    {
        //构造函数
        public BornState()
        {
            ID = EActorStateID.BornState;
        }
        //当进入出生状态
        protected override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            mActor.AnimationComponent?.ChangeAniToNormal();
            mActor.CanChangeForward = true;
        }
        //当离开出生状态
        protected override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            mActor.CanMove = true;
            mActor.LoadActorShadow();
        }
    }
}
