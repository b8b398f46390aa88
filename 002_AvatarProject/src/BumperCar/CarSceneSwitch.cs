/*
 * A game system that, on entry, switches the project's scene manager to the bumper car scene and
 * reports success.
 */
using AvatarProject;
using static AvatarProject.SceneData;
using CyviRio;

namespace BumperCar
{
    public class CarSceneSwitch:CGameSystem
    {
        public override bool SysEnter()
        {
            AvatarManager.Manager<AvatarProject.SceneManager>().SwitchScene(ESceneName.EBumperCar);
            return true;
        }
    }
    
}
