/*
 * Handle-point asset whose constructor sets the inherited ModuleType to eye, which is also the
 * base class default.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    [Serializable]
    [CreateAssetMenu(fileName = "EyeHandlePoint", menuName = "AvatarData/Handle Point/Eye Handle Point")]
    public class EyeHandlePoint : ModuleHandlePoint
    {
        public EyeHandlePoint()
        {
            ModuleType = EModuleDataType.eye;
        }
    }
}
