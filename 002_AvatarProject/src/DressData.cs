/*
 * Serializable containers listing, per entry, a part name paired with a specific model name.
 */
using System;

using UnityEngine;

[Serializable]
public class DressData
{
    public DressDataEntry[] dressDatas;
}

[Serializable]
public class DressDataEntry
{
    public string partName;
    public string specificModel;
}
