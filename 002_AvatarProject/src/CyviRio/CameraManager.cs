/*
 * Defines two events and a camera system. From initialisation to finalisation, CameraManager
 * listens for CameraTargetChangeEvent. On enter it finds the camera rig: a GameObject named
 * GameCamera, or else the AvatarManager main camera. The rig's first child holds the lens offset
 * and tilt. SetCamNearActor sets that child directly, and the two tween methods animate it with
 * DOTween. GameEndEvent carries a rank, coin count and attacker. CameraTweenData only holds a
 * curve read from a loaded prefab.
 */
using UnityEngine;
using AvatarProject;
using DG.Tweening;

namespace CyviRio
{
	public class CameraTargetChangeEvent : AvatarEvent
	{
		public Transform followTarget;

		public CameraTargetChangeEvent()
		{

		}
	}

	public class GameEndEvent : AvatarEvent
	{
		public int rank;
		public int coinCount;
		public BumperCar.Actor attacker;

		public GameEndEvent()
		{

		}
	}

	public class CameraTweenData : MonoBehaviour
	{
		public AnimationCurve curve;
	}

	public class CameraManager : CGameSystem
	{
		protected string GAME_CAMERA = "GameCamera";

		protected Transform mTarget;

		protected Transform mCameraTransform;

		protected Transform mChildTrans;

		public override void SysInitial()
		{

			EventManager.instance.AddListener<CameraTargetChangeEvent>(OnCameraTargetChange);

			base.SysInitial();
		}

		public override bool SysEnter()
		{
			// Finding the dedicated camera also turns off the AvatarManager constant objects, and
			// SysLeave turns them back on.
			var cameraObj = GameObject.Find(GAME_CAMERA);
			if (cameraObj != null)
			{
				mCameraTransform = cameraObj.transform;
				//禁用战斗中不需要的东西， 剧情拍摄以及战斗中的东西
				MonoSingleton<AvatarManager>.instance.DisEnableConstObj();
			}
			else
			{
				var mainCamera = MonoSingleton<AvatarManager>.instance.mMainCamera;
				if (mainCamera != null)
				{
					mCameraTransform = mainCamera.transform;
				}
			}

			// A target set by an event before entering takes effect immediately, so the first
			// frame is not drawn at the old rig position.
			if (mCameraTransform != null && mTarget != null)
			{
				mCameraTransform.transform.position = mTarget.position;
			}
			mChildTrans = mCameraTransform.GetChild(0);
			SetCamNearActor();


			return base.SysEnter();
		}


		public override void SysLeave()
		{

			mCameraTransform = null;
			// This runs whichever camera was used on enter.
			MonoSingleton<AvatarManager>.instance.EnableConstObj();
			
			base.SysLeave();
		}

		public override void SysFinalize()
		{
			EventManager.instance.RemoveListener<CameraTargetChangeEvent>(OnCameraTargetChange);

			base.SysFinalize();
		}

		private void OnCameraTargetChange(CameraTargetChangeEvent _event)
		{
			mTarget = _event.followTarget;
			if (mCameraTransform != null && mTarget != null)
			{
				mCameraTransform.transform.position = mTarget.position;
			}
		}

		public override	void SysUpdate()
		{
			if(mTarget == null)
			{
				return;
			}

			// Only x and z follow the target, and the rig keeps its own height. For example, a
			// target at (3, 0, 7) and a rig at height 10 give (3, 10, 7).
			Vector3 position = new Vector3(mTarget.transform.position.x, mCameraTransform.transform.position.y, mTarget.transform.position.z);
			mCameraTransform.transform.position = position;
		}

		public void SetCamNearActor()
		{
			var localPositoin = new Vector3(0, -0.5f, -3.3f);
			var rotation = new Vector3(-22f, 0, 0);
			mChildTrans.localPosition = localPositoin;
			mChildTrans.localEulerAngles = rotation;
		}

		/// <summary>
		/// 游戏结束时演出动画
		/// </summary>
		/// <param name="delta"></param>
		/// <param name="offset"></param>
		public void TweenCamNearActor(float delta, float offset, TweenCallback complete)
		{
			var localPositoin = new Vector3(0, -0.5f, -3.3f);
			var rotation = new Vector3(-22f, 0, 0);

			// For example, with delta minus actorFirstY equal to 1 and offset 2, toY = 2 × -0.5 +
			// 1 = 0 and toZ = 2 × -3.3 = -6.6.
			float dy = delta - GameManager.GameConfigMgr.actorFirstY;
			float toY = (offset * localPositoin.y) + dy;
			float toZ = (offset * localPositoin.z);
			var toLocalPos = new Vector3(0f, toY, toZ);
			// Both tweens last one second, but only the rotation tween carries the completion
			// callback.
			var tween1 = mChildTrans.DOLocalRotate(rotation, 1f).OnComplete(complete); 
			var tween2 = mChildTrans.DOLocalMove(toLocalPos, 1f);
		}

		/// <summary>
		/// 摄像机开场俯视玩家ani
		/// </summary>
		public void PlayCameraAni(TweenCallback complete)
		{
			var lowPosition = new Vector3(0f, 5f, -10f);
			var rotation = new Vector3(25f, 0, 0);

			string strResource = "TweenCurver";
			// The curve comes from a prefab loaded asynchronously, so both tweens start only after
			// the load callback runs.
			GameManager.ResourcesMgr.LoadResAsync(EGameResType.E_GameObject, strResource, (res) =>
			{
				CameraTweenData _data = (res.Res as GameObject).GetComponent<CameraTweenData>();
				mChildTrans.DOLocalRotate(rotation, 1f).OnComplete(complete).SetEase(_data.curve);
				mChildTrans.DOLocalMove(lowPosition, 1f).SetEase(_data.curve);
			});
		}
	}
}
