/*
 * Finite state machine holding one instance per state class, keyed by full type name, plus the
 * current state. Init registers states and calls their OnInit. Start enters a first state and
 * marks the machine running, and Update forwards to the current state's OnUpdate. ChangeState runs
 * OnExit on the old state, then OnEnter on the new one. Destroy exits the current state, calls
 * every OnDestroy and empties the table. Update and ChangeState have no effect until Start has
 * run.
 */
using System.Collections.Generic;

namespace AvatarProject
{
    public class FSMSystem : IFSMSystem
    {
        /// <summary>
        /// 状态字典
        /// </summary>
        private readonly Dictionary<string, FSMState> mStatesDict;
        
        /// <summary>
        /// 当前状态
        /// </summary>
        private FSMState mCurrentState;

        /// <summary>
        /// 是否运行中
        /// </summary>
        private bool mIsRunning;

        /// <summary>
        /// 名称
        /// </summary>
        private string mName;
        
        public FSMSystem()
        {
            mStatesDict = new Dictionary<string, FSMState>();
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="states">状态</param>
        public void Init(string name, params FSMState[] states)
        {
            // With no states nothing is stored, not even the name, and StateCount stays unchanged.
            if (states == null || states.Length < 1)
            {
                return;
            }

            mName = name;
            for (int i = 0; i < states.Length; i++)
            {
                FSMState state = states[i];
                // A null entry is logged and skipped; the remaining states are still registered.
                if (state == null)
                {
                    DebugHelper.LogError("FSMSystem FSM State is null");
                    continue;
                }

                string sName = state.GetType().FullName;
                // A second instance of an already registered class is logged and dropped, and the
                // first is kept; for example, two LoginState objects give one entry.
                if (mStatesDict.ContainsKey(sName))
                {
                    DebugHelper.LogError($"FSM '{name}' state '{sName}' is already exist.");
                    continue;
                }
                
                mStatesDict.Add(sName, state);
                // OnInit runs right after each registration, so a state looking up others during
                // its OnInit sees only those placed before it in the array.
                state.OnInit(this);
            }
            // Init leaves the machine stopped with no current state; Start must follow.
            mCurrentState = null;
            mIsRunning = false;
        }
        
        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // Before Start, or after Destroy, there is no current state and the tick is ignored.
            if (mCurrentState == null)
            {
                return;
            }
            mCurrentState.OnUpdate(this);
        }

        /// <summary>
        /// 关闭并清理状态机
        /// </summary>
        public void Destroy()
        {
            if (mCurrentState != null)
            {
                mCurrentState.OnExit(this);
                mCurrentState = null;
            }

            var states = mStatesDict.GetEnumerator();
            while (states.MoveNext())
            {
                states.Current.Value.OnDestroy(this);
            }
            // After clearing, the machine keeps its name but holds no states, so GetState returns
            // null and Start with a type argument is refused.
            mStatesDict.Clear();
            mIsRunning = false;
        }
        
        /// <summary>
        /// 状态机名称
        /// </summary>
        public string Name
        {
            get
            {
                return mName;
            }
        }
        
        /// <summary>
        /// 状态机中状态的数量
        /// </summary>
        public int StateCount
        {
            get
            {
                return mStatesDict.Count;
            }
        }

        /// <summary>
        /// 是否运行中
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return mIsRunning;
            }
        }

        /// <summary>
        /// 当前状态
        /// </summary>
        public FSMState CurrentState
        {
            get
            {
                return mCurrentState;
            }
        }

        /// <summary>
        /// 当前状态名称
        /// </summary>
        public string CurrentStateName
        {
            get
            {
                if (mCurrentState == null)
                {
                    return null;
                }
                return mCurrentState.GetType().FullName;
            }
        }

        /// <summary>
        /// 开始
        /// </summary>
        /// <typeparam name="TState">第一个状态类型</typeparam>
        public void Start<TState>() where TState : FSMState
        {
            // If TState was never registered, GetState returns null and the start is refused.
            Start(GetState<TState>());
        }

        /// <summary>
        /// 开始
        /// </summary>
        /// <param name="state">状态</param>
        public void Start(FSMState state)
        {
            // A running machine ignores further Start calls; ChangeState is the way to move
            // between states.
            if (IsRunning)
            {
                return;
            }
            if (state == null)
            {
                DebugHelper.Log($"FSM '{mName}' can not start state '{state?.GetType().FullName}' which is not exist.");
                return;
            }

            // OnEnter runs before mIsRunning is set, so IsRunning still reads false inside the
            // first state's OnEnter.
            mCurrentState = state;
            mCurrentState.OnEnter(this);
            mIsRunning = true;
        }

        /// <summary>
        /// 状态是否存在
        /// </summary>
        /// <param name="state">状态</param>
        /// <returns></returns>
        public bool IsStateExist(FSMState state)
        {
            return mStatesDict.ContainsKey(state.GetType().FullName);
        }

        /// <summary>
        /// 状态是否存在
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public bool IsStateExist<T>() where T : FSMState
        {
            return mStatesDict.ContainsKey(typeof(T).FullName);
        }

        /// <summary>
        /// 获取状态
        /// </summary>
        /// <typeparam name="T">状态类型</typeparam>
        /// <returns></returns>
        public T GetState<T>() where T : FSMState
        {
            FSMState fsmState = null;
            if (mStatesDict.TryGetValue(typeof(T).FullName, out fsmState))
            {
                // The cast succeeds because the key is T's own full name, so the stored object is
                // of type T.
                return (T)fsmState;
            }
            return null;
        }

        /// <summary>
        /// 获取状态
        /// </summary>
        /// <param name="name">状态名称</param>
        /// <returns></returns>
        public FSMState GetState(string name)
        {
            FSMState fsmState = null;
            if (mStatesDict.TryGetValue(name, out fsmState))
            {
                return fsmState;
            }
            return null;
        }

        /// <summary>
        /// 改变当前状态
        /// </summary>
        /// <typeparam name="T">状态类型</typeparam>
        public void ChangeState<T>() where T : FSMState
        {
            ChangeState(GetState<T>());
        }
        
        /// <summary>
        /// 改变当前状态
        /// </summary>
        /// <param name="state">参数一(这里作为下一个状态)</param>
        public void ChangeState(FSMState state)
        {
            // Changing needs a current state, so it only works after Start; a null target is
            // refused and the current state is kept.
            if (mCurrentState == null || state == null)
            {
                DebugHelper.LogError("mCurrentState is null");
                return;
            }
            mCurrentState.OnExit(this);
            // Changing to the current state runs its OnExit and then its OnEnter again.
            mCurrentState = state;
            mCurrentState.OnEnter(this);
        }
    }
}
