/*
 * Holds one bone-data asset for each of the five face modules. Callers can reach a module by its
 * type, or by a position from 0 to 4, so a loop from 0 to Count visits every module. Both lookups
 * throw for a key that has no case in their switch.
 */
using System;
using UnityEngine;


namespace AvatarProject
{
    [Serializable]
    public class BoneDataSet:ScriptableObject
    {
        public MouthData MouthModuleData;
        public NoseData NoseModuleData;
        public EyeData EyeModuleData;
        public FaceData FaceModuleData;
        public EyebrowData EyebrowModuleData;
        
        public PFBaseData this[int index]
        {
            get { return GetData(index); }
        }

        public int Count
        {
            // Fixed at five to match the cases 0 to 4 in the index lookup, so adding a module
            // means changing both.
            get { return 5; }
        }
        
        
        public PFBaseData this[EModuleDataType type]
        {
            get { return GetData(type); }
        }

        
        private PFBaseData GetData(EModuleDataType type)
        {
            switch (type)
            {
                case EModuleDataType.face:
                    return FaceModuleData;
                case EModuleDataType.mouth:
                    return MouthModuleData;
                case EModuleDataType.nose:
                    return NoseModuleData;
                case EModuleDataType.eyebrow:
                    return EyebrowModuleData;
                case EModuleDataType.eye:
                    return EyeModuleData;
                default:
                    // Any enum value without a case here throws instead of returning null.
                    throw new ArgumentException("there is non"+type+" module data in face");
            }
        }

        /// <summary>
        /// The index order is face 0, mouth 1, nose 2, eye 3, eyebrow 4. HandlePointSet's index
        /// lookup uses a different order, so one index does not name the same module in both sets.
        /// </summary>
        private PFBaseData GetData(int index)
        {
            switch (index)
            {
                case 0:
                    return FaceModuleData;
                case 1:
                    return MouthModuleData;
                case 2:
                    return NoseModuleData;

                case 4:
                    return EyebrowModuleData;
                case 3:
                    return EyeModuleData;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
    }
}
