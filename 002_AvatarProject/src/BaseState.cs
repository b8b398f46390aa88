/*
 * Drives avatar playback from the music timeline for recorder states. In the frame update it turns
 * the music page's PlayPoint into the show manager's LoopedFrameIndex and plays the action clip at
 * that time. In the late update it applies recorded blend shapes and transforms for the same
 * index, so the late update reads what the frame update wrote. Both parts are gated by flags that
 * start false, so a subclass must call SetPlayAction to enable them.
 */
using UnityEngine;
using AvatarProject;


/// <summary>
/// 录制器的状态机中的基类
/// </summary>
public class BaseState : BaseRecordState
{
    private bool mIsPlayAction = false;
    private bool mIsPlayBSAction = false;

    public BaseState(RecorderStruct recorderStruct) : base(recorderStruct)
    {
        mRecorderStruct = recorderStruct;
    }


    public override void Start(REC_STATE sta)
    {
        base.Start(sta);
    }

    public override void MonoFrameUpdate()
    {
        base.MonoFrameUpdate();
        if (mIsPlayAction)
            PlayAction();

    }


    public override void MonoLatedUpdate()
    {
        base.MonoLatedUpdate();

        if (mIsPlayBSAction)
            PlayBSAction();

    }

    public void SetPlayAction(bool isPlayAction = true, bool isPlayBSAction = true)
    {
        mIsPlayAction = isPlayAction;
        mIsPlayBSAction = isPlayBSAction;
    }


    /// <summary>
    /// 根据音乐轴计算出frameIndex
    /// </summary>
    void CalculateFrameIndex()
    {
        var _mData = AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().m_musicPage;

        //视频 = 15秒=15*60 frame
        float playIndex = _mData.PlayPoint;
        // PlayPoint is a 0..1 fraction of a 15-second timeline at 60 frames per second, so 0.5
        // gives 15*0.5*60 = 450.
        AvatarManager.Manager<FantasticShowManager>().LoopedFrameIndex = (int)(15f * playIndex * 60);
            
    }


    private void PlayAction()
    {
        CalculateFrameIndex();

        //播放动作
        float _MainAvatarActionNormalizedTime = AvatarManager.Manager<FantasticShowManager>().LoopedFrameIndex / 60.0f;
        mRecorderStruct.mMainAvatarAnim.PlayActionClip(AvatarManager.Manager<FantasticShowManager>().actionName, _MainAvatarActionNormalizedTime, false);
    }

    private void PlayBSAction()
    {
        RecorderFactory.instance.mRecorderCommonTool.PlayAvatarTransform(mRecorderStruct, AvatarManager.Manager<FantasticShowManager>().LoopedFrameIndex);
    }
}
