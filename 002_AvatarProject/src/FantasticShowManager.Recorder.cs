using System.Collections.Generic;
using AvatarProject;
using UnityEngine;

/// <summary>
/// The video maker's ("奇妙秀") shared state and recording hooks: the chosen action, music and
/// background, the play and record heads, and what the remix switches on while frames are taken.
/// </summary>
public partial class FantasticShowManager
{
    /// <summary>Record head on the 0..100 strip (MiniCrop writes it each frame).</summary>
    public float RecordIndex;
    /// <summary>Frame (60 per second) of the 15 s loop the playback is at.</summary>
    public int LoopedFrameIndex;
    /// <summary>Frame being recorded.</summary>
    public int RECCurrentFrameIndex;

    public int curActionIndex;
    public string actionName = "";
    public int musicID;
    public long bgID;
    public List<MusicPage.MusicItem> mMusicItemList = new List<MusicPage.MusicItem>();

    /// <summary>Camera offset applied while recording action 0 (RecordingState stores positions without it).</summary>
    public float offsetCamY;
    public float offsetCamZ;

    public string videoUrl;
    public string videoCoverUrl;

    private VirtualRecorder mVirtualREC;
    private bool mCamAdjusted;

    public void AddVirtualRECRef(VirtualRecorder recorder)
    {
        mVirtualREC = recorder;
    }

    public void ReleaseRECManager()
    {
        AdjustMainCamWhenREC(false);
        mVirtualREC = null;
        RecordIndex = 0;
        LoopedFrameIndex = 0;
        RECCurrentFrameIndex = 0;
        curActionIndex = 0;
        actionName = "";
        musicID = 0;
        bgID = 0;
        mMusicItemList.Clear();
        videoUrl = null;
        videoCoverUrl = null;
    }

    /// <summary>While remixing, the background page films its picture into rt behind the avatar.</summary>
    public void SetRECBackgroundImg(bool isRec, RenderTexture rt = null)
    {
        if (mVirtualREC == null || mVirtualREC.m_virtualBgPage == null)
        {
            return;
        }
        if (isRec)
        {
            mVirtualREC.m_virtualBgPage.SetCamTex(rt);
            mVirtualREC.m_virtualBgPage.StartRecord();
        }
        else
        {
            mVirtualREC.m_virtualBgPage.StopRecord();
        }
    }

    /// <summary>While remixing, the chosen text effect is put into the recorded frames.</summary>
    public void SetRECTextEffect(bool isRec)
    {
        if (mVirtualREC == null || mVirtualREC.m_textEffectPage == null)
        {
            return;
        }
        if (isRec)
        {
            mVirtualREC.m_textEffectPage.StartRecord();
        }
        else
        {
            mVirtualREC.m_textEffectPage.StopRecord();
        }
    }

    /// <summary>For action 0 the main camera is moved by offsetCamY/Z while recording, and moved back after.</summary>
    public void AdjustMainCamWhenREC(bool isRec)
    {
        Camera cam = MonoSingleton<AvatarManager>.instance.mMainCamera;
        if (cam == null || isRec == mCamAdjusted)
        {
            return;
        }
        if (isRec && curActionIndex != 0)
        {
            return;
        }
        float sign = isRec ? 1f : -1f;
        Vector3 pos = cam.transform.localPosition;
        pos.y += sign * offsetCamY;
        pos.z += sign * offsetCamZ;
        cam.transform.localPosition = pos;
        mCamAdjusted = isRec;
    }

    /// <summary>Local file of the chosen music (index 0: the current musicID); empty when none is chosen or known.</summary>
    public string GetMusicFileByID(int index)
    {
        if (index == 0)
        {
            MusicPage.MusicItem item = mMusicItemList.Find(m => m.id == musicID);
            return item != null && item.localPath != null ? item.localPath : string.Empty;
        }
        return index > 0 && index <= mMusicItemList.Count && mMusicItemList[index - 1].localPath != null
            ? mMusicItemList[index - 1].localPath : string.Empty;
    }

    /// <summary>Hands the finished video, its cover and the choices to the host's preview/publish page.</summary>
    public void PublishFantaShow()
    {
        CallNative.Instance.SwitchToVirtualRecorderPreview(videoUrl, videoCoverUrl, musicID, bgID, curActionIndex);
    }
}
