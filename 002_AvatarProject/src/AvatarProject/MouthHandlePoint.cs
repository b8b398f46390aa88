/*
 * Handle-point asset whose constructor sets the inherited ModuleType to mouth, replacing the base
 * class default of eye.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    [Serializable]
    [CreateAssetMenu(fileName = "MouthHandlePoint", menuName = "AvatarData/Handle Point/Mouth Handle Point")]
    public class MouthHandlePoint : ModuleHandlePoint
    {
        public MouthHandlePoint()
        {
            ModuleType = EModuleDataType.mouth;
        }
    }
}
