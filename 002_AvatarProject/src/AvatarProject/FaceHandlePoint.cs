/*
 * Handle-point asset whose constructor sets the inherited ModuleType to face, replacing the base
 * class default of eye.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    [Serializable]
    [CreateAssetMenu(fileName = "FaceHandlePoint", menuName = "AvatarData/Handle Point/Face Handle Point")]
    public class FaceHandlePoint : ModuleHandlePoint
    {
        public FaceHandlePoint()
        {
            ModuleType = EModuleDataType.face;
        }
    }
}
