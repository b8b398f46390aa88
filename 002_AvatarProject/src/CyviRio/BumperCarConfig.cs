/*
 * Sets up the bumper car game mode: it creates every game system the mode uses and a state tree
 * that says which systems belong to which state. Root owns resources, scene, config and audio.
 * Loading owns the loading system. InGame owns input, actors and the camera, and its children
 * MainPanel, GameMain and GamePlay each add one more system. GameResult adds none.
 */
using UnityEngine;
using AvatarProject;
using BumperCar;


namespace CyviRio
{
    /// <summary>
    /// The attribute links this config to the EBumperCar system type value.
    /// </summary>
    [GameSystemType(type = EGameSystemConfigType.EBumperCar)]
    public class BumperCarConfig : CGameSystemConfig
    {


        public BumperCarConfig()
        {
            // Loading must name one of the states declared in mGameState below, where it is the
            // first child of Root.
            InitStateType = EStateType.Loading;
            mGameSystems = 
            new CGameSystem[]
            {
                //Framework
                //资源、UI、Audio(每个玩法都需要初始化的模块写在下面，玩法系统挂在对应显示模式下面)
                new GameResourcesManager(),
                new BumperCarLoadingSys(),
                //交互及显示
                new InGameSys(),
                new ActorManager(),
                new GameSceneManager(),
                new CameraManager(),
                new CarSceneSwitch(),

                //Config
                new GameConfigManager(),

                //Audio
                new AudioManager(),

                new GameMainSys(),
                new GamePlaySys(),
            };

            // Each type listed in this tree has a matching instance in mGameSystems above. Adding
            // a system to a state without creating it there would leave that state with nothing to
            // look up.
            mGameState = new CGameState(
                EStateType.Root,
                new System.Type[]{
                    typeof(GameResourcesManager),
                    typeof(GameSceneManager),
                    typeof(GameConfigManager),
                    typeof(AudioManager),
                },
                new CGameState[]{
                    new CGameState(EStateType.Loading, 
                        new System.Type[] { typeof(BumperCarLoadingSys) }, null),


                        new CGameState(EStateType.InGame, new System.Type[] { typeof(InGameSys), typeof(ActorManager), typeof(CameraManager) }, new CGameState[]{
                        new CGameState(EStateType.MainPanel,new System.Type[] { typeof(CarSceneSwitch) }, null),
                        new CGameState(EStateType.GameMain, new System.Type[] { typeof(GameMainSys) }, null),
                        new CGameState(EStateType.GamePlay, new System.Type[] { typeof(GamePlaySys)}, null),
                        new CGameState(EStateType.GameResult, new System.Type[] {  }, null),
                        
                    }),
            });
        }
    }
}
