// Stand-in for behaviac (behaviour tree runtime): Agent, the MonoBehaviour a tree runs on.
using System.Collections;
using UnityEngine;

namespace behaviac
{
    public enum EBTStatus
    {
        BT_INVALID,
        BT_SUCCESS,
        BT_FAILURE,
        BT_RUNNING,
    }

    public class Agent : MonoBehaviour
    {
        private readonly System.Collections.Generic.Dictionary<string, BehaviorTree> mTrees =
            new System.Collections.Generic.Dictionary<string, BehaviorTree>();
        private BehaviorTree mCurrent;

        /// <summary>Loads the named tree from Workspace.FilePath; false if it cannot be found or read.</summary>
        public bool btload(string treeName)
        {
            if (mTrees.ContainsKey(treeName))
            {
                return true;
            }
            var tree = Workspace.Instance.LoadTree(treeName);
            if (tree == null)
            {
                return false;
            }
            mTrees[treeName] = tree;
            return true;
        }

        public void btsetcurrent(string treeName)
        {
            BehaviorTree tree;
            if (mTrees.TryGetValue(treeName, out tree))
            {
                mCurrent = tree;
            }
        }

        /// <summary>Runs the current tree once (one tick) and returns its status.</summary>
        public EBTStatus btexec()
        {
            if (mCurrent == null)
            {
                return EBTStatus.BT_INVALID;
            }
            return mCurrent.Exec(this);
        }

        public static void LogMessage(string message)
        {
            Debug.Log(message);
        }

        public static void VectorAdd(IList list, object element)
        {
            if (list != null)
            {
                list.Add(element);
            }
        }

        public static void VectorClear(IList list)
        {
            if (list != null)
            {
                list.Clear();
            }
        }

        public static bool VectorContains(IList list, object element)
        {
            return list != null && list.Contains(element);
        }

        public static int VectorLength(IList list)
        {
            return list != null ? list.Count : 0;
        }

        public static void VectorRemove(IList list, object element)
        {
            if (list != null)
            {
                list.Remove(element);
            }
        }
    }
}
