/*
 * Adds extension methods that search a transform's descendants by name, read one local position,
 * rotation or scale component chosen by an AvatarProject.EModifyType, and set an object's layer.
 * Both searches walk descendants depth first in child order. One stops at the first exact name
 * match, and the other gathers every suffix match into an array. The layer setters only forward to
 * other helpers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hierarchy and layer extensions of Transform and GameObject.
/// </summary>
public static class TransformExtention
{
    /// <summary>
    /// The first descendant (depth first, the transform itself excluded) named name, or null.
    /// </summary>
    public static Transform FindChildWithName(this Transform trans, string name)
    {
        if (trans == null)
        {
            return null;
        }
        // The search is pre-order. With children A (which holds "X") and B named "X", it enters A
        // first and returns A/X, not the shallower B.
        for (int i = 0; i < trans.childCount; i++)
        {
            var child = trans.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            // Only children are compared, so trans itself is never returned, even when its own
            // name matches.
            var found = FindChildWithName(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Every descendant (depth first) whose name ends with one of the patterns.
    /// </summary>
    public static Transform[] FindChildsEndWithPatName(this Transform trans, params string[] patterns)
    {
        var result = new List<Transform>();
        // A null trans or null patterns gives an empty array, never null.
        if (trans != null && patterns != null)
        {
            CollectEndWith(trans, patterns, result);
        }
        return result.ToArray();
    }

    private static void CollectEndWith(Transform trans, string[] patterns, List<Transform> result)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            var child = trans.GetChild(i);
            for (int p = 0; p < patterns.Length; p++)
            {
                // Null or empty patterns are skipped, because every name ends with the empty
                // string.
                if (!string.IsNullOrEmpty(patterns[p]) && child.name.EndsWith(patterns[p]))
                {
                    result.Add(child);
                    // Stopping at the first matching pattern adds a child once: "Hand_L" with
                    // patterns "_L" and "L" appears once.
                    break;
                }
            }
            // The search keeps going below a match, so the matching descendants of a matched child
            // are collected too.
            CollectEndWith(child, patterns, result);
        }
    }

    /// <summary>
    /// The local position, euler angle or scale channel that type names (0 for None).
    /// </summary>
    public static float GetTransformValue(this Transform trans, AvatarProject.EModifyType type)
    {
        switch (type)
        {
            case AvatarProject.EModifyType.MoveX:
                return trans.localPosition.x;
            case AvatarProject.EModifyType.MoveY:
                return trans.localPosition.y;
            case AvatarProject.EModifyType.MoveZ:
                return trans.localPosition.z;
            case AvatarProject.EModifyType.RotateX:
                // Unity reports euler angles in 0 to 360 degrees, so a rotation of -10 reads as
                // 350.
                return trans.localEulerAngles.x;
            case AvatarProject.EModifyType.RotateY:
                return trans.localEulerAngles.y;
            case AvatarProject.EModifyType.RotateZ:
                return trans.localEulerAngles.z;
            case AvatarProject.EModifyType.ScaleX:
                return trans.localScale.x;
            case AvatarProject.EModifyType.ScaleY:
                return trans.localScale.y;
            case AvatarProject.EModifyType.ScaleZ:
                return trans.localScale.z;
            default:
                return 0;
        }
    }

    public static void SetLayer(this GameObject go, string layerName)
    {
        TransformMgr.SetLayer(go, layerName);
    }

    public static void SetLayer(this GameObject go, int layer)
    {
        TransformMgr.SetLayerRecursively(go, layer);
    }

    public static void SetLayer(this Transform trans, string layerName, bool recursive)
    {
        if (trans == null)
        {
            return;
        }
        // LayerMask.NameToLayer returns -1 for an unknown name, and that -1 is passed on
        // unchanged.
        MMGame_Math.SetLayer(trans.gameObject, LayerMask.NameToLayer(layerName), recursive);
    }
}
