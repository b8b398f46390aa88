/*
 * Wraps an ActorFSMSystem for one actor, building its states and transitions in Init and gating
 * queries and transitions on IsEnable. The graph built is Born to Run; Run to Push, BackUp or Die;
 * Push to BackUp, Die, Push or Run; BackUp to Run or Die. Die has no exits. Update runs the
 * current state's queued input, then its per-frame logic. Timed states call PerformTransition back
 * on this controller.
 */
using UnityEngine;
namespace BumperCar
{
    public class ActorStateController
    {
        //状态机系统
        protected ActorFSMSystem mActionFSMSys = new ActorFSMSystem();
        protected Actor mActor;
        public bool IsEnable;

        public void Init(Actor _actor)
        {
            mActor = _actor;
            // Enabled before ConstructFSM so the controller is live as soon as Init returns;
            // clearing IsEnable later freezes Update and makes IsInState and CanPerformTransition
            // report false.
            IsEnable = true;

            ConstructFSM();
        }

        //构建状态机
        protected void ConstructFSM()
        {
            //初始化，状态走running
            BornState actorState = new BornState();
            // Each state is initialised before its transitions are added and before it joins the
            // system, so it already holds its actor and input handler.
            actorState.Init(mActor);
            //转换状态，当进入某种状态 => 然后进入新的状态
            actorState.AddTransition(EActorStateTransition.ToRun, EActorStateID.RunState);
            mActionFSMSys.AddState(actorState);

            RunState actionState = new RunState();
            actionState.Init(mActor);
            //转换状态，当进入某种状态 => 然后进入新的状态
            actionState.AddTransition(EActorStateTransition.ToPush, EActorStateID.PushState);
            actionState.AddTransition(EActorStateTransition.ToBackUp, EActorStateID.BackUpState);
            actionState.AddTransition(EActorStateTransition.ToDie, EActorStateID.DieState);
            mActionFSMSys.AddState(actionState);

            PushState pushState = new PushState();
            pushState.Init(mActor);
            pushState.AddTransition(EActorStateTransition.ToBackUp, EActorStateID.BackUpState);
            pushState.AddTransition(EActorStateTransition.ToDie, EActorStateID.DieState);
            // Push maps ToPush to itself, so a new bump during a push is a valid transition.
            pushState.AddTransition(EActorStateTransition.ToPush, EActorStateID.PushState);
            pushState.AddTransition(EActorStateTransition.ToRun, EActorStateID.RunState);
            mActionFSMSys.AddState(pushState);

            BackUpState backUpState = new BackUpState();
            backUpState.Init(mActor);
            backUpState.AddTransition(EActorStateTransition.ToRun, EActorStateID.RunState);
            backUpState.AddTransition(EActorStateTransition.ToDie, EActorStateID.DieState);
            mActionFSMSys.AddState(backUpState);
            DieState dieState = new DieState();
            dieState.Init(mActor);
            // DieState gets no transitions, so no transition leads out of it.
            mActionFSMSys.AddState(dieState);
        }

        //根据ID获取状态机的状态
        public EActorStateID GetCurrentStateID()
        {
            return mActionFSMSys.CurrentStateID;
        }

        //根据ID获取状态机的状态
        public ActorState GetCurrentState()
        {
            return mActionFSMSys.CurrentState;
        }

        //判断Actor是否在某个状态，根据这个状态做不同处理，比如aiche得停留在buckup状态
        public bool IsInState(EActorStateID ID)
        {
            // False while disabled or when no state is current, even if the ID would match.
            return IsEnable && mActionFSMSys.CurrentState != null && mActionFSMSys.CurrentState.ID == ID;
        }

        //执行状态切换
        public void PerformTransition(EActorStateTransition transition)
        {
            if (IsEnable)
            {
                mActionFSMSys.PerformTransition(transition);
            }
        }

        //Actor无法切换到某种状态，可以在这里处理
        public bool CanPerformTransition(EActorStateTransition transition)
        {
            return IsEnable && mActionFSMSys.CanPerformTransition(transition);
        }

        //调用unity的update得来确定每个状态处理的事情
        public void Update()
        {
            if (!IsEnable)
            {
                return;
            }
            // Input is applied before Update, so a forward change takes effect in the same frame;
            // the null-conditional calls skip both when no state is current.
            mActionFSMSys.CurrentState?.HandleInput();
            mActionFSMSys.CurrentState?.Update();
        }
    }
}
