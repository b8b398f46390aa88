/*
 * Base class for the states of an actor's state machine. Each state maps transition values to a
 * next state ID in mMap, filled through AddTransition when the machine is built and read by
 * GetOutputState. Init must run first so the state knows its actor and builds its input handler.
 * BeforeEntering stamps mEnteringTime, which timed subclasses compare with Time.time. HandleInput
 * runs the queued input commands.
 */
using System.Collections.Generic;
using UnityEngine;
namespace BumperCar
{
    //状态
    public enum EActorStateID
    {
        /// <summary>
        /// GetOutputState returns NullState when a transition has no mapping.
        /// </summary>
        NullState = 0,
        BornState,
        RunState,
        PushState,
        BackUpState,
        DieState
    }

    public abstract class ActorState
    {
        //方便调试，用勾选的方式查看Actor的状态
        public EActorStateID ID;
        //这个状态属于哪个Actor
        protected Actor mActor;

        //Actor处理输入命令并执行的类
        protected ActorInputCommandHandler mInputCommanderHandler;
        //状态的转换条件及进入的下一状态
        protected Dictionary<int, EActorStateID> mMap = new Dictionary<int, EActorStateID>();
        //进入该状态的时间
        protected float mEnteringTime;

        public ActorState()
        {
        }

        //根据转换条件返回状态，这个条件有可能来自于AI，也有可能来自于键盘输入
        public EActorStateID GetOutputState(EActorStateTransition transition)
        {
            EActorStateID ret = EActorStateID.NullState;
            // Transitions are stored by their int value.
            if (mMap.TryGetValue((int)transition, out ret))
            {
                return ret;
            }
            return EActorStateID.NullState;
        }

        public void Init(Actor host)
        {
            mActor = host;
            // CreateInputHandler is virtual so subclasses can supply another handler; it runs
            // after mActor is set because the handler stores its host when constructed.
            mInputCommanderHandler = CreateInputHandler();
        }

        public void BeforLeaving()
        {
            DoBeforeLeaving();
        }
        protected virtual void DoBeforeLeaving()
        {

        }
        public void BeforeEntering()
        {
            // Stamped before the subclass hook, so overrides and later Update calls measure time
            // from entry.
            mEnteringTime = Time.time;
            DoBeforeEntering();
        }
        protected virtual void DoBeforeEntering()
        {

        }

        public virtual void Update()
        {
        }

        //根据输入命令改变Actor的状态
        public virtual void HandleInput()
        {
            if (mInputCommanderHandler != null)
            {
                mInputCommanderHandler.ExecuteCommands();
            }
        }

        //在初始化State时添加条件及返回状态
        public void AddTransition(EActorStateTransition trans, EActorStateID id)
        {
            if (trans == EActorStateTransition.NullTransition)
            {
                DebugHelper.LogError("can't transition to NullTransition!!!");
                return;
            }

            if (id == EActorStateID.NullState)
            {
                DebugHelper.LogError("state can't be NullState");
                return;
            }

            // A duplicate transition is logged and the first mapping is kept.
            if (mMap.ContainsKey((int)trans))
            {
                DebugHelper.LogError("重复添加： " + trans.ToString());
                return;
            }

            mMap.Add((int)trans, id);
        }

        //删除条件
        public void RemoveTransition(EActorStateTransition trans)
        {
            if (trans == EActorStateTransition.NullTransition)
            {
                DebugHelper.LogError("transition is NullTransition!");
                return;
            }
            if (mMap.ContainsKey((int)trans))
            {
                mMap.Remove((int)trans);
                return;
            }
            // Reached only when the transition had no mapping.
            DebugHelper.LogError("no transition in state :" + ID.ToString());
        }

        protected virtual ActorInputCommandHandler CreateInputHandler()
        {
            return new ActorInputCommandHandler(mActor);
        }
    }
}
