/*
 * Records the avatar camera view as video and takes still screenshots, both cropped to a centered
 * area set by UpdateCamSize. Init prepares a cache folder and the cover image path and wires
 * callbacks into a MediaRecordCallback. StartRecord opens a native recorder and runs a coroutine
 * that, at the end of every frame, renders the camera into a screen-sized RenderTexture and passes
 * its native pointer to the recorder; the first frame is also saved as a JPG cover. StopRecord
 * ends the native recorder, stops the loop and releases the textures. UpdateCamSize must run
 * before recording or capturing, since width and height start at zero.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using AvatarProject;

namespace AvatarProject.Alvalor
{

    public class AlvalorVideoRecorder
    {
        public bool isREC { get; private set; }
        private Camera mCamera;
        private RenderTexture mRT;
        private RenderTexture mTemp;
        private Texture2D mFrameBuffer;
        /// <summary>
        /// Frame file name pattern; Init fills it with a literal "%0d" to make the cover image
        /// path.
        /// </summary>
        private const string FILE_FORMAT = "{0}_Frame.jpg";
        private const string VIDEO_NAME = "ScreenCapture.mp4";
        private string cashDir;
        private string imgFilePathFormat;
        private string firstImgFilePath;
        private string outputVideoPath;
        private bool isCreateCover = false;
        private IEnumerator coroutine = null;
        private MediaRecordCallback mediaCallbackHandler;
        private int width;
        private int height;
        /// <summary>
        /// Pixel offsets of the centered crop inside the screen, never negative.
        /// </summary>
        private int offSetWidth;
        private int offSetHeight;
        private Rect mTempRect;

        public void Init(Camera cam)
        {
            CreateCamera(cam);
            cashDir = Path.Combine(Application.temporaryCachePath, "RecordingCash");
            if(!Directory.Exists(cashDir))
            {
                Directory.CreateDirectory(cashDir);
            }

            if(!Directory.Exists(AssetsDataPath.ARResPath))
            {
                Directory.CreateDirectory(AssetsDataPath.ARResPath);
            }
            imgFilePathFormat = Path.Combine(cashDir, FILE_FORMAT);
            firstImgFilePath = string.Format(imgFilePathFormat, "%0d");
            mediaCallbackHandler = new MediaRecordCallback();
            mediaCallbackHandler.OnNextFrameHandler = OnNextFrame;
            mediaCallbackHandler.OnStateChangedHandler = OnStateChanged;
        }

        public void StartRecord()
        {
            // The texture covers the whole screen; the camera viewport and the cover crop later
            // pick the centered width by height area within it.
            mRT = RenderTexture.GetTemporary(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
            mFrameBuffer = new Texture2D(width, height, TextureFormat.ARGB32, false, true);
            // Names the video after the current year, month, day, hour, minute and second joined
            // by underscores without zero padding, so two starts within one second give the same
            // name.
            outputVideoPath = string.Format(Path.Combine(AssetsDataPath.ARResPath, "{0}_{1}_{2}_{3}_{4}_{5}.mp4"), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            CallNative.Instance.InitQMXRecorder(width, height, outputVideoPath, true, mediaCallbackHandler);
            // Stops any loop left from an earlier recording, and isREC is set before the new loop
            // starts because the loop exits as soon as it is false.
            Coroutines.Stop(coroutine);
            coroutine = OnFrame();
            isREC = true;
            Coroutines.Run(coroutine);
            CallNative.Instance.StartQMXRecorder();
        }

        private IEnumerator OnFrame()
        {
            while (isREC)
            {
                // Waits until the frame is fully drawn before rendering the extra camera pass.
                yield return new WaitForEndOfFrame();
                var temp = RenderTexture.active;
                mCamera.targetTexture = mRT;
                // Normalized viewport of the centered area, for example on a 1080x2340 screen with
                // a 1080x1920 area the offset is 210 and the rect is (0, about 0.09, 1, about
                // 0.82).
                mCamera.rect = new Rect((float)offSetWidth / Screen.width, (float)offSetHeight / Screen.height, (float)width / Screen.width, (float)height / Screen.height);
                mCamera.Render();
                RenderTexture.active = mRT;
                mCamera.targetTexture = null;
                // The native texture pointer is narrowed to int before it goes to the native
                // recorder.
                var frame = (int)mRT.GetNativeTexturePtr();
                CallNative.Instance.CommitQMXFrame(frame);
                // Only the first frame of each recording is saved as the cover; StopRecord resets
                // the flag for the next one.
                if (!isCreateCover)
                {
                    CreateCover();
                    isCreateCover = true;
                }
                // Restores the active render target that was set before this frame's pass.
                RenderTexture.active = temp;
            }
        }
        public void StopRecord()
        {
            CallNative.Instance.StopQMXRecorder();
            isREC = false;
            isCreateCover = false;
            RenderTexture.ReleaseTemporary(mRT);
            Coroutines.Stop(coroutine);
            UnityEngine.Object.Destroy(mFrameBuffer);
            // Asks the native side to scan the finished file.
            CallNative.Instance.scanFile(outputVideoPath);
        }
        public void UpdateCamSize(int w, int h)
        {
            width = w;
            height = h;
            // Centers the area with integer division and clamps at zero when the area is larger
            // than the screen, for example screen width 1080 and w 720 give 180.
            offSetWidth = Mathf.Max((Screen.width - w) / 2, 0);
            offSetHeight = Mathf.Max((Screen.height - h) / 2, 0);
        }

        private void OnStateChanged(int obj)
        {
        }

        private void OnNextFrame()
        {
        }

        private void CreateCamera(Camera temp)
        {
            mCamera = temp;
        }

        private void Clear()
        {
            // Deletes the frame cache folder and everything in it.
            if(Directory.Exists(cashDir))
                Directory.Delete(cashDir, true);
        }

        private void CreateCover()
        {
            var buffer = new Texture2D(width, height, TextureFormat.ARGB32, false, true);
            var tempRT = RenderTexture.active;
            RenderTexture.active = mRT;
            // Reads the centered crop out of the recording texture and overwrites any earlier
            // cover file.
            buffer.ReadPixels(new Rect(offSetWidth, offSetHeight, width, height), 0, 0);
            buffer.Apply();
            RenderTexture.active = tempRT;
            byte[] b = buffer.EncodeToJPG();
            if(File.Exists(firstImgFilePath))
            {
                File.Delete(firstImgFilePath);
            }
            File.WriteAllBytes(firstImgFilePath, b);
            UnityEngine.Object.Destroy(buffer);
        }

        public void CaptureScreen()
        {
            Coroutines.Run(ScreenCaptureWithEffect());
        }

        private IEnumerator ScreenCaptureWithEffect()
        {
            // A separate screen-sized temporary texture, so a screenshot does not touch the
            // recording texture.
            var renterTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
            mTemp = RenderTexture.active;
            mCamera.targetTexture = renterTexture;
            mCamera.Render();
            RenderTexture.active = renterTexture;
            mFrameBuffer = new Texture2D(width, height, TextureFormat.RGB24, false, true);
            // RGB24 drops alpha, so the JPG has the same centered crop as the video without
            // transparency.
            mFrameBuffer.ReadPixels(new Rect(offSetWidth, offSetHeight, width, height), 0, 0);
            string p = string.Format(Path.Combine(AssetsDataPath.ARResPath, "{0}_{1}_{2}_{3}_{4}_{5}.jpg"), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            File.WriteAllBytes(p, mFrameBuffer.EncodeToJPG());
            CallNative.Instance.scanFile(p);
            mCamera.targetTexture = null;
            RenderTexture.active = mTemp;
            UnityEngine.Object.Destroy(mFrameBuffer);
            mFrameBuffer = null;
            RenderTexture.ReleaseTemporary(renterTexture);
            // After the capture the camera object is turned off for 0.1 seconds and then turned
            // back on.
            mCamera.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.1f);
            mCamera.gameObject.SetActive(true);
        }
    }
}
