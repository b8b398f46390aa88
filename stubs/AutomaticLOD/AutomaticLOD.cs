// Stand-in for AutomaticLOD (Ultimate Game Tools level-of-detail component): keeps the chosen level, swaps no meshes.
using UnityEngine;

public class AutomaticLOD : MonoBehaviour
{
    public enum EvalMode
    {
        CameraDistance,
        ScreenCoverage,
        JustChange,
    }

    public EvalMode m_evalMode = EvalMode.CameraDistance;

    /// <summary>The level last switched to (0 = full detail).</summary>
    public int CurrentLOD { get; private set; }

    public void SwitchToLOD(int lod, bool recurseIntoChildren, bool stopRefresh = false)
    {
        CurrentLOD = lod;
        if (recurseIntoChildren)
        {
            foreach (var child in GetComponentsInChildren<AutomaticLOD>())
            {
                if (child != this)
                {
                    child.CurrentLOD = lod;
                }
            }
        }
    }
}
