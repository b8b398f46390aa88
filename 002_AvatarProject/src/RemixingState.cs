/*
 * Renders the recorded scene into the main render texture and streams it frame by frame to a
 * native recorder. Start deletes the output files from the previous run, works out the total time
 * and frame count, routes the main camera into mainRT, sets up the native recorder and launches
 * the asynCombineTex coroutine. That coroutine commits a frame about every 1/60 second until
 * isRecordEnd is set. The native OnNextFrame callback sets it through CommitEndHandler. MonoUpdate
 * counts frames in commit_backIndex. The end of the loop decides whether a finish event is raised.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AvatarProject;
using LitJson;
using UnityEngine;

public class RemixingState : BaseState
{
	/// <summary>
	/// Serialized to JSON by InitFFmpegRecordData to describe the output path, the music window and
	/// the microphone tracks.
	/// </summary>
	private class FFmpegRecorderData
	{
		public string outputVideoPath;

		public string bgmPath;

		public double bgmStart;

		public double bgmEnd;

		public List<FFmpegRecordMicData> micData;
	}

	private class FFmpegRecordMicData
	{
		public string path;

		/// <summary>
		/// Start of the microphone track, from the clip's start frame divided by
		/// AvatarManager.Rate.
		/// </summary>
		public int start;
	}

	private Coroutine actCoroutine;

	/// <summary>
	/// Folder for PNG frames written by MakeTex, one file per commit_backIndex.
	/// </summary>
	private string Path = Application.persistentDataPath + "/RecordImg/";

	/// <summary>
	/// Time carried over toward the next frame commit in asynCombineTex.
	/// </summary>
	private float currentTime;

	private const float internalTime = 0.0167f;

	public RemixingState(RecorderStruct recorderStruct)
		: base(recorderStruct)
	{
		mRecorderStruct = recorderStruct;
	}

	public override void Start(REC_STATE sta)
	{
		base.Start(sta);
		AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().m_musicPage.Pause();
		AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().m_virtualBgPage.StopGif();
		SetPlayAction(false, false);
		// Files are deleted one run later: this run's paths are kept as "old" so the next Start
		// removes them.
		if (!string.IsNullOrEmpty(mRecorderStruct.oldOutputVideoPath))
		{
			CFileManager.DeleteFile(mRecorderStruct.oldOutputVideoPath);
		}
		mRecorderStruct.oldOutputVideoPath = mRecorderStruct.outputVideoPath;
		if (!string.IsNullOrEmpty(mRecorderStruct.oldTempVideoPath))
		{
			CFileManager.DeleteFile(mRecorderStruct.oldTempVideoPath);
		}
		mRecorderStruct.oldTempVideoPath = mRecorderStruct.tempVideoPath;
		MonoSingleton<AvatarManager>.instance.mMainCamera.targetTexture = mRecorderStruct.mainRT;
		RenderTexture.active = mRecorderStruct.mainRT;
		mRecorderStruct.remixStarTime = Time.realtimeSinceStartup;
		// Rates are fractions of a 15-unit span; rates 0 and 1 give totalTime 15, framesCount 900
		// and actualFPS 60.
		mRecorderStruct.totalTime = 15f * (mRecorderStruct.remixEndRate - mRecorderStruct.remixStartRate);
		mRecorderStruct.framesCount = (int)(60f * mRecorderStruct.totalTime);
		mRecorderStruct.actualFPS = (float)mRecorderStruct.framesCount / mRecorderStruct.totalTime;
		DebugHelper.LogWarning("-*-Actual FPS: " + mRecorderStruct.actualFPS);
		DebugHelper.LogWarning(string.Format("-*-Total Frames:{0}", mRecorderStruct.framesCount));
		DebugHelper.LogWarning(string.Format("-*-Total Time:{0}", mRecorderStruct.totalTime));
		DebugHelper.LogWarning("-*-RmixVideo Start");
		AvatarManager.Manager<FantasticShowManager>().SetRECBackgroundImg(true, mRecorderStruct.mainRT);
		AvatarManager.Manager<FantasticShowManager>().SetRECTextEffect(true);
		AvatarManager.Manager<FantasticShowManager>().AdjustMainCamWhenREC(true);
		FantaShow_InitREC(mRecorderStruct.width, mRecorderStruct.width, mRecorderStruct.tempVideoPath);
		FantaShow_StartREC();
		mRecorderStruct.isRecordEnd = false;
		EventManager.instance.Raise(eSimpleEventID.RecorderBeginToCommitFrame);
		// Stops any coroutine from an earlier Start, so only one loop commits frames to the
		// recorder.
		ClearCoroutines();
		actCoroutine = Coroutines.Run(asynCombineTex());
	}

	private void ClearCoroutines()
	{
		DebugHelper.Log("ClearCoroutines");
		if (actCoroutine != null)
		{
			Coroutines.Stop(actCoroutine);
		}
	}

	public override void MonoUpdate()
	{
		base.MonoUpdate();
		// commit_backIndex stops counting once the recording has ended; OnNextFrame compares it
		// with endFrame.
		if (!mRecorderStruct.isRecordEnd)
		{
			mRecorderStruct.commit_backIndex++;
		}
	}

	private IEnumerator asynCombineTex()
	{
		while (!mRecorderStruct.isRecordEnd)
		{
			// Waits until rendering for this frame has finished, so mainRT holds the complete
			// image before it is committed.
			yield return new WaitForEndOfFrame();
			currentTime += Time.deltaTime;
			// Leftover time carries over, so with 0.02 s frames the first commit leaves 0.0033 s
			// and the next leaves 0.0066 s; at most one commit happens per rendered frame.
			if (currentTime >= 0.0167f)
			{
				currentTime -= 0.0167f;
				// The native texture handle is passed to the native recorder as an int.
				int num = (int)mRecorderStruct.mainRT.GetNativeTexturePtr();
				FantaShow_CommitFrame(num);
				// The first committed frame is also saved once as the JPG cover.
				if (!mRecorderStruct.bVideoCoverCreated)
				{
					mRecorderStruct.bVideoCoverCreated = true;
					CreateVideoCover();
				}
			}
		}
		// Runs on both success and failure; only a successful end raises RecorderRemixFinish.
		FantaShow_StopREC();
		if (mRecorderStruct.isRecordSuccess)
		{
			EventManager.instance.Raise(eSimpleEventID.RecorderRemixFinish);
		}
	}

	private void MakeTex()
	{
		Texture2D texture2D = new Texture2D(mRecorderStruct.mainRT.width, mRecorderStruct.mainRT.height, TextureFormat.ARGB32, false, true);
		// The caller's active render texture is saved and restored around ReadPixels, which reads
		// from whatever texture is active.
		RenderTexture active = RenderTexture.active;
		RenderTexture.active = mRecorderStruct.mainRT;
		texture2D.ReadPixels(new Rect(0f, 0f, mRecorderStruct.mainRT.width, mRecorderStruct.mainRT.height), 0, 0);
		texture2D.Apply();
		RenderTexture.active = active;
		PFDataManager.WriteConfigToFile(texture2D.EncodeToPNG(), string.Format("{0}{1}.png", Path, mRecorderStruct.commit_backIndex), Path);
		Object.DestroyImmediate(texture2D, true);
	}

	private void CreateVideoCover()
	{
		Texture2D texture2D = new Texture2D(mRecorderStruct.mainRT.width, mRecorderStruct.mainRT.height, TextureFormat.ARGB32, false, true);
		RenderTexture active = RenderTexture.active;
		RenderTexture.active = mRecorderStruct.mainRT;
		texture2D.ReadPixels(new Rect(0f, 0f, mRecorderStruct.mainRT.width, mRecorderStruct.mainRT.height), 0, 0);
		texture2D.Apply();
		RenderTexture.active = active;
		byte[] bytes = texture2D.EncodeToJPG();
		// Any existing cover is removed first, so the file always holds this run's first frame.
		if (File.Exists(mRecorderStruct.outVideoCoverPath))
		{
			File.Delete(mRecorderStruct.outVideoCoverPath);
		}
		File.WriteAllBytes(mRecorderStruct.outVideoCoverPath, bytes);
	}

	private void OnNextFrame()
	{
		DebugHelper.LogWarning(string.Format("On Next Frame {0}", mRecorderStruct.commit_backIndex));
		// Ends the recording only after the counter has passed endFrame and a commit is in
		// progress.
		if (mRecorderStruct.commit_backIndex > mRecorderStruct.endFrame && mRecorderStruct.isCommiting)
		{
			CommitEndHandler(true);
		}
	}

	public void CommitEndHandler(bool success)
	{
		// Setting isRecordEnd lets the asynCombineTex loop exit at its next check, where it stops
		// the recorder.
		mRecorderStruct.isRecordEnd = true;
		mRecorderStruct.isCommiting = false;
		mRecorderStruct.isRecordSuccess = success;
	}

	private void StopREC(int seq)
	{
		FantaShow_StopREC();
	}

	public void FantaShow_InitREC(int width, int height, string path)
	{
		string recordData = null;
		// The callback is registered before the native recorder is set up, so frame notifications
		// reach OnNextFrame from the start.
		RecorderFactory.instance.mediaRECCallback.OnNextFrameHandler = new System.Action(OnNextFrame);
		DebugHelper.Log("recordData: " + recordData);
		CallNative.Instance.InitQMXRecorder(width, height, path, false, RecorderFactory.instance.mediaRECCallback, recordData);
		DebugHelper.LogWarning("-*-FantaShow_InitREC, video path :" + path);
	}

	private string InitFFmpegRecordData()
	{
		FFmpegRecorderData fFmpegRecorderData = new FFmpegRecorderData();
		// Frame numbers are divided by 60 to get seconds; frames 120 to 720 make bgmEnd equal
		// bgmStart plus 10.
		float num = RecorderFactory.instance.MRecorderStruct.startFrame / 60;
		float num2 = RecorderFactory.instance.MRecorderStruct.endFrame / 60;
		fFmpegRecorderData.outputVideoPath = mRecorderStruct.outputVideoPath;
		fFmpegRecorderData.bgmPath = AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().m_musicPage.GetCurMusicLocalPath();
		fFmpegRecorderData.bgmStart = AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().m_musicPage.getPlayStartTime();
		fFmpegRecorderData.bgmEnd = fFmpegRecorderData.bgmStart + (double)(num2 - num);
		fFmpegRecorderData.micData = InitMicData();
		return JsonMapper.ToJson(fFmpegRecorderData);
	}

	private List<FFmpegRecordMicData> InitMicData()
	{
		// Returns null, not an empty list, when there are no clips, so the JSON has a null
		// micData.
		if (mRecorderStruct.videoRECClipList.Count > 0)
		{
			List<FFmpegRecordMicData> list = new List<FFmpegRecordMicData>();
			for (int i = 0; i < mRecorderStruct.videoRECClipList.Count; i++)
			{
				FFmpegRecordMicData fFmpegRecordMicData = new FFmpegRecordMicData();
				fFmpegRecordMicData.path = mRecorderStruct.videoRECClipList[i].audioFile;
				fFmpegRecordMicData.start = (int)((float)mRecorderStruct.videoRECClipList[i].clipRange[0] / MonoSingleton<AvatarManager>.instance.Rate);
				list.Add(fFmpegRecordMicData);
			}
			return list;
		}
		return null;
	}

	public void FantaShow_StartREC()
	{
		DebugHelper.LogWarning("-*-FantaShow_StartREC");
		CallNative.Instance.StartQMXRecorder();
	}

	public void FantaShow_ReStartREC()
	{
		DebugHelper.LogWarning("-*-FantaShow_StartREC");
		CallNative.Instance.ReStartQMXRecorder();
	}

	public void FantaShow_CommitFrame(int texID)
	{
		DebugHelper.LogWarning(string.Format("-*-FantaShow_CommitFrame texID:{0}", texID));
		CallNative.Instance.CommitQMXFrame(texID);
	}

	public void FantaShow_StopREC()
	{
		DebugHelper.LogWarning("-*-FantaShow_StopREC");
		CallNative.Instance.StopQMXRecorder();
	}

	public void FantaShow_PauseREC()
	{
		DebugHelper.LogWarning("-*-FantaShow_StopREC");
		CallNative.Instance.PauseQMXRecorder();
	}
}
