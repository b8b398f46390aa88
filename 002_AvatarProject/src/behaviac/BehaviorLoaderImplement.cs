/*
 * Fills the behaviac runtime's metadata tables so behavior data can reach agent members by numeric
 * id. Load builds two AgentMeta entries, stores each in AgentMeta._AgentMetas_ under a key, and
 * attaches properties and methods to whichever entry the local variable a currently holds. Most
 * entries wrap a delegate that casts the incoming Agent to BumperCar.CarAgent and calls one
 * member. The five list operations use nested classes instead: their Load parses parameter strings
 * into IInstanceMember values, and their Run resolves those values against the running agent. Load
 * ends by registering types by name, which UnLoad reverses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using behaviac;

namespace behaviac
{
    /// <summary>
    /// Plugged into behaviac through the BehaviorLoader overrides; both overrides return true in
    /// every case.
    /// </summary>
    public class BehaviorLoaderImplement : BehaviorLoader
    {
        public override bool Load()
        {
			behaviac.AgentMeta.TotalSignature	= 46242080;
			// Reused for both metas: every Register call below lands on whichever meta was last
			// assigned to a, so moving a registration across the reassignment moves it to the
			// other type.
			behaviac.AgentMeta a;
			a = new behaviac.AgentMeta(24743406);
			// The dictionary key differs from the constructor argument; both are kept exactly as
			// given.
			behaviac.AgentMeta._AgentMetas_[2436498804] = a;
			// Static wrapper: the delegate receives only the string argument, with no agent, and
			// forwards it to Agent.LogMessage.
			a.RegisterMethod(1045109914,new behaviac.CAgentStaticMethodVoid<string> (
				delegate(string	param0)
				{
					behaviac.Agent.LogMessage(param0);
				}
			)
			);
			// The list operations are registered as instances of the nested classes rather than
			// delegates, since their arguments arrive as strings that Load must parse into
			// IInstanceMember values.
			a.RegisterMethod(2521019022,new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorAdd());
			a.RegisterMethod(2306090221,new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorClear());
			a.RegisterMethod(3483755530,new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorContains());
			a.RegisterMethod(505785840,new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorLength());
			a.RegisterMethod(502968959,new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorRemove());
			// From here on a refers to the second meta, which receives the CarAgent members.
			a = new behaviac.AgentMeta(3337190360);
			behaviac.AgentMeta._AgentMetas_[684910560] = a;
			// Property wrapper made of a name, a setter and a getter; canControl is read and
			// written directly as a member, while the three properties after it go through _set_
			// and _get_ accessor methods.
			a.RegisterMemberProperty(3098178506,new behaviac.CMemberProperty<System.Boolean> (
				"canControl",
				new behaviac.CMemberProperty<System.Boolean>.SetFunctionPointer ( 
				delegate(behaviac.Agent self, System.Boolean value)
				{
					(self as BumperCar.CarAgent).canControl = (System.Boolean)value;
				}
				),
				new behaviac.CMemberProperty<System.Boolean>.GetFunctionPointer ( 
				delegate(behaviac.Agent self)
				{
					// The as cast yields null for an agent that is not a CarAgent, so calling any
					// of these delegates with another agent type throws NullReferenceException.
					return (self as BumperCar.CarAgent).canControl;
				}
				)
			)
			);
			a.RegisterMemberProperty(3912272886,new behaviac.CMemberProperty<System.Boolean> (
				"canFindEnemy",
				new behaviac.CMemberProperty<System.Boolean>.SetFunctionPointer ( 
				delegate(behaviac.Agent self, System.Boolean value)
				{
					(self as BumperCar.CarAgent)._set_canFindEnemy((System.Boolean)value);
				}
				),
				new behaviac.CMemberProperty<System.Boolean>.GetFunctionPointer ( 
				delegate(behaviac.Agent self)
				{
					return (self as BumperCar.CarAgent)._get_canFindEnemy();
				}
				)
			)
			);
			a.RegisterMemberProperty(2113664609,new behaviac.CMemberProperty<System.Single> (
				"checkEnemyTime",
				new behaviac.CMemberProperty<System.Single>.SetFunctionPointer ( 
				delegate(behaviac.Agent self, System.Single value)
				{
					(self as BumperCar.CarAgent)._set_checkEnemyTime((System.Single)value);
				}
				),
				new behaviac.CMemberProperty<System.Single>.GetFunctionPointer ( 
				delegate(behaviac.Agent self)
				{
					return (self as BumperCar.CarAgent)._get_checkEnemyTime();
				}
				)
			)
			);
			// Typed by the ECarState enum, the same type that gets a comparer registered at the
			// end of Load.
			a.RegisterMemberProperty(2737075114,new behaviac.CMemberProperty<BumperCar.ECarState> (
				"curState",
				new behaviac.CMemberProperty<BumperCar.ECarState>.SetFunctionPointer ( 
				delegate(behaviac.Agent self, BumperCar.ECarState value)
				{
					(self as BumperCar.CarAgent)._set_curState((BumperCar.ECarState)value);
				}
				),
				new behaviac.CMemberProperty<BumperCar.ECarState>.GetFunctionPointer ( 
				delegate(behaviac.Agent self)
				{
					return (self as BumperCar.CarAgent)._get_curState();
				}
				)
			)
			);
			// Void instance method taking one ECarState argument, which is passed straight to
			// ChangeState.
			a.RegisterMethod(1503067811,new behaviac.CAgentMethodVoid<BumperCar.ECarState> (
				delegate(behaviac.Agent self, BumperCar.ECarState state)
				{
					(self as BumperCar.CarAgent).ChangeState(state);
				}
			)
			);
			// CAgentMethod<Boolean> wraps members that return a value; CheckFindEnemy and SeekProp
			// return bool, while the other CarAgent methods are wrapped as void.
			a.RegisterMethod(2249376420,new behaviac.CAgentMethod<System.Boolean> (
				delegate(behaviac.Agent self)
				{
					return (self as BumperCar.CarAgent).CheckFindEnemy();
				}
			)
			);
			a.RegisterMethod(3619633911,new behaviac.CAgentMethodVoid (
				delegate(behaviac.Agent self)
				{
					(self as BumperCar.CarAgent).Dead();
				}
			)
			);
			a.RegisterMethod(17222220,new behaviac.CAgentMethodVoid (
				delegate(behaviac.Agent self)
				{
					(self as BumperCar.CarAgent).Escape();
				}
			)
			);
			// Same id and delegate as the LogMessage entry on the first meta, so both metas expose
			// it.
			a.RegisterMethod(1045109914,new behaviac.CAgentStaticMethodVoid<string> (
				delegate(string	param0)
				{
					behaviac.Agent.LogMessage(param0);
				}
			)
			);
			a.RegisterMethod(1678989941,new behaviac.CAgentMethodVoid (
				delegate(behaviac.Agent self)
				{
					(self as BumperCar.CarAgent).ResetState();
				}
			)
			);
			a.RegisterMethod(4216958787,new behaviac.CAgentMethodVoid (
				delegate(behaviac.Agent self)
				{
					(self as BumperCar.CarAgent).SeekEnemy();
				}
			)
			);
			a.RegisterMethod(3939860195,new behaviac.CAgentMethod<System.Boolean> (
				delegate(behaviac.Agent self)
				{
					return (self as BumperCar.CarAgent).SeekProp();
				}
			)
			);
			a.RegisterMethod(4277658002,new behaviac.CAgentMethodVoid (
				delegate(behaviac.Agent self)
				{
					(self as BumperCar.CarAgent).Tail();
				}
			)
			);
			// Registered again with the same ids, each as a new object, so each meta holds its own
			// instances.
			a.RegisterMethod(2521019022,new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorAdd());
			a.RegisterMethod(2306090221,new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorClear());
			a.RegisterMethod(3483755530,new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorContains());
			a.RegisterMethod(505785840,new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorLength());
			a.RegisterMethod(502968959,new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorRemove());
			
            // Name registration comes after both metas are filled; UnLoad removes these same three
            // names.
            behaviac.AgentMeta.Register<Agent>("behaviac.Agent");
            behaviac.AgentMeta.Register<BumperCar.CarAgent>("BumperCar.CarAgent");
            behaviac.AgentMeta.Register<BumperCar.ECarState>("BumperCar.ECarState");
			// Pairs ECarState with its comparer type CompareValue_BumperCar_ECarState.
			ComparerRegister.RegisterType<BumperCar.ECarState, CompareValue_BumperCar_ECarState>();

            return true;
        }

        /// <summary>
        /// Reverses only the three name registrations made in Load.
        /// </summary>
        public override bool UnLoad()
        {
            behaviac.AgentMeta.UnRegister<behaviac.Agent>("behaviac.Agent");
            behaviac.AgentMeta.UnRegister<BumperCar.CarAgent>("BumperCar.CarAgent");
            behaviac.AgentMeta.UnRegister<BumperCar.ECarState>("BumperCar.ECarState");

            return true;
        }

		/// <summary>
		/// Wraps Agent.VectorAdd; Load must run before Run, because the parameter fields stay null
		/// until then.
		/// </summary>
		private class CMethod_behaviac_Agent_VectorAdd : behaviac.CAgentMethodVoidBase
        {
			/// <summary>
			/// Resolves to the target list for the agent passed to Run.
			/// </summary>
			private behaviac.IInstanceMember	_param0;
			/// <summary>
			/// Resolves to the element that is added.
			/// </summary>
			private behaviac.IInstanceMember	_param1;

			public	CMethod_behaviac_Agent_VectorAdd()
			{
			}

			/// <summary>
			/// Used by Clone; rhs goes only to the base, so _param0 and _param1 start null in the
			/// copy until its own Load runs.
			/// </summary>
			public CMethod_behaviac_Agent_VectorAdd(CMethod_behaviac_Agent_VectorAdd rhs) : base(rhs) { }


			public override behaviac.IMethod	Clone()
			{
				return new CMethod_behaviac_Agent_VectorAdd(this);
			}

			/// <summary>
			/// paramStrs needs at least two entries, or indexing throws IndexOutOfRangeException;
			/// the instance string goes into the inherited _instance field.
			/// </summary>
			public override void	Load(System.String instance, System.String[] paramStrs)
			{
				this._instance = instance;
				this._param0 = behaviac.AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
				this._param1 = behaviac.AgentMeta.ParseProperty<System.Object>(paramStrs[1]);
			}

			public override void	Run(Agent self)
			{
				// Values are fetched from self on every call, so changes to the agent's data
				// between runs are seen; a value that is not an IList becomes null through the as
				// cast.
				behaviac.Agent.VectorAdd(_param0.GetValueObject(self) as System.Collections.IList, _param1.GetValueObject(self));
			}
		}

        /// <summary>
        /// Single-parameter counterpart that clears the list _param0 resolves to.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorClear : behaviac.CAgentMethodVoidBase
        {
			private behaviac.IInstanceMember	_param0;

			public	CMethod_behaviac_Agent_VectorClear()
			{
			}

			/// <summary>
			/// Like the other copy constructors, this one copies base state only.
			/// </summary>
			public CMethod_behaviac_Agent_VectorClear(CMethod_behaviac_Agent_VectorClear rhs) : base(rhs) { }


			public override behaviac.IMethod	Clone()
			{
				return new CMethod_behaviac_Agent_VectorClear(this);
			}

			public override void	Load(System.String instance, System.String[] paramStrs)
			{
				this._instance = instance;
				// Only paramStrs[0] is read, so one entry is enough.
				this._param0 = behaviac.AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
			}

			public override void	Run(Agent self)
			{
				behaviac.Agent.VectorClear(_param0.GetValueObject(self) as System.Collections.IList);
			}
		}

        /// <summary>
        /// Produces a bool through the CAgentMethodBase&lt;Boolean&gt; base instead of being void.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorContains : behaviac.CAgentMethodBase<System.Boolean>
        {
			private behaviac.IInstanceMember	_param0;
			private behaviac.IInstanceMember	_param1;

			public	CMethod_behaviac_Agent_VectorContains()
			{
			}

			public CMethod_behaviac_Agent_VectorContains(CMethod_behaviac_Agent_VectorContains rhs) : base(rhs) { }


			public override behaviac.IMethod	Clone()
			{
				return new CMethod_behaviac_Agent_VectorContains(this);
			}

			public override void	Load(System.String instance, System.String[] paramStrs)
			{
				this._instance = instance;
				this._param0 = behaviac.AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
				this._param1 = behaviac.AgentMeta.ParseProperty<System.Object>(paramStrs[1]);
			}

			public override void	Run(Agent self)
			{
				// The result is stored in the inherited _returnValue.value rather than returned,
				// so it is read after Run.
				this._returnValue.value = behaviac.Agent.VectorContains(_param0.GetValueObject(self) as System.Collections.IList, _param1.GetValueObject(self));
			}
		}

        /// <summary>
        /// Yields the list's length as Int32 in _returnValue.value, with the same one-parameter
        /// Load as VectorClear.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorLength : behaviac.CAgentMethodBase<System.Int32>
        {
			private behaviac.IInstanceMember	_param0;

			public	CMethod_behaviac_Agent_VectorLength()
			{
			}

			public CMethod_behaviac_Agent_VectorLength(CMethod_behaviac_Agent_VectorLength rhs) : base(rhs) { }


			public override behaviac.IMethod	Clone()
			{
				return new CMethod_behaviac_Agent_VectorLength(this);
			}

			public override void	Load(System.String instance, System.String[] paramStrs)
			{
				this._instance = instance;
				this._param0 = behaviac.AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
			}

			public override void	Run(Agent self)
			{
				this._returnValue.value = behaviac.Agent.VectorLength(_param0.GetValueObject(self) as System.Collections.IList);
			}
		}

        /// <summary>
        /// Same two-parameter shape as VectorAdd; the element string is parsed as Object, so any
        /// element type is accepted at load time.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorRemove : behaviac.CAgentMethodVoidBase
        {
			private behaviac.IInstanceMember	_param0;
			private behaviac.IInstanceMember	_param1;

			public	CMethod_behaviac_Agent_VectorRemove()
			{
			}

			public CMethod_behaviac_Agent_VectorRemove(CMethod_behaviac_Agent_VectorRemove rhs) : base(rhs) { }


			public override behaviac.IMethod	Clone()
			{
				return new CMethod_behaviac_Agent_VectorRemove(this);
			}

			public override void	Load(System.String instance, System.String[] paramStrs)
			{
				this._instance = instance;
				this._param0 = behaviac.AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
				this._param1 = behaviac.AgentMeta.ParseProperty<System.Object>(paramStrs[1]);
			}

			public override void	Run(Agent self)
			{
				// Both values are resolved from self before the call, the list first.
				behaviac.Agent.VectorRemove(_param0.GetValueObject(self) as System.Collections.IList, _param1.GetValueObject(self));
			}
		}

    }
}
