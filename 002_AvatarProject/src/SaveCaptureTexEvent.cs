using System;
using UnityEngine;

/// <summary>
/// Asks for snapshots of an avatar (SaveCaptureTexCommand does them): a pose shot (Pose) or the
/// head and pose shots (HeadAndPose); the callbacks report the outcome.
/// </summary>
public class SaveCaptureTexEvent : AvatarEvent
{
    public Transform avatar;
    public ECaptureTexType type;
    public bool isAsync;
    /// <summary>Name of the action or pose the shot is of.</summary>
    public string dataName;
    /// <summary>Destroy the avatar once the shots are done.</summary>
    public bool AutoDestroyAvatar;

    public Action OnHeadSuccess;
    public Action onHeadFailed;
    public Action OnPoseSuccess;
}
