/*
 * Records one take of live avatar performance into the shared RecorderStruct. Start works out the
 * starting frame index from the show's RecordIndex, starts microphone capture and opens a new
 * VideoRecorderClip. While face recognition is on, each MonoUpdate stores blend shapes, head and
 * body rotations and camera position into that clip, keyed by the current frame index, then
 * advances the index. Stop closes the clip's frame range and gives it the microphone file name.
 */
using AvatarProject;
using UnityEngine;

public class RecordingState : BaseState
{
	public RecordingState(RecorderStruct recorderStruct)
		: base(recorderStruct)
	{
		mRecorderStruct = recorderStruct;
	}

	public override void Start(REC_STATE sta)
	{
		base.Start(sta);
		// Treats RecordIndex as a percentage of 15 × 60 = 900 frames, so RecordIndex 50 gives 15 ×
		// 0.5 × 60 = 450.
		AvatarManager.Manager<FantasticShowManager>().RECCurrentFrameIndex = (int)(15f * ((float)AvatarManager.Manager<FantasticShowManager>().RecordIndex * 0.01f) * 60f);
		int startRate = System.Convert.ToInt32(AvatarManager.Manager<FantasticShowManager>().RECCurrentFrameIndex);
		// Carries the recorder's face-recognition flag over to AvatarCreater, because MonoUpdate
		// later reads it back from there.
		if (RecorderFactory.instance.BeFaceRecgnizeOn)
		{
			AvatarManager.Manager<AvatarCreater>().FaceRecgnizeOn = true;
		}
		// Clears the previous take's clip before InsertClip sets a new one, so per-frame saves
		// never write into an old clip.
		mRecorderStruct.tempVideoRECClip = null;
		DebugHelper.LogWarning(string.Format("-*-StartFFmpegREC : {0}", startRate));
		mRecorderStruct.frameIndex = 0;
		// The interval is 1/60 of a second; the timer starts full.
		mRecorderStruct.frameInterval = 0.016666668f;
		mRecorderStruct.frameTimer = mRecorderStruct.frameInterval;
		RecorderFactory.instance.MicAudio.StartRecording();
		SetPlayAction(true, false);
		// Must run after the frame index is set, because the new clip's range start comes from
		// startRate.
		InsertClip(startRate, "");
	}

	public override void Stop()
	{
		base.Stop();
		// Does nothing when Start never opened a clip.
		if (mRecorderStruct.tempVideoRECClip != null)
		{
			// micFileFormat is filled with the 1-based clipIndex, so the first take gets the name
			// for index 1.
			string text = string.Format(mRecorderStruct.micFileFormat, mRecorderStruct.tempVideoRECClip.clipIndex);
			// Closes the range at the current frame index, so clipRange holds [start, end] in
			// frames.
			mRecorderStruct.tempVideoRECClip.clipRange[1] = AvatarManager.Manager<FantasticShowManager>().RECCurrentFrameIndex;
			mRecorderStruct.tempVideoRECClip.audioFile = text;
			mRecorderStruct.mMainAvatarAnim.ActionClipPause();
			RecorderFactory.instance.MicAudio.StopRecording(text);
		}
	}

	public override void MonoUpdate()
	{
		base.MonoUpdate();
		// Assigns AvatarCreater's flag to the recorder's flag and then tests it, so both stay in
		// step every frame.
		if (RecorderFactory.instance.BeFaceRecgnizeOn = AvatarManager.Manager<AvatarCreater>().FaceRecgnizeOn)
		{
			saveBS();
			SaveTransformData();
		}
		// Runs after the saves, so this frame's samples are keyed by the index before it is
		// advanced.
		AvatarManager.Manager<FantasticShowManager>().RECCurrentFrameIndex++;
	}

	private void saveBS()
	{
		if (mRecorderStruct.tempVideoRECClip != null)
		{
			// Stores the cached blend-shape list under the current frame index.
			CommonTools.AddTypesByInt(ref mRecorderStruct.tempVideoRECClip.BlendShapes, mRecorderStruct.bsCacheList, AvatarManager.Manager<FantasticShowManager>().RECCurrentFrameIndex);
		}
	}

	private void SaveTransformData()
	{
		// Samples only when expression rotation is enabled and a clip is open; a missing bone just
		// skips that track for this frame.
		if (AvatarManager.Manager<AvatarCreater>().MProxyContext.IsAvatarExpRotation && mRecorderStruct.tempVideoRECClip != null)
		{
			string avatarid = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
			Transform avatarBoneTransform = AvatarManager.Manager<AvatarCreater>().GetAvatarBoneTransform(EBoneTransform.Head, avatarid);
			if (avatarBoneTransform != null)
			{
				AvatarRotationTransform structData = new AvatarRotationTransform(avatarBoneTransform.localRotation);
				CommonTools.AddStructsByInt(ref mRecorderStruct.tempVideoRECClip.AvatarHeadTransforms, structData, AvatarManager.Manager<FantasticShowManager>().RECCurrentFrameIndex);
			}
			avatarBoneTransform = AvatarManager.Manager<AvatarCreater>().GetAvatarBoneTransform(EBoneTransform.Body, avatarid);
			if (avatarBoneTransform != null)
			{
				AvatarRotationTransform structData = new AvatarRotationTransform(avatarBoneTransform.localRotation);
				CommonTools.AddStructsByInt(ref mRecorderStruct.tempVideoRECClip.AvatarBodyTransforms, structData, AvatarManager.Manager<FantasticShowManager>().RECCurrentFrameIndex);
			}
			if (MonoSingleton<AvatarManager>.instance.mMainCamera != null)
			{
				AvatarPositionTransform structData = new AvatarPositionTransform(AdjustCameraPos());
				CommonTools.AddStructsByInt(ref mRecorderStruct.tempVideoRECClip.MainCameraTransforms, structData, AvatarManager.Manager<FantasticShowManager>().RECCurrentFrameIndex);
			}
		}
	}

	private Vector3 AdjustCameraPos()
	{
		Vector3 localPosition = MonoSingleton<AvatarManager>.instance.mMainCamera.transform.localPosition;
		// Only when curActionIndex is 0 are the show's Y and Z camera offsets taken off before
		// storing.
		if (AvatarManager.Manager<FantasticShowManager>().curActionIndex == 0)
		{
			localPosition.y -= AvatarManager.Manager<FantasticShowManager>().offsetCamY;
			localPosition.z -= AvatarManager.Manager<FantasticShowManager>().offsetCamZ;
		}
		return localPosition;
	}

	private void InsertClip(int startRate, string spriteName)
	{
		VideoRecorderClip videoRecorderClip = new VideoRecorderClip(spriteName);
		videoRecorderClip.clipRange[0] = startRate;
		// Makes clip numbering 1-based and sequential: with two clips already in the list, the new
		// one gets index 3.
		videoRecorderClip.clipIndex = mRecorderStruct.videoRECClipList.Count + 1;
		mRecorderStruct.videoRECClipList.Add(videoRecorderClip);
		mRecorderStruct.tempVideoRECClip = videoRecorderClip;
	}
}
