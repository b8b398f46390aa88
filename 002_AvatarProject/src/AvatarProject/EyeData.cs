/*
 * Bone-data asset for the eye module: a 13-slot bone array filled with one BoneData per name in
 * the eye bone-name list, enumerated through DataEnumerator.Instance.
 */
using System;
using System.Collections;
using UnityEngine;

namespace  AvatarProject
{
    [Serializable]
    [CreateAssetMenu(fileName = "EyeModuleData", menuName = "AvatarData/Bone Data/EyeModuleData")]
    public class EyeData : PFBaseData
    {
        /// <summary>
        /// The base constructor allocates 13 slots and then calls InitBoneDataArr. The eye name
        /// list must not exceed 13 names, or the fill throws IndexOutOfRangeException.
        /// </summary>
        public EyeData():base(13)
        {
            
        }
        public override void CopyFrom(PFBaseData source)
        {
            if (source == null)
            {
                throw new InvalidCastException("source is not Type: " + GetType());
            }
        }
        public override IEnumerator GetEnumerator()
        {
            return DataEnumerator.Instance.Reset(mBoneDatas);
        }

        protected override void InitBoneDataArr()
        {
            for (int i = 0; i < PitchFaceConst.EyePartBones.Length; i++)
            {
                this.mBoneDatas[i] = new BoneData(PitchFaceConst.EyePartBones[i]);
            }
        }
    }
}
