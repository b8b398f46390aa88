using AvatarProject;
using FairyGUI;
using UnityEngine;

/// <summary>
/// The media of one moment in a loader: its first picture, or its video's cover, which plays the
/// video on request. isClick marks that a tap on it was handled.
/// </summary>
public class MomentItem
{
    private GLoader mLoader;
    private MomentItemData mData;
    public bool isClick;

    public MomentItem(GLoader loader, MomentItemData data)
    {
        mLoader = loader;
        mData = data;
        ShowVideo();
    }

    public bool HasVideo
    {
        get { return mData != null && !string.IsNullOrEmpty(mData.video); }
    }

    /// <summary>Shows the still: the video's cover, else the first picture.</summary>
    public void ShowVideo()
    {
        if (mLoader == null || mData == null)
        {
            return;
        }
        string still = HasVideo ? mData.videoCover
            : (mData.images != null && mData.images.Length > 0 ? mData.images[0] : null);
        if (!string.IsNullOrEmpty(still))
        {
            AvatarManager.Manager<PictureManager>().SetPictureFromUrl(still, mLoader, false, false);
        }
    }

    /// <summary>Plays url in the loader when this moment has a video.</summary>
    public void PlayVideoIfHave(string url)
    {
        if (!HasVideo || mLoader == null)
        {
            return;
        }
        AvatarManager.Manager<VideoPlayerManager>().PlayVideo(mLoader, null, string.IsNullOrEmpty(url) ? mData.video : url,
            new Vector2Int((int)mLoader.width, (int)mLoader.height), null, 0, 0, new Vector2(Screen.width, Screen.height));
    }

    public void Clear()
    {
        if (mLoader != null)
        {
            AvatarManager.Manager<PictureManager>().RemovePicture(mLoader);
            mLoader.texture = null;
        }
        mLoader = null;
        mData = null;
        isClick = false;
    }
}
