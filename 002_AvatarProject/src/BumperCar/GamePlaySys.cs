/*
 * Game system that raises GameStart on enter and GameEnd on leave; GameEnd is raised again on
 * finalize.
 */
using UnityEngine;
using CyviRio;

namespace BumperCar
{
    public class GamePlaySys : CGameSystem
    {
        public override bool SysEnter()
        {
            EventManager.instance.Raise(eSimpleEventID.GameStart);
            // Returns true directly instead of calling the base SysEnter.
            return true;
        }


        public override void SysLeave()
        {
            EventManager.instance.Raise(eSimpleEventID.GameEnd);
            base.SysLeave();
        }

        public override void SysFinalize()
        {
            EventManager.instance.Raise(eSimpleEventID.GameEnd);
            base.SysFinalize();
        }
    }
}
