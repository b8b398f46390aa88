using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Small helpers shared by the screens, the avatar code and the recorder.
/// </summary>
public static class CommonTools
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Destroys an object: at once by default, or at the end of the frame when immediate is false.
    /// </summary>
    public static void DestoryObject(Object obj, bool immediate = true)
    {
        if (obj == null)
        {
            return;
        }
        if (immediate)
        {
            Object.DestroyImmediate(obj);
        }
        else
        {
            Object.Destroy(obj);
        }
    }

    private static Camera mPoseCamera;

    /// <summary>
    /// The camera the snapshots of the avatar are taken with; made on first use.
    /// </summary>
    public static Camera PoseCamera
    {
        get
        {
            if (mPoseCamera == null)
            {
                var go = new GameObject("PoseCamera");
                Object.DontDestroyOnLoad(go);
                mPoseCamera = go.AddComponent<Camera>();
                mPoseCamera.enabled = false;
            }
            return mPoseCamera;
        }
    }

    /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
    public static long GetTimeStamp(DateTime time)
    {
        return (long)(time.ToUniversalTime() - Epoch).TotalMilliseconds;
    }

    /// <summary>The local time of a timestamp in milliseconds since 1970-01-01 UTC.</summary>
    public static DateTime GetDataTime(double timeStamp)
    {
        return Epoch.AddMilliseconds(timeStamp).ToLocalTime();
    }

    /// <summary>
    /// Keeps a copy of the frame's list under key (the recorder's frame index); a later add for
    /// the same frame replaces it.
    /// </summary>
    public static void AddTypesByInt<T>(ref Dictionary<int, List<T>> dic, List<T> values, int key)
    {
        if (dic == null)
        {
            dic = new Dictionary<int, List<T>>();
        }
        dic[key] = values == null ? new List<T>() : new List<T>(values);
    }

    /// <summary>
    /// Keeps value under key (the recorder's frame index); a later add for the same frame
    /// replaces it.
    /// </summary>
    public static void AddStructsByInt<T>(ref Dictionary<int, T> dic, T value, int key) where T : struct
    {
        if (dic == null)
        {
            dic = new Dictionary<int, T>();
        }
        dic[key] = value;
    }

    /// <summary>
    /// Removes every handler from a delegate. The caller's field is not changed (it is passed by
    /// value); the handlers are dropped from this copy only.
    /// </summary>
    public static void ClearDelegateFun(Delegate del)
    {
        if (del == null)
        {
            return;
        }
        foreach (var item in del.GetInvocationList())
        {
            del = Delegate.Remove(del, item);
        }
    }

    /// <summary>
    /// "#RRGGBB" or "#RRGGBBAA" (with or without '#') to Color32; an unreadable entry is black.
    /// </summary>
    public static Color32[] ConvertHexFmtColArrayToCol32Array(params string[] colors)
    {
        if (colors == null)
        {
            return new Color32[0];
        }
        var result = new Color32[colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            result[i] = HexToColor32(colors[i]);
        }
        return result;
    }

    private static Color32 HexToColor32(string hex)
    {
        var c = new Color32(0, 0, 0, 255);
        if (string.IsNullOrEmpty(hex))
        {
            return c;
        }
        hex = hex.Trim().TrimStart('#');
        try
        {
            if (hex.Length >= 6)
            {
                c.r = Convert.ToByte(hex.Substring(0, 2), 16);
                c.g = Convert.ToByte(hex.Substring(2, 2), 16);
                c.b = Convert.ToByte(hex.Substring(4, 2), 16);
            }
            if (hex.Length >= 8)
            {
                c.a = Convert.ToByte(hex.Substring(6, 2), 16);
            }
        }
        catch (FormatException)
        {
            return new Color32(0, 0, 0, 255);
        }
        return c;
    }

    /// <summary>
    /// World units per screen pixel at the world origin, seen through camera.
    /// </summary>
    public static float ScreetUnitToWorldUnit(Camera camera)
    {
        if (camera == null || Screen.height <= 0)
        {
            return 1f;
        }
        float worldHeight;
        if (camera.orthographic)
        {
            worldHeight = camera.orthographicSize * 2f;
        }
        else
        {
            float distance = Vector3.Distance(camera.transform.position, Vector3.zero);
            worldHeight = 2f * distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        }
        return worldHeight / Screen.height;
    }

    /// <summary>
    /// Screen pixels per world unit at the world origin, seen through camera.
    /// </summary>
    public static float WorldUnitToScreenUnit(Camera camera)
    {
        float unit = ScreetUnitToWorldUnit(camera);
        return unit == 0f ? 0f : 1f / unit;
    }

    /// <summary>
    /// The largest size with the aspect of size that fits inside bounds.
    /// </summary>
    public static Vector2 ScaleRect(Vector2 size, Vector2 bounds)
    {
        if (size.x <= 0 || size.y <= 0)
        {
            return bounds;
        }
        float scale = Mathf.Min(bounds.x / size.x, bounds.y / size.y);
        return new Vector2(size.x * scale, size.y * scale);
    }

    /// <summary>
    /// Merges dress masks into one: each texel takes the largest value of every channel over
    /// the textures (sampled at the same UV), at the size of the first one.
    /// </summary>
    public static Texture2D UVMix(Texture2D[] textures)
    {
        if (textures == null || textures.Length == 0 || textures[0] == null)
        {
            return null;
        }
        int width = textures[0].width;
        int height = textures[0].height;
        var pixels = new Color[width * height];
        for (int t = 0; t < textures.Length; t++)
        {
            var tex = textures[t];
            if (tex == null)
            {
                continue;
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = (tex.width == width && tex.height == height)
                        ? tex.GetPixel(x, y)
                        : tex.GetPixelBilinear((x + 0.5f) / width, (y + 0.5f) / height);
                    int i = y * width + x;
                    Color m = pixels[i];
                    pixels[i] = new Color(Mathf.Max(m.r, c.r), Mathf.Max(m.g, c.g), Mathf.Max(m.b, c.b), Mathf.Max(m.a, c.a));
                }
            }
        }
        var mix = new Texture2D(width, height, TextureFormat.RGBA32, false);
        mix.SetPixels(pixels);
        mix.Apply();
        return mix;
    }

    /// <summary>The largest turn of an eye bone away from its rest pose, in degrees.</summary>
    public const float FaceBoneMaxAngle = 30f;
    private static readonly Dictionary<Transform, Quaternion> mFaceBoneRest = new Dictionary<Transform, Quaternion>();

    /// <summary>
    /// Keeps an eye bone within FaceBoneMaxAngle of the rotation it had when first seen, so
    /// animation and face driving cannot turn it out of the socket.
    /// </summary>
    public static void ChangeFaceBoneTrs(Transform bone, string boneName)
    {
        if (bone == null)
        {
            return;
        }
        Quaternion rest;
        if (!mFaceBoneRest.TryGetValue(bone, out rest))
        {
            mFaceBoneRest[bone] = bone.localRotation;
            return;
        }
        float angle = Quaternion.Angle(rest, bone.localRotation);
        if (angle > FaceBoneMaxAngle)
        {
            bone.localRotation = Quaternion.Slerp(rest, bone.localRotation, FaceBoneMaxAngle / angle);
        }
    }
}
