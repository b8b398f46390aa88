// Stand-in for the SenseTime SDK's C# binding classes (st_mobile): without a licence every call refuses.
using System;
using System.Runtime.InteropServices;
using UnityEngine;

// The SDK's handles are created only after the licence check passes; the stand-in's licence
// never passes, so creation refuses with ST_E_NO_CAPABILITY and handles stay IntPtr.Zero.
internal static class STStandIn
{
    public const STCommon.ResultCode Refused = STCommon.ResultCode.ST_E_NO_CAPABILITY;

    /// <summary>
    /// Even a non-zero handle is refused, so no call in this stub ever succeeds, unlike the
    /// licensed SDK.
    /// </summary>
    public static STCommon.ResultCode ForHandle(IntPtr handle)
    {
        return handle == IntPtr.Zero ? STCommon.ResultCode.ST_E_HANDLE : Refused;
    }
}

public static class STMobileHumanAction
{
    /// <summary>
    /// Zeroes the handle and refuses for any model path, where the licensed SDK loads the model and
    /// creates a handle.
    /// </summary>
    public static STCommon.ResultCode CreateInstance(string modelPath, uint config, ref IntPtr handle)
    {
        handle = IntPtr.Zero;
        return STStandIn.Refused;
    }

    public static STCommon.ResultCode SetParam(IntPtr handle, HumanActionType type, float value)
    {
        return STStandIn.ForHandle(handle);
    }

    public static STCommon.ResultCode AddSubModelFromBuffer(IntPtr handle, byte[] buffer, uint length)
    {
        return STStandIn.ForHandle(handle);
    }

    public static STCommon.ResultCode Detect(IntPtr handle, byte[] image, STPixelFormat pixelFormat, int width, int height,
        int stride, STRotateType orientation, ulong detectConfig, IntPtr humanAction)
    {
        return STStandIn.ForHandle(handle);
    }

    public static void DestroyInstance(IntPtr handle)
    {
    }

    // Frees what the SDK allocated inside a human-action result; the stand-in allocates nothing there.
    public static void DeleteHumanAction(IntPtr humanAction)
    {
    }

    // Copies one human-action result struct into another (both allocated by the caller).
    public static void CopyHumanAction(IntPtr src, IntPtr dst)
    {
        if (src == IntPtr.Zero || dst == IntPtr.Zero)
        {
            return;
        }
        int size = Marshal.SizeOf(typeof(STHumanAction));
        byte[] tmp = new byte[size];
        Marshal.Copy(src, tmp, 0, size);
        Marshal.Copy(tmp, 0, dst, size);
    }
}

public static class STMobileAvatar
{
    public const int ExpressionCount = 54;

    public static STCommon.ResultCode CreateInstanceFromBuffer(ref IntPtr handle, byte[] buffer, int length)
    {
        handle = IntPtr.Zero;
        return STStandIn.Refused;
    }

    public static STCommon.ResultCode SetAvatarMethod(IntPtr handle, bool enable)
    {
        return STStandIn.ForHandle(handle);
    }

    public static STCommon.ResultCode GetExpression(IntPtr handle, int width, int height, STRotateType orientation,
        IntPtr faceInfo, float[] expressions)
    {
        return STStandIn.ForHandle(handle);
    }

    public static STCommon.ResultCode CalcHeadPose(IntPtr handle, int width, int height, float fov, int pointCount,
        float[] imagePoints, float[] objectPoints, float[] translation, float[] rotation)
    {
        return STStandIn.ForHandle(handle);
    }

    public static STCommon.ResultCode PinchFace(IntPtr handle, int width, int height, STRotateType orientation,
        IntPtr faceInfo, bool isMale, float[] transforms, int boneCount, int[] features, int featureCount)
    {
        return STStandIn.ForHandle(handle);
    }

    public static STCommon.ResultCode LoadAutoPinchConfigFromBuffer(IntPtr handle, bool use240,
        byte[] eyebrowDb, int eyebrowDbLength, byte[] database, int databaseLength, byte[] standard, int standardLength)
    {
        return STStandIn.ForHandle(handle);
    }

    public static STCommon.ResultCode LoadAutoPinchConfig(IntPtr handle, bool use240, string eyebrowDbPath,
        string databasePath, string standardPath)
    {
        return STStandIn.ForHandle(handle);
    }

    public static void DestroyInstance(IntPtr handle)
    {
    }
}

public static class STMobileFaceFeature
{
    public static STCommon.ResultCode CreateInstance(string modelPath, ref IntPtr handle)
    {
        handle = IntPtr.Zero;
        return STStandIn.Refused;
    }

    public static STCommon.ResultCode AddSubModelFromBuffer(IntPtr handle, byte[] buffer, uint length)
    {
        return STStandIn.ForHandle(handle);
    }

    public static STCommon.ResultCode DetectFeature(IntPtr handle, IntPtr faces, STGender[] genders, int faceCount,
        byte[] image, STPixelFormat pixelFormat, int width, int height, int stride, STRotateType orientation,
        ulong config, IntPtr[] features)
    {
        return STStandIn.ForHandle(handle);
    }

    public static void Destroy(IntPtr handle)
    {
    }
}

public static class STMobileFaceAttribute
{
    public static STCommon.ResultCode CreateInstanceFromBuffer(byte[] buffer, uint length, ref IntPtr handle)
    {
        handle = IntPtr.Zero;
        return STStandIn.Refused;
    }

    public static STCommon.ResultCode Detect(IntPtr handle, byte[] image, STPixelFormat pixelFormat, int width, int height,
        int stride, IntPtr faces, int faceCount, IntPtr[] attributes)
    {
        return STStandIn.ForHandle(handle);
    }

    public static void Destroy(IntPtr handle)
    {
    }
}
