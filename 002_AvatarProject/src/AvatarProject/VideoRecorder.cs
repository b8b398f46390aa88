/*
 * Holds one recorder's settings and drives a microphone AudioSource. In full-video mode
 * StartRecording starts the microphone and queues a background task, and StopRecording only sets
 * the stop flag. In clip mode StopRecording pauses, and FinishRecording starts the microphone,
 * stores the callback and queues a commit task; in full-video mode FinishRecording just runs the
 * callback. initREC starts the microphone at most once per instance.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System;
using System.Threading.Tasks;

namespace AvatarProject
{
    public class VideoRecorder
    {
        private string writingClipName;
        private int wringClipIndex;

        private RenderTexture videoRT;
        private IntPtr videoFramePtr;

        private bool pauseRecord;
        private long nanoseconds;

        public bool IsRecording { get { return false; } }
        private bool stopRecord = true;
        private bool bVideoRecInited;

        private AudioSource microphoneSource;

        private RecorderType recorderType;

        private byte fps;

        public enum RecorderType
        {
            Recorder_FullVideo = 1,
            Recotder_VideoClip,
        }

        private Action<string> recordEnd;
        private Action recFinishCallback;

        private RenderTexture tempRT;
        private AnimComponent tempAnimComp;
        private Camera tempCam;
        private bool isCapture;

        public VideoRecorder(RenderTexture _videoRT, byte _fps, AudioSource _microphoneSource, Action<string> _recordEnd, RecorderType _recorderType)
        {
            videoRT = _videoRT;
            fps = _fps;
            videoFramePtr = videoRT.GetNativeTexturePtr();
            recordEnd = _recordEnd;
            microphoneSource = _microphoneSource;
            recorderType = _recorderType;
        }
        public void Update(float delta)
        {
            if (stopRecord) return;
        }

        public void StartRecording(string loadingName,double start)
        {
            writingClipName = loadingName;
            stopRecord = false;
            pauseRecord = false;
            if (recorderType == RecorderType.Recorder_FullVideo)
            {
                initREC();
                Task.Run(asynRecording);
            }
        }

        public void StopRecording()
        {
            if (recorderType == RecorderType.Recorder_FullVideo)
            {
                stopRecord = true;
            }
            else
            {
                OnClipRecEnd();
            }
        }

        /// <summary>
        /// In full-video mode the callback runs at once and nothing else happens; in clip mode it
        /// is stored and the commit runs on a thread-pool task.
        /// </summary>
        public void FinishRecording(Action finish)
        {
            if (recorderType == RecorderType.Recorder_FullVideo)
            {
                if (finish != null)
                {
                    finish();
                }
                return;
            }
            initREC();
            stopRecord = true;
            recFinishCallback = finish;
            Task.Run(asynCommiting);
        }

        private void asynCommiting()
        {
        }
        private void asynRecording()
        {
        }

        /// <summary>
        /// bVideoRecInited limits the microphone start to the first call, however often
        /// StartRecording or FinishRecording reach this.
        /// </summary>
        private void initREC()
        {
            if (!bVideoRecInited)
            {
                DebugHelper.LogError("---initREC");
                getMicroPhone();
                bVideoRecInited = true;
            }
        }

        private void OnClipRecEnd()
        {
            DebugHelper.LogError("---OnClipRecEnd");
            pauseRecord=true;
        }

        /// <summary>
        /// Ends capture on the default device before passing the path to recordEnd.
        /// </summary>
        void OnRecordEndHandel(string path)
        {
            Microphone.End(null);
            recordEnd(path);
        }

        /// <summary>
        /// Starts looping capture from the default device into a 60-second 48 kHz clip, blocks the
        /// calling thread until capture reports a position, then plays from that sample so playback
        /// starts near the live input.
        /// </summary>
        private void getMicroPhone()
        {
            microphoneSource.clip = Microphone.Start(null, true, 60, 48000);
            //记得等待麦克风开始运作了在进行操作  
            while (Microphone.GetPosition(null) <= 0)
            {
            }
            microphoneSource.timeSamples = Microphone.GetPosition(null);
            microphoneSource.loop = true;
            microphoneSource.Play();
        }
    }
}
