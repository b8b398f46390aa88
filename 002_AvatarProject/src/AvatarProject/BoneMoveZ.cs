/*
 * Sets a bone's local Z to its origin Z plus Value, keeps current X and Y, and records the result.
 * A zero Value returns before the inverse check. Example: origin 0.2, Value 0.05, inverse handle
 * gives 0.15.
 */
using UnityEngine;

namespace AvatarProject
{

    public class BoneMoveZ : ISetBoneTransform
    {
        public void SetBoneTransform(SetBoneTransParams args)
        {
            if (args.Value == 0f)
            {
                return;
            }
            // The new Z is origin Z plus the value, negated for a point that moves inversely.
            value = args.BoneCommonData.InverseMoveDir ? -args.Value : args.Value;
            mTrans = args.BoneData.Bone;
            mOriginPos = args.BoneOriginData.LocalPosition.Z;
            mTemp = new Vector3(mTrans.localPosition.x, mTrans.localPosition.y, mOriginPos + value);
            mTrans.localPosition = mTemp;
            args.BoneData.LocalPosition = mTemp;

        }



        public void ResetBoneTransform(BoneData data, BoneData origin)
        {
        }

        private Transform mTrans;
        private Vector2 mMinMaxVal;
        private float mOriginPos;
        private Vector3 mTemp;
        private float z;
        private float value;
    }
}
