/*
 * Enumerates color change targets ending with max (8), and lighting map kinds numbered 70 through
 * 0x4f (79).
 */
namespace AvatarProject
{
    using UnityEngine;

    public enum EPFChangeColorType
    {
        eyebrow,
        eyelash,
        eyeshadow,
        lipstick,
        blush,
        beard,
        hair,
        face,
        max
    }

    public enum ELlluminationType
    {
        /// <summary>
        /// Numbering starts at 70, not zero, so default(ELlluminationType) matches no member.
        /// </summary>
        dressMask = 70,
        matcap = 0x47,
        specularGloss = 0x48,
        bump = 0x49,
        parallax = 0x4a,
        occlusion = 0x4b,
        emission = 0x4c,
        detailMask = 0x4d,
        detailNormal = 0x4e,
        max = 0x4f
    }
}
