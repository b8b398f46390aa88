/*
 * Asset that holds the list of emoticon action configs.
 */
using System;
using UnityEngine;

[Serializable]
public class EmoticonActionSO : ScriptableObject
{
    public EmoticonActionConfig[] ActionConfigs;
}
