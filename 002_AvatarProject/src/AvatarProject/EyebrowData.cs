/*
 * Bone-data asset for the eyebrow module: a 9-slot bone array filled with one BoneData per name in
 * the eyebrow bone-name list, enumerated through DataEnumerator.Instance.
 */
using System;
using System.Collections;
using UnityEngine;

namespace  AvatarProject
{
    [Serializable]
    [CreateAssetMenu(fileName = "EyebrowModuleData", menuName = "AvatarData/Bone Data/EyebrowModuleData")]
    public class EyebrowData : PFBaseData
    {
        /// <summary>
        /// The base constructor allocates 9 slots and then calls InitBoneDataArr. The eyebrow name
        /// list must not exceed 9 names, or the fill throws IndexOutOfRangeException.
        /// </summary>
        public EyebrowData():base(9)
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
            for (int i = 0; i < PitchFaceConst.EyebrowPartBones.Length; i++)
            {
                this.mBoneDatas[i] = new BoneData(PitchFaceConst.EyebrowPartBones[i]);
            }
        }

    }
}
