using System.Collections.Generic;

namespace BumperCar
{
	public class ActorFSMSystem
	{
		/// <summary>
		/// The first state added is the initial state and also the one ResetToDefaultState returns
		/// to.
		/// </summary>
		private List<ActorState> mStates;
		
		
		// The only way one can change the state of the FSM is by performing a transition
		// Don't change the CurrentState directly
		private EActorStateID mCurrentStateID;
		public EActorStateID CurrentStateID { get { return mCurrentStateID; } }
		
		private ActorState mCurrentState;
		public ActorState CurrentState { get { return mCurrentState; } }
		
		public ActorState DefaultState { get; set; }
		
		/// <summary>
		/// 重置状态机
		/// </summary>
		public void ResetToDefaultState()
		{
			// Assumes at least one state was added; an empty list throws here. BeforeEntering is
			// not called on reset.
			mCurrentState = mStates[0];
			mCurrentStateID = mCurrentState.ID;
		}

		public ActorFSMSystem()
		{
			mStates = new List<ActorState>();
		}

		/// <summary>
		/// This method places new states inside the FSM, or prints an ERROR message
		/// if the state was already inside the List. First state added is also the initial state.
		/// </summary>
		/// <param name="state">State.</param>
		public void AddState(ActorState state)
		{
			// Check for Null reference before adding
			if (state == null)
			{
				DebugHelper.LogError("new State is NULL");
				return;
			}

			// First State inserted is also the Initial state,
			//   the state the machine is in when the simulation begins
			if (mStates.Count == 0)
			{
				mStates.Add(state);
                mCurrentState = state;
                mCurrentStateID = state.ID;
                // The initial state is entered at once when it is added.
                mCurrentState.BeforeEntering();
                return;
			}
			foreach (ActorState s in mStates)
			{
				// State IDs must be unique; a duplicate is logged and dropped.
				if (s.ID == state.ID)
				{
					DebugHelper.LogError("重复添加staet!!");
					return;
				}
			}
			
			mStates.Add(state);
		}
		
		/// <summary>
		/// This method delete a state from the FSM List if it exists, 
		///   or prints an ERROR message if it was not on the List.
		/// </summary>
		/// <param name="state">State.</param>
		public void RemoveState(ActorState state)
		{
			// Check for NullState before deleting
			if (state.ID == EActorStateID.NullState)
			{
				DebugHelper.LogError("状态ID错误，当前值为NullState！！");
				return;
			}

			// Search the List and delete the state if it's inside it
			foreach (ActorState s in mStates)
			{
				if (s.ID == state.ID)
				{
					// Returning straight after Remove keeps the foreach from going on over a
					// changed list.
					mStates.Remove(s);
					return;
				}
			}
			DebugHelper.LogError("该状态不存在：" + state.ID);
		}
		
		/// <summary>
		/// This method tries to find a state with it's ID and reference /stateID/
		/// </summary>
		/// <returns>The reference state.</returns>
		/// <param name="stateID">State identifier.</param>
		protected ActorState FindState(EActorStateID stateID)
		{
			foreach (ActorState state in mStates)
			{
				if (state.ID == stateID)
				{
					return state;
				}
			}
			return null;
		}

		/// <summary>
		/// This method decides if the state should be changed and 
		///  also performs the changing of the states.
		///  This way the only way to change a state is by calling this method and
		///  no one can change the states (ex: _CurrentState = X) without
		///  its verification. Also, decouples the states from having to know
		///  "Who" are the other states and how they work in here.
		///  All the heavy work is done here and no where else!
		/// </summary>
		/// <param name="transition">Transition.</param>
		public void PerformTransition(EActorStateTransition transition)
		{
			// Check for NullTransition before changing the current state
			if (transition == EActorStateTransition.NullTransition)
			{
				DebugHelper.LogError("状态ID错误，当前值为NullTransition!");
				return;
			}
			
			// Check if the current state has the transition passed as argument
			EActorStateID id = mCurrentState.GetOutputState(transition);
			
			// Update the currentStateID and currentState		
			ActorState state = this.FindState(id);
			if (state != null)
			{
				// The old state's leave hook runs before the switch and the new state's enter hook
				// after it.
				mCurrentState?.BeforLeaving();
				mCurrentState = state;
				mCurrentStateID = id;
				mCurrentState?.BeforeEntering();
            }
		}
		
		/// <summary>
		/// Determines whether state machine can perform transition the specified transition.
		/// </summary>
		/// <returns><c>true</c> if state machine can perform transition the specified transition; otherwise, <c>false</c>.</returns>
		/// <param name="transition">Transition.</param>
		public bool CanPerformTransition(EActorStateTransition transition)
		{
			// Check for NullTransition before changing the current state
			if (transition == EActorStateTransition.NullTransition)
			{
				DebugHelper.LogError("状态ID错误，当前值为NullTransition!");
				return false;
			}
			
			// Check if the current state has the transition passed as argument
			EActorStateID id = mCurrentState.GetOutputState(transition);
			
			// Has the same lookup as PerformTransition, so true means that call would switch
			// states.
			ActorState state = this.FindState(id);
			return state != null;
		}
	}
}
