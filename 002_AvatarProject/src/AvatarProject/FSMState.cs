namespace AvatarProject
{
    /// <summary>
    /// Base for all states; each hook does nothing by default, so subclasses override only the ones
    /// they need.
    /// </summary>
    public abstract class FSMState
    {
        /// <summary>
        /// 当有限状态机初始化的时候调用
        /// </summary>
        /// <param name="fsm">有限状态机引用</param>
        public virtual void OnInit(FSMSystem fsm)
        {
            
        }
        
        /// <summary>
        /// 当有限状态机进去该状态时调用
        /// </summary>
        /// <param name="fsm">有限状态机引用</param>
        public virtual void OnEnter(FSMSystem fsm)
        {
            
        }
        
        /// <summary>
        /// 当有限状态机该状态有效时调用
        /// </summary>
        /// <param name="fsm">有限状态机引用</param>
        public virtual void OnUpdate(FSMSystem fsm)
        {
            
        }

        /// <summary>
        /// 当有限状态机离开该状态时调用
        /// </summary>
        /// <param name="fsm">有限状态机引用</param>
        public virtual void OnExit(FSMSystem fsm)
        {

        }

        /// <summary>
        /// 当有限状态机销毁时调用
        /// </summary>
        /// <param name="fsm">有限状态机引用</param>
        public virtual void OnDestroy(FSMSystem fsm)
        {
            
        }
        
        /// <summary>
        /// 改变有限状态机的状态
        /// </summary>
        /// <param name="fsm">有限状态机</param>
        /// <param name="newState">新的状态</param>
        protected void ChangeState(FSMSystem fsm, FSMState newState)
        {
            if (fsm == null)
            {
                DebugHelper.LogError("FSMSystem is null");
                return;
            }
            fsm.ChangeState(newState);
        }
    }
}
