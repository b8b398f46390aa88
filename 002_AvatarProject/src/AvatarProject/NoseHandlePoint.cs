/*
 * Handle-point asset whose constructor sets the inherited ModuleType to nose, replacing the base
 * class default of eye.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    [Serializable]
    [CreateAssetMenu(fileName = "NoseHandlePoint", menuName = "AvatarData/Handle Point/Nose Handle Point")]
    public class NoseHandlePoint : ModuleHandlePoint
    {
        public NoseHandlePoint()
        {
            ModuleType = EModuleDataType.nose;
        }
    }
}
