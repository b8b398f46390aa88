using System;

/// <summary>
/// The games other than the bumper car that the host starts with a scene id of 10000 and above.
/// It keeps which game runs and with what parameter; leaving it ends the game and hands control
/// back to the caller.
/// </summary>
public class NewGameManager : IManager
{
    /// <summary>The running game's id (its scene value), 0 when none runs.</summary>
    public int GameID { get; private set; }

    /// <summary>The start parameter the host sent with the game (NativeSwitchSceneParam.type).</summary>
    public string Param { get; private set; }

    public bool IsInGame { get; private set; }

    public void SetParam(string param)
    {
        Param = param;
    }

    public void StartGame(int gameId)
    {
        DebugHelper.Log(string.Format("NewGameManager StartGame {0} param:{1}", gameId, Param));
        GameID = gameId;
        IsInGame = true;
    }

    /// <summary>
    /// Ends the running game because the app moves elsewhere, then runs onLeft.
    /// </summary>
    public void LeaveGameByApp(Action onLeft)
    {
        DebugHelper.Log("NewGameManager LeaveGameByApp " + GameID);
        IsInGame = false;
        GameID = 0;
        Param = null;
        onLeft?.Invoke();
    }

    public void Init()
    {
    }

    public void Update()
    {
    }

    public void LatedUpdate()
    {
    }

    public void Clear()
    {
    }

    public void Reset()
    {
        IsInGame = false;
        GameID = 0;
        Param = null;
    }
}
