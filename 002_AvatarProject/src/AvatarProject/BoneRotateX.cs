/*
 * Sets local Euler X to origin X plus Value degrees and records the result. Y and Z are read back
 * from localEulerAngles, which Unity may report as different but equivalent angles. A zero Value
 * changes nothing.
 */
using UnityEngine;

namespace AvatarProject
{

    public class BoneRotateX : ISetBoneTransform
    {
        public void SetBoneTransform(SetBoneTransParams args)
        {
            if (args.Value == 0f)
            {
                return;
            }
            
            mTrans = args.BoneData.Bone;
            mOriginRot = args.BoneOriginData.LocalRotation.X;
            mTemp = new Vector3(mOriginRot + args.Value, mTrans.localEulerAngles.y, mTrans.localEulerAngles.z);
            mTrans.localEulerAngles = mTemp;
            
            args.BoneData.LocalRotation = mTemp;
        }

        public void ResetBoneTransform(BoneData data, BoneData origin)
        {
        }

        private Transform mTrans;
        private Vector3 mTemp;
        private Vector2 mMinMaxVal;
        private float mOriginRot;
        private float x;
    }
}
