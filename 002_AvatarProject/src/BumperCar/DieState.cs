/*
 * Death state: credits the killer on entry, then drops the actor under constant downward
 * acceleration. It flags IsDie once 1.5 seconds have passed, after which ActorManager disposes the
 * actor.
 */
namespace BumperCar
{
    //人物死亡
    public class DieState : ActorState
    {
        /// <summary>
        /// Units per second squared; after about 1 s the fall speed is near -30 and the drop
        /// roughly 15 units.
        /// </summary>
        private float mVerticalAccelerate = -30;
        /// <summary>
        /// Not reset on entry; it starts at zero for a freshly constructed state.
        /// </summary>
        private float mVerticalSpeed;
        private const float cDieDuration = 1.5f;
        private float mStartDying;
        public DieState()
        {
            ID = EActorStateID.DieState;
        }
        protected override void DoBeforeEntering()
        {
            mActor.CanChangeForward = false;

            mStartDying = UnityEngine.Time.time;

            var k = mActor.GetKiller();
            if (k != null)
            {
                // The killer gains FakeKil + 1, so a FakeKil of 2 adds 3.
                k.IncreaseStronger(mActor.RigidBody.FakeKil + 1);
            }

            base.DoBeforeEntering();
        }
        public override void Update()
        {

            if (UnityEngine.Time.time - mStartDying > cDieDuration)
            {
                mActor.IsDie = true;

            }

            mVerticalSpeed += mVerticalAccelerate * UnityEngine.Time.deltaTime;
            float incremental = UnityEngine.Time.deltaTime * mVerticalSpeed;
            UnityEngine.Vector3 pos = mActor.transform.position;
            pos.y += incremental;
            mActor.position = pos;

            base.Update();
        }
    }
}
