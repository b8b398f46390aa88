/*
 * Serializable bone edit setting: which operations as flag bits, a weight and a curve.
 */
namespace AvatarProject
{
    using System;
    using UnityEngine;

    [Serializable]
    public struct BoneModifyPropertity
    {
        public EModifyType ModifyType;
        public float Weight;
        public AnimationCurve Curve;
    }
}
