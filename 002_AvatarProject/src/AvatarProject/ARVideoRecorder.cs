/*
 * Records a given camera's view to an MP4 file through a native recorder, and saves single JPG
 * captures; both go under AssetsDataPath.ARResPath. Init must run before StartRecord or
 * CaptureScreen, because it sets the camera and the native callbacks. StartRecord starts a
 * coroutine that renders the camera into a render texture and passes its native handle to the
 * recorder at a fixed interval. StopRecord ends that loop after a delay, releases the native
 * recorder and texture, and asks the native side to scan the file; the scan reply raises
 * OnImageRefresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace AvatarProject
{
    public class ARVideoRecorder
    {
        #region Public Properties

        public bool isREC { get; private set; }
        
        #endregion
        
        #region domain
        
        private Camera mCamera;
        private RenderTexture mRT;
        private RenderTexture mTemp;
        private Texture2D mFrameBuffer;

        public Action OnImageRefresh;

        //Video Properties
        private string             outputVideoPath;
        private IEnumerator        coroutine;
        private MediaRecordCallback mediaCallbackHandler;
        private RefreshImageCallback refreshImageHandler;

        private int width;
        private int height;

        private int offSetWidth;
        private int offSetHeight;

        private float currentTime;
        /// <summary>
        /// Minimum time between committed frames, about 1/60 s. With a 0.02 s frame, currentTime
        /// reaches 0.02, one frame is committed and 0.0033 carries over.
        /// </summary>
        private const float internalTime = 0.0167f;
        
        #endregion

        /// <summary>
        /// Keeps the display's aspect ratio at a fixed width of 720. For example, a 1080 x 1920
        /// display gives a scale of 0.5625 and a height of 1280.
        /// </summary>
        public ARVideoRecorder()
        {
            width = Display.main.systemWidth;
            height = Display.main.systemHeight;
            var scale = (float)width / height;
            width = 720;
            height = (int)(width / scale);
        }

        public void Init(Camera cam)
        {
            CreateCamera(cam);

            if (!Directory.Exists(AssetsDataPath.ARResPath))
            {
                Directory.CreateDirectory(AssetsDataPath.ARResPath);
            }

            mediaCallbackHandler = new MediaRecordCallback();
            mediaCallbackHandler.OnNextFrameHandler = OnNextFrame;
            mediaCallbackHandler.OnStateChangedHandler = OnStateChanged;

            refreshImageHandler = new RefreshImageCallback();
            // The path from the native scan is dropped. OnImageRefresh must be set before any
            // reply arrives, because it is invoked without a null check.
            refreshImageHandler.onRefreshImage = (str) => { OnImageRefresh.Invoke(); };
        }

        public void StartRecord()
        {
            // The size is read from width and height at this moment, so UpdateCamSize or
            // UpdateRTSize must be called before StartRecord to affect the video. The native
            // recorder gets the same size.
            mRT = RenderTexture.GetTemporary(width, height, 24, RenderTextureFormat.ARGB32);
            outputVideoPath = string.Format(Path.Combine(AssetsDataPath.ARResPath,
                "AvatarVideo_{0}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}.mp4"),
                DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute,
                DateTime.Now.Second);
            CallNative.Instance.InitQMXRecorder(width, height, outputVideoPath, true, mediaCallbackHandler, null);
            CallNative.Instance.StartQMXRecorder();
            // Ends any frame loop left from an earlier recording, so only one coroutine commits
            // frames.
            Coroutines.Stop(coroutine);
            coroutine = OnFrame();
            isREC = true;
            Coroutines.Run(coroutine);
        }

        IEnumerator OnFrame()
        {
            yield return new WaitForEndOfFrame();
            
            while (isREC)
            {
                currentTime += Time.deltaTime;
                // At most one frame is committed per Unity frame, so after a long frame the excess
                // stays in currentTime rather than producing several commits.
                if (currentTime >= internalTime)
                {
                    currentTime -= internalTime;
                    mCamera.targetTexture = mRT;
                    mCamera.Render();
                    int CaptureTextureId = (int)mRT.GetNativeTexturePtr();
                    CallNative.Instance.CommitQMXFrame(CaptureTextureId);
                    // Clearing the target lets the camera render to the screen again between
                    // commits.
                    mCamera.targetTexture = null;
                }
                
                yield return null;
            }
        }
        
        public void StopRecord()
        {
            Coroutines.Run(StopRecordAsync());
        }

        IEnumerator StopRecordAsync()
        {
            // Frames keep being committed during this wait, because isREC is still true.
            yield return new WaitForSeconds(0.4f);
            // Cleared first so the frame loop exits on its next check, before the native recorder
            // and mRT are released below.
            isREC                 = false;
            currentTime = 0f;
            CallNative.Instance.StopQMXRecorder();        
            yield return null;
            CallNative.Instance.ReleaseQMXRecorder();
            yield return null;
            mCamera.targetTexture=null;
            RenderTexture.ReleaseTemporary(mRT);
            Coroutines.Stop(coroutine);
            UnityEngine.Object.Destroy(mFrameBuffer);
            yield return null;
            // The native scan reply reaches refreshImageHandler, which raises OnImageRefresh.
            CallNative.Instance.scanFile(outputVideoPath,refreshImageHandler);
            EventManager.instance.Raise(eSimpleEventID.StopCameraRecord);
        }

        public void UpdateCamSize(int w, int h)
        {
            width      = w;
            height     = h;

            // The offsets centre a w x h area on the screen and are clamped at 0. For example, a
            // 1080-wide screen with w = 720 gives 180.
            offSetWidth = Mathf.Max((Screen.width - w) / 2, 0);
            offSetHeight = Mathf.Max((Screen.height - h) / 2, 0);
        }

        public void UpdateRTSize(int w,int h)
        {
            // Unlike UpdateCamSize, this leaves the offsets unchanged.
            width = w;
            height = h;
        }

        private void OnStateChanged(int obj)
        {
            DebugHelper.Log($"On Record StateChanged{obj}");
        }

        private void OnNextFrame()
        {
            
        }
        
        #region Texture RenderTexture Camera

        private void CreateCamera(Camera temp)
        {
            mCamera = temp;
        }      

        public void CaptureScreen()
        {
            Coroutines.Run(ScreenCaptureWithEffect());
        }
        
        IEnumerator ScreenCaptureWithEffect()
        {
            yield return new WaitForEndOfFrame();
            RenderTexture rt = RenderTexture.GetTemporary(width, height, 24, RenderTextureFormat.ARGB32);
            // The previously active render texture is kept and restored afterwards, because
            // ReadPixels reads from whichever texture is active.
            mTemp = RenderTexture.active;
            mCamera.targetTexture = rt;
            mCamera.Render();
            RenderTexture.active = rt;
                
            // No mipmaps; the last argument makes the texture linear.
            mFrameBuffer = new Texture2D(width, height, TextureFormat.RGB24, false,true);
            // The texture holds only the capture area, so it is read from its origin.
            mFrameBuffer.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            yield return null;
            var path = string.Format(Path.Combine(AssetsDataPath.ARResPath, "AvatarImage_{0}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}.jpg"),
                DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute,
                DateTime.Now.Second);
            // The name has only second precision, so two captures in the same second write to the
            // same path and the later one replaces the earlier.
            File.WriteAllBytes(path, mFrameBuffer.EncodeToJPG());
            CallNative.Instance.scanFile(path,refreshImageHandler);
            DebugHelper.Log("AR ScreenCapture path is "+path);
            
            mCamera.targetTexture = null;
            RenderTexture.active = mTemp; 
            UnityEngine.Object.Destroy(mFrameBuffer);
            mFrameBuffer = null;
            RenderTexture.ReleaseTemporary(rt);
            mCamera.gameObject.SetActive(false);
            yield return null;
            mCamera.gameObject.SetActive(true);
        }
        
        #endregion
        
    }
}
