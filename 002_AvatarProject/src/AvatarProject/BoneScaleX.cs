/*
 * Sets local scale X to origin X plus Value, keeps current Y and Z, and records the result.
 * Example: origin 1.0 and Value -0.2 give 0.8. A zero Value changes nothing.
 */
using UnityEngine;

namespace AvatarProject
{

    public class BoneScaleX : ISetBoneTransform
    {
        public void SetBoneTransform(SetBoneTransParams args)
        {
            if (args.Value == 0f)
            {
                return;
            }
            mTrans = args.BoneData.Bone;
           
            mOriginScale = args.BoneOriginData.LocalScale.X;
            mTemp = new Vector3(mOriginScale + args.Value, mTrans.localScale.y, mTrans.localScale.z);
            mTrans.localScale = mTemp;
            args.BoneData.LocalScale = mTemp;
        }

        public void ResetBoneTransform(BoneData data, BoneData origin)
        {
        }

        private Transform mTrans;
        private Vector2 mMinMaxVal;
        private Vector3 mTemp;
        private float mOriginScale;
        private float x;
    }
}
