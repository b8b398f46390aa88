using System;

namespace CyviRio
{
    /// <summary>
    /// One game's set-up: the systems it creates, its state tree and the state it starts in. The
    /// subclass is found by its GameSystemTypeAttribute.
    /// </summary>
    public class CGameSystemConfig
    {
        public EStateType InitStateType = EStateType.None;
        public CGameSystem[] mGameSystems;
        public CGameState mGameState;
    }

    /// <summary>
    /// Marks a CGameSystemConfig subclass as the set-up of one game type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class GameSystemTypeAttribute : Attribute
    {
        public EGameSystemConfigType type;
    }
}
