/*
 * While this system runs, the player's actor plays a random normal action every 15 seconds.
 */
using CyviRio;

namespace BumperCar
{
    public class GameMainSys:CGameSystem
    {
        private const float checkTime = 15;
        private float timeDelta;
        public override bool SysEnter()
        {
            // The timer restarts on every entry, so the first action comes 15 seconds after
            // entering.
            timeDelta = checkTime;

            return  true;
        }

        public override void SysUpdate()
        {
            timeDelta -= UnityEngine.Time.deltaTime;
            if (timeDelta <= 0)
            {
                GameManager.ActorMgr.self.AnimationComponent.PlayRandomNormalAct();
                timeDelta = checkTime;
            }
        }

        public override void SysLeave()
        {
            // Leaving the system returns the actor to idle.
            GameManager.ActorMgr.self.AnimationComponent.KeepIdle();
        }
    }
   
}
