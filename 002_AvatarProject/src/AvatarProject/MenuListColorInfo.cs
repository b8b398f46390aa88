/*
 * Asset holding a list of MixedColorInfo entries, created from the editor menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AvatarProject
{
    [CreateAssetMenuAttribute(fileName = "MenuListColorInfo", menuName = "AvatarData/Menu Color Info Data")]
    public class MenuListColorInfo : ScriptableObject
    {
        public List<MixedColorInfo> MenuColorInfos;
    }
}
