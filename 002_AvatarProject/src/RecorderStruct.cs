/*
 * Shared, mutable data that RecorderFactory hands to every recorder state. It holds render
 * textures, frame range and counters, recorded clips, file paths, status flags and callbacks. One
 * instance is shared, so a value written by one state is seen by the others. Clear resets the
 * frame data of every clip, empties the lists and passes the callbacks to a helper.
 */
using System;
using System.Collections.Generic;



/// <summary>
/// 录制器的数据传输结构
/// </summary>
public class RecorderStruct
{
    public UnityEngine.RenderTexture tempRT;          //临时RT
    public UnityEngine.RenderTexture mainRT;       //主RT
    public float frameInterval = 0;     //每帧间隔时间        
    public float frameTimer = 0;

    public float totalTime = 0;
    public float remixStarTime = 0;
    public float remixStartRate;
    public float remixEndRate;

    public float actualFPS = 0;


    /// <summary>
    /// Both are frame numbers on the 900-frame timeline, set through the factory's RemixStartRate
    /// and RemixEndRate.
    /// </summary>
    public int startFrame = 0;
    public int endFrame = 0;
    public int commit_backIndex;
    public int framesCount = 0;
    public int frameIndex = 0;
    public int max_timeLen = 0;
    public int width;
    public int height;
    public AnimComponent mMainAvatarAnim;
    public VideoRecorderClip tempVideoRECClip;
    /// <summary>
    /// PlayAvatarTransform searches this list with FindLast, so later clips take priority for
    /// overlapping frames.
    /// </summary>
    public List<VideoRecorderClip> videoRECClipList = new List<VideoRecorderClip>();

    public string defaultMicPath = "";
    public List<UnityEngine.RenderTexture> tempRTList = new List<UnityEngine.RenderTexture>();

    //file
    public string RECTempDir;
    public string imgFilePathFormat;
    public string firstImgFilePath;

    //finish save file
    public string tempVideoPath;
    public string outputVideoPath;
    public string outVideoCoverPath;

    //remix
    public string oldOutputVideoPath;
    public string oldTempVideoPath;
    public string micSoundPath;
    public string micFileFormat;

    public bool bRECCommitSuccess;
    public bool bRemixAudioSuccess;
    public bool bVideoCoverCreated = false;
    public bool isRecordSuccess;
    public bool isRecordEnd;
    public bool isCommiting;
    //remix
    public Action<string> onRemixProcess;
    public Action<string> onRemixFailed;

    //save
    public Action<string, bool> onRECFinish;

    public List<BlendShapCache> bsCacheList;

    public void Clear()
    {
        // Each clip's frame data is reset before the list itself is emptied at the end.
        foreach(var x in videoRECClipList) {
            x.ResetFrameItem();
        }

        tempRTList.Clear();

        CommonTools.ClearDelegateFun(onRemixFailed);
        CommonTools.ClearDelegateFun(onRemixProcess);
        CommonTools.ClearDelegateFun(onRECFinish);

        // The temporary clip is reset but stays referenced.
        if (tempVideoRECClip != null)
        {
            tempVideoRECClip.ResetFrameItem();
        }
        videoRECClipList.Clear();
    }
}
