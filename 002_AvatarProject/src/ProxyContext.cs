/*
 * Tracks avatar-mode state for a camera-driven face pipeline and sends fixed 320x240 frames to
 * native face detection calls. InitProxy turns avatar mode on and starts the camera, and
 * UnInitProxy turns it off and stops the camera. Both frame methods read the camera rotation
 * through getRotate or use a fixed pixel format, and take their row stride from
 * STCommon.getImageStride. GetHummAttExt passes the first entry of mFaceInfos as the tracked face.
 * CanProcessAvatar and CanProcessAtt gate that work on a nonzero native handle and a nonempty face
 * list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Video;
using Debug = UnityEngine.Debug;

public class ProxyContext {

    private bool isAvatarMode = false;

    /// <summary>
    /// Native handle for the face attribute detector. initHumanAttAction writes it by reference,
    /// and CanProcessAtt compares it with IntPtr.Zero before any detection.
    /// </summary>
    private IntPtr humanAttActionHandle = IntPtr.Zero;

    private IntPtr avatarHandle = IntPtr.Zero;

    /// <summary>
    /// GetHummAttExt reads only index 0, so both Can-checks reject a null or empty array before it
    /// is touched.
    /// </summary>
    private STMobileFaceInfo[] mFaceInfos;

    private bool isAvatarExpRotation = false;
    private bool isAvatarExpBS = false;
    public bool IsAvatarMode {
        get { return isAvatarMode; } }
    public bool IsAvatarExpRotation {
        get { return isAvatarExpRotation; } set { isAvatarExpRotation = value; }
    }
    public bool IsAvatarExpBS {
        set { isAvatarExpBS = value; } get { return isAvatarExpBS; }
    }

    #region GET
    public float[] MExpressionArray {
        get {
            return STHumanActionManager.Instance.MExpressionArray;
        }
    }
    #endregion
    public STMobile106 GetMobile106()
    {
        return STHumanActionManager.Instance.GetFirstHumanMobile106();
    }


    public WebCamTexture InitProxy()
    {
        // Setting the flag repeats harmlessly, but StartCamera is still called on every InitProxy
        // call.
        if (!isAvatarMode) {
            isAvatarMode = true;
        }
        // 启动摄像头
        WebCamTexture tTempWeb = WebCamTools.Instance.StartCamera(true);

        return tTempWeb;
    }
    public void UnInitProxy() {
        isAvatarMode = false;
        WebCamTools.Instance.StopCamera();
    }

    public bool CanProcessAvatar()
    {
        // The checks run in order and log only the first failing reason. For example, a zero
        // handle is reported even when the face list is also empty.
        if (avatarHandle == IntPtr.Zero)
        {
            DebugHelper.LogError("avatarHandle is zero");
            return false;
        }
        if (mFaceInfos == null)
        {
            DebugHelper.LogError("mFaceInfos is null");
            return false;
        }
        if (mFaceInfos.Length == 0)
        {
            DebugHelper.LogError("mFaceInfos Length 0");
            return false;
        }
        return true;
    }

    public bool CanProcessAtt()
    {
        // Same checks as CanProcessAvatar, except that the attribute handle is tested instead of
        // the avatar handle.
        if(humanAttActionHandle == IntPtr.Zero)
        {
            DebugHelper.LogError("humanAttActionHandle is zero");
            return false;
        }
        if (mFaceInfos == null)
        {
            DebugHelper.LogError("mFaceInfos is null");
            return false;
        }
        if (mFaceInfos.Length == 0)
        {
            DebugHelper.LogError("mFaceInfos Length 0");
            return false;
        }
        return true;
        
    }

   public STRotateOrientation getRotate()
    {
        // The switch always overwrites this value. An angle of 90 maps to kClockwise90, while 0 or
        // any angle other than 90, 180 or 270 falls to kClockwise0.
        STRotateOrientation tRotate = STRotateOrientation.kClockwise180;
        switch (WebCamTools.Instance.CamStreamData.videoRotationAngle) {
            case 90:
                tRotate = STRotateOrientation.kClockwise90;
                break;
            case 180:
                tRotate = STRotateOrientation.kClockwise180;
                break;
            case 270:
                tRotate = STRotateOrientation.kClockwise270;
                break;
            default:
                tRotate = STRotateOrientation.kClockwise0;
                break;
        }
        return tRotate;
    }

    // 获取human action avataer handle
    public bool GetHumanAvatarHandle(byte[] image)
    {
        STRotateOrientation tRotate = getRotate();
        // The buffer is read as RGBA8888 at exactly 320x240, so the stride is 4 x 320 = 1280
        // bytes. The orientation enum is cast straight to STRotateType, so the two enums must
        // share numeric values.
        return STHumanActionManager.Instance.GetHumanAvatarHandle(image, STPixelFormat.ST_PIX_FMT_RGBA8888, 320,
    240, STCommon.getImageStride(STPixelFormat.ST_PIX_FMT_RGBA8888, 320),
    (STRotateType)tRotate);
    }

    public void GetHummAttExt(byte[] image)
    {
        if (!CanProcessAtt())
            return;
        IntPtr[] humanAttResult = new IntPtr[32];
        // Unlike the avatar path, this call reads the buffer as BGR888 with stride 3 x 320 = 960.
        // It passes a face count of 1 with the first face's 106 points, and humanAttResult offers
        // 32 slots for the output pointers.
        STCommon.ResultCode result = STMobileFaceAttribute.Detect(humanAttActionHandle,
            image, STPixelFormat.ST_PIX_FMT_BGR888, 320, 240,
            STCommon.getImageStride(STPixelFormat.ST_PIX_FMT_BGR888, 320),
            Utility.GetFace106Info(mFaceInfos[0].face106),
            1, humanAttResult);
        // A failed detect is only logged, and the loop below still walks all 32 slots.
        if (result != STCommon.ResultCode.ST_OK)
        {
            DebugHelper.LogError("human attribute detect " + result);
        }

        for(int i=0;i< humanAttResult.Length; i++)
        {
            string ss = "";
            float[] tFloat = new float[32];
            Utility.GetAttInfo(humanAttResult[i], ref tFloat);
            for (int j=0;j< 32; j++)
            {
                // Each score is scaled by 10 and truncated toward zero, so 0.87 logs as 8 and
                // -0.15 logs as -1.
                ss += "=======" +"["+ j + "],"+((int)(tFloat[j]*10));
            }
            DebugHelper.LogError("p_attributes_num_array:" +ss);
        }
    }
#region h5 使用的作为参数调整  

    private void GetHumanAtt(byte[] image)
    {

    }

    private void initHumanAttAction()
    {
        var www1 = new WWW(STAssetsModelHelper.getFaceAttributeModel());
        // Spins until the model file finishes loading, which blocks the calling thread for the
        // whole read.
        while (!www1.isDone) { }

        // On success the native side writes the new handle into humanAttActionHandle, after which
        // CanProcessAtt can pass.
        STCommon.ResultCode result = STMobileFaceAttribute.CreateInstanceFromBuffer(www1.bytes, (uint)www1.bytes.Length, ref humanAttActionHandle);
        if (result != STCommon.ResultCode.ST_OK)
        {
            DebugHelper.LogError("create humanAction instance error ,code is " + result);
        }
        www1.Dispose();
    }

#endregion

    private void initHumanAction()
    {

    }
}
