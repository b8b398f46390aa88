using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a game avatar's merged face and body textures (the "_Blush" layers GameBodyTextureCombine
/// builds) by uid after the avatar is released, so building the same user again reuses them
/// instead of merging every layer again.
/// </summary>
public class MergedTexturePool
{
    public class MergedTextureInfo
    {
        public Texture2D texFace;
        public Texture2D texBody;
    }

    private const string MergedTextureName = "_Blush";

    private static MergedTexturePool mInstance;

    public static MergedTexturePool Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new MergedTexturePool();
            return mInstance;
        }
    }

    private readonly Dictionary<string, MergedTextureInfo> mInfos = new Dictionary<string, MergedTextureInfo>();

    public bool IsMergedTexture(string uid)
    {
        return uid != null && mInfos.ContainsKey(uid);
    }

    public MergedTextureInfo GetMergedTextureInfo(string uid)
    {
        MergedTextureInfo info;
        mInfos.TryGetValue(uid, out info);
        return info;
    }

    /// <summary>
    /// Takes the merged textures back from the actor's body renderer (face material first, body
    /// second, as GameBodyTextureCombine sets them).
    /// </summary>
    public void Return(string uid, GameObject actor)
    {
        if (uid == null || actor == null)
            return;
        var body = actor.transform.Find(AvatarProject.AvatarTexture.AvatarBodyMeshName);
        var renderer = body == null ? null : body.GetComponent<SkinnedMeshRenderer>();
        if (renderer == null)
            return;
        var mats = renderer.sharedMaterials;
        if (mats == null || mats.Length < 2 || mats[0] == null || mats[1] == null)
            return;
        if (!mats[0].HasProperty(MergedTextureName) || !mats[1].HasProperty(MergedTextureName))
            return;
        var face = mats[0].GetTexture(MergedTextureName) as Texture2D;
        var bodyTex = mats[1].GetTexture(MergedTextureName) as Texture2D;
        if (face == null || bodyTex == null)
            return;
        mInfos[uid] = new MergedTextureInfo {texFace = face, texBody = bodyTex};
    }

    public void Clear()
    {
        mInfos.Clear();
    }
}
