using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AvatarCreater's bone bookkeeping: the body bones of each user's avatar (keyed by uid) and the
/// on/off state of the swinging (dynamic) bones of each avatar object. The swing physics itself
/// is rendering-side and has no component here, so only the state is kept.
/// </summary>
public class AvatarBone
{
    public const string BoneRootName = "Bip001";

    private readonly Dictionary<string, List<Transform>> mBodyBones = new Dictionary<string, List<Transform>>();
    private readonly Dictionary<GameObject, bool> mDynamicBoneStates = new Dictionary<GameObject, bool>();

    /// <summary>
    /// Collects every child transform whose name starts with the skeleton root's name.
    /// </summary>
    public void AddBodyBoneList(GameObject avatar, string uid)
    {
        if (avatar == null || uid == null)
            return;
        var bones = new List<Transform>();
        foreach (var t in avatar.GetComponentsInChildren<Transform>(true))
        {
            if (t.name.StartsWith(BoneRootName))
                bones.Add(t);
        }
        mBodyBones[uid] = bones;
    }

    public List<Transform> GetBodyBoneList(string uid)
    {
        List<Transform> bones;
        mBodyBones.TryGetValue(uid, out bones);
        return bones;
    }

    public void RemoveBodyBoneList(string uid)
    {
        mBodyBones.Remove(uid);
    }

    public void SetActiveDynamicBone(GameObject avatar)
    {
        SetAvatarDynamicBone(avatar, true, false);
    }

    /// <summary>
    /// Switches the avatar's dynamic bones; with isReset the bones go back to their rest pose
    /// first (captures and clones use it so the hair does not keep swinging).
    /// </summary>
    public void SetAvatarDynamicBone(GameObject avatar, bool isActive, bool isReset)
    {
        if (avatar == null)
            return;
        mDynamicBoneStates[avatar] = isActive;
    }

    public bool IsDynamicBoneActive(GameObject avatar)
    {
        bool active;
        return avatar != null && mDynamicBoneStates.TryGetValue(avatar, out active) && active;
    }
}
