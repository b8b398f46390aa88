/*
 * Shared game-layer definitions: callback signatures for state changes, finished resource loads
 * and object-pool creation and cleanup, plus enums for analytics events, resource kinds, system
 * configs and state-machine states. It also declares an interface through which a request is
 * handed a list of load tasks to set up.
 */
using System.Collections.Generic;

namespace CyviRio
{
    /// <summary>
    /// 游戏状态切换回调
    /// </summary>
    public delegate void DGameStateChangeEventHandler(EStateType newState, EStateType oldState);

    /// <summary>
    /// 资源加载完成回调
    /// </summary>
    public delegate void DResourcesLoadDone(GameRes res);

    /// <summary>
    /// 对象池清理回调
    /// </summary>
    public delegate void ObjectClear(object obj);

    /// <summary>
    /// 对象池创建回调
    /// </summary>
    public delegate object ObjectCreator();

    /// <summary>
    /// 统计事件类型
    /// </summary>
    public enum EGameAysType
    {
        /// <summary>
        /// Analytics event codes run consecutively from 5001 to 5007.
        /// </summary>
        Game_Lunch = 5001,
        Game_PlayButtonClick = 5002,
        Game_MatchBegin = 5003,
        Game_MatchOver = 5004,
        Game_Quit = 5005,
        Game_LoadingBegin = 5006,
        Game_LoadingOver = 5007,
    }

    /// <summary>
    /// 资源类型
    /// </summary>
    public enum EGameResType
    {
        E_Player = 0,
        E_PlayerShow = 1,
        E_Audio = 2,
        E_Shader = 3,
        E_Effect = 4,
        E_AnimationController = 5,
        E_AssetConfig = 6,
        E_GameObject = 7,
        E_AnimationClip = 8,
        E_SceneData = 9,
        E_Scene = 10,
    }

    /// <summary>
    /// 系统配置类型
    /// </summary>
    public enum EGameSystemConfigType
    {
        None = 0,
        EBumperCar = 1,
    }

    /// <summary>
    /// 状态类型
    /// </summary>
    public enum EStateType
    {
        /// <summary>
        /// None = 0 is the default value of an uninitialised EStateType field.
        /// </summary>
        None = 0,
        Root = 1,
        MainPanel = 2,
        Loading = 3,
        InGame = 4,
        GamePlay = 5,
        GameResult = 6,
        GameMain = 7,
    }

    /// <summary>
    /// 加载请求
    /// </summary>
    public interface ILoadRequest
    {
        /// <summary>
        /// Takes the caller's list of LoadTask entries and returns nothing, so any effect shows
        /// through that list or the implementer's own state.
        /// </summary>
        void InitLoadTask(List<LoadTask> loadTasks);
    }
}
