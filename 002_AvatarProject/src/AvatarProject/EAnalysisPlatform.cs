/*
 * Lists the analysis platform choices as an enum numbered from zero.
 */
namespace AvatarProject
{
    using UnityEngine;

    public enum EAnalysisPlatform
    {
        UMeng,
        QMNL,
        UMeng_QMNL,
        Voice_QMNL
    }
}
