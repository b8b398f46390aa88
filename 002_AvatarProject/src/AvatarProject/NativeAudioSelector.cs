/*
 * Receives the result of CallNative.selectAudio from Java and queues it onto the main thread: a
 * picked path goes to OnLoadedAudioclip and a cancel goes to OnCancelledAudioClip. It proxies the
 * same Java interface as NativeImageSelector.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// 从相册选取音频
    /// </summary>
    public class NativeAudioSelector : AndroidJavaProxy, IResouceSelectorCallback
    {
        public Action OnCancelledAudioClip;
        public Action<string> OnLoadedAudioclip { get; set; }

        public NativeAudioSelector() : base("com.belvilia.unitylib.ImageSelectorCallback")
        {
        }

        public void onCancelled()
        {
            MainThreadQueue.instance.AddTask(() => { OnCancelledAudioClip?.Invoke(); });
        }

        public void selected(string path)
        {
            MainThreadQueue.instance.AddTask(() => { OnLoadedAudioclip?.Invoke(path); });
        }
    }
}
