/*
 * Sets local scale Z to origin Z plus Value, keeps current X and Y, and records the result.
 * Example: origin 1.0 and Value 0.1 give 1.1. A zero Value changes nothing.
 */
using UnityEngine;

namespace AvatarProject
{
    public class BoneScaleZ : ISetBoneTransform
    {
        public void SetBoneTransform(SetBoneTransParams args)
        {
            if (args.Value == 0f)
            {
                return;
            }
            trans = args.BoneData.Bone;
            
            originScale = args.BoneOriginData.LocalScale.Z;
            mTemp = new Vector3(trans.localScale.x, trans.localScale.y, originScale + args.Value);
            trans.localScale = mTemp;
            args.BoneData.LocalScale = mTemp;
        }

        public void ResetBoneTransform(BoneData data, BoneData origin)
        {
        }

        private Transform trans;
        private Vector2 mMinMaxVal;
        private Vector3 mTemp;
        private float originScale;
        private float z;
    }
}
