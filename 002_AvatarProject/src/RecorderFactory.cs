/*
 * Lazy singleton that owns the recorder state machine. It builds one RecorderStruct and passes
 * that same instance to four state objects, so all states share the same data. A state change
 * comes in either as a direct SwitchRecorderState call or as a RecorderChangeState event. Callers
 * forward Unity update calls to the current state through the Mono* methods. InitFFmpegREC must
 * run before a recording to reset the frame range, counters and file paths, and Clear or unInit
 * tears everything down.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AvatarProject;

using System.IO;


/// <summary>
/// 录制器状态机
/// </summary>
public class RecorderFactory
{
    public const int MoreTime = 100;
    #region  Vairables
    public bool BeFaceRecgnizeOn = false;

    //record
    private const string FILE_FORMAT = "{0}_Frame.jpg";
    private const string AUDIO_FILE_FORMAT = "{0}micAudio.mp3";
    private const string MIC_SOUND_NAME = "MicRECAudio.mp3";
    const string VIDEO_NAME = "ScreenCapture.mp4";
    const string VIDEO_COVER_NAME = "VideoCover.jpg";
    /// <summary>
    /// All four states receive the same RecorderStruct instance in the constructor.
    /// </summary>
    private DefaultState mDefaultState;
    private RecordingState mRecordingState;
    private RemixingState mRemixingState;
    private PlaybackState mPlaybackState;

    //mediarec
    public AvatarProject.MediaRecordCallback mediaRECCallback = new AvatarProject.MediaRecordCallback();

    //corecommon
    public RecorderCommonTool mRecorderCommonTool = new RecorderCommonTool();


    private RecorderStruct mRecorderStruct = new RecorderStruct();
    public REC_STATE CurrentStateType { get { return mCurrentStateType; } }
    private REC_STATE mCurrentStateType = REC_STATE.State_NONE;      //当前状态类型
    private BaseRecordState mCurrentState;          //当前状态
    public BaseRecordState CurrentState { get { return mCurrentState; } }       //当前状态
    #endregion
    //Service
    private static RecorderFactory instanceInternal;
 
    public IRecAudio MicAudio;
    #region Unity Function
    /// <summary>
    /// 单例获取函数
    /// </summary>
    public static RecorderFactory instance 
    {
        get
        {
            if (instanceInternal == null)
            {
                instanceInternal = new RecorderFactory();

            }
            return instanceInternal;
        }

    }

    public static void unInit()
    {
        if (instanceInternal != null)
            instanceInternal.Clear();
        instanceInternal = null;
    }
    
    public RecorderFactory()
    {

        //主Rt
        RenderTexture _mainRT = new RenderTexture(Screen.width, Screen.width, 24, RenderTextureFormat.Default);//新建一个RT
        _mainRT.name = "mainRT";
        mRecorderStruct.mainRT = _mainRT;

        mDefaultState = new DefaultState(mRecorderStruct);
        mRecordingState = new RecordingState(mRecorderStruct);
        mRemixingState = new RemixingState(mRecorderStruct);
        mPlaybackState = new PlaybackState(mRecorderStruct);
        // The default state object is current, but Start is not called and the type stays
        // State_NONE until the first switch.
        mCurrentState = mDefaultState;

        // Removing first keeps the handler from being registered twice.
        EventManager.instance.RemoveListener(eSimpleEventID.RecorderChangeState, OnRecorderChangeState);
        EventManager.instance.AddListener(eSimpleEventID.RecorderChangeState, OnRecorderChangeState);
    }

    public void InitFFmpegREC(RenderTexture rt, Action<string, bool> _finish)
    {
        // These setters also write startFrame, endFrame and commit_backIndex (0 and 900). The
        // lines below then set startFrame and commit_backIndex to 1, so the order matters.
        RemixStartRate = 0;
        RemixEndRate = 1;
        //start
        MRecorderStruct.startFrame = 1;
        //commit
        mRecorderStruct.commit_backIndex = 1;
        //end
        mRecorderStruct.endFrame = 900;
        mRecorderStruct.framesCount = 0;
        mRecorderStruct.width = rt.width;
        mRecorderStruct.height = rt.height;
        mRecorderStruct.tempRT = rt;
        mRecorderStruct.bVideoCoverCreated = false;
        mRecorderStruct.bRECCommitSuccess = true;
        mRecorderStruct.bRemixAudioSuccess = true;
        // State_NONE has no case in the switch, so the current state object stays and is restarted
        // with State_NONE.
        SwitchRecorderState(REC_STATE.State_NONE);
        AvatarManager.Manager<FantasticShowManager>().RecordIndex = 1;

        //file
        InitFilePath();


        // The finish callback is stored last, after the paths are ready.
        mRecorderStruct.onRECFinish = _finish;
    }
    void InitFilePath()
    {
        //RECTempDir
        mRecorderStruct.RECTempDir = System.IO.Path.Combine(Application.persistentDataPath, "qmnlRECTempDir");
        // CreateDirectory does nothing when the folder already exists.
        Directory.CreateDirectory(mRecorderStruct.RECTempDir); //文件夹不存在则创建，存在跳过，无需验证
        mRecorderStruct.imgFilePathFormat = System.IO.Path.Combine(mRecorderStruct.RECTempDir, FILE_FORMAT);
        mRecorderStruct.micFileFormat = System.IO.Path.Combine(mRecorderStruct.RECTempDir, AUDIO_FILE_FORMAT);
        mRecorderStruct.firstImgFilePath = string.Format(mRecorderStruct.imgFilePathFormat, "%0d");//dir
        mRecorderStruct.micSoundPath = System.IO.Path.Combine(mRecorderStruct.RECTempDir, MIC_SOUND_NAME);
        DebugHelper.LogWarning("-*-RECTempDir created: " + mRecorderStruct.RECTempDir);



        //tempVideoPath
        string _time = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        string _tempVideoTName = _time + "tempVideo.mp4";
        string _outputVideoName = _time + VIDEO_NAME;
        mRecorderStruct.tempVideoPath = System.IO.Path.Combine(mRecorderStruct.RECTempDir, _tempVideoTName);
        DebugHelper.LogWarning("-*-tempVideoPath created: " + mRecorderStruct.tempVideoPath);

        //outputVideoPath
        mRecorderStruct.outputVideoPath = System.IO.Path.Combine(Application.persistentDataPath, _outputVideoName);
        DebugHelper.LogWarning("-*-outputVideoPath created: " + mRecorderStruct.outputVideoPath);


        //outVideoCoverPath
        string _outVideoCoverName = _time + VIDEO_COVER_NAME;
        mRecorderStruct.outVideoCoverPath = System.IO.Path.Combine(Application.persistentDataPath, _outVideoCoverName);
        DebugHelper.LogWarning("-*-outVideoCoverPath created: " + mRecorderStruct.outVideoCoverPath);

    }

    public void ClearTempDir()
    {
        if (Directory.Exists(mRecorderStruct.RECTempDir))
        {
            // Recursive delete removes all frame images and audio in the temp folder.
            Directory.Delete(mRecorderStruct.RECTempDir, true);
        }
    }

    public void ClearRECRef()
    {
        mRecorderStruct.onRECFinish = null;
        mRecorderStruct.onRemixProcess = null;
        mRecorderStruct.onRemixFailed = null;
    }

    /// <summary>
    /// Stops the current state, destroys the main texture, clears and drops the shared struct and
    /// states, and unsubscribes. The instance cannot record again afterwards; unInit drops it.
    /// </summary>
    public void Clear()
    {
        if (mCurrentState != null)
        {
            mCurrentState.Stop();
        }

        if (mRecorderStruct.mainRT != null)
        {
            GameObject.Destroy(mRecorderStruct.mainRT);
            mRecorderStruct.mainRT = null;
        }

        mRecorderStruct.Clear();
        
        mDefaultState = null;
        mRecordingState = null;
        mRemixingState = null;
        mPlaybackState = null;

        mRecorderStruct = null;

        EventManager.instance.RemoveListener(eSimpleEventID.RecorderChangeState, OnRecorderChangeState);
    }

    #endregion

    #region common func
    private void OnRecorderChangeState(AvatarEvent e)
    {
        var _changeEvent = e as StateChangeEvent;
        SwitchRecorderState(_changeEvent.ERecStateType);
    }
    public void SwitchRecorderState(REC_STATE sta)
    {
        // The new type is stored first. The old state is stopped only when its own state type
        // differs, so switching to the same type restarts it without Stop. Start always runs.
        mCurrentStateType = sta;
        if (mCurrentState != null && mCurrentState.Global_REC_STATE != mCurrentStateType)
        {
            mCurrentState.Stop();
        }
        switch (sta)
        {
            // The three remix-result states all reuse the default state object.
            case REC_STATE.State_Default:
            case REC_STATE.State_Remixed:
            case REC_STATE.State_Remixed_Music:
                mCurrentState = mDefaultState;
                break;
            case REC_STATE.State_Playback:
                mCurrentState = mPlaybackState;
                break;
            case REC_STATE.State_Recording:
                mCurrentState = mRecordingState;
                break;
            case REC_STATE.State_Remixing:
                mCurrentState = mRemixingState;
                break;
        }
        mCurrentState.Start(mCurrentStateType);
    }

    public void MonoUpdate()
    {
       mCurrentState.MonoUpdate();
    }

    //FrameUpdate
    public void MonoFrameUpdate()
    {
        mCurrentState.MonoFrameUpdate();

    }

    public void MonoLatedUpdate()
    {
        mCurrentState.MonoLatedUpdate();
    }

    public void FrameUpdate()
    {
        if (mCurrentState != null)
            mCurrentState.FrameUpdate();
    }
    #endregion


    public float RemixStartRate
    {
        get
        {
            return mRecorderStruct.remixStartRate;
        }
        set
        {
            mRecorderStruct.remixStartRate = value;
            // The rate is a fraction of 900 frames; 0.25 gives start frame 225, and the commit
            // index follows it.
            mRecorderStruct.startFrame = (int)(900f * mRecorderStruct.remixStartRate);

            DebugHelper.LogWarning($"-*-mRecorderStruct.startFrame : {mRecorderStruct.startFrame}");
            mRecorderStruct.commit_backIndex = mRecorderStruct.startFrame;
        }
    }

    public float RemixEndRate
    {
        get
        {
            return mRecorderStruct.remixEndRate;
        }
        set
        {
            mRecorderStruct.remixEndRate = value;
            // With the same 900-frame scale, 0.8 gives end frame 720.
            mRecorderStruct.endFrame = (int)(900f * mRecorderStruct.remixEndRate);

            DebugHelper.LogWarning($"-*-mRecorderStruct.endFrame : {mRecorderStruct.endFrame}");
        }
    }

    public RecorderStruct MRecorderStruct { get => mRecorderStruct; set => mRecorderStruct = value; }


    /// <summary>
    /// Gives the next output a new timestamped name in the same folder, so an earlier output is not
    /// overwritten.
    /// </summary>
    public void ResetVideoOutPath()
    {
        string _outputVideoName = System.DateTime.Now.ToString("yyyyMMddHHmmss") + VIDEO_NAME;
        mRecorderStruct.outputVideoPath = System.IO.Path.Combine(Application.persistentDataPath, _outputVideoName);
    }
}
