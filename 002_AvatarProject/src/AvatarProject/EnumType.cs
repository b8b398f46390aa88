/*
 * Enumerations for facial bone names, clipping anchors, text effect kinds and upload data kinds;
 * all use implicit numbering from zero, so member order fixes each value.
 */
namespace AvatarProject
{
    using UnityEngine;

    /// <summary>
    /// None is 0, so default(EBoneName) names no bone; inserting or reordering members shifts every
    /// later value and breaks any stored numbers.
    /// </summary>
    public enum EBoneName
    {
        None,
        head_up_N,
        head_all_p_N,
        head_up_p_N,
        Cheek_p_L,
        Cheek_p_R,
        Cheek_01_p_L,
        Cheek_01_p_R,
        Cheek_02_p_L,
        Cheek_02_p_R,
        Cheek_03_p_L,
        Cheek_03_p_R,
        jaw_p_N,
        jaw_01_p_L,
        jaw_01_p_R,
        jaw_02_p_L,
        jaw_02_p_R,
        jaw_03_p_N,
        eye_p_R,
        eye_p_L,
        eye_01_p_L,
        eye_02_p_L,
        eye_03_p_L,
        eye_04_p_L,
        eye_01_p_R,
        eye_02_p_R,
        eye_03_p_R,
        eye_04_p_R,
        spec_eye_p_R,
        spec_eye_p_N,
        spec_eye_p_L,
        nose_d_02_p_N,
        nose_01_p_L,
        nose_01_p_R,
        nose_d_01_p_N,
        nose_up_p_N,
        nose_p_N,
        nose_up_N,
        nose_d_p_N,
        spec_nose_up_p_N,
        mouth_01_p_L,
        mouth_01_p_R,
        mouth_low_03_p_N,
        mouth_low_03_p_L,
        mouth_low_03_p_R,
        mouth_m_02_p_N,
        mouth_m_02_p_L,
        mouth_m_02_p_R,
        mouth_up_01_p_N,
        mouth_up_01_p_L,
        mouth_up_01_p_R,
        mouth_p_N,
        mouth_low_p_N,
        mouth_m_p_N,
        mouth_up_N,
        mouth_up_p_N,
        spec_mouse_p_R,
        eyebrow_01_p_L,
        eyebrow_02_p_L,
        eyebrow_03_p_L,
        eyebrow_01_p_R,
        eyebrow_02_p_R,
        eyebrow_03_p_R,
        eyebrow_p_L,
        eyebrow_p_R,
        spec_eyebrow_p_N
    }

    /// <summary>
    /// Anchor choices are LeftTop (0), CenterTop (1) and CenterCenter (2).
    /// </summary>
    public enum ClippingType
    {
        LeftTop,
        CenterTop,
        CenterCenter
    }

    public enum ETextEffectType
    {
        None,
        BarrageEffect,
        ForwardBorderEffect
    }

    /// <summary>
    /// FaceAndDress is its own member (3), not a bit combination of OnlyFace and Dress.
    /// </summary>
    public enum EUploadDataType
    {
        OnlyFace,
        Dress,
        Bg,
        FaceAndDress
    }
}
