/*
 * Holds helper and extension methods for the avatar enums: a flag test on EModifyType, a name
 * count and typed value arrays for any enum, and a fixed mapping from EBoneName members to bone
 * name strings. The string mapping is a plain switch, so it does no reflection at run time.
 */
using System;

namespace AvatarProject
{
    public static class EnumExtention
    {
        public static bool Contains(this EModifyType e, EModifyType target)
        {
            // This is true only when every bit set in target is also set in e. For example, e =
            // 0b0110 gives true for target 0b0100 and false for target 0b1100. A target of zero
            // always yields true.
            return ((e & target) == target);
        }

        /// <summary>
        /// Enum value count
        /// </summary>
        public static int EnumEleCount(Enum e)
        {
            // Counts the declared names of the passed value's enum type; the value itself only
            // supplies the type. Two names that share one numeric value count as two.
            return Enum.GetNames(e.GetType()).Length;
        }

        public static T[] GetValues<T>() where T : Enum
        {
            // Enum.GetValues returns an array whose element type is the enum itself, which is why
            // the cast to T[] succeeds. Values come back ordered by their underlying numeric
            // value.
            return (T[])Enum.GetValues(typeof(T));
        }

        public static string ToStr(this EBoneName name)
        {
            // Each listed case returns text identical to the member's own name, so for these
            // members the result equals the bone name. Matching does not depend on the order of
            // the cases, so head_up_N sitting among the jaw entries changes nothing.
            switch (name)
            {
                case EBoneName.Cheek_01_p_L:
                    return "Cheek_01_p_L";
                case EBoneName.Cheek_01_p_R:
                    return "Cheek_01_p_R";
                case EBoneName.Cheek_02_p_L:
                    return "Cheek_02_p_L";
                case EBoneName.Cheek_02_p_R:
                    return "Cheek_02_p_R";
                case EBoneName.Cheek_03_p_L:
                    return "Cheek_03_p_L";
                case EBoneName.Cheek_03_p_R:
                    return "Cheek_03_p_R";
                case EBoneName.Cheek_p_L:
                    return "Cheek_p_L";
                case EBoneName.Cheek_p_R:
                    return "Cheek_p_R";
                case EBoneName.eyebrow_01_p_L:
                    return "eyebrow_01_p_L";
                case EBoneName.eyebrow_01_p_R:
                    return "eyebrow_01_p_R";
                case EBoneName.eyebrow_02_p_L:
                    return "eyebrow_02_p_L";
                case EBoneName.eyebrow_02_p_R:
                    return "eyebrow_02_p_R";
                case EBoneName.eyebrow_03_p_L:
                    return "eyebrow_03_p_L";
                case EBoneName.eyebrow_03_p_R:
                    return "eyebrow_03_p_R";
                case EBoneName.eyebrow_p_L:
                    return "eyebrow_p_L";
                case EBoneName.eyebrow_p_R:
                    return "eyebrow_p_R";
                case EBoneName.eye_01_p_L:
                    return "eye_01_p_L";
                case EBoneName.eye_01_p_R:
                    return "eye_01_p_R";
                case EBoneName.eye_02_p_L:
                    return "eye_02_p_L";
                case EBoneName.eye_02_p_R:
                    return "eye_02_p_R";
                case EBoneName.eye_03_p_L:
                    return "eye_03_p_L";
                case EBoneName.eye_03_p_R:
                    return "eye_03_p_R";
                case EBoneName.eye_04_p_L:
                    return "eye_04_p_L";
                case EBoneName.eye_04_p_R:
                    return "eye_04_p_R";
                case EBoneName.eye_p_L:
                    return "eye_p_L";
                case EBoneName.eye_p_R:
                    return "eye_p_R";
                case EBoneName.head_all_p_N:
                    return "head_all_p_N";
                case EBoneName.head_up_p_N:
                    return "head_up_p_N";
                case EBoneName.jaw_01_p_L:
                    return "jaw_01_p_L";
                case EBoneName.head_up_N:
                    return "head_up_N";
                case EBoneName.jaw_01_p_R:
                    return "jaw_01_p_R";
                case EBoneName.jaw_02_p_L:
                    return "jaw_02_p_L";
                case EBoneName.jaw_02_p_R:
                    return "jaw_02_p_R";
                case EBoneName.jaw_03_p_N:
                    return "jaw_03_p_N";
                case EBoneName.jaw_p_N:
                    return "jaw_p_N";
                case EBoneName.mouth_01_p_L:
                    return "mouth_01_p_L";
                case EBoneName.mouth_01_p_R:
                    return "mouth_01_p_R";
                case EBoneName.mouth_low_03_p_N:
                    return "mouth_low_03_p_N";
                case EBoneName.mouth_low_03_p_L:
                    return "mouth_low_03_p_L";
                case EBoneName.mouth_low_03_p_R:
                    return "mouth_low_03_p_R";
                case EBoneName.mouth_low_p_N:
                    return "mouth_low_p_N";
                case EBoneName.mouth_m_02_p_N:
                    return "mouth_m_02_p_N";
                case EBoneName.mouth_m_02_p_L:
                    return "mouth_m_02_p_L";
                case EBoneName.mouth_m_02_p_R:
                    return "mouth_m_02_p_R";
                case EBoneName.mouth_m_p_N:
                    return "mouth_m_p_N";
                case EBoneName.mouth_p_N:
                    return "mouth_p_N";
                case EBoneName.mouth_up_01_p_N:
                    return "mouth_up_01_p_N";
                case EBoneName.mouth_up_01_p_L:
                    return "mouth_up_01_p_L";
                case EBoneName.mouth_up_01_p_R:
                    return "mouth_up_01_p_R";
                case EBoneName.mouth_up_N:
                    return "mouth_up_N";
                case EBoneName.mouth_up_p_N:
                    return "mouth_up_p_N";
                case EBoneName.nose_01_p_L:
                    return "nose_01_p_L";
                case EBoneName.nose_01_p_R:
                    return "nose_01_p_R";
                case EBoneName.nose_d_01_p_N:
                    return "nose_d_01_p_N";
                case EBoneName.nose_d_02_p_N:
                    return "nose_d_02_p_N";
                case EBoneName.nose_d_p_N:
                    return "nose_d_p_N";
                case EBoneName.nose_p_N:
                    return "nose_p_N";
                case EBoneName.nose_up_N:
                    return "nose_up_N";
                case EBoneName.nose_up_p_N:
                    return "nose_up_p_N";
                case EBoneName.spec_eyebrow_p_N:
                    return "spec_eyebrow_p_N";
                case EBoneName.spec_eye_p_L:
                    return "spec_eye_p_L";
                case EBoneName.spec_eye_p_N:
                    return "spec_eye_p_N";
                case EBoneName.spec_eye_p_R:
                    return "spec_eye_p_R";
                case EBoneName.spec_mouse_p_R:
                    return "spec_mouse_p_R";
                case EBoneName.spec_nose_up_p_N:
                    return "spec_nose_up_p_N";
                // Any EBoneName member without a case above lands here and gets an empty string
                // instead of its name. ToString() would return the name, so the two differ for
                // unlisted members.
                default:
                    return string.Empty;
            }
        }
    }
}
