/*
 * Defines serializable data types for editing bones. BoneData holds a named bone's local position,
 * rotation and scale. LinkedBone maps four edit directions (front X/Y, side X/Y) to a weight,
 * curve and modify type. BoneHandlePoint describes a handle with, per direction, a function name,
 * an inverse flag, a min/max range and a set of linked bones. Every accessor is a switch over an
 * enum and returns a neutral default (0, null, None, false or a zero vector) for any value it does
 * not list, so callers cannot tell an unlisted key from a real zero.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// The serialized form of one bone: its name plus local position, rotation and scale, each
    /// stored as a JsonVec3.
    /// </summary>
    [Serializable]
    public class BoneData
    {
        public string Name;
        public JsonVec3 LocalPosition = new JsonVec3();
        public JsonVec3 LocalRotation = new JsonVec3();
        public JsonVec3 LocalScale = new JsonVec3();

        /// <summary>
        /// Live scene reference that is excluded from serialization, so it is empty after data is
        /// loaded and must be reassigned before use.
        /// </summary>
        [NonSerialized]
        public Transform Bone;

        public BoneData(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Takes the name and all three transform vectors from the source; the runtime Bone
        /// reference is left as it was.
        /// </summary>
        public void CopyFrom(BoneData source)
        {
            LocalPosition = source.LocalPosition;
            LocalRotation = source.LocalRotation;
            LocalScale = source.LocalScale;
            Name = source.Name;
        }

        /// <summary>
        /// Picks one axis from one of the three vectors: for example, RotateY returns
        /// LocalRotation.Y and ScaleZ returns LocalScale.Z. None, or any unlisted type, returns 0.
        /// </summary>
        public float GetTransfromValue(EModifyType type)
        {
            switch (type)
            {
                case EModifyType.MoveX:
                    return LocalPosition.X;
                case EModifyType.MoveY:
                    return LocalPosition.Y;
                case EModifyType.MoveZ:
                    return LocalPosition.Z;
                case EModifyType.RotateX:
                    return LocalRotation.X;
                case EModifyType.RotateY:
                    return LocalRotation.Y;
                case EModifyType.RotateZ:
                    return LocalRotation.Z;
                case EModifyType.ScaleX:
                    return LocalScale.X;
                case EModifyType.ScaleY:
                    return LocalScale.Y;
                case EModifyType.ScaleZ:
                    return LocalScale.Z;
                    default:
                        return 0;
            }
        }

    }

    /// <summary>
    /// Links one bone to a handle, with a separate weight, curve and modify type for each of the
    /// four edit directions.
    /// </summary>
    [Serializable]
    public struct LinkedBone
    {
        public EBoneName Name;
        public BoneModifyPropertity FrontX;
        public BoneModifyPropertity FrontY;
        public BoneModifyPropertity SideX;
        public BoneModifyPropertity SideY;
        /// <summary>
        /// Returns the weight configured for the given direction, or 0 for an unlisted direction.
        /// </summary>
        public float GetWeight(EModifyDirection dir)
        {
            switch (dir)
            {
                case EModifyDirection.FrontX:
                    return FrontX.Weight;
                case EModifyDirection.FrontY:
                    return FrontY.Weight;
                case EModifyDirection.SideX:
                    return SideX.Weight;
                case EModifyDirection.SideY:
                    return SideY.Weight;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the curve for the given direction, or null for an unlisted direction, so callers
        /// must check for null before evaluating it.
        /// </summary>
        public AnimationCurve GetCurve(EModifyDirection dir)
        {
            AnimationClip clip = new AnimationClip();
            switch (dir)
            {
                case EModifyDirection.FrontX:
                    return FrontX.Curve;
                case EModifyDirection.FrontY:
                    return FrontY.Curve;
                case EModifyDirection.SideX:
                    return SideX.Curve;
                case EModifyDirection.SideY:
                    return SideY.Curve;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unlisted directions return EModifyType.None; when that is passed on to
        /// BoneData.GetTransfromValue, the result is 0.
        /// </summary>
        public EModifyType GetModifyType(EModifyDirection dir)
        {
            switch (dir)
            {
                case EModifyDirection.FrontX:
                    return FrontX.ModifyType;
                case EModifyDirection.FrontY:
                    return FrontY.ModifyType;
                case EModifyDirection.SideX:
                    return SideX.ModifyType;
                case EModifyDirection.SideY:
                    return SideY.ModifyType;
                default:
                    return EModifyType.None;
            }
        }
    }

    /// <summary>
    /// Describes one draggable handle: the bone it belongs to, related bone names, an offset and
    /// display mode, per-direction function settings, and the bones its movement drives.
    /// </summary>
    [Serializable]
    public class BoneHandlePoint
    {
        public bool IsNeedBone;

        public EBoneName Name;

        public EBoneName SymmetryName;

        public EBoneName ParentName;

        public Vector3 Offset;

        public bool InverseMoveDir;
        /// <summary>
        /// Defaults to Both unless the serialized data sets another value.
        /// </summary>
        public EShowType ShowType = EShowType.Both;

        public string FXFuncName;
        public bool IsInverseFX;
        /// <summary>
        /// Stored as a Vector2 of two extreme values for front-X movement; the FY, SX and SY fields
        /// follow the same pattern for their own directions.
        /// </summary>
        public Vector2 FXExtreVal;
        public float FXVal;

        public string FYFuncName;
        public bool IsInverseFY;
        public Vector2 FYExtreVal;
        public float FYVal;

        public string SXFuncName;
        public bool IsInverseSX;
        public Vector2 SXExtreVal;
        public float SXVal;

        public string SYFuncName;
        public bool IsInverseSY;
        public Vector2 SYExtreVal;
        public float SYVal;

        /// <summary>
        /// The bones moved along with this handle; each entry carries its own per-direction weight
        /// and curve.
        /// </summary>
        public LinkedBone[] LinkedBones;
        /// <summary>
        /// Copies the range for the direction into a new vector. Any unlisted direction falls
        /// through the switch and keeps the initial Vector2.zero.
        /// </summary>
        public Vector2 GetExtremeValue(EModifyDirection dir)
        {
            Vector2 vec = Vector2.zero;
            switch (dir)
            {
                case EModifyDirection.FrontX:
                    vec.Set(FXExtreVal.x, FXExtreVal.y);
                    break;
                case EModifyDirection.FrontY:
                    vec.Set(FYExtreVal.x, FYExtreVal.y);
                    break;
                case EModifyDirection.SideX:
                    vec.Set(SXExtreVal.x, SXExtreVal.y);
                    break;
                case EModifyDirection.SideY:
                    vec.Set(SYExtreVal.x, SYExtreVal.y);
                    break;
            }
            return vec;
        }

        /// <summary>
        /// Returns the stored inverse flag for the direction, or false for an unlisted one.
        /// </summary>
        public bool IsInverse(EModifyDirection dir)
        {
            switch (dir)
            {
                case EModifyDirection.FrontX:
                    return IsInverseFX;
                case EModifyDirection.FrontY:
                    return IsInverseFY;
                case EModifyDirection.SideX:
                    return IsInverseSX;
                case EModifyDirection.SideY:
                    return IsInverseSY;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns null for an unlisted function type, so the result must be checked before it is
        /// used as a name.
        /// </summary>
        public string GetFuncName(EHandlePointFuncType type)
        {
            switch (type)
            {
                case EHandlePointFuncType.FX:
                    return FXFuncName;
                case EHandlePointFuncType.FY:
                    return FYFuncName;
                case EHandlePointFuncType.SX:
                    return SXFuncName;
                case EHandlePointFuncType.SY:
                    return SYFuncName;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the same range fields as GetExtremeValue, but keyed by function type rather than
        /// by edit direction.
        /// </summary>
        public Vector2 GetFuncValue(EHandlePointFuncType type)
        {
            switch (type)
            {
                case EHandlePointFuncType.FX:
                    return FXExtreVal;
                case EHandlePointFuncType.FY:
                    return FYExtreVal;
                case EHandlePointFuncType.SX:
                    return SXExtreVal;
                case EHandlePointFuncType.SY:
                    return SYExtreVal;
                default:
                    return Vector2.zero;
            }
        }

    }
}
