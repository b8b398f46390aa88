/*
 * Sets a bone's local Y to its origin Y plus Value, keeps current X and Z, and records the result
 * in the bone data. A zero Value changes nothing. Example: origin Y 0.5 and Value 0.1 give 0.6,
 * whatever the current Y.
 */
using UnityEngine;

namespace AvatarProject
{

    public class BoneMoveY : ISetBoneTransform
    {
        public void SetBoneTransform(SetBoneTransParams args)
        {
            if (args.Value == 0f)
            {
                return;
            }

            mTrans = args.BoneData.Bone;
            mOriginPos = args.BoneOriginData.LocalPosition.Y;
            mTemp = new Vector3(mTrans.localPosition.x, mOriginPos + args.Value, mTrans.localPosition.z);
            mTrans.localPosition = mTemp;
            args.BoneData.LocalPosition = mTemp;
        }

        public void ResetBoneTransform(BoneData data, BoneData origin)
        {
        }

        private Transform mTrans;
        private Vector2 mMinMaxVal;
        private Vector3 mTemp;
        private float mOriginPos;
        private float y;
    }
}
