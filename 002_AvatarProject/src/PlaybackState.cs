/*
 * Playback recorder state: on Start it turns off face recognition on the avatar creator, then
 * enables both action and blend-shape playback from BaseState.
 */
using UnityEngine;

public class PlaybackState : BaseState
{
    public PlaybackState(RecorderStruct recorderStruct) : base(recorderStruct)
    {
        mRecorderStruct = recorderStruct;

    }
    public override void Start(REC_STATE sta)
    {
        base.Start(sta);
        DebugHelper.Log("in PlayBackState");

        AvatarManager.Manager<AvatarCreater>().FaceRecgnizeOn = false;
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
