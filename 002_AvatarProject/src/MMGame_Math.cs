using UnityEngine;

/// <summary>
/// Layer helper: sets a GameObject's layer, with its children unless recursive is false.
/// </summary>
public static class MMGame_Math
{
    public static void SetLayer(GameObject go, int layer, bool recursive = true)
    {
        if (go == null)
        {
            return;
        }
        if (recursive)
        {
            TransformMgr.SetLayerRecursively(go, layer);
        }
        else
        {
            go.layer = layer;
        }
    }
}
