/*
 * Default recorder state: on Start it turns on both action and blend-shape playback through
 * SetPlayAction's default arguments, and otherwise forwards update calls to BaseState.
 */
using AvatarProject;
using UnityEngine;

/// <summary>
/// 录制器的状态机中的默认状态
/// </summary>
public class DefaultState : BaseState
{
    float frameInterval;//每帧间隔时间
    float frameTimer = 0f;


    public DefaultState(RecorderStruct recorderStruct) : base(recorderStruct)
    {
        mRecorderStruct = recorderStruct;
    }


    public override void Start(REC_STATE sta)
    {
        base.Start(sta);
        SetPlayAction();
    }

    public override void MonoFrameUpdate()
    {
        base.MonoFrameUpdate();
    }

    public override void MonoLatedUpdate()
    {
        base.MonoLatedUpdate();

    }

}
