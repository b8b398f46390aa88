/*
 * Bone-data asset for the nose module: a 9-slot bone array filled with one BoneData per name in
 * the nose bone-name list, enumerated through DataEnumerator.Instance.
 */
using System;
using System.Collections;
using UnityEngine;

namespace  AvatarProject
{
    [Serializable]
    [CreateAssetMenu(fileName = "NoseModuleData", menuName = "AvatarData/Bone Data/NoseModuleData")]
    public class NoseData : PFBaseData
    {
        /// <summary>
        /// The base constructor allocates 9 slots and then calls InitBoneDataArr. The nose name
        /// list must not exceed 9 names, or the fill throws IndexOutOfRangeException.
        /// </summary>
        public NoseData():base(9)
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
            for (int i = 0; i < PitchFaceConst.NosePartBones.Length; i++)
            {
                this.mBoneDatas[i] = new BoneData(PitchFaceConst.NosePartBones[i]);
            }
        }
    }
}
