using UnityEngine;

namespace BumperCar
{
    /// <summary>
    /// A computer-driven car: an Actor whose proxy carries a CarAgent running the "CarBT" tree. The
    /// agent takes control once the car may move, and lets go when it dies.
    /// </summary>
    public class AIActor : Actor
    {
        private CarAgent mAgent;
        private bool mAgentStarted;

        public CarAgent Agent
        {
            get { return mAgent; }
        }

        public override void Init(int _Id, ActorType _actorType, string name = null, float _radius = 0.5f, float _Mass = 2f, float _AcceleratedSpeed = 2f)
        {
            base.Init(_Id, _actorType, name, _radius, _Mass, _AcceleratedSpeed);
            mAgent = transform.gameObject.AddComponent<CarAgent>();
            mAgent.RegisterActor(this);
        }

        protected override void OnUpdate()
        {
            if (!mAgentStarted && CanMove && !IsDying() && !IsDie)
            {
                mAgentStarted = true;
                mAgent.ResetState();
            }
        }

        /// <summary>The agent lets go before the car is released, so its tree stops driving at once.</summary>
        public override void Release()
        {
            if (mAgent != null)
            {
                mAgent.Dead();
            }
            base.Release();
        }

        public override void Die()
        {
            base.Die();
            if (mAgent != null)
            {
                mAgent.Dead();
            }
        }
    }
}
