/*
 * Sets local scale Y to origin Y plus Value, keeps X and Z, and records the result. Example:
 * origin 1.0 and Value 0.3 give 1.3. A zero Value changes nothing.
 */
using UnityEngine;

namespace AvatarProject
{
    public class BoneScaleY : ISetBoneTransform
    {
        public void SetBoneTransform(SetBoneTransParams args)
        {
            if (args.Value == 0f)
                return;

            mTrans = args.BoneData.Bone;
            mOriginScale = args.BoneOriginData.LocalScale.Y;
            mTemp = new Vector3(mTrans.localScale.x, mOriginScale + args.Value, mTrans.localScale.z);
            mTrans.localScale = mTemp;
            args.BoneData.LocalScale = mTemp;
        }

        public void ResetBoneTransform(BoneData data, BoneData origin)
        {
        }

        private Transform mTrans;
        private Vector3 mTemp;
        private Vector2 mMinMaxVal;
        private float mOriginScale;
        private float y;
    }
}
