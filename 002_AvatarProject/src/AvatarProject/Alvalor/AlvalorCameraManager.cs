/*
 * Drives a device camera into a preview image and, each frame, runs face detection on it to pose
 * an avatar. Update first waits for camera permission and then restarts the camera; after that it
 * rotates and mirrors the preview, works out two rotations, fills a native human-action buffer
 * through STFaceDetectManager and feeds the first face found to the AvatarDriver. Starting,
 * switching facing and changing resolution all destroy and rebuild the WebCamTexture. Init,
 * SetCameraSize and the handler UpdateCamSizeHandler report the preview size to a listener.
 * OnDestroy stops the camera and frees the native buffer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Android;
using System.Collections;
using AvatarProject;
namespace AvatarProject.Alvalor
{
    public class AlvalorCameraManager
    {
        private RawImage m_CamImage;
        private WebCamTexture m_WebCamera;
        private string m_DeviceName;
        public Vector2 m_CameraSize;
        public float m_CameraFPS;
        public AvatarDriver m_Driver;
        /// <summary>
        /// Stays false until Update sees both webcam and camera permission; until then Update only
        /// polls and returns.
        /// </summary>
        private bool isGetPermision = false;
        /// <summary>
        /// Preview size in screen pixels; it is sent through UpdateCamSizeHandler and used, with
        /// width and height swapped, as the size of the camera image.
        /// </summary>
        private float mPreHeight = 0;
        private float mPreWidth = 0;
        /// <summary>
        /// Capture size last requested from the camera, not the size the device actually delivers.
        /// </summary>
        private int mCamWidth;
        private int mCamHeight;
        /// <summary>
        /// Invoked with the preview width and height by Init and SetCameraSize without a null
        /// check, so it must be assigned before either runs.
        /// </summary>
        public System.Action<int, int> UpdateCamSizeHandler;
        STFaceDetectManager faceDetectMgr = new STFaceDetectManager();
        bool m_IsFrontFacing = true;
        /// <summary>
        /// Native buffer allocated when the manager is constructed, written by detection every
        /// frame and freed in Destroy.
        /// </summary>
        private System.IntPtr m_HumanAction = STHumanAction.NewHumanActionPointer();
        /// <summary>
        /// One frame description reused and overwritten on every Update.
        /// </summary>
        CapturedFrame frame = new CapturedFrame();

        public void Init()
        {
            mPreWidth = Screen.width;
            // Gives a 16:9 portrait preview, for example a 1080 pixel wide screen yields 1920.
            mPreHeight = (int)(mPreWidth * 16f / 9f);
            syncStartWebCamera();
            UpdateCamSizeHandler((int)mPreWidth, (int)mPreHeight);
        }

        private void Destroy()
        {
            // The detector result is deleted before the pointer that holds it, because the second
            // call takes the pointer by ref.
            STMobileHumanAction.DeleteHumanAction(m_HumanAction);
            STHumanAction.DeleteHumanActionPointer(ref m_HumanAction);
        }

        public void PlayCamera()
        {
            if (m_WebCamera != null)
            {
                m_WebCamera.Play();
            }
        }
        /// <summary>
        /// 停止摄像头视频
        /// </summary>
        public void StopCamera()
        {
            if (m_WebCamera != null)
            {
                m_WebCamera.Stop();
            }
        }


        /// <summary>
        /// 暂停摄像头视频
        /// </summary>
        public void PauseCamera()
        {
            if (m_WebCamera != null)
            {
                m_WebCamera.Pause();
            }
        }

        /// <summary>
        /// 接收摄像头视频
        /// </summary>
        public void Update()
        {
            if(!isGetPermision)
            {
                // Both the Unity webcam authorization and the Android camera permission are needed
                // before the camera is restarted.
                if (Application.HasUserAuthorization(UserAuthorization.WebCam) && Permission.HasUserAuthorizedPermission(Permission.Camera))
                {
                    isGetPermision = true;
                    // A camera opened before permission was granted is stopped and destroyed, then
                    // a new one is opened.
                    StopCamera();
                    if (m_WebCamera != null)
                    {
                        UnityEngine.Object.Destroy(m_WebCamera);
                    }
                    syncStartWebCamera();
                }
                return;
            }
            // Clears only the color buffer to black and leaves depth untouched.
            GL.Clear(false, true, Color.black);
            if (m_WebCamera == null)
            {
                return;
            }
            if (m_CamImage != null)
            {
                // x flips a vertically mirrored feed, y mirrors the front camera, and z turns the
                // image back against the sensor rotation, so 90 maps to 270 and 270 maps to 90.
                var imageRotationAngle = new Vector3(0, 0, 0);
                if (m_WebCamera.videoVerticallyMirrored)
                {
                    imageRotationAngle.x = 180;
                }
                if (m_IsFrontFacing)
                {
                    imageRotationAngle.y = 180;
                }
                switch (m_WebCamera.videoRotationAngle)
                {
                    case 90:
                        imageRotationAngle.z = 270;
                        break;
                    case 180:
                        imageRotationAngle.z = 180;
                        break;
                    case 270:
                        imageRotationAngle.z = 90;
                        break;
                }
                SetImageTransform(imageRotationAngle);
            }
            
            frame.m_CapturedFrameRef = m_WebCamera;
            frame.m_ShouldFlipUpDown = m_WebCamera.videoVerticallyMirrored;
            frame.m_ShouldFlipLeftRight = m_IsFrontFacing;
            // Rotation of the camera surface itself; it goes to UpdateHeadPose, while detection
            // uses the orientation-based rotation chosen below.
            var rotateType = STRotateType.ST_CLOCKWISE_ROTATE_0;
            switch (m_WebCamera.videoRotationAngle)  // surface想对于屏幕的角度(摄像头相对于屏幕)
            {
                case 90: rotateType = STRotateType.ST_CLOCKWISE_ROTATE_90; break;
                case 180: rotateType = STRotateType.ST_CLOCKWISE_ROTATE_180; break;
                case 270: rotateType = STRotateType.ST_CLOCKWISE_ROTATE_270; break;
                default: rotateType = STRotateType.ST_CLOCKWISE_ROTATE_0; break;
            }
            switch (Input.deviceOrientation)  // 屏幕相对于重力方向的角度
            {
                case DeviceOrientation.Portrait: frame.m_ToBeRotateType = m_IsFrontFacing ? STRotateOrientation.kClockwise270 : STRotateOrientation.kClockwise90; break; // 相机正向屏幕,人脸是水平的
                case DeviceOrientation.LandscapeLeft: frame.m_ToBeRotateType = m_IsFrontFacing ? STRotateOrientation.kClockwise180 : STRotateOrientation.kClockwise0; break; // 相机向左,人脸是垂直的(正)
                case DeviceOrientation.PortraitUpsideDown: frame.m_ToBeRotateType = m_IsFrontFacing ? STRotateOrientation.kClockwise90 : STRotateOrientation.kClockwise270; break; // 相机反向屏幕,人脸是水平的
                case DeviceOrientation.LandscapeRight: frame.m_ToBeRotateType = m_IsFrontFacing ? STRotateOrientation.kClockwise0 : STRotateOrientation.kClockwise180; break; // 相机向右,人脸是垂直的(反)
                default: frame.m_ToBeRotateType = STRotateOrientation.kClockwise0; break;  // 保持水平
            }
            if (m_Driver)
            {
                m_Driver.m_Avatar.m_Rotate = (STRotateType)frame.m_ToBeRotateType;  // 需要旋到水平,init==90
            }
            frame.m_VirtualDistance = 1f;   // 真实人脸30-50cm,虚拟人脸1m开外

            // Detection writes its results into the native m_HumanAction buffer, which is then
            // copied into a managed struct.
            faceDetectMgr.syncDetect(m_WebCamera, m_IsFrontFacing, (STRotateType)frame.m_ToBeRotateType,
                m_HumanAction, m_Driver.m_Avatar.m_Expressions);
            STHumanAction humanAction = STHumanAction.ParseIntptrToStruct(m_HumanAction);
            if (humanAction.face_count > 0 && m_Driver != null)
            {
                m_Driver.gameObject.SetActive(true);
                // Only the first detected face drives the head, eye and expression updates.
                STMobileFaceInfo faceInfo = humanAction.GetFaceInfos()[0];
                m_Driver.UpdateHeadPose(m_WebCamera.width, m_WebCamera.height, rotateType, faceInfo);
                m_Driver.UpdateEyePose(faceInfo);
                m_Driver.updateSensetimeExpression();
                m_Driver.SetNeedUpdateAvatar(true);
            }
            else if(m_Driver != null)
            {
                // With no face in view the avatar object is hidden, and it is shown again on the
                // next frame that finds a face.
                m_Driver.gameObject.SetActive(false);
            }
        }

        public IEnumerator CreateHumanAction()
        {
            
            yield return null;
        }


        /// <summary>
        /// 销毁摄像头对象
        /// </summary>
        public void OnDestroy()
        {
            
            StopCamera();
            // Stops the camera first so no frame is in use while the native buffer is freed.
            Destroy();
        }
        /// <summary>
        /// 获取web摄像头
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetWebCamera()
        {
            // Asks for webcam authorization and opens the camera only if it was granted.
            yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
            if (Application.HasUserAuthorization(UserAuthorization.WebCam))
            {
                //剩下的2个参数是寻找最近的摄像头所规定的摄像头大小
                //WebCamTexture是获取摄像头组件图像的数据.获取图像
                foreach (WebCamDevice device in WebCamTexture.devices)
                {
                    // Picks the first device whose facing matches; if none matches, m_DeviceName
                    // keeps its previous value.
                    if (device.isFrontFacing == m_IsFrontFacing)
                    {
                        m_DeviceName = device.name;
                        break;
                    }
                }

                // 720x1280 at 30 fps is only a request; the camera picks its closest supported
                // mode, which GetCamSize reports.
                m_WebCamera = new WebCamTexture(m_DeviceName, 720, 1280, 30);

                m_WebCamera.requestedFPS = 30f;
                if (m_CamImage != null)
                {
                    m_CamImage.texture = m_WebCamera;
                }
                m_WebCamera.Play();
            }
        }

        /// <summary>
        /// 获取web摄像头
        /// </summary>
        /// <returns></returns>
        public bool syncStartWebCamera()
        {
            //剩下的2个参数是寻找最近的摄像头所规定的摄像头大小
            //WebCamTexture是获取摄像头组件图像的数据.获取图像
            foreach (WebCamDevice device in WebCamTexture.devices)
            {
                if (device.isFrontFacing == m_IsFrontFacing)
                {
                    m_DeviceName = device.name;
                    break;
                }
            }

            m_WebCamera = new WebCamTexture(m_DeviceName, 720, 1280, 30);
            // Records the requested size; unlike GetWebCamera, this path opens the camera without
            // asking for authorization.
            mCamHeight = 1280;
            mCamWidth = 720;
            m_WebCamera.requestedFPS = 30f;
            if (m_CamImage != null)
            {
                m_CamImage.texture = m_WebCamera;
            }
            m_WebCamera.Play();
            // Returns true in every case.
            return true;
        }

        public void SwitchCameraFacing()
        {
            // The facing flag flips before the old texture is destroyed, so the coroutine looks
            // for a device of the new facing; until it finishes, Update returns early on the null
            // texture.
            m_IsFrontFacing = !m_IsFrontFacing;
            
            PauseCamera();
            UnityEngine.Object.Destroy(m_WebCamera);
            m_WebCamera = null;
            Coroutines.Run(GetWebCamera());
        }

        public void SetCameraSize(int type)
        {
            Coroutines.Run(SetCameraSizeAsync(type));
        }

        private void SetImageTransform(Vector3 rot)
        {
            m_CamImage.rectTransform.eulerAngles = rot;
            // Width and height are swapped so that a portrait preview turned by 90 or 270 degrees
            // around z still covers the preview area.
            m_CamImage.rectTransform.sizeDelta = new Vector2(mPreHeight, mPreWidth);
        }
        private IEnumerator SetCameraSizeAsync(int type)
        {
            StopCamera();
            UnityEngine.Object.Destroy(m_WebCamera);
            m_Driver.SetAvatarVisable(false);
            m_WebCamera = null;
            // 480x640 is the capture size for type 1 and for any unknown type; an unknown type
            // also leaves the preview size unchanged.
            int w = 480, h= 640;
            switch(type)
            {
                case 0:
                    mPreWidth = Screen.width;
                    mPreHeight = mPreWidth * 16f / 9f;
                    w = 720;
                    h = 1280;
                    break;
                case 1:
                    mPreWidth = Screen.width;
                    mPreHeight = mPreWidth * 4f / 3f;
                    break;
                case 2:
                    w = 1080;
                    h = 1920;
                    mPreHeight = Screen.height;
                    // The preview fills the screen height at 9:16 and is capped at the screen
                    // width, for example height 2340 gives 1316.25, which is cut to a 1080 wide
                    // screen.
                    mPreWidth = Screen.height * ((float)w / (float)h);
                    mPreWidth = mPreWidth > Screen.width ? Screen.width : mPreWidth;
                    break;
             }
            
            mCamWidth = w;
            mCamHeight = h;
            CreateWebCam(w, h);
            // The avatar stays hidden for 0.2 seconds while the new camera starts.
            UpdateCamSizeHandler((int)mPreWidth, (int)mPreHeight);
            yield return new WaitForSeconds(0.2f);
            m_Driver.SetAvatarVisable(true);
        }

        private void CreateWebCam(int w, int h)
        {
            // Depends on a device name cached by an earlier camera start.
            if (string.IsNullOrEmpty(m_DeviceName))
            {
                throw new ArgumentNullException("No Camera Name Find in Cache");
            }
            m_WebCamera = new WebCamTexture(m_DeviceName, w, h, 30);
            if (m_CamImage != null)
            {
                m_CamImage.texture = m_WebCamera;
            }
            m_WebCamera.Play();
        }
        /// <summary>
        /// 返回摄像头对象
        /// </summary>
        /// <returns></returns>
        public WebCamTexture GetTexture()
        {
            return m_WebCamera;
        }

        public Vector2 GetCamSize()
        {
            // Returns the size the camera actually delivers, or zero when no camera exists.
            if (m_WebCamera != null)
            {
                return new Vector2(m_WebCamera.width, m_WebCamera.height);
            }
            return new Vector2(0, 0);
        }

        public void SetCamImage(RawImage image)
        {
            m_CamImage = image;
            // The image can be set before or after the camera starts; either way it ends up
            // showing the current texture.
            if (m_WebCamera != null) {
                m_CamImage.texture = m_WebCamera;
            }
        }
    }
}
