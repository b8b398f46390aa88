/*
 * Asset pairing an item name with an array of color info strings.
 */
using UnityEngine;

namespace AvatarProject
{
    [CreateAssetMenuAttribute(fileName = "BGColorInfoData", menuName = "AvatarData/BG Color Info Data")]
    public class MixedColorInfo : ScriptableObject
    {
        public string itemName;
        public string[] ColorInfos;
    }
}
