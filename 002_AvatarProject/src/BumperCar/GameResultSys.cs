/*
 * Game system for the result state; entering reports success and leaving does nothing.
 */
using CyviRio;

namespace BumperCar
{
    public class GameResultSys:CGameSystem
    {
        public override bool SysEnter()
        {
            return true;
        }

        public override void SysLeave()
        {
            
        }
    }
}
