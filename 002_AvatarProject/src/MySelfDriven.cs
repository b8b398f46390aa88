/*
 * Feeds webcam face tracking into AvatarDrivenData for Driven. Each CalculData call updates the
 * camera and works out two rotation settings. It then runs synchronous detection, which writes the
 * human-action result into a native buffer and the expressions straight into data.m_Expressions.
 * The first face's angles, landmarks, rotation and camera size are copied into the data; with no
 * face, the avatar is put back to rest. Destory releases the camera and the native buffer.
 */
using UnityEngine;

public class MySelfDriven
{
    public bool IsSelfDriven { get; private set; } = false;

    /// <summary>
    /// The native buffer is created here and released by Destory.
    /// </summary>
    private System.IntPtr m_HumanAction = STHumanAction.NewHumanActionPointer();
    private bool m_IsFrontFacing = true;

    STFaceDetectManager faceDetectMgr = new STFaceDetectManager();
    STRotateType headRotateType;

    AvatarProject.WebCameraManager mWebCamMgr;

    CapturedFrame frame;

    AnimComponent anim;

    public MySelfDriven(AvatarDrivenData data)
    {
        mWebCamMgr = new AvatarProject.WebCameraManager();
        mWebCamMgr.Init();
        MonoSingleton<AvatarManager>.instance.InitHumanAction();


        anim = data.avatarTrs.GetComponent<AnimComponent>();
    }

    public AvatarDrivenData CalculData(AvatarDrivenData data)
    {
        // Cleared on every call, so it is true only for a frame in which a face was found.
        IsSelfDriven = false;

        mWebCamMgr.Update();

        if (mWebCamMgr.IsCameraReady)
        {
            // Must run before syncDetect, which reads the frame.m_ToBeRotateType set here.
            CaculateRotateType();

            faceDetectMgr.syncDetect(mWebCamMgr.GetTexture(), m_IsFrontFacing, (STRotateType)frame.m_ToBeRotateType, m_HumanAction, data.m_Expressions);
            STHumanAction humanAction = STHumanAction.ParseIntptrToStruct(m_HumanAction);
            
            if (humanAction.face_count > 0)
            {
                // Only the first detected face drives the avatar.
                var mStMobile106 = humanAction.GetFaceInfos()[0].face106;
                data.yaw = mStMobile106.yaw;
                data.pitch = mStMobile106.pitch;
                data.roll = mStMobile106.roll;
                data.points_array = mStMobile106.points_array;
                // headRotateType and the camera size set next are what Driven's RotateKeypoint and
                // CalcImagePoints use to place the landmarks.
                data.m_Rotate = headRotateType;
                data.CameraW = mWebCamMgr.GetTexture().width;
                data.CameraH = mWebCamMgr.GetTexture().height;

                IsSelfDriven = true;
            }
            else
            {
                ResetAvatar(data);
            }
        }

        return data;
    }

    public void Stop()
    {
        mWebCamMgr.StopCamera();
    }

    public void Play()
    {
        mWebCamMgr.PlayCamera();
    }

    public void Destory()
    {
        mWebCamMgr.OnDestroy();
        STHumanAction.DeleteHumanActionPointer(ref m_HumanAction);
    }

    public void ResetAvatar(AvatarDrivenData data)
    {
        // Only the head bone is checked; the body and eye transforms are then used without a
        // check.
        if (data.headData.obj != null)
        {
            data.headData.obj.localRotation = Quaternion.Euler(data.headData.objRot);
            data.bodyData.obj.localRotation = Quaternion.Euler(data.bodyData.objRot);
            data.leftEyeState.EyeBone02.position = data.headJoint.TransformPoint(data.leftEyeState.OriginPos02);
            data.rightEyeState.EyeBone02.position = data.headJoint.TransformPoint(data.rightEyeState.OriginPos02);
        }

        data.avatarTrs.localPosition = data.avatarPos;

        if (anim == null)
        {
            anim = data.avatarTrs.GetComponent<AnimComponent>();
        }

        anim.ResetBlendShap();
    }

    void CaculateRotateType()
    {
        // Angles other than 90, 180 and 270 count as no rotation.
        switch (mWebCamMgr.GetTexture().videoRotationAngle)
        {
            case 90:
                headRotateType = STRotateType.ST_CLOCKWISE_ROTATE_90;
                break;
            case 180:
                headRotateType = STRotateType.ST_CLOCKWISE_ROTATE_180;
                break;
            case 270:
                headRotateType = STRotateType.ST_CLOCKWISE_ROTATE_270;
                break;
            default:
                headRotateType = STRotateType.ST_CLOCKWISE_ROTATE_0;
                break;
        }

        // For each device orientation, the front and back cameras get values two apart; FaceUp and
        // unlisted orientations use the portrait values.
        switch (Input.deviceOrientation)
        {
            case DeviceOrientation.LandscapeLeft:
                //横平模式 右手边是Home键
                frame.m_ToBeRotateType = (STRotateOrientation) (this.m_IsFrontFacing ? 2 : 0);
                break;
            case DeviceOrientation.PortraitUpsideDown:
                //竖屏 Home键位于手机顶部
                frame.m_ToBeRotateType = (STRotateOrientation) (this.m_IsFrontFacing ? 1 : 3);
                break;
            case DeviceOrientation.LandscapeRight:
                //横平模式 左手边是Home键
                frame.m_ToBeRotateType = (STRotateOrientation) (this.m_IsFrontFacing ? 0 : 2);
                break;

            case DeviceOrientation.Portrait:
            case DeviceOrientation.FaceUp:
            default:
                //竖屏 Home建位于手机底部
                frame.m_ToBeRotateType = (STRotateOrientation) (this.m_IsFrontFacing ? 3 : 1);
                break;
        }
    }
}
