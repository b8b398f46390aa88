using System;
using UnityEngine;

/// <summary>
/// The action (pose) catalogue: per action type, the actions with their body clip (FBXName,
/// upper case), face blend-shape clip, length in frames and place in the UI. Loaded by
/// DressDataMgr as the config asset "AllActionSO_04".
/// </summary>
[Serializable]
public class AllActionSO : ScriptableObject
{
    public ActionTypeConfig[] ActionTypes;
}

[Serializable]
public class ActionTypeConfig
{
    public ActionConfig[] Actions;
}

[Serializable]
public class ActionConfig
{
    public string FBXName;
    public string BSName;
    public float Frame;
    public int OrderInUI;
}
