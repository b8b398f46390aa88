using System;
using UnityEngine;

/// <summary>
/// One box's starting pose, matched by FBXName.
/// Serializable so Unity stores each entry inline inside the BoxSO asset.
/// </summary>
[Serializable]
public class SurpriseBoxSOConfig
{
    public string FBXName;
    [Tooltip("盒子初始位置")]
    public Vector3 pos;
    [Tooltip("盒子初始角度")]
    public Vector3 angle;
    [Tooltip("盒子初始缩放大小")]
    public Vector3 scale;
}

[Serializable]
[CreateAssetMenu(menuName = "CDA_BetaProject/BoxSO")]
public class SurpriseBoxSO : ScriptableObject
{
    public SurpriseBoxSOConfig[] BoxConfigs;
}
