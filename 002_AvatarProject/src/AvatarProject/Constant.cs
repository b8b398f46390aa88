/*
 * Shared display and resource modes, plus compile-time constants for timing, caching and the save
 * location.
 */
namespace AvatarProject
{
    using UnityEngine;

    /// <summary>
    /// None is 2 and Both is 3, so default(EShowType) is Front.
    /// </summary>
    public enum EShowType
    {
        Front = 0,
        Side = 1,
        None = 2,
        Both = 3
    }

    public enum EResMode
    {
        ENoIns = 0,
        EOnlyOneIns = 1,
        EMultiIns = 2
    }

    /// <summary>
    /// These are const, so callers embed the values and must be recompiled when one changes.
    /// </summary>
    public static class Constants
    {
        public const float FadingTime = 5f;
        public const string SaveDataFilePath = "Save";
        public const int MaxLocalCacheAudioCount = 32;
        public const float AutoUnloadTime = 10f;
        public const int MaxUnloadAssetsCount = 10;
        public const int MaxLoadAssetBundleCount = 5;
        public const float AssetLifeTime = 5f;
    }
}
