/*
 * Sets local Euler Y to origin Y plus Value degrees and records the result. X and Z are read back
 * from localEulerAngles, which Unity may report as equivalent angles. A zero Value changes
 * nothing.
 */
using UnityEngine;

namespace AvatarProject
{

    public class BoneRotateY : ISetBoneTransform
    {
        public void SetBoneTransform(SetBoneTransParams args)
        {
            if (args.Value == 0f)
            {
                return;
            }

            mTrans = args.BoneData.Bone;
            mOriginRot = args.BoneOriginData.LocalRotation.Y;
            mTemp = new Vector3(mTrans.localEulerAngles.x, mOriginRot + args.Value, mTrans.localEulerAngles.z);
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
        private float y;
    }
}
