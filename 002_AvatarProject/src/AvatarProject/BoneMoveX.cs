using UnityEngine;

namespace AvatarProject
{
    public class BoneMoveX:ISetBoneTransform
    {
        public void SetBoneTransform(SetBoneTransParams args)
        {
            // If Value is zero this returns before anything moves; right-side bones move mirrored.
            value = args.BoneData.Name.EndsWith("R") ? -args.Value : args.Value;
            if(args.Value == 0f)
            {
                return;
            }
            

            mTrans = args.BoneData.Bone;
            mOriginPos = args.BoneOriginData.LocalPosition.X;
            // The new X is origin plus the (mirrored) value, not current plus it; repeated calls with
            // the same Value therefore give the same position.
            mTemp = new Vector3(mOriginPos + value, mTrans.localPosition.y, mTrans.localPosition.z);
            mTrans.localPosition = mTemp;
            args.BoneData.LocalPosition = mTemp;
        }

        public void ResetBoneTransform(BoneData data,BoneData origin)
        {
        }

        private Transform mTrans;
        private Vector2 mMinMaxVal;
        private Vector3 mTemp;
        private float mOriginPos;
        private float x;
        private float value;
    }
}
