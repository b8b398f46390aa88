/*
 * Runs face tracking for the local user on each call. A camera frame is captured and passed to
 * face detection. If a person is found, the tracked pose and expression coefficients are applied
 * to the user's own avatar, sent through the expression scene and raised as a SelfBSDataChanged
 * event. When nobody is in frame, the pose is zeroed and all blend shapes are reset. In rotation
 * mode the body bones follow the pose, and a head pose solved from seven face landmarks moves the
 * main camera along z. MyAvatarExp is the entry point, guarded by FaceRecgnizeOn.
 */
using System.Collections.Generic;
using System.Timers;
using AvatarProject;
using UnityEngine;




public class MyAvatarExpression : BaseAvatarExpression {
	private float mMyCurrentPitch;

	private float mMyCurrentYaw;

	private float mMyCurrentRoll;

	private bool mHasWaitTimeToChange;

	private const int takePicTime = 1;

	private const int detectTime = 1;

	private const int getHumanTime = 2;

	private const int changeDateTime = 2;

	private int currentTime = 1;

	private const float cameraZMin = 0f;

	private const float cameraZMax = 3f;

	private bool hasHuman;

	private Vector2[] imgPts;

	public float MyCurrentPitch => mMyCurrentPitch;

	public float MyCurrentYaw => mMyCurrentYaw;

	public float MyCurrentRoll => mMyCurrentRoll;

	public void MyAvatarExp() {
		if (!AvatarManager.Manager<AvatarCreater>().FaceRecgnizeOn) {
			return;
		}
		ProcessPlayerAvatar(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString());
		// mHasWaitTimeToChange stops a second timer from being scheduled while one is pending. Any
		// existing registration is removed first, so only one exists, and its callback clears both
		// flags.
		if (IsAllChange && !mHasWaitTimeToChange) {
			mHasWaitTimeToChange = true;
			AvatarManager.Manager<TimerManager>().RemoveTimer(OnFrameUpToSetAllChangeStatus);
			AvatarManager.Manager<TimerManager>().AddFramer(30, 1, OnFrameUpToSetAllChangeStatus);
		}
	}

	private void OnFrameUpToSetAllChangeStatus(int seq) {
		AvatarManager.Manager<TimerManager>().RemoveTimer(OnFrameUpToSetAllChangeStatus);
		mHasWaitTimeToChange = false;
		IsAllChange = false;
	}

	public override void ProcessPlayerAvatar(string uid) {
		WebCamTools.Instance.TakePicture();
		STRotateType rotateType = (STRotateType)AvatarManager.Manager<AvatarCreater>().MProxyContext.getRotate();
		// Detection runs on a 320 by 240 RGBA frame, the same size UpdateHeadPose later receives.
		STHumanActionManager.Instance.DetectFace(STPixelFormat.ST_PIX_FMT_RGBA8888, 320, 240, STCommon.getImageStride(STPixelFormat.ST_PIX_FMT_RGBA8888, 320), rotateType);
		hasHuman = false;
		// Without colour bytes hasHuman stays false, which takes the no-person path below.
		if (WebCamTools.Instance.ColorBytes.byteArray != null) {
			hasHuman = AvatarManager.Manager<AvatarCreater>().MProxyContext.GetHumanAvatarHandle(WebCamTools.Instance.ColorBytes.byteArray);
		}
		MyDataChangeHandle(uid);
	}

	public void UpdateHeadPose(string uid, int width, int height, STRotateType rotate, STMobileFaceInfo face) {
		// These are indices into the 106-point landmark array. AlignObjPoints must hold at least
		// as many entries, because the packing loop below indexes it by this count.
		int[] keypointIndices = new int[7]
		{
			43,
			49,
			0,
			32,
			45,
			73,
			76
		};
		imgPts = new Vector2[keypointIndices.Length];
		for (int i = 0; i < keypointIndices.Length; i++) {
			RotateKeypoint(width, height, rotate, face.face106.points_array[keypointIndices[i]], ref imgPts[i]);
		}
		// For quarter turns the rotated image has its sides swapped, so width and height are
		// swapped to match the rotated points.
		if (STRotateType.ST_CLOCKWISE_ROTATE_90 == rotate || STRotateType.ST_CLOCKWISE_ROTATE_270 == rotate) {
			int temp = width;
			width = height;
			height = temp;
		}
		float imageWidth = width;
		float imageHeight = height;
		float aspect = imageWidth / imageHeight;
		// The image is fitted to the screen height and centred horizontally, so offsetY is always
		// 0. For example, a 240 by 320 image on a 1920 by 1080 screen gives scale 3.375 and
		// offsetX 555.
		float scaledHeight = Screen.height;
		float scaledWidth = scaledHeight * aspect;
		float scale = scaledWidth / width;
		float offsetY = (Screen.height - scaledHeight) * 0.5f;
		float offsetX = (Screen.width - scaledWidth) * 0.5f;
		for (int j = 0; j < imgPts.Length; j++) {
			imgPts[j].x = imgPts[j].x * scale + offsetX;
			imgPts[j].y = imgPts[j].y * scale + offsetY;
		}
		width = Screen.width;
		height = Screen.height;
		Vector3[] alignObjPoints = AvatarManager.Manager<AvatarCreater>().AlignObjPoints;
		float[] imagePoints = new float[imgPts.Length * 2];
		float[] objectPoints = new float[alignObjPoints.Length * 3];
		for (int k = 0; k < imgPts.Length; k++) {
			imagePoints[k * 2] = imgPts[k].x;
			// y is flipped so that points are measured from the bottom of the screen.
			imagePoints[k * 2 + 1] = height - imgPts[k].y;
			objectPoints[k * 3] = alignObjPoints[k].x;
			objectPoints[k * 3 + 1] = alignObjPoints[k].y;
			objectPoints[k * 3 + 2] = alignObjPoints[k].z;
		}
		float[] translation = new float[3];
		float[] rotation = new float[3];
		STCommon.ResultCode resultCode = STMobileAvatar.CalcHeadPose(STHumanActionManager.Instance.avatarHanle, width, height, 54f, imgPts.Length, imagePoints, objectPoints, translation, rotation);
		// On failure the camera is left where it was.
		if (resultCode != 0) {
			DebugHelper.LogError("calculate head pose failed, code: " + resultCode);
			return;
		}
		// The solved z translation is clamped to the range 0 to 3, and the camera is pulled back
		// from MainCamPos by that amount; e.g. 4.2 gives 3, and a negative value gives 0.
		float cameraOffsetZ = ((translation[2] < 0f) ? 0f : translation[2]);
		cameraOffsetZ = ((cameraOffsetZ > 3f) ? 3f : cameraOffsetZ);
		Vector3 position = new Vector3(AvatarManager.Manager<CameraMgr>().MainCamPos.x, AvatarManager.Manager<CameraMgr>().MainCamPos.y, AvatarManager.Manager<CameraMgr>().MainCamPos.z - cameraOffsetZ);
		AvatarManager.Manager<CameraMgr>().SetMainCamPos(position, true);
	}

	/// <summary>
	/// Maps a landmark into the upright image. With a 90 degree turn and height 240, point (10, 20)
	/// becomes (220, 10); unknown rotations pass the point through unchanged.
	/// </summary>
	private void RotateKeypoint(int width, int height, STRotateType rotate, STPoint pt, ref Vector2 rtPt) {
		switch (rotate) {
		case STRotateType.ST_CLOCKWISE_ROTATE_0:
			rtPt.x = pt.x;
			rtPt.y = pt.y;
			break;
		case STRotateType.ST_CLOCKWISE_ROTATE_90:
			rtPt.x = (float)height - pt.y;
			rtPt.y = pt.x;
			break;
		case STRotateType.ST_CLOCKWISE_ROTATE_180:
			rtPt.x = (float)width - pt.x;
			rtPt.y = (float)height - pt.y;
			break;
		case STRotateType.ST_CLOCKWISE_ROTATE_270:
			rtPt.x = pt.y;
			rtPt.y = (float)width - pt.x;
			break;
		default:
			rtPt.x = pt.x;
			rtPt.y = pt.y;
			break;
		}
	}

	private void MyDataChangeHandle(string uid) {
		currentTime = 0;
		if (hasHuman) {
			if (AvatarManager.Manager<AvatarCreater>().MProxyContext.IsAvatarMode) {
				STMobile106 mobile = AvatarManager.Manager<AvatarCreater>().MProxyContext.GetMobile106();
				// A change above 0.05 in any angle since the last stored pose raises IsAllChange.
				if (Mathf.Abs(mMyCurrentPitch - mobile.pitch) > 0.05f || Mathf.Abs(mMyCurrentYaw - mobile.yaw) > 0.05f || Mathf.Abs(mMyCurrentRoll - mobile.roll) > 0.05f) {
					IsAllChange = true;
				}
				mMyCurrentPitch = mobile.pitch;
				mMyCurrentYaw = mobile.yaw;
				mMyCurrentRoll = mobile.roll;
				float[] mExpressionArray = AvatarManager.Manager<AvatarCreater>().MProxyContext.MExpressionArray;
				if (AvatarManager.Manager<AvatarCreater>().MProxyContext.IsAvatarExpBS) {
					Dictionary<string, string> dictionary = new Dictionary<string, string>();
					if (mExpressionArray != null) {
						HasWeightChangeNums[MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString()] = 0;
						for (int i = 0; i < mExpressionArray.Length; i++) {
							// Coefficients are scaled by 100 and truncated, e.g. 0.456 becomes 45.
							// Dictionary keys are the coefficient index as text.
							int weight = (int)(mExpressionArray[i] * 100f);
							SetBs(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(), i, weight);
							AddDictionary(dictionary, i.ToString(), weight.ToString());
						}
					}
					// Sent even when the coefficient array is null, in which case the dictionary
					// is empty.
					SendMyChange(dictionary);
				}
			}
		} else {
			// With nobody in frame the pose is zeroed, which makes BodyMove steer the bones back
			// to their rest angles.
			mMyCurrentPitch = 0f;
			mMyCurrentYaw = 0f;
			mMyCurrentRoll = 0f;
			if (AvatarManager.Manager<AvatarCreater>().MProxyContext.IsAvatarExpBS) {
				float[] mExpressionArray2 = AvatarManager.Manager<AvatarCreater>().MProxyContext.MExpressionArray;
				Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
				if (mExpressionArray2 != null) {
					HasWeightChangeNums[MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString()] = 0;
					for (int j = 0; j < mExpressionArray2.Length; j++) {
						SetBs(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(), j, 0);
						AddDictionary(dictionary2, j.ToString(), "0");
					}
				}
				SendMyChange(dictionary2);
			}
		}

		if (AvatarManager.Manager<AvatarCreater>().MProxyContext.IsAvatarExpRotation) {
			BodyMove(mMyCurrentPitch, mMyCurrentYaw, mMyCurrentRoll, MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString());
		}
		STHumanActionManager.Instance.humanActionPtr();
		if (AvatarManager.Manager<AvatarCreater>().MProxyContext.IsAvatarExpRotation) {
			STRotateType rotate = (STRotateType)AvatarManager.Manager<AvatarCreater>().MProxyContext.getRotate();
			// Only the first detected face drives the head pose; with no face the camera position
			// is reset instead.
			STHumanAction humanAction = STHumanAction.ParseIntptrToStruct(STHumanActionManager.Instance.humanActionPtr());
			STMobileFaceInfo[] faceInfos = humanAction.GetFaceInfos();
			if (faceInfos != null && faceInfos.Length != 0) {
				STMobileFaceInfo face = faceInfos[0];
				UpdateHeadPose(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(), 320, 240, rotate, face);
			} else {
				AvatarManager.Manager<CameraMgr>().SetMainCamPos(false);
			}
		}
	}

	private void SendMyChange(Dictionary<string, string> dic) {
		AvatarManager.Manager<SceneManager>().GetPanel<ExpressionScene>().SendExpressionData(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(), mMyCurrentPitch, mMyCurrentYaw, mMyCurrentRoll, dic);
		SelfBSDataChanged selfBSDataChanged = new SelfBSDataChanged();
		selfBSDataChanged.exArray = AvatarManager.Manager<AvatarCreater>().MProxyContext.MExpressionArray;
		EventManager.instance.Raise(selfBSDataChanged);
	}

	/// <summary>
	/// Writes the value whether or not the key already exists.
	/// </summary>
	private void AddDictionary(Dictionary<string, string> dic, string id, string value) {
		if (dic.ContainsKey(id)) {
			dic[id] = value;
		} else {
			dic.Add(id, value);
		}
	}
}
