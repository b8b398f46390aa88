/*
 * Drives an avatar's face and upper body from tracking data. Subclasses choose per user id what to
 * apply in ProcessPlayerAvatar. They write blend-shape weights through SetBs and turn the head and
 * body bones through BodyMove. IsAllChange is raised on each weight write and cleared by callers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseAvatarExpression {
	private const int TotalWeightChaneNum = 10;

	public bool IsAllChange;

	private Dictionary<string, int[]> mBSWeights = new Dictionary<string, int[]>();

	protected Dictionary<string, int> HasWeightChangeNums = new Dictionary<string, int>();

	private Transform _headTrans;

	private Transform _bodyTrans;

	private Transform _neckTrans;

	private Vector3 mDefaultHeadRotations = Vector3.zero;

	private Vector3 mDefaultBodyRotations = Vector3.zero;

	private Vector3 mDefaultNeckRotations = Vector3.zero;

	public virtual void ProcessPlayerAvatar(string uid) {
	}

	private void AddBSWeights(string uid) {
		if (!mBSWeights.ContainsKey(uid)) {
			mBSWeights.Add(uid, new int[60]);
		}
	}

	protected void SetBs(string uid, int index, int weight) {
		SkinnedMeshRenderer avatarMesh = AvatarManager.Manager<AvatarCreater>().AvatarMeshController.GetAvatarMesh(uid);
		// Nothing happens without a mesh and shared mesh. An index at or past blendShapeCount is
		// skipped but still raises IsAllChange.
		if (!(avatarMesh == null) && !(avatarMesh.sharedMesh == null)) {
			if (index < avatarMesh.sharedMesh.blendShapeCount) {
				avatarMesh.SetBlendShapeWeight(index, weight);
			}
			IsAllChange = true;
		}
	}

	public void BodyMove(float pitch, float yaw, float roll, string uid) {
		// Each bone is looked up only while its field is null, so the uid that first resolves it
		// fixes the transform and rest angles that later calls use.
		if (_headTrans == null) {
			_headTrans = AvatarManager.Manager<AvatarCreater>().GetAvatarBoneTransform(EBoneTransform.Head, uid);
			if (_headTrans != null) { mDefaultHeadRotations = _headTrans.localEulerAngles; }
		}
		if (_bodyTrans == null) {
			_bodyTrans = AvatarManager.Manager<AvatarCreater>().GetAvatarBoneTransform(EBoneTransform.Body, uid);
			if (_bodyTrans != null) { mDefaultBodyRotations = _bodyTrans.localEulerAngles; }
		}
		if (_neckTrans == null) {
			_neckTrans = AvatarManager.Manager<AvatarCreater>().GetAvatarBoneTransform(EBoneTransform.Neck, uid);
			if (_neckTrans != null) { mDefaultNeckRotations = _neckTrans.localEulerAngles; }
		}
		bool isMoving = Math.Abs(roll) > 0.1f || Math.Abs(yaw) > 0.1f || Math.Abs(pitch) > 0.1f;
		
		if (_headTrans != null) {
			Vector3 headEuler = Vector3.zero;
			Quaternion headRotation = Quaternion.identity;
			// Head example: yaw 10, roll 0, pitch 5 and rest z 0 count as moving and give euler
			// (-10, -90, -5).
			headEuler = ((!isMoving) ? mDefaultHeadRotations : new Vector3(-1f * yaw, -1f * (roll + 90f), -1f * (pitch + mDefaultHeadRotations.z)));
			headRotation = Quaternion.Euler(headEuler);
			_headTrans.localRotation = headRotation;
		}
		
		Vector3 bodyEuler = Vector3.zero;
		Quaternion quaternion = Quaternion.identity;
		if (isMoving) {
			// Rest angles above 180 are taken as negative, e.g. x 350 as -10, so yaw 20 gives body
			// x = -(20 - 10) * 0.8 = -8.
			bodyEuler.x = -1f * (yaw + ((!(mDefaultBodyRotations.x > 180f)) ? mDefaultBodyRotations.x : (mDefaultBodyRotations.x - 360f))) * 0.8f;
			bodyEuler.y = -1f * (roll + ((!(mDefaultBodyRotations.y > 180f)) ? mDefaultBodyRotations.y : (mDefaultBodyRotations.y - 360f)) + 90f) * 0.5f;
			bodyEuler.z = mDefaultBodyRotations.z;
			quaternion = Quaternion.Euler(bodyEuler);
		} else {
			quaternion = Quaternion.Euler(mDefaultBodyRotations);
		}
		if (_bodyTrans != null) {
			// Slerp by 0.5 moves the body halfway to its target on each call, so it eases in over
			// several frames instead of snapping.
			_bodyTrans.localRotation = Quaternion.Slerp(_bodyTrans.localRotation, quaternion, 0.5f);
		}
	}
}
