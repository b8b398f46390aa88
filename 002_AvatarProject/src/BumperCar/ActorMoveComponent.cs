/*
 * Actor component that stores its host actor when Init is called and does nothing else.
 */
using UnityEngine;
namespace BumperCar
{
    public class ActorMoveComponent : ActorComponent
    {
        //人物组件.
        private Actor mHost;
        public override void Init(Actor _host)
        {
            mHost = _host;
        }
    }
}
