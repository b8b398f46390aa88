using System;

namespace CyviRio
{
    /// <summary>
    /// A node of the state tree: the systems active in this state (beside those of its parents) and
    /// its child states.
    /// </summary>
    public class CGameState
    {
        public EStateType StateType { get; private set; }
        public Type[] SystemTypes { get; private set; }
        public CGameState[] Children { get; private set; }
        public CGameState Parent { get; private set; }

        public CGameState(EStateType stateType, Type[] systemTypes, CGameState[] children)
        {
            StateType = stateType;
            SystemTypes = systemTypes ?? new Type[0];
            Children = children ?? new CGameState[0];
            foreach (var child in Children)
            {
                child.Parent = this;
            }
        }

        /// <summary>This state or the descendant of that type; null if none.</summary>
        public CGameState Find(EStateType stateType)
        {
            if (StateType == stateType)
            {
                return this;
            }
            foreach (var child in Children)
            {
                var found = child.Find(stateType);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
