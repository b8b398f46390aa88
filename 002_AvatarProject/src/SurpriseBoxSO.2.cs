using System;
using UnityEngine;


/// <summary>
/// Serializable so Unity stores each entry inline inside the BoxSO asset.
/// </summary>
[System.Serializable]
public class SurpriseBoxSOConfig
{
    [SerializeField] public string FBXName;
    [SerializeField] public Vector3 pos;
    [SerializeField] public Vector3 angle;
    [SerializeField] public Vector3 scale;
}
[CreateAssetMenu(menuName = "CDA_BetaProject/BoxSO")]
public class SurpriseBoxSO : ScriptableObject
{
    [SerializeField] public SurpriseBoxSOConfig[] BoxConfigs;

}
