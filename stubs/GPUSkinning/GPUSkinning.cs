// Stand-in for GPUSkinning (GPU skinned-animation player library): GPUSkinningPlayer, GPUSkinningPlayerResources, GPUSkinningClip, GPUSkinningBone, GPUSkinningUtil; plays clips by time, draws nothing.
using System;
using UnityEngine;

[Serializable]
public class GPUSkinningBone
{
    public string name;
    public int parentBoneIndex = -1;
    public int[] childrenBonesIndices;
    public Matrix4x4 bindpose;
}

[Serializable]
public class GPUSkinningClip
{
    public string name;
    public float length;
    public int fps = 30;
    public bool loop = true;
    public int pixelSegmentation;
}

/// <summary>The shared data of every player of one animation: the baked animation, mesh, texture, material.</summary>
public class GPUSkinningPlayerResources
{
    public GPUSkinningAnimation anim;
    public Mesh mesh;
    public Texture2D texture;
    public Material material;

    public void InitMaterial(Material originalMaterial, HideFlags hideFlags)
    {
        if (originalMaterial == null)
        {
            return;
        }
        material = new Material(originalMaterial);
        material.hideFlags = hideFlags;
    }
}

/// <summary>Plays one clip of the resources' animation on a GameObject, advancing its time on Update.</summary>
public class GPUSkinningPlayer
{
    private readonly GameObject mGo;
    private readonly GPUSkinningPlayerResources mRes;
    private GPUSkinningClip mClip;

    public bool Visible { get; set; }
    public bool IsPlaying { get; private set; }
    public string PlayingClipName { get; private set; }
    /// <summary>Seconds into the playing clip (wraps for a looping clip, holds at the end otherwise).</summary>
    public float Time { get; private set; }
    public GameObject gameObject { get { return mGo; } }

    public GPUSkinningPlayer(GameObject go, GPUSkinningPlayerResources res)
    {
        mGo = go;
        mRes = res;
    }

    public void Play(string clipName)
    {
        PlayingClipName = clipName;
        mClip = null;
        if (mRes != null && mRes.anim != null && mRes.anim.clips != null)
        {
            mClip = Array.Find(mRes.anim.clips, c => c != null && c.name == clipName);
        }
        Time = 0;
        IsPlaying = true;
    }

    public void Stop()
    {
        IsPlaying = false;
    }

    public void Update(float timeDelta)
    {
        if (!IsPlaying)
        {
            return;
        }
        Time += timeDelta;
        if (mClip != null && mClip.length > 0)
        {
            Time = mClip.loop ? Time % mClip.length : Mathf.Min(Time, mClip.length);
        }
    }
}

public static class GPUSkinningUtil
{
    /// <summary>
    /// The animation texture from its raw RGBAHalf bytes, sized as the animation says; a blank texture of
    /// that size (at least 1x1) when the bytes or the animation are missing.
    /// </summary>
    public static Texture2D CreateTexture2D(TextAsset textureRawData, GPUSkinningAnimation anim)
    {
        int width = anim != null ? Mathf.Max(anim.textureWidth, 1) : 1;
        int height = anim != null ? Mathf.Max(anim.textureHeight, 1) : 1;
        var texture = new Texture2D(width, height, TextureFormat.RGBAHalf, false, true);
        texture.name = "GPUSkinningTextureMatrix";
        texture.filterMode = FilterMode.Point;
        if (textureRawData != null && anim != null)
        {
            // RGBAHalf: four little-endian half floats per pixel, rows bottom first.
            byte[] raw = textureRawData.bytes;
            var pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length && (i + 1) * 8 <= raw.Length; i++)
            {
                pixels[i] = new Color(Half(raw, i * 8), Half(raw, i * 8 + 2), Half(raw, i * 8 + 4), Half(raw, i * 8 + 6));
            }
            texture.SetPixels(pixels);
            texture.Apply(false, true);
        }
        return texture;
    }

    private static float Half(byte[] raw, int at)
    {
        return (float)BitConverter.ToHalf(raw, at);
    }
}
