/*
 * Recorder callback handed to Java by CallNative.InitQMXRecorder. nextFrame and stateChanged
 * invoke their handlers immediately on the thread Java calls from, not through MainThreadQueue, so
 * the handlers cannot assume they run on the Unity main thread.
 */
using System;

namespace AvatarProject
{
    public class MediaRecordCallback : UnityEngine.AndroidJavaProxy, IMediaRecordCallback
    {
        //下一帧回调
        public Action OnNextFrameHandler;
        //状态改变回调
        public Action<int> OnStateChangedHandler;

        public MediaRecordCallback():base("com.belvilia.unitylib.MediaRecordCallback")
        {
            
        }
        public void nextFrame()
        {
            OnNextFrameHandler?.Invoke();
        }

        public void stateChanged(int state)
        {
            DebugHelper.Log("native called stateChanged(int state) method");
            OnStateChangedHandler?.Invoke(state);
        }
    }
}
