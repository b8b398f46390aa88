using System.Collections.Generic;
using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// Maps each EModifyType to the one stateless-per-call handler for it. Init must run before
    /// use; None is never registered and is filtered out instead; a combined type runs the
    /// handler of each of its axes.
    /// </summary>
    public class BoneTransformStrategy
    {
        private Dictionary<int, ISetBoneTransform> mSetMethods;
        
        public void Init()
        {
            mSetMethods = new Dictionary<int, ISetBoneTransform>();

            mSetMethods[(int) EModifyType.MoveX] = new BoneMoveX();
            mSetMethods[(int) EModifyType.MoveY] = new BoneMoveY();
            mSetMethods[(int) EModifyType.MoveZ] = new BoneMoveZ();
            mSetMethods[(int)EModifyType.RotateX] = new BoneRotateX();
            mSetMethods[(int)EModifyType.RotateY] = new BoneRotateY();
            mSetMethods[(int)EModifyType.RotateZ] = new BoneRotateZ();
            mSetMethods[(int)EModifyType.ScaleX] = new BoneScaleX();
            mSetMethods[(int)EModifyType.ScaleY] = new BoneScaleY();
            mSetMethods[(int)EModifyType.ScaleZ] = new BoneScaleZ();
        }

        public void SetBoneTransform(EModifyType type, SetBoneTransParams args)
        {
            if (type != EModifyType.None)
            {
                foreach (var method in mSetMethods)
                    if (((int) type & method.Key) != 0)
                        method.Value.SetBoneTransform(args);
            }
        }

        public void ResetBone(EModifyType type,BoneData boneData,BoneData origin)
        {
            if (type != EModifyType.None)
            {
                foreach (var method in mSetMethods)
                    if (((int) type & method.Key) != 0)
                        method.Value.ResetBoneTransform(boneData,origin);
            }
        }
    }
}
