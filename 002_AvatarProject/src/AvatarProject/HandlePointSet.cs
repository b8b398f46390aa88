/*
 * Holds one handle-point asset per face module and returns them by module type or by position 0 to
 * 4. The type lookup returns null for a type with no case, while the index lookup throws
 * IndexOutOfRangeException outside 0 to 4.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    public class HandlePointSet:ScriptableObject
    {
        public EyebrowHandlePoint EyebrowHandlePoint;
        public EyeHandlePoint EyeHandlePoint;
        public NoseHandlePoint NoseHandlePoint;
        public MouthHandlePoint MouthHandlePoint;
        public FaceHandlePoint FaceHandlePoint;

        public ModuleHandlePoint this[EModuleDataType type]
        {
            get
            {
                switch (type)
                {
                    case EModuleDataType.eye:
                        return EyeHandlePoint;
                    case EModuleDataType.eyebrow:
                        return EyebrowHandlePoint;
                    case EModuleDataType.face:
                        return FaceHandlePoint;
                    case EModuleDataType.mouth:
                        return MouthHandlePoint;
                    case EModuleDataType.nose:
                        return NoseHandlePoint;
                }

                return null;
            }
        }

        /// <summary>
        /// The position order here is eyebrow 0, eye 1, nose 2, mouth 3, face 4. This is not
        /// BoneDataSet's order, so one index does not pick the same module in both sets.
        /// </summary>
        public ModuleHandlePoint this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return EyebrowHandlePoint;
                    case 1:
                        return EyeHandlePoint;
                    case 2:
                        return NoseHandlePoint;
                    case 3:
                        return MouthHandlePoint;
                    case 4:
                        return FaceHandlePoint;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Fixed at five to match the index cases 0 to 4 above, so a loop from 0 to Count reaches
        /// each module once.
        /// </summary>
        public int Count
        {
            get { return 5; }
        }
    }
}
