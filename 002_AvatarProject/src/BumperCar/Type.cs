/*
 * Game enums for results, audio effects, game mode, load, phase and quit states, numbered by
 * order.
 */
namespace BumperCar
{
    public enum E_NormalAct
    {
        Win,
        Lose
    }

    public enum E_AudioEffect
    {
        Bgm,
        BtnClick,
        LeftFoot,
        RightFoot,
        Attack,
        Dead,
        Injured,
        Birth,
        Result
    }

    /// <summary>
    /// Only None (-1) is named, so the default value 0 has no member.
    /// </summary>
    public enum EGameModeType
    {
        None = -1
    }

    public enum EGameLoadState
    {
        Launch,
        Replay
    }

    public enum EGameDuringType
    {
        Loading,
        Match,
        Run
    }

    public enum EGameQuitState
    {
        MainMenu,
        Prepare,
        Playing,
        Statistics
    }
}
