/*
 * Bone-data asset for the mouth module: a 17-slot bone array filled with one BoneData per name in
 * the mouth bone-name list, enumerated through DataEnumerator.Instance.
 */
using System;
using System.Collections;
using UnityEngine;

namespace  AvatarProject
{
    [Serializable]
    [CreateAssetMenu(fileName = "MouseModuleData", menuName = "AvatarData/Bone Data/MouseModuleData")]
    public class MouthData : PFBaseData
    {
        /// <summary>
        /// The base constructor allocates 17 slots and then calls InitBoneDataArr. The mouth name
        /// list must not exceed 17 names, or the fill throws IndexOutOfRangeException.
        /// </summary>
        public MouthData():base(17)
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
            for (int i = 0; i < PitchFaceConst.MouthPartBones.Length; i++)
            {
                this.mBoneDatas[i] = new BoneData(PitchFaceConst.MouthPartBones[i]);
            }
        }
    }
}
