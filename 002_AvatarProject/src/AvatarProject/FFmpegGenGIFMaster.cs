/*
 * Renders an avatar's current animation into a GIF using FFmpeg. StartGenGif wipes and recreates
 * the temp and output folders, stores the avatar, emoticon data, text animators and finish
 * callback, then starts a coroutine. The coroutine poses every second frame, waits one frame, and
 * saves a 240x240 PNG per step into the temp folder. It then gives FFmpeg a command that joins the
 * numbered PNGs at half the clip frame rate. FFmpeg reports through the IFFmpegHandler methods;
 * the success, failure and finish handlers run the callback at most once between them and delete
 * the temp folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering;
using FFmpeg;
using System.IO;

namespace AvatarProject
{
    [RequireComponent(typeof(FFmpegWrapper), typeof(UnityThread))]
    public class FFmpegGenGIFMaster : MonoBehaviour, IFFmpegHandler
    {
        private GameObject avatar;
        private EmoticonShareData emoticonData;
        private TextAnim textAnim;
        private EmoticonAddGoData addGoData;
        private Action onFinish;

        private bool isGamePause = false;
        private Texture2D screenShot;

        /// <summary>
        /// Overwritten in CoGenGif with half the clip frame rate before it is used.
        /// </summary>
        private int gifRate = 30;
        /// <summary>
        /// Caps the animation frames sampled, not the output images; with a stride of 2 that gives
        /// at most 90 PNGs.
        /// </summary>
        private int MAX_FRAME = 180;

        void Awake()
        {
            // Registers this instance to receive FFmpeg callbacks; CoGenGif sets it again just
            // before sending the command.
            FFmpegParser.Handler = this;
        }

        void OnApplicationPause(bool pause)
        {
            isGamePause = pause;
        }

        public void OnStart()
        {
            DebugHelper.LogWarning("-*-FFmpegHandler.Start");
        }

        public void OnProgress(string msg)
        {
        }

        public void OnFailure(string msg)
        {
            DebugHelper.LogWarning("-*-FFmpegHandler.Failure: " + msg);
            // onFinish is nulled after its first call, so a later handler only cleans up.
            if (onFinish != null)
            {
                onFinish();
                onFinish = null;
            }
            CleanTempFileDir();
        }

        public void OnSuccess(string msg)
        {
            DebugHelper.LogWarning("-*-FFmpegHandler.Success: " + msg);
            if (onFinish != null)
            {
                onFinish();
                onFinish = null;
            }
            CleanTempFileDir();
        }

        public void OnFinish()
        {
            DebugHelper.LogWarning("-*-FFmpegHandler.Finish");
            if (onFinish != null)
            {
                onFinish();
                onFinish = null;
            }
            CleanTempFileDir();
        }

        public void StartGenGif(GameObject avatar, EmoticonShareData data, TextAnim textAnim, 
            EmoticonAddGoData addGoData, Action onFinish)
        {
            // Cleaning first removes PNGs from an earlier run, so the numbered input pattern sees
            // only this run's frames.
            CleanTempFileDir();
            CheckFileDir();
            
            this.avatar = avatar;
            this.emoticonData = data;
            this.textAnim = textAnim;
            this.addGoData = addGoData;
            this.onFinish = onFinish;
            StartCoroutine(CoGenGif());
        }

        private IEnumerator CoGenGif()
        {
            if (avatar != null)
            {
                AnimComponent animCmpt = avatar.GetComponent<AnimComponent>();
                AnimationClip clip = animCmpt.GetCurAnimeClip(1);
                if (clip != null && emoticonData != null && emoticonData.actionConfig != null)
                {
                    int curShotFrame = 0;
                    int gifIndex = 0;
                    // Example: a 30 fps clip lasting 2 s gives 60; sampling frames 0, 2, ..., 58
                    // then writes 30 PNGs numbered 0 to 29.
                    int maxFrame = Mathf.CeilToInt(clip.frameRate * clip.length);
                    if (maxFrame > MAX_FRAME)
                        maxFrame = MAX_FRAME;
                    while (curShotFrame < maxFrame)
                    {
                        float time = curShotFrame / clip.frameRate;
                        animCmpt.PlayActionClip(emoticonData.actionConfig.FBXName, time, false);
                        if (textAnim != null && !string.IsNullOrEmpty(emoticonData.actionConfig.TextFBXName))
                        {
                            textAnim.PlayActionClip(emoticonData.actionConfig.TextFBXName, time);
                        }
                        if (addGoData != null && addGoData.textAnim != null)
                        {
                            addGoData.textAnim.PlayDefaultActionByTime(time);
                        }

                        // Waits a frame so the poses set above take effect before rendering.
                        yield return null;

                        // gifIndex counts captures from 0 without gaps, matching the numbered file
                        // pattern passed to FFmpeg.
                        CaptureScreen(gifIndex);

                        curShotFrame += 2;
                        ++gifIndex;
                    }

                    // Halving matches the two-frame stride so the GIF plays at the clip's speed;
                    // 30 fps gives -r 15.
                    gifRate = (int)(clip.frameRate/2.0f);
                    StringBuilder suffixBuilder = new StringBuilder();
                    suffixBuilder.Append("-r ").Append(gifRate);
                    // This input pattern must match the names CaptureScreen writes: temp path,
                    // prefix, index, then .png.
                    suffixBuilder.Append(" -i ").Append(EmoticonShareScene.GifTempPath + EmoticonShareScene.SaveGifPrefix)
                        .Append("%d.png ");
                    // The output goes to the inner path, named by the GifName format with the
                    // emoticon index.
                    suffixBuilder.Append(EmoticonShareScene.GifInnerPath + string.Format(EmoticonShareScene.GifName, emoticonData.index));
                    DebugHelper.LogError(suffixBuilder.ToString());

                    FFmpegParser.Handler = this;
                    FFmpegCommands.DirectInput(suffixBuilder.ToString());

                    yield return null;
                }
            }
        }

        private Texture2D CaptureScreen(int index)
        {
            Camera camera = MonoSingleton<AvatarManager>.instance.mMainCamera;

            int width = 240;
            int height = 240;
            int msaaSamples = 2;
            if (screenShot == null)
            {
                screenShot = new Texture2D(width, height, TextureFormat.ARGB32, false);
            }
            RenderTexture rt = RenderTexture.GetTemporary(width, height, 16);
            rt.antiAliasing = msaaSamples;

            //隐藏眼珠和眼白
            SkinnedMeshRenderer body = avatar.transform.Find("body").GetComponent<SkinnedMeshRenderer>();
            // Both weights are saved, zeroed for this render and restored after ReadPixels, so the
            // live avatar is left unchanged.
            float f1 = body.GetBlendShapeWeight(0);
            float f2 = body.GetBlendShapeWeight(7);
            body.SetBlendShapeWeight(0, 0);
            body.SetBlendShapeWeight(7, 0);

            camera.targetTexture = rt;
            RenderTexture.active = rt;
            camera.Render();
            RenderTexture temp = RenderTexture.active;

            // ReadPixels copies from RenderTexture.active, so it must run after Render while rt is
            // still active.
            screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
            //恢复
            body.SetBlendShapeWeight(0, f1);
            body.SetBlendShapeWeight(7, f2);

            RenderTexture.active = temp;
            camera.targetTexture = null;
            RenderTexture.ReleaseTemporary(rt);
            byte[] pngBytes = screenShot.EncodeToPNG();
            string saveImagePath = string.Format("{0}{1}{2}.png", EmoticonShareScene.GifTempPath, EmoticonShareScene.SaveGifPrefix, index);
            PFDataManager.WriteBytesToFile(pngBytes, saveImagePath);

            return screenShot;
        }

        private void CheckFileDir()
        {
            if (!Directory.Exists(EmoticonShareScene.GifTempPath))
            {
                Directory.CreateDirectory(EmoticonShareScene.GifTempPath);
            }
            if (!Directory.Exists(EmoticonShareScene.GifInnerPath))
            {
                Directory.CreateDirectory(EmoticonShareScene.GifInnerPath);
            }
        }

        private void CleanTempFileDir()
        {
            // The recursive delete removes the folder and every captured frame; CheckFileDir must
            // create it again before the next capture.
            if (Directory.Exists(EmoticonShareScene.GifTempPath))
            {
                Directory.Delete(EmoticonShareScene.GifTempPath, true);
            }
        }
    }
}
