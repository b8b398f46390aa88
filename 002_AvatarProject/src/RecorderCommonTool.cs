/*
 * Applies recorded data for one frame index to the avatar and camera. It finds the clip covering
 * that frame and sets its blend shapes. When expression rotation is enabled, it also sets head and
 * body rotations and the main camera position. If no clip covers the frame, it resets the camera
 * through the camera manager.
 */
using UnityEngine;

/// <summary>
/// 录制器的状态机中的一些通用方法
/// </summary>
public class RecorderCommonTool
{
    public void PlayAvatarTransform(RecorderStruct recorderStruct, int frameIndex)
    {
        // Ranges are half-open [start, end), and FindLast lets later clips win over overlapping
        // earlier ones; with [0,300) and [200,500), frame 250 uses the second clip.
        var _VideoRECClip = recorderStruct.videoRECClipList.FindLast(x => frameIndex >= x.clipRange[0] && frameIndex < x.clipRange[1]);
        if (_VideoRECClip != null)
        {
            if (_VideoRECClip.BlendShapes.ContainsKey(frameIndex))
            {
                recorderStruct.mMainAvatarAnim?.SetAnimBS(_VideoRECClip.BlendShapes[frameIndex]);
            }

            // Head, body and camera data are applied only when this proxy flag is set; blend
            // shapes are applied regardless.
            if (AvatarManager.Manager<AvatarCreater>().MProxyContext.IsAvatarExpRotation)
            {
                string uid = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
                if (_VideoRECClip.AvatarHeadTransforms.ContainsKey(frameIndex))
                {
                    var item = _VideoRECClip.AvatarHeadTransforms[frameIndex];
                    var _headTransform = AvatarManager.Manager<AvatarCreater>().GetAvatarBoneTransform(EBoneTransform.Head, uid);
                    SetTransformData(_headTransform, uid, frameIndex, item);
                }

                if (_VideoRECClip.AvatarBodyTransforms.ContainsKey(frameIndex))
                {
                    var item = _VideoRECClip.AvatarBodyTransforms[frameIndex];
                    var _bodyTransform = AvatarManager.Manager<AvatarCreater>().GetAvatarBoneTransform(EBoneTransform.Body, uid);
                    SetTransformData(_bodyTransform, uid, frameIndex, item);
                }

                if (_VideoRECClip.MainCameraTransforms.ContainsKey(frameIndex) && MonoSingleton<AvatarManager>.instance.mMainCamera != null)
                {
                    MonoSingleton<AvatarManager>.instance.mMainCamera.transform.localPosition = _VideoRECClip.MainCameraTransforms[frameIndex].position;
                }

            }

        }
        else
        {
            AvatarManager.Manager<CameraMgr>().SetMainCamPos(true);
        }

    }


    /// <summary>
    /// Only the local rotation is applied, and a missing transform is skipped.
    /// </summary>
    private void SetTransformData(Transform head, string uid, int frameIndex, AvatarRotationTransform aTransform)
    {
        if (head != null)
        {
            head.localRotation = aTransform.rotation;
        }
    }
}
