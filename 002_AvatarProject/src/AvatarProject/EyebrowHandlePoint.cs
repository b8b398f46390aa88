/*
 * Handle-point asset whose constructor sets the inherited ModuleType to eyebrow, replacing the
 * base class default of eye.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    [Serializable]
    [CreateAssetMenu(fileName = "EyebrowHandlePoint", menuName = "AvatarData/Handle Point/Eyebrow Handle Point")]
    public class EyebrowHandlePoint : ModuleHandlePoint
    {
        public EyebrowHandlePoint()
        {
            ModuleType = EModuleDataType.eyebrow;
        }
    }
}
