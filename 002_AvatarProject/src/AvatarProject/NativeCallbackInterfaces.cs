using System;

namespace AvatarProject
{
    /// <summary>
    /// The host's picker callback (com.belvilia.unitylib.ImageSelectorCallback): a picked file's
    /// path, or a cancel.
    /// </summary>
    public interface IResouceSelectorCallback
    {
        Action<string> OnLoadedAudioclip { get; set; }
        void selected(string path);
        void onCancelled();
    }

    /// <summary>
    /// The host's permission callback (com.belvilia.unitylib.PermissionCallback).
    /// </summary>
    public interface IPermissionCallback
    {
        void onPermissionResult(string resultCode);
    }
}
