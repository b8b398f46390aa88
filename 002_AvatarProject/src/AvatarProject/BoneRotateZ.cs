/*
 * Sets local Euler Z to origin Z plus Value degrees and records the result. X and Y are read back
 * from localEulerAngles, possibly as equivalent angles. A zero Value changes nothing.
 */
using UnityEngine;

namespace AvatarProject
{

    public class BoneRotateZ : ISetBoneTransform
    {
        public void SetBoneTransform(SetBoneTransParams args)
        {
            if (args.Value == 0f)
                return;

            mTrans = args.BoneData.Bone;
            mOriginRot = args.BoneOriginData.LocalRotation.Z;
            mTemp = new Vector3(mTrans.localEulerAngles.x, mTrans.localEulerAngles.y, mOriginRot + args.Value);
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
        private float z;
    }
}
