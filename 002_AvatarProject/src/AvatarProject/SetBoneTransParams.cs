/*
 * Mutable argument bundle handed to a bone handler: current data, origin data, handle point and
 * offset value. SetParams fills all of these except ExtremeVal, which keeps its previous value.
 */
using UnityEngine;

namespace AvatarProject
{
    
    public class SetBoneTransParams
    {
        public BoneData BoneData;
        public BoneData BoneOriginData;
        public BoneHandlePoint BoneCommonData;
        public Vector2 ExtremeVal;
        public float Value;

        public void SetParams(BoneData bone,BoneData originData, BoneHandlePoint commonData, float value)
        {
            BoneData = bone;
            BoneCommonData = commonData;
            BoneOriginData = originData;
            Value = value;
        }
    }
}
