/*
 * Game system that records the start time in StartGame and, through EndGame, has GameManager
 * switch to the main panel state; its enter and update just defer to the base class.
 */
using UnityEngine;
using CyviRio;

namespace BumperCar
{
    /// <summary>
    /// 游戏内的系统
    /// 负责游戏进行的所有逻辑管理
    /// 比如加载关卡 
    /// </summary>
    public class InGameSys : CGameSystem
    {

        //人物，AI，摄像机，关卡，障碍物，
        private float mStartTime;

        //游戏开始
        public void StartGame()
        {
            mStartTime = Time.time;
        }
        public override bool SysEnter()
        {
            return base.SysEnter();
        }

        public void EndGame()
        {
            GameManager.SwitchToState(EStateType.MainPanel);
        }

        public override void SysUpdate()
        {
            base.SysUpdate();
        }
    }
}
