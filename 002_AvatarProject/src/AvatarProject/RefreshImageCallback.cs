/*
 * Receives native image-selector callbacks and queues the matching handlers on MainThreadQueue
 * instead of running them on the calling Java thread.
 */
using System;

namespace AvatarProject
{
    public class RefreshImageCallback : UnityEngine.AndroidJavaProxy, IResouceSelectorCallback
    {
        public Action<string> onRefreshImage;
        public Action onCancel;
        public Action<string> OnLoadedAudioclip { get; set; }
        public RefreshImageCallback() : base("com.belvilia.unitylib.ImageSelectorCallback")
        {
        }

        public void onCancelled()
        {
            MainThreadQueue.instance.AddTask(onCancel);
        }

        public void selected(string path)
        {
            MainThreadQueue.instance.AddTask(() =>
            {
                // onRefreshImage must be set before a selection arrives, because it is invoked
                // without a null check.
                onRefreshImage.Invoke(path);
            });
        }
    }
}
