/*
 * Drives the recording pipeline from Unity's update loop. Each frame it forwards FixedUpdate,
 * Update and LateUpdate to the shared RecorderFactory singleton, with LateUpdate's frame work
 * paced by a frame timer, and while frames are being committed it replays the avatar animation at
 * the current commit frame. Starting and stopping go through SwitchTime, which switches state on a
 * timer and keeps the per-frame hooks idle until a second timer fires. When the remix ends,
 * RemixFinsih either finishes at once or, on success, RemixMic builds an FFmpeg command that mixes
 * background music or a default mic track with each recorded clip's audio onto the temporary
 * video. FFmpeg reports back through the IFFmpegHandler callbacks, which restore the main camera's
 * target texture, report the result through onRECFinish and reset the avatar and recorder panel.
 * All recorder state lives in RecorderFactory.instance.MRecorderStruct, which the recorder state
 * classes share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FFmpeg;
using System.Text;
using String = System.String;
using System.IO;

namespace AvatarProject
{
    /// <summary>
    /// Unity adds FFmpegWrapper and UnityThread to the same GameObject whenever this component is
    /// added, so both are present alongside it.
    /// </summary>
    [RequireComponent(typeof(FFmpegWrapper))]
    [RequireComponent(typeof(UnityThread))]
    public class FFmpegRecorder : MonoBehaviour, IFFmpegHandler
    {
        Queue<RenderTexture> tempRTQue = new Queue<RenderTexture>();

        /// <summary>
        /// Microphone recorder created in Awake and also handed to RecorderFactory, so the recorder
        /// states reach the same instance.
        /// </summary>
        IRecAudio micAudio;

        /// <summary>
        /// Registers this component as the FFmpeg callback target, creates the mic recorder,
        /// empties the temp directory and subscribes to the commit and remix events; OnDestroy
        /// removes the same two listeners.
        /// </summary>
        void Awake()
        {
            FFmpegParser.Handler = this;
            micAudio = gameObject.AddComponent<RecMicAudio>();
            RecorderFactory.instance.MicAudio = micAudio;
            ClearTempDir();

            EventManager.instance.AddListener(eSimpleEventID.RecorderBeginToCommitFrame, OnRecorderBeginToCommitFrame);
            EventManager.instance.AddListener(eSimpleEventID.RecorderRemixFinish, OnRecorderRemixFinish);
        }
        /// <summary>
        /// Animation time in seconds for the commit replay, taken from commit_backIndex at 60
        /// frames per second: index 120 starts it at 2 s, and Update then adds Time.deltaTime on
        /// each frame where the index has moved.
        /// </summary>
        float commitStartSeconds;
        /// <summary>
        /// Last commit frame applied in LateUpdate; Update and LateUpdate compare it with
        /// commit_backIndex so they act only when the index has moved.
        /// </summary>
        int tempCurrentFrame;

        void OnRecorderBeginToCommitFrame(AvatarEvent e)
        {
            RecorderFactory.instance.MRecorderStruct.isCommiting = true;
            commitStartSeconds = RecorderFactory.instance.MRecorderStruct.commit_backIndex / 60f;
            tempCurrentFrame = RecorderFactory.instance.MRecorderStruct.commit_backIndex;
        }
        void OnRecorderRemixFinish(AvatarEvent e)
        {
            // Finishing waits until recording has ended; the success flag then decides between
            // mixing audio and finishing straight away.
            if (RecorderFactory.instance.MRecorderStruct.isRecordEnd)
            {
                RemixFinsih(RecorderFactory.instance.MRecorderStruct.isRecordSuccess);
            }
        }
        bool isGamePause = false;
        /// <summary>
        /// Pausing the app during Remixing abandons the remix: the commit ends as failed, camera
        /// and background are restored, the cover image and both video files are deleted, and the
        /// recorder returns to Playback with the loading panel hidden.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            BaseRecordState state = RecorderFactory.instance.CurrentState;
            REC_STATE RecState = RecorderFactory.instance.CurrentStateType;

            // FixedUpdate checks this flag and skips while the app is paused; Update and
            // LateUpdate do not check it.
            isGamePause = pause;
            if (pause && state != null && RecState == REC_STATE.State_Remixing)
            {
                (state as RemixingState).CommitEndHandler(false);
                RecorderHandleEnd();
                AvatarManager.Manager<FantasticShowManager>().AdjustMainCamWhenREC(false);

                CFileManager.DeleteFile(RecorderFactory.instance.MRecorderStruct.firstImgFilePath);
                CFileManager.DeleteFile(RecorderFactory.instance.MRecorderStruct.tempVideoPath);
                CFileManager.DeleteFile(RecorderFactory.instance.MRecorderStruct.outputVideoPath);

                RecorderFactory.instance.SwitchRecorderState(REC_STATE.State_Playback);
                AvatarManager.Manager<LoadingManager>().Hide();
            }
        }

        void FixedUpdate()
        {
            if (isGamePause)
            {
                return;
            }
            // In Playback or Recording the factory hooks wait for isRecTime, which SwitchTime
            // clears until its second timer fires; in any other state, such as Remixing, they run
            // every call.
            if (RecorderFactory.instance.CurrentStateType == REC_STATE.State_Playback
                  || RecorderFactory.instance.CurrentStateType == REC_STATE.State_Recording)
            {
                if (!isRecTime)
                {
                    return;
                }
            }
            RecorderFactory.instance.MonoUpdate();
        }

        void Update()
        {
            if (RecorderFactory.instance.CurrentStateType == REC_STATE.State_Playback
                   || RecorderFactory.instance.CurrentStateType == REC_STATE.State_Recording)
            {
                if (!isRecTime)
                {
                    return;
                }
            }
            RecorderFactory.instance.MonoFrameUpdate();
            if (RecorderFactory.instance.MRecorderStruct.isCommiting)
            {
                // While committing, the clip advances by real frame time only on frames where
                // commit_backIndex differs from the frame LateUpdate last applied, so the
                // animation stays in step with the frames being written.
                if (RecorderFactory.instance.MRecorderStruct.commit_backIndex != tempCurrentFrame)
                {
                    commitStartSeconds += Time.deltaTime;
                    RecorderFactory.instance.MRecorderStruct.mMainAvatarAnim.PlayActionClip(AvatarManager.Manager<FantasticShowManager>().actionName, commitStartSeconds, false);
                }
            }
        }

        void LateUpdate()
        {
            if (RecorderFactory.instance.CurrentStateType == REC_STATE.State_Playback
                   || RecorderFactory.instance.CurrentStateType == REC_STATE.State_Recording)
            {
                if (!isRecTime)
                {
                    return;
                }
            }
            RecorderFactory.instance.MonoLatedUpdate();
            // Accumulates frame time and calls FrameUpdate at most once per LateUpdate once more
            // than frameInterval has built up, keeping the remainder: with interval 0.0333 and
            // deltaTime 0.05 the timer goes 0.05, fires, 0.0167, then 0.0667, fires, 0.0333.
            if ((RecorderFactory.instance.MRecorderStruct.frameTimer += Time.deltaTime) > RecorderFactory.instance.MRecorderStruct.frameInterval)
            {
                RecorderFactory.instance.FrameUpdate();
                RecorderFactory.instance.MRecorderStruct.frameTimer -= RecorderFactory.instance.MRecorderStruct.frameInterval;
            }

            // When the commit index has moved, apply the stored avatar transform for that frame
            // and remember it, so each commit frame's transform is applied once.
            if (RecorderFactory.instance.MRecorderStruct.isCommiting
              && RecorderFactory.instance.MRecorderStruct.commit_backIndex != tempCurrentFrame)
            {
                tempCurrentFrame = RecorderFactory.instance.MRecorderStruct.commit_backIndex;
                RecorderFactory.instance.mRecorderCommonTool.PlayAvatarTransform(RecorderFactory.instance.MRecorderStruct, tempCurrentFrame);
            }
        }

        /// <summary>
        /// Tears down the factory and its blendshape cache, clears recorder references, empties the
        /// temp directory and removes the listeners added in Awake.
        /// </summary>
        void OnDestroy()
        {
            RecorderFactory.unInit();
            if (RecorderFactory.instance.MRecorderStruct.bsCacheList != null)
            {
                RecorderFactory.instance.MRecorderStruct.bsCacheList.Clear();
            }
            ClearRECRef();
            ClearTempDir();
            EventManager.instance.RemoveListener(eSimpleEventID.RecorderBeginToCommitFrame, OnRecorderBeginToCommitFrame);
            EventManager.instance.RemoveListener(eSimpleEventID.RecorderRemixFinish, OnRecorderRemixFinish);
        }

        void ClearRECRef()
        {
            RecorderFactory.instance.ClearRECRef();
        }

        void ClearTempDir()
        {
            RecorderFactory.instance.ClearTempDir();
        }

        void ClearRecordAudioFile(string filePath)
        {
            DebugHelper.Log("ClearRecordAudioFile:" + filePath);
            CFileManager.DeleteFile(filePath);
        }

        /// <summary>
        /// Stores the avatar's AnimComponent, which Update drives during commit replay, then hands
        /// the render texture and finish callback to the factory.
        /// </summary>
        public void InitFFmpegREC(GameObject go, int _FPS, RenderTexture rt, Action<string, bool> _finish)
        {
            RecorderFactory.instance.MRecorderStruct.mMainAvatarAnim = go.GetComponent<AnimComponent>();
            RecorderFactory.instance.InitFFmpegREC( rt, _finish);
        }

        /// <summary>
        /// Returns the recorder panel and main avatar to their live state after a finish: unpauses
        /// playback, re-enables the avatar and its animation, and rewinds commit_backIndex to
        /// startFrame, the rewind happening only when a main avatar exists.
        /// </summary>
        public void ResetFFmpegREC()
        {
            AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().SetPublickVideoState(false);
            AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().OnClickUnPasuePlay();
            GameObject avatar = AvatarManager.Manager<AvatarCreater>().MainAvatar;
            if (avatar != null)
            {
                avatar.SetActive(true);
                AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimComponentEnabled(avatar, true);
                AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimatorEnabled(avatar, true);
                RecorderFactory.instance.MRecorderStruct.commit_backIndex = RecorderFactory.instance.MRecorderStruct.startFrame;
            }
        }
        /// <summary>
        /// Reports 1 to the caller at once, while the switch to Recording happens later on
        /// SwitchTime's timer.
        /// </summary>
        public void StartFFmpegREC(Action<int> result)
        {
            SwitchTime( 1);

            if (result != null) result(1);
        }

        /// <summary>
        /// Switches back to Playback through SwitchTime's timer; the result callback is not called
        /// here.
        /// </summary>
        public void StopFFmpegREC(Action<int, int> result)
        {
            DebugHelper.LogError("StopFFmpegREC");
            SwitchTime(2);
        }

        /// <summary>
        /// Stops the factory hooks at once, then schedules the state switch (2) and the resume of
        /// the hooks (4) through TimerManager, so isRecTime stays false until the second timer
        /// fires.
        /// </summary>
        void SwitchTime(int isRecording = 1)
        {
            isRecTime = false;
            AvatarManager.Manager<TimerManager>().AddFramer(2, 1, onTimerUpToSwitchState, isRecording);
            AvatarManager.Manager<TimerManager>().AddFramer(4, 1, onTimerUpToRecTime);
        }
        void onTimerUpToSwitchState(int seq, object obj)
        {
            // obj carries the isRecording value given to SwitchTime: 1 selects Recording, any
            // other value Playback.
            if ((int)obj == 1)
            {
                RecorderFactory.instance.SwitchRecorderState(REC_STATE.State_Recording);
            }
            else
            {
                RecorderFactory.instance.SwitchRecorderState(REC_STATE.State_Playback);
            }
        }
        void onTimerUpToRecTime(int seq)
        {
            isRecTime = true;
        }
        /// <summary>
        /// Removes the clip whose clipIndex equals the current clip count, deletes its audio file
        /// and reports the remaining count; with three clips it looks for clipIndex 3, and if none
        /// matches nothing is removed and 3 is reported.
        /// </summary>
        public void UndoREC(Action<int> callback)
        {
            List<VideoRecorderClip> videoRECClipList = RecorderFactory.instance.MRecorderStruct.videoRECClipList;
            int totalClipCount = videoRECClipList.Count;
            for (int i = 0; i < totalClipCount; i++)
            {
                if (videoRECClipList[i].clipIndex == totalClipCount)
                {
                    ClearRecordAudioFile(videoRECClipList[i].audioFile);
                    videoRECClipList.RemoveAt(i);
                    break;
                }
            }
            if (callback != null) callback(videoRECClipList.Count);
        }


        /// <summary>
        /// Gate for the update hooks in Playback and Recording; false from a SwitchTime call until
        /// its resume timer fires.
        /// </summary>
        bool isRecTime = true;
        /// <summary>
        /// Starts the remix by resetting the output path and entering the Remixing state, and
        /// stores the progress and failure callbacks in the shared struct for that state to use.
        /// </summary>
        public void RemixVideo(Action<string> process, Action<string> failed)
        {
            RecorderFactory.instance.ResetVideoOutPath();
            RecorderFactory.instance.SwitchRecorderState(REC_STATE.State_Remixing);
            RecorderFactory.instance.MRecorderStruct.onRemixProcess = process;
            RecorderFactory.instance.MRecorderStruct.onRemixFailed = failed;
        }

        /// <summary>
        /// Blendshape data is stored only while a clip is being recorded, that is when
        /// tempVideoRECClip is set; otherwise the list is ignored.
        /// </summary>
        public void SaveBSData(List<BlendShapCache> _bsCacheList)
        {
            if (RecorderFactory.instance.MRecorderStruct.tempVideoRECClip == null)
            {
                return;
            }
            RecorderFactory.instance.MRecorderStruct.bsCacheList = _bsCacheList;
        }

        /// <summary>
        /// Maps the two known recorder error codes to messages; any other code gives an empty
        /// string.
        /// </summary>
        public string FindOutErrorCode(int errCode)
        {
            string strCode = String.Empty;
            switch (errCode)
            {
                case -2:
                    strCode = "recorder has not been inited!";
                    break;
                case -1:
                    strCode = "Recorder has been opened!";
                    break;
            }
            return strCode;

        }

        #region FFmpeg

        public void OnStart()
        {
            DebugHelper.LogWarning("-*-FFmpegHandler.Start");
        }

        public void OnProgress(string msg)
        {
        }

        /// <summary>
        /// Marks the audio mix as failed and restores the camera; OnFinish combines this flag with
        /// the commit flag for the reported result.
        /// </summary>
        public void OnFailure(string msg)
        {
            DebugHelper.LogWarning("-*-FFmpegHandler.Failure: " + msg);
            RecorderFactory.instance.MRecorderStruct.bRemixAudioSuccess = false;
            RecorderHandleEnd();
        }

        public void OnSuccess(string msg)
        {
            DebugHelper.LogWarning("-*-FFmpegHandler.Success: " + msg);
            MonoSingleton<AvatarManager>.instance.mMainCamera.targetTexture = RecorderFactory.instance.MRecorderStruct.tempRT;
            RecorderFactory.instance.MRecorderStruct.bRemixAudioSuccess = true;
            RecorderHandleEnd();
        }

        /// <summary>
        /// Points the main camera back at tempRT and hides the recording background; called from
        /// the pause path, the FFmpeg callbacks and OnFinish, so it must stay repeatable.
        /// </summary>
        void RecorderHandleEnd()
        {
            MonoSingleton<AvatarManager>.instance.mMainCamera.targetTexture = RecorderFactory.instance.MRecorderStruct.tempRT;
            AvatarManager.Manager<FantasticShowManager>().SetRECBackgroundImg(false);
        }

        /// <summary>
        /// Reports the output path and an overall success that needs both the video commit and the
        /// audio mix, then picks the remixed state and resets the avatar and panel.
        /// </summary>
        public void OnFinish()
        {
            DebugHelper.LogWarning($"-*-FFmpegHandler.Finish :{RecorderFactory.instance.MRecorderStruct.bRemixAudioSuccess}");
            RecorderHandleEnd();

            RecorderFactory.instance.MRecorderStruct.onRECFinish(RecorderFactory.instance.MRecorderStruct.outputVideoPath, RecorderFactory.instance.MRecorderStruct.bRemixAudioSuccess && RecorderFactory.instance.MRecorderStruct.bRECCommitSuccess);
            // State_Remixed when the video recording page is current, otherwise
            // State_Remixed_Music.
            REC_STATE state = AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().m_videoRECPage.IsCurrentPage() ? REC_STATE.State_Remixed : REC_STATE.State_Remixed_Music;
            RecorderFactory.instance.SwitchRecorderState(state);
            ResetFFmpegREC();
        }

        public void FantaShow_DeleteCallBack()
        {
            RecorderFactory.instance.mediaRECCallback.OnNextFrameHandler = null;

            DebugHelper.LogWarning("-*-FantaShow_DeleteCallBack");
        }

        public void FantaShow_ReleaseREC()
        {
            DebugHelper.LogWarning("-*-FantaShow_ReleaseREC");
            CallNative.Instance.ReleaseQMXRecorder();
        }
        #endregion
        /// <summary>
        /// Stores the commit result, drops the next-frame handler, clears the render texture list,
        /// restores camera and text effect, and releases the native recorder through a timer rather
        /// than at once. On success it records the video and cover paths and mixes audio; on
        /// failure it goes straight to OnFinish, which then reports false through
        /// bRECCommitSuccess.
        /// </summary>
        void RemixFinsih(bool success)
        {
            RecorderFactory.instance.MRecorderStruct.bRECCommitSuccess = success;
            DebugHelper.LogError($"-*-RemixFinsih : {success}");

            FantaShow_DeleteCallBack();
            RecorderFactory.instance.MRecorderStruct.tempRTList.Clear();
            AvatarManager.Manager<FantasticShowManager>().AdjustMainCamWhenREC(false);
            AvatarManager.Manager<FantasticShowManager>().SetRECTextEffect(false);
            AvatarManager.Manager<TimerManager>().AddFramer(1, 1, (seq) =>
            {
                FantaShow_ReleaseREC();
            });
            // remixStarTime is in realtimeSinceStartup seconds, so the difference is the real time
            // spent creating the video.
            float remixTime = Time.realtimeSinceStartup - RecorderFactory.instance.MRecorderStruct.remixStarTime;
            DebugHelper.LogWarning($"-*- FFmpeg creating video takes:{remixTime}s");
            if (success)
            {
                AvatarManager.Manager<FantasticShowManager>().videoUrl = RecorderFactory.instance.MRecorderStruct.outputVideoPath;
                AvatarManager.Manager<FantasticShowManager>().videoCoverUrl = RecorderFactory.instance.MRecorderStruct.outVideoCoverPath;
                RemixMic();
            }
            else
            {
                OnFinish();
            }
        }


        /// <summary>
        /// Builds one FFmpeg command: input 0 is the temp video, then either the background music
        /// or, when that file is missing and clips exist, the default mic track, trimmed to the
        /// recorded span, then each clip's audio delayed to its place, all mixed together. With
        /// neither music nor clips the temp video is copied instead.
        /// </summary>
        void RemixMic()
        {
            DebugHelper.LogWarning("-*-RemixAudio");
            // Removes any earlier output so the copy or the FFmpeg run writes a fresh file.
            if (File.Exists(RecorderFactory.instance.MRecorderStruct.outputVideoPath))
            {
                File.Delete(RecorderFactory.instance.MRecorderStruct.outputVideoPath);
            }
            Debug.Log("视频输出:" + RecorderFactory.instance.MRecorderStruct.outputVideoPath);
            Debug.Log("临时视频:" + RecorderFactory.instance.MRecorderStruct.tempVideoPath);
            StringBuilder builder = new StringBuilder();
            string amix = string.Empty;    // default
            // Frames over 60 frames per second give seconds; startFrame 150 gives 2.5 s.
            float minFrames = RecorderFactory.instance.MRecorderStruct.startFrame / 60f;
            // Extends the end by 0.7 s: startFrame 150 and endFrame 450 give a span from 2.5 s to
            // 8.2 s, so the music trim below covers 5.7 s.
            float maxFrames = RecorderFactory.instance.MRecorderStruct.endFrame / 60f + 0.7f;
            // audioTicket is the FFmpeg input index, starting after the temp video at 0;
            // charTicket picks the next letter of sampleAudioASE as each audio stream's filter
            // label.
            int audioTicket = 0;
            int charTicket = 0;
            string sampleAudioASE = "abcdefghijklmnopqrstuvwxyz";
            List<char> audioAttribute = new List<char>();
            builder.Append("-i ").Append(AddQuotation(RecorderFactory.instance.MRecorderStruct.tempVideoPath));
            audioTicket++;
            // Add background music
            string musicPath = AvatarManager.Manager<FantasticShowManager>().GetMusicFileByID(0);
            Debug.Log("临时音乐:" + musicPath);
            float musicStartTime= AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().m_musicPage.getPlayStartTime();
            // The music window starts at the music page's play start time and lasts as long as the
            // recorded span.
            float musicEndTime = musicStartTime + (maxFrames - minFrames);
            if (File.Exists(musicPath))
            {
                builder.Append(" -i ").Append(AddQuotation(musicPath));
                char c = sampleAudioASE[charTicket++];
                audioAttribute.Add(c);
                // atrim cuts the window and asetpts resets its timestamps so the trimmed music
                // starts at zero in the mix.
                amix += $"[{audioTicket}]atrim={musicStartTime}:{musicEndTime},asetpts=PTS-STARTPTS[{c}];";
                audioTicket++;
            }
            else
            {
                // Without a music file, the default mic track fills the background only when clips
                // exist, using the same trim window.
                if (RecorderFactory.instance.MRecorderStruct.videoRECClipList.Count > 0)
                {
                    builder.Append(" -i ").Append(AddQuotation(RecorderFactory.instance.MRecorderStruct.defaultMicPath));
                    char c = sampleAudioASE[charTicket++];
                    audioAttribute.Add(c);
                    amix += $"[{audioTicket}]atrim={musicStartTime}:{musicEndTime},asetpts=PTS-STARTPTS[{c}];";
                    audioTicket++;
                }
                DebugHelper.LogWarning("-*-Music File Not Exist : " + musicPath);
            }
            foreach (VideoRecorderClip clip in RecorderFactory.instance.MRecorderStruct.videoRECClipList)
            {
                // Converts the clip start frame into milliseconds, adding 1 ms: 90 gives 1501.
                float segStart = clip.clipRange[0] / 60f *1000+1;
                // Places the clip relative to the recording start: startFrame 60 (1000 ms) and
                // clip start 90 (1501 ms) give an adelay of 501 ms. The added 1 ms keeps a clip
                // starting exactly at startFrame at 1 ms, so it is included; clips starting
                // earlier give a negative value and are left out.
                float delayTime= segStart- minFrames * 1000f;
                if (delayTime > 0)
                {
                    
                    String audioFile = clip.audioFile;
                    builder.Append(" -i ").Append(AddQuotation(audioFile));
                    char c = sampleAudioASE[charTicket++];
                    audioAttribute.Add(c);
                    amix += $"[{audioTicket}]adelay={delayTime}[{c}];";
                    audioTicket++;
                }

            }
            // Lists every label and mixes them: music plus two clips gives
            // [a][b][c]amix=3:duration=first, so the mix length follows the first labelled stream.
            if (audioAttribute.Count > 0)
            {
                foreach (var c in audioAttribute)
                {
                    amix += $"[{c}]";
                }
                amix += $"amix={audioAttribute.Count}:duration=first";
            }
            // -shortest ends the output with its shortest stream and -y overwrites an existing
            // output file.
            builder.Append(" -filter_complex ").Append(amix).Append(" -preset ultrafast")
                .Append(" ")
                    .Append("-shortest ")
                .Append(RecorderFactory.instance.MRecorderStruct.outputVideoPath)
                .Append(" -y");
            DebugHelper.LogWarning("-*-command:" + builder);
            // True exactly when no audio input was added beyond the video, so the temp video is
            // copied as is and completion runs through OnTimerToFinish instead of FFmpeg.
            if (!File.Exists(musicPath) && RecorderFactory.instance.MRecorderStruct.videoRECClipList.Count == 0)
            {
                CFileManager.CopyFile(RecorderFactory.instance.MRecorderStruct.tempVideoPath, RecorderFactory.instance.MRecorderStruct.outputVideoPath);
                AvatarManager.Manager<TimerManager>().AddFramer(2, 1, OnTimerToFinish);
            }
            else
            {
                // Handler is set again before running, so the FFmpeg callbacks reach this
                // component.
                FFmpegParser.Handler = this;
                FFmpegCommands.DirectInput(builder.ToString());
            }
        }

        /// <summary>
        /// Removes its own timer, then runs the same success and finish sequence that FFmpeg
        /// triggers.
        /// </summary>
        void OnTimerToFinish(int seq)
        {
            AvatarManager.Manager<TimerManager>().RemoveTimer(OnTimerToFinish);
            OnSuccess("");
            OnFinish();
        }

        /// <summary>
        /// Returns the path as given, without adding quotes; a null or empty path hides the loading
        /// panel and throws, which ends RemixMic before any command runs.
        /// </summary>
        string AddQuotation(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                AvatarManager.Manager<LoadingManager>().Hide();
                throw new Exception("Empty path.");
            }
            return path;
        }

    }
}
