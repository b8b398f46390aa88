using System;
using UnityEngine;

/// <summary>
/// The dress catalogue: per dress type, the items (icon name as used by the data and the UI, and
/// the model it loads). Loaded by DressDataMgr as the config asset "AllDressSO".
/// </summary>
[Serializable]
public class AllDressSO : ScriptableObject
{
    public DressTypeConfig[] DressTypes;
}

[Serializable]
public class DressTypeConfig
{
    public DressType DressType;
    public DressConfig[] Dresses;
}

[Serializable]
public class DressConfig
{
    public string IconName;
    public string PrefabName;
}
