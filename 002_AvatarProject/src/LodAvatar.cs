/*
 * Requests game-type avatars through the base pipeline, which pools them under a "_Game" key and
 * simplifies them. It can also force a model's AutomaticLOD to level 2, except while the game is
 * in the MainPanel state.
 */
using AvatarProject;
using System;
using UnityEngine;
using System.Collections.Generic;

public class LodAvatar : BaseAvatar
{
    public LodAvatar(Dictionary<string, sAvatar> avatars) : base(avatars)
    {
    }

    public void GetGameAvatar(string userID, Action<sAvatar> callback, Vector3? localPos = null,
        Vector3? localScale = null, Vector3? localEuler = null,
        Transform parent = null)
    {
        GetInitedAvatar(userID, callback, localPos, localScale, localEuler, parent, false, EAvatarType.GAME_AVATAR);
    }

    /// <summary>
    /// Does nothing in the MainPanel state or when the model has no AutomaticLOD in its children.
    /// </summary>
    public void SwitchToLowLod(GameObject go, bool isStopRefresh=true)
    {
        if (CyviRio.GameManager.CurState == CyviRio.EStateType.MainPanel)
            return;
        var tmp = go.GetComponentInChildren<AutomaticLOD>();
        if(tmp != null)
        {
            tmp.m_evalMode = AutomaticLOD.EvalMode.JustChange;
            tmp.SwitchToLOD(2, true, isStopRefresh);
        }
    }
}
