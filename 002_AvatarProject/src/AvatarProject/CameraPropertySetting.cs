/*
 * Static presets that put the AvatarManager main camera into one view per avatar screen:
 * perspective views for the person, no-dialog, face-change and dress screens, and orthographic
 * views for pitch-face shots. Each preset sets the projection, then field of view or size, local
 * position and local Euler angles. A write is skipped when the current value already matches, and
 * Unity's Vector3 comparison treats nearly equal vectors as equal. No state is kept besides the
 * preset vectors, so the last call decides the view.
 */
using UnityEngine;

namespace AvatarProject
{
    public class CameraPropertySetting
    {
        /// <summary>
        /// Person-scene pose: the camera is raised 2.93 units and pitched 11.46 degrees about x,
        /// and the no-dialog view reuses this rotation.
        /// </summary>
        private static Vector3 mPersonCamPos = new Vector3(0, 2.93f, 0);
        private static Vector3 mPersonCamRotation = new Vector3(11.46f, 0, 0);
        
        private static Vector3 mPitchFaceCamPos = new Vector3(0, 0.35f, 0);
        private static Vector3 mPitchFaceCamRotation = new Vector3(0f, 0f, 0f);
        
        private static Vector3 mFaceChangeCamPos = new Vector3(0, 0.65f, 0);
        private static Vector3 mFaceChangeCamRotation = new Vector3(10, 0, 0);

        //自己的头像没有衣服整装，游客模式就没有隐藏avatar（为了隐藏），所以让没有挡住avatar
        private static Vector3 mPersonCamPosNoneDialog = new Vector3(0, 2.85f, 0);

        /// <summary>
        /// Perspective with a 30 degree vertical field of view; orthographic is switched off first
        /// because the field of view only applies to a perspective camera.
        /// </summary>
        public static void SetMainCameraToPersonAgeScene()
        {
            var camera = MonoSingleton<AvatarManager>.instance.mMainCamera;

            camera.orthographic = false;
            if (camera.fieldOfView != 30)
            {
                camera.fieldOfView = 30;
            }               

            if (camera.transform.localPosition != mPersonCamPos)
            {
                camera.transform.localPosition = mPersonCamPos;
            }
            if (camera.transform.localEulerAngles != mPersonCamRotation)
            {
                camera.transform.localEulerAngles = mPersonCamRotation;
            }
        }

        /// <summary>
        /// Same rotation as the person scene, but a 28 degree field of view and the camera 0.08
        /// units lower (2.85 against 2.93).
        /// </summary>
        public static void SetMainCameraToNoneDialog()
        {
            var camera = MonoSingleton<AvatarManager>.instance.mMainCamera;

            camera.orthographic = false;
            if (camera.fieldOfView != 28)
            {
                camera.fieldOfView = 28;
            }

            if (camera.transform.localPosition != mPersonCamPosNoneDialog)
            {
                camera.transform.localPosition = mPersonCamPosNoneDialog;
            }
            if (camera.transform.localEulerAngles != mPersonCamRotation)
            {
                camera.transform.localEulerAngles = mPersonCamRotation;
            }
        }

        public static void SetMainCameraToFaceChnage()
        {
            var camera = MonoSingleton<AvatarManager>.instance.mMainCamera;

            camera.orthographic = false;
            if (camera.fieldOfView != 40)
            {
                camera.fieldOfView = 40;
            }

            if (camera.transform.localPosition != mFaceChangeCamPos)
            {
                camera.transform.localPosition = mFaceChangeCamPos;
            }
            if (camera.transform.localEulerAngles != mFaceChangeCamRotation)
            {
                camera.transform.localEulerAngles = mFaceChangeCamRotation;
            }
        }

        /// <summary>
        /// Orthographic projection, where size is half the visible height in world units, aimed
        /// straight ahead from 0.35 units up.
        /// </summary>
        public static void SetMainCameraToPitchFace(float size)
        {
            var camera = MonoSingleton<AvatarManager>.instance.mMainCamera;

            camera.orthographic = true;
            camera.orthographicSize = size;

            if (camera.transform.localPosition != mPitchFaceCamPos)
            {
                camera.transform.localPosition = mPitchFaceCamPos;
            }
            if (camera.transform.localEulerAngles != mPitchFaceCamRotation)
            {
                camera.transform.localEulerAngles = mPitchFaceCamRotation;
            }
        }

        /// <summary>
        /// Perspective view that reuses the pitch-face position and zero rotation; only the field
        /// of view changes, 64 degrees unless one is given.
        /// </summary>
        public static void SetMainCameraToChangeDress(float mCameraFov = 64f)
        {
            var camera = MonoSingleton<AvatarManager>.instance.mMainCamera;

            camera.orthographic = false;
            if (camera.fieldOfView != mCameraFov)
            {
                camera.fieldOfView = mCameraFov;
            }

            if (camera.transform.localPosition != mPitchFaceCamPos)
            {
                camera.transform.localPosition = mPitchFaceCamPos;
            }
            if (camera.transform.localEulerAngles != mPitchFaceCamRotation)
            {
                camera.transform.localEulerAngles = mPitchFaceCamRotation;
            }
        }
        /// <summary>
        /// Works on any camera passed in, not only the main one, and a null camera is ignored.
        /// Without pos the camera sits at its parent's origin, and without rotation it gets -10
        /// degrees about x. A given avatar is set to (10, 180, 0), which turns it half round about
        /// y.
        /// </summary>
        public static void SetCustomPitchFaceCamera(Camera cam, float size, GameObject avatar = null, Vector3? pos = null, Vector3? rotation = null)
        {
            if (cam == null) { return; }

            cam.transform.localPosition = pos == null ? Vector3.zero : pos.Value;
            cam.transform.localEulerAngles = rotation == null ? new Vector3(-10, 0, 0) : rotation.Value;

            cam.orthographic = true;
            cam.orthographicSize = size;
            if (avatar != null)
            {
                avatar.transform.localEulerAngles = new Vector3(10, 180, 0);
            }
        }
    }
}
