/*
 * Captures a device camera through a WebCamTexture and shows it on a RawImage. On each Update it
 * runs synchronous face detection into a native human-action buffer, and the first detected face
 * drives an AvatarDriver's head pose, expressions and visibility. CheckFrame gates all per-frame
 * work: it waits for Android camera permission and stops the work while mIsSwitching is set.
 * Before a camera switch or an app pause, Camera is rendered into a blurred Texture2D that is
 * shown on an "AnimationTex" overlay while the live feed is dimmed. A camera switch then plays a
 * chain of DOTween tweens, and the last tween's callback restores the canvas, the feed alpha and
 * the flag.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


namespace AvatarProject
{
    /// <summary>
    /// Call order: SetCamImage runs before any start path, because SetImageTransform uses
    /// m_CamImage. WarmTween runs before SwitchCameraFacing, OnOpenGallery or OnAppPause, because
    /// it caches the overlay and canvas they use.
    /// </summary>
    public class ARCameraManager
    {
        /// <summary>
        /// Rendered offscreen to build the blur snapshots, and moved along Z by the switch tweens.
        /// </summary>
        public Camera Camera { get; set; }

        public Vector2 m_CameraSize = new Vector2(0, 0);
        public float m_CameraFPS = 0;  // 根据 华为E20原厂相机测试， 16:9 大分辨率时 FPS 猜测为最大 15 帧，小分辨率时可以支持 30帧
        public AvatarDriver m_Driver;
        /// <summary>
        /// Receives the preview width and height, truncated to int, from SetCameraSizeAsync. It is
        /// invoked without a null check.
        /// </summary>
        public System.Action<int, int> UpdateCamSizeHandler;
        /// <summary>
        /// OnSwitchStart and OnSwitchComplete bracket the switch animation. WarmTween also raises
        /// them; OnOpenGallery and OnAppPause raise neither.
        /// </summary>
        public System.Action OnSwitchStart;
        public System.Action OnSwitchComplete;

        private STFaceDetectManager faceDetectMgr = new STFaceDetectManager();

        // SenseTIme

        private RawImage m_CamImage;
        private WebCamTexture m_WebCamera;
        /// <summary>
        /// Name of the first device whose isFrontFacing matches m_IsFrontFacing. If no device
        /// matches, it keeps its previous value, and CreateWebCam needs it to be non-empty.
        /// </summary>
        private string m_DeviceName = "";
        /// <summary>
        /// Picks the device, and also controls the Y flip in SetImageTransform and the orientation
        /// tables in CaculateRotateType.
        /// </summary>
        private bool m_IsFrontFacing = true;
        /// <summary>
        /// Set once CheckFrame sees Android camera permission. Until then Update does nothing past
        /// that check.
        /// </summary>
        private bool isGetPermision = false;
        /// <summary>
        /// Native result buffer created with the object, filled by syncDetect every frame and read
        /// back in Update. Only Destroy releases it.
        /// </summary>
        private System.IntPtr m_HumanAction = STHumanAction.NewHumanActionPointer();

        /// <summary>
        /// Preview size computed by SetCameraSizeAsync and passed to UpdateCamSizeHandler.
        /// </summary>
        private float mPreHeight;
        private float mPreWidth;
        private int mCamWidth = 0;
        private int mCamHeight = 0;

        /// <summary>
        /// Holds the orientation from CaculateRotateType. Update hands it both to the avatar and to
        /// the detector.
        /// </summary>
        private CapturedFrame frame = new CapturedFrame();

        /// <summary>
        /// Derived from videoRotationAngle and passed to UpdateHeadPose.
        /// </summary>
        private STRotateType headRotateType = STRotateType.ST_CLOCKWISE_ROTATE_0;
        private float countTime = 0;

        Transform animTex;

        /// <summary>
        /// Blur snapshot owned here. It is destroyed and nulled when the switch tween or the resume
        /// fade completes.
        /// </summary>
        Texture2D tex;
        RawImage aniRawImage;
        Canvas canvas;
        /// <summary>
        /// While true, CheckFrame returns false, so detection, pose updates and feed transforms all
        /// stop.
        /// </summary>
        bool mIsSwitching;
        DG.Tweening.Tweener t1, t2, t3, t4, t5;
        /// <summary>
        /// Seconds per tween step. The switch takes three sequential steps, about 0.6 s, plus one
        /// frame.
        /// </summary>
        private float time = 0.2f;
        ///Not use Sync Method
        public void Init()
        {
            // Creates and plays the texture at once without asking for authorization. On Android,
            // CheckFrame recreates it once permission is seen.
            syncStartWebCamera();
            DebugHelper.Log("WEbCameraStarted");
        }
        private void Destroy()
        {
            STHumanAction.DeleteHumanActionPointer(ref m_HumanAction);
        }
        public void PlayCamera()
        {
            if (m_WebCamera != null)
                m_WebCamera.Play();
        }
        public void StopCamera()
        {
            // Only a playing texture is stopped.
            if (m_WebCamera != null && m_WebCamera.isPlaying)
            {
                m_WebCamera.Stop();
            }
        }
        public void PauseCamera()
        {
            if (m_WebCamera != null)
                m_WebCamera.Pause();
        }
        public void Update()
        {
            // The order below matters: the rotation is computed before it reaches the avatar and
            // syncDetect, and detection completes before m_HumanAction is parsed.
            if (!CheckFrame()) return;//帧有效检查
            if (m_CamImage != null)
            {
                // Reapplied every frame, so the RawImage follows changes in angle, mirroring and
                // frame size, including after CreateWebCam, which does not call it.
                SetImageTransform();
            }
            CaculateRotateType();
            if (m_Driver != null)
            {
                m_Driver.m_Avatar.m_Rotate = (STRotateType)frame.m_ToBeRotateType;
            }
            if (faceDetectMgr != null) faceDetectMgr.syncDetect(m_WebCamera, m_IsFrontFacing, (STRotateType)frame.m_ToBeRotateType, m_HumanAction, this.m_Driver.m_Avatar.m_Expressions);

            STHumanAction human = STHumanAction.ParseIntptrToStruct(m_HumanAction);
            //human action parse
            if (human.face_count > 0 && m_Driver != null)// 识别到人脸
            {
                if (m_Driver != null)
                    m_Driver?.SetAvatarVisable(true);
                // Only the first face is used when several are found.
                STMobileFaceInfo face = human.GetFaceInfos()[0];

                // The head pose uses the raw camera size and the angle-based headRotateType, not
                // the device-orientation value in frame.
                m_Driver.UpdateHeadPose(m_WebCamera.width, m_WebCamera.height, headRotateType, face);
                m_Driver.UpdateSensetimeExpression();
            }
            else
            {
                if (m_Driver != null)
                    m_Driver?.SetAvatarVisable(false);
            }

        }
        private bool CheckFrame()
        {
            // CheckFrame returns false when the frame should be skipped: during a switch or pause
            // blur, before permission is granted, or when no texture is playing.
            if (mIsSwitching) return false;
            if (!isGetPermision)
            {
                // On the frame permission first appears, the current texture is stopped, destroyed
                // and recreated, and that frame is still skipped.
                if (UnityEngine.Android.Permission.HasUserAuthorizedPermission(UnityEngine.Android.Permission.Camera))
                {
                    isGetPermision = true;
                    StopCamera();
                    if (m_WebCamera != null)
                    {
                        Object.Destroy(m_WebCamera);
                    }
                    syncStartWebCamera();
                }
                return false;
            }
            // Clears only the color buffer to black, leaving depth alone. This runs every frame
            // after permission, even if the texture is not playing.
            GL.Clear(false, true, Color.black);

            if (m_WebCamera == null || !m_WebCamera.isPlaying)
                return false;
            return true;
        }
        private void CaculateRotateType()
        {
            // Angles other than 90, 180 and 270 fall to the default of 0.
            switch (m_WebCamera.videoRotationAngle)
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

            // Front and back cameras take opposite values in each posture. Portrait, FaceUp and
            // every other orientation share the default.
            switch (Input.deviceOrientation)
            {
                case DeviceOrientation.LandscapeLeft:
                    frame.m_ToBeRotateType = m_IsFrontFacing ? STRotateOrientation.kClockwise180 : STRotateOrientation.kClockwise0;
                    break;
                case DeviceOrientation.PortraitUpsideDown:
                    frame.m_ToBeRotateType = m_IsFrontFacing ? STRotateOrientation.kClockwise90 : STRotateOrientation.kClockwise270;
                    break;
                case DeviceOrientation.LandscapeRight:
                    frame.m_ToBeRotateType = m_IsFrontFacing ? STRotateOrientation.kClockwise0 : STRotateOrientation.kClockwise180;
                    break;
                case DeviceOrientation.Portrait:
                case DeviceOrientation.FaceUp:
                default:
                    frame.m_ToBeRotateType = m_IsFrontFacing ? STRotateOrientation.kClockwise270 : STRotateOrientation.kClockwise90;
                    break;
            }
            RecaculateRotateType();
        }
        /// <summary>
        /// Apple摄像头advice 获取图像后 自己旋转以适配竖直屏幕
        /// 安卓摄像头下 只有摄像头图像数据需要在此基础上再旋转90°
        /// </summary>
        private void RecaculateRotateType()
        {
            // The orientation is kept only when the angle is 270 for the front camera or 90 for
            // the back camera. Any other case moves it two steps around the four-value cycle, so
            // integer 3 becomes 1 and 1 becomes 3.
            if ((headRotateType != STRotateType.ST_CLOCKWISE_ROTATE_270 && m_IsFrontFacing) 
            || (headRotateType != STRotateType.ST_CLOCKWISE_ROTATE_90 && !m_IsFrontFacing))
            {
                frame.m_ToBeRotateType = (STRotateOrientation)(((int)frame.m_ToBeRotateType + 2) % 4);
            }
        }
        private void ChangeRotType()
        {
            // ChangeRotType cycles both rotations over accumulated time: the head type changes
            // every 16 s and the orientation every 4 s. At 20 s both are 1, since (20/16)%4 = 1
            // and (20/4)%4 = 1. Each change is logged.
            countTime += Time.deltaTime;
            // The cast applies to countTime first, so this is integer division of whole seconds.
            STRotateType temp1 = (STRotateType)((int)countTime / 16 % 4);
            STRotateOrientation temp2 = (STRotateOrientation)((int)countTime / 4 % 4);
            if (headRotateType != temp1)
            {
                DebugHelper.Log($"head Rot Type {temp1}");
                DebugHelper.Log($"video Rotation Angle{m_WebCamera.videoRotationAngle}");
                DebugHelper.Log($"device:{Input.deviceOrientation}  Screen:{Screen.orientation}");
                headRotateType = temp1;
            }
            if (temp2 != frame.m_ToBeRotateType)
            {
                DebugHelper.Log($"to be rotate:{temp2}");
                frame.m_ToBeRotateType = temp2;
            }
        }
        public void OnDestroy()
        {
            StopCamera();
            Destroy();
        }

        #region 相机

        /// <summary>
        /// 创建相机，获取前置或者后置相机
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetWebCamera()
        {

            // Without authorization no texture is created. In the switch path m_WebCamera
            // therefore stays null and Update keeps skipping frames.
            yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
            if (Application.HasUserAuthorization(UserAuthorization.WebCam))
            {
                //寻找对应摄像头
                foreach (var device in WebCamTexture.devices)
                {
                    // The break keeps the first matching device.
                    if (device.isFrontFacing == m_IsFrontFacing)
                    {
                        m_DeviceName = device.name;
                        break;
                    }
                }

                int camWidth = m_IsFrontFacing ? 480 : 480;
                int camHeight = m_IsFrontFacing ? 640 : 640;
                m_WebCamera = new WebCamTexture(m_DeviceName, 720, 1280, 30);
                // These requested values replace the constructor's 720x1280 before Play, so
                // 480x640 at 30 fps is what gets requested.
                m_WebCamera.requestedWidth = camWidth;
                m_WebCamera.requestedHeight = camHeight;
                m_WebCamera.requestedFPS = 30;
                if (m_CamImage != null) m_CamImage.texture = m_WebCamera;
                m_WebCamera.Play();

                SetImageTransform();
            }

        }
        /// <summary>
        /// Same device selection and setup as GetWebCamera, but synchronous and without an
        /// authorization request. It always returns true.
        /// </summary>
        public bool syncStartWebCamera()
        {
            //寻找对应摄像头
            foreach (var device in WebCamTexture.devices)
            {
                if (device.isFrontFacing == m_IsFrontFacing)
                {
                    m_DeviceName = device.name;
                    break;
                }
            }

            int camWidth = m_IsFrontFacing ? 480 : 480;
            int camHeight = m_IsFrontFacing ? 640 : 640;
            m_WebCamera = new WebCamTexture(m_DeviceName, 720, 1280, 30);
            m_WebCamera.requestedWidth = camWidth;
            m_WebCamera.requestedHeight = camHeight;
            m_WebCamera.requestedFPS = 30;
            if (m_CamImage != null) m_CamImage.texture = m_WebCamera;
            m_WebCamera.Play();
            SetImageTransform();
            return true;
        }
        /// <summary>
        /// 切换相机
        /// </summary>
        public void WarmTween()
        {
            // Finds the overlay as a sibling named "AnimationTex" under the camera image's parent,
            // and the Canvas on that parent. It then plays the switch animation once without any
            // camera change.
            animTex = m_CamImage.transform.parent.Find("AnimationTex");
            aniRawImage = animTex.GetComponent<RawImage>();
            canvas = m_CamImage.transform.parent.GetComponent<Canvas>();
            StartSwitchAnim();
        }

        public void SwitchCameraFacing()
        {
            //切换摄像头
            m_IsFrontFacing = !m_IsFrontFacing;
            // The snapshot is taken from the current view before the old texture goes away, and
            // mIsSwitching is set so Update stops touching the camera.
            tex = CreateBlurTex();
            aniRawImage.texture = tex;
            animTex.gameObject.SetActive(true);
            mIsSwitching = true;
            SetCamTexFade(0.01f, m_CamImage);

            StartSwitchAnim();
            PauseCamera();
            Object.Destroy(m_WebCamera);
            m_WebCamera = null;
            // GetWebCamera picks a device for the flipped facing while the tweens play. Update
            // stays blocked until PlayerTween5 finishes.
            Coroutines.Run(GetWebCamera());
        }

        private void StartSwitchAnim()
        {
            // The canvas stays in world space for the whole sequence. PlayerTween5's callback sets
            // it back to ScreenSpaceCamera.
            canvas.renderMode = RenderMode.WorldSpace;
            OnSwitchStart?.Invoke();
            Coroutines.Run(StartTweenSequence());
        }
        IEnumerator StartTweenSequence()
        {
            yield return null;
            //保证下一帧能正常渲染
            PlayerTween1();
            PlayerTween2();
            //等待第二段（相机上抬）动画播放完毕以后,播放动画3,4（相机下降，Avatar旋转）
            yield return t2.WaitForCompletion();
            PlayerTween3();
            PlayerTween4();
            //等待动画4（Avatar旋转）播放完毕后，播放动画5（模型模糊效果消散）

            yield return t4.WaitForCompletion();
            PlayerTween5();
        }

        void PlayerTween1()
        {
            // Pulls Camera back to z = -80 while the overlay turns.
            t1 = Camera.transform.DOMoveZ(-80, time).SetEase(Ease.InSine);
        }

        void PlayerTween2()
        {
            // Turns -90° about X relative to the current rotation. On completion it snaps to
            // Euler(-270, 180, 180), so the second half starts from a fixed pose.
            t2 = animTex.transform.DORotate(Vector3.right * -90, time).SetRelative().SetEase(Ease.InSine).OnComplete(delegate { animTex.rotation = Quaternion.Euler(-270, 180, 180); });
        }

        void PlayerTween3()
        {
            t3 = Camera.transform.DOMoveZ(0, time).SetEase(Ease.OutSine);
        }

        void PlayerTween4()
        {
            // Another relative -90° about X from the snapped pose.
            t4 = animTex.transform.DORotate(Vector3.right * -90, time).SetRelative().SetEase(Ease.OutSine);
        }

        void PlayerTween5()
        {
            // The callback undoes everything SwitchCameraFacing set up: canvas mode, flag, feed
            // alpha, snapshot, overlay visibility, rotation and scale. It then raises
            // OnSwitchComplete.
            t5 = aniRawImage.DOFade(1, time).OnComplete(delegate
            {
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                mIsSwitching = false;
                SetCamTexFade(1, m_CamImage);
                Object.Destroy(tex);
                tex = null;
                OnSwitchComplete?.Invoke();
                animTex.gameObject.SetActive(false);
                animTex.eulerAngles = Vector3.zero;
                animTex.transform.localScale = Vector3.one;
                DebugHelper.Log("Tween End");
            });
        }

        /// <summary>
        /// Changes only alpha and keeps the image's RGB tint.
        /// </summary>
        private void SetCamTexFade(float alpha, RawImage img)
        {
            Color color = img.color;
            color.a = alpha;
            img.color = color;
        }

        /// <summary>
        /// 之前旧版的模糊片，因采样次数较少会有明显的模糊边界模糊时采样多次
        /// </summary>
        /// <returns></returns>
        private Texture2D CreateBlurTex()
        {
            // Builds a new material each call; passes 0, 1 and 2 of its shader are used below.
            Material material = new Material(MonoSingleton<AvatarManager>.instance.shaderPreloader[12]);
            // 模糊范围
            int iterations = 10;

            //迭代时的尺寸缩放因子（主要用于提高性能和增大模糊范围）
            int texDownScaleFactor = 2;
            // 迭代次数
            int iterationCount = 4;
            // 实际对应到模糊片shader中的步长与方向参数因子
            float delta = 1.0f / (1.0f * (1 << texDownScaleFactor));
            // 1 << 2 is 4, so delta is 0.25 and the first offset pair is (2.5, -2.5).
            material.SetVector(
              "_Parameter",
              new UnityEngine.Vector4(iterations * delta, -iterations * delta, 0.0f, 0.0f)
            );
            // Renders Camera into a screen-sized temporary target with a 16-bit depth buffer. The
            // target is cleared afterwards so normal rendering resumes.
            var rt = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);
            Camera.targetTexture = rt;
            Camera.Render();
            Camera.targetTexture = null;
            rt.filterMode = FilterMode.Bilinear;
            // Shifting by 2 divides by 4, so a 1080x1920 screen gives 270x480.
            int rtWidth = rt.width >> texDownScaleFactor;
            int rtHeight = rt.height >> texDownScaleFactor;
            Texture2D image = new Texture2D(rtWidth, rtHeight);
            RenderTexture downsampled = RenderTexture.GetTemporary(
              rtWidth,
              rtHeight,
              0,
              rt.format
            );
            downsampled.filterMode = FilterMode.Bilinear;

            Graphics.Blit(rt, downsampled, material, 0);

            // Offsets grow by one per round: 2.5, 3.5, 4.5, 5.5. Each round runs pass 1 and then
            // pass 2 through fresh temporaries, releasing each source right after use.
            for (int i = 0; i < iterationCount; i++)
            {
                float sample = i * 1.0f;
                material.SetVector(
                  "_Parameter",
                  new UnityEngine.Vector4(
                      iterations * delta + sample,
                      -iterations * delta - sample,
                      0.0f,
                      0.0f
                  )
                );

                RenderTexture tempRt = RenderTexture.GetTemporary(
                  rtWidth,
                  rtHeight,
                  0,
                  rt.format
                );
                tempRt.filterMode = FilterMode.Bilinear;
                Graphics.Blit(downsampled, tempRt, material, 1);
                RenderTexture.ReleaseTemporary(downsampled);
                downsampled = tempRt;

                tempRt = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, rt.format);
                tempRt.filterMode = FilterMode.Bilinear;
                Graphics.Blit(downsampled, tempRt, material, 2);
                RenderTexture.ReleaseTemporary(downsampled);
                downsampled = tempRt;
            }
            // ReadPixels reads from RenderTexture.active, so the result is made active and the
            // previous target is restored afterwards.
            RenderTexture prev = RenderTexture.active;
            RenderTexture.active = downsampled;
            image.ReadPixels(new Rect(0, 0, rtWidth, rtHeight), 0, 0);
            image.ApplyReadOnly();
            RenderTexture.active = prev;
            RenderTexture.ReleaseTemporary(downsampled);
            RenderTexture.ReleaseTemporary(rt);
            // The caller owns the returned texture; PlayerTween5 and OnAppPause destroy it.
            return image;
        }
        /// <summary>
        /// 新制作的毛玻璃效果，采用多次模糊取的均值以避免之前模糊操作不足的情况
        /// 采样12次
        /// </summary>
        /// <returns></returns>
        private Texture2D CreateBlurCover()
        {
            //毛玻璃采样因子 1
            int width = Screen.width / 4;
            // Integer division truncates, so 1080x1920 becomes 270x480.
            int height = Screen.height / 4;
            Texture2D tempTex = new Texture2D(width, height);
            var rt = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);
            Camera.targetTexture = rt;
            Camera.Render();
            Camera.targetTexture = null;
            RenderTexture tempRT = RenderTexture.GetTemporary(width, height);
            RenderTexture tempRT2 = RenderTexture.GetTemporary(width, height);
            Material mat = new Material(MonoSingleton<AvatarManager>.instance.shaderPreloader[9]);
            mat.SetVector("_offsets", new Vector4(1, 1, 1, 1));
            Graphics.Blit(rt, tempRT);
            // Twelve rounds of two pass-3 blits ping-pong between the two targets, 24 blits in
            // all, and end in tempRT, which is read back.
            for (int i = 0; i < 12; i++)
            {
                Graphics.Blit(tempRT, tempRT2, mat, 3);
                Graphics.Blit(tempRT2, tempRT, mat, 3);
            }
            RenderTexture prev = RenderTexture.active;
            RenderTexture.active = tempRT;
            tempTex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tempTex.ApplyReadOnly();
            RenderTexture.active = prev;
            RenderTexture.ReleaseTemporary(tempRT);
            RenderTexture.ReleaseTemporary(rt);
            RenderTexture.ReleaseTemporary(tempRT2);
            return tempTex;
        }


        public void SetCameraSize(int type)
        {
            Coroutines.Run(SetCameraSizeAsync(type));
        }
        /// <summary>
        /// 渲染相机画面设置
        /// </summary>
        private void SetImageTransform()
        {

            Vector3 temp = new Vector3(0, 0, 0);
            // X flips mirrored frames and Y flips the front camera. Z counter-rotates the reported
            // angle: 90 becomes 270 and 270 becomes 90.
            if (m_WebCamera.videoVerticallyMirrored)
                temp.x = 180;
            if (m_IsFrontFacing)
                temp.y = 180;
            switch (m_WebCamera.videoRotationAngle)
            {
                case 90:
                    temp.z = 270;
                    break;
                case 180:
                    temp.z = 180;
                    break;
                case 270:
                    temp.z = 90;
                    break;
                default:
                    break;
            }
            m_CamImage.rectTransform.eulerAngles = temp;
            // Width is the screen height, and height keeps the camera aspect. With Screen.height
            // 1920 and a 640x480 frame, 1920 / (640/480) = 1440, giving 1920x1440 before the Z
            // rotation.
            m_CamImage.rectTransform.sizeDelta = new Vector2(UnityEngine.Screen.height, 1f * UnityEngine.Screen.height / ((float)m_WebCamera.width / (float)m_WebCamera.height));
        }
        public void OnAppPause(bool isPause)
        {
            if (!isPause)
            {
                // On resume the overlay waits 0.8 s and fades over 0.2 s, then restores the feed
                // and reactivates the driver. The canvas mode is left alone and no event is
                // raised.
                aniRawImage.DOFade(1, 0.2f).SetDelay(0.8f).OnComplete(delegate
                {
                    SetCamTexFade(1, m_CamImage);
                    Object.Destroy(tex);
                    tex = null;
                    animTex.gameObject.SetActive(false);
                    mIsSwitching = false;
                    m_Driver.gameObject.SetActive(true);
                });
            }
            else
            {
                OnOpenGallery();
            }
        }
        public void OnOpenGallery()
        {
            // The blur is captured while the driver is still active. Only then is the driver
            // hidden and mIsSwitching set, which halts Update until OnAppPause(false) clears it.
            tex = CreateBlurTex();
            aniRawImage.texture = tex;
            animTex.gameObject.SetActive(true);
            SetCamTexFade(0.01f, m_CamImage);
            m_Driver.gameObject.SetActive(false);
            mIsSwitching = true;
        }

        private IEnumerator SetCameraSizeAsync(int type)
        {
            StopCamera();
            Object.Destroy(m_WebCamera);
            m_Driver.SetAvatarVisable(false);
            m_WebCamera = null;
            int camWidth = 480;
            int camHeight = 640;
            // Type 0 uses a 16:9 preview (width 1080 gives height 1920) with a 720x1280 capture.
            // Type 1 uses 4:3 (1080 gives 1440) with the default 480x640. Any other type keeps the
            // earlier preview size at 480x640.
            switch (type)
            {
                case 0:
                    DebugHelper.Log("16:9");
                    mPreWidth = Screen.width;
                    mPreHeight = mPreWidth * 16 / 9;
                    camWidth = 720;
                    camHeight = 1280;
                    break;
                case 1:
                    DebugHelper.Log("4:3");
                    mPreWidth = Screen.width;
                    mPreHeight = mPreWidth * 4 / 3;
                    break;
                case 2:
                    DebugHelper.Log("Full Screen");
                    camWidth = 1080;
                    camHeight = 1920;
                    mPreHeight = Screen.height;
                    // The width is height × 9/16, capped at the screen width: a height of 2340
                    // gives 1316.25, which is capped to 1080.
                    mPreWidth = Screen.height * ((float)camWidth / (float)camHeight);
                    if (mPreWidth > Screen.width)
                    {
                        mPreWidth = Screen.width;
                    }
                    break;
            }
            mCamWidth = camWidth;
            mCamHeight = camHeight;
            CreateWebCam(camWidth, camHeight);
            UpdateCamSizeHandler((int)mPreWidth, (int)mPreHeight);

            //need to wait for 2 time until real cam start
            yield return new WaitForSeconds(0.2f);
            // Meanwhile Update may still toggle visibility on its own based on faces.
            m_Driver.SetAvatarVisable(true);

        }
        private void CreateWebCam(int w, int h)
        {
            // Needs a device name cached by an earlier start.
            if (string.IsNullOrEmpty(m_DeviceName))
                throw new System.ArgumentNullException("No Camera Name Find in Cache");
            m_WebCamera = new WebCamTexture(m_DeviceName, w, h, 30);
            if (m_CamImage != null) m_CamImage.texture = m_WebCamera;
            m_WebCamera.Play();
        }
        public WebCamTexture GetTexture()
        {
            return m_WebCamera;
        }

        public Vector2 GetCamSize()
        {
            if (m_WebCamera != null)
            {
                return new Vector2(m_WebCamera.width, m_WebCamera.height);
            }
            else return new Vector2(0, 0);
        }
        public void SetCamImage(RawImage image)
        {
            m_CamImage = image;
            // Attaches the current texture now; textures created later are attached when they are
            // made.
            if (m_WebCamera != null)
                m_CamImage.texture = m_WebCamera;
        }
        #endregion

    }
}
