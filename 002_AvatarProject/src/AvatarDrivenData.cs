using UnityEngine;

/// <summary>
/// The driving state of one avatar: which parts follow the tracked face (drivenType), the tracked
/// head angles, face points and expression weights, and the avatar's bones, mesh and rest values
/// the drive starts from. A class, so the copies Driven hands back share one state.
/// </summary>
public class AvatarDrivenData
{
    public bool isNeedInitDriven;
    public DrivenType drivenType;
    public Vector2 depthVaule;

    public Transform avatarTrs;
    public Vector3 avatarPos;
    public SkinnedMeshRenderer skinMeshRenderer;
    public Transform headJoint;
    public AvatarRotData headData;
    public AvatarRotData bodyData;
    public EyePinchState leftEyeState;
    public EyePinchState rightEyeState;

    public float pitch;
    public float yaw;
    public float roll;
    public STPoint[] points_array;
    public STRotateType m_Rotate;
    public int CameraW;
    public int CameraH;
    public float[] m_Expressions;
    public Vector3[] alignObjPoints;

    /// <summary>
    /// Takes the avatar to drive: its transform and rest position, its body mesh, and zeroed
    /// expression weights.
    /// </summary>
    public void InitExpressions(GameObject avatar)
    {
        m_Expressions = new float[STMobileAvatar.ExpressionCount];
        if (avatar == null)
            return;
        avatarTrs = avatar.transform;
        avatarPos = avatarTrs.localPosition;
        var body = avatarTrs.Find(AvatarProject.AvatarTexture.AvatarBodyMeshName);
        skinMeshRenderer = body == null ? null : body.GetComponent<SkinnedMeshRenderer>();
    }

    public bool CheckDrivenType(DrivenType type)
    {
        return (drivenType & type) != 0;
    }

    /// <summary>
    /// Puts the driven bones back at rest and lets go of the avatar.
    /// </summary>
    public void DisPose()
    {
        if (headData.obj != null)
            headData.obj.localEulerAngles = headData.objRot;
        if (bodyData.obj != null)
            bodyData.obj.localEulerAngles = bodyData.objRot;
        if (avatarTrs != null)
            avatarTrs.localPosition = avatarPos;
        avatarTrs = null;
        skinMeshRenderer = null;
        headJoint = null;
        points_array = null;
    }
}

/// <summary>
/// A driven bone and its rest rotation (empty until the drive starts).
/// </summary>
public struct AvatarRotData
{
    public Transform obj;
    public Vector3 objRot;
}

/// <summary>
/// An eyelid bone that moves from its rest point (in head space) along OffsetDir as the eye shuts.
/// </summary>
public struct EyePinchState
{
    public Transform EyeBone02;
    public Vector3 OriginPos02;
    public Vector3 OffsetDir;
}
