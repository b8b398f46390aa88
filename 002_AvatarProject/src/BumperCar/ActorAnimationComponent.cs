/*
 * Drives an actor model's Animator. Init takes the Animator and AnimComponent from the model and
 * binds an animation event receiver to the host Actor. ChangeAniToNormal and ChangeAniToFight load
 * a RuntimeAnimatorController by name, install it, cache its clips for length lookups and then run
 * an optional completion callback. The normal-act methods install the normal controller first if
 * needed, then play the requested state together with any paired state listed in bsDic.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using CyviRio;
using UnityEngine;

namespace BumperCar{
public class ActorAnimationComponent : ActorComponent{

	
	public const string RUN_CLIP_NAME = "pao";
	public const string PUSH_CLIP_NAME = "tui";
	public const string BACKUP_CLIP = "tankai";
	public const string BACKUP_RESTORE_CLIP = "tankaihuifu";
	private Animator mAnimator;
	private AnimationClip[] mAllClips;
	private bool mInited;
	private E_ActorState mCachedState;
	private AnimComponent ani;

	/// <summary>
	/// Maps a state name to a second state that PlayAni plays right after it. For example, "Win"
	/// also plays "WinBS".
	/// </summary>
	private Dictionary<string,string> bsDic;

	public ActorAnimationComponent(){
		mCachedState = E_ActorState.None;
		bsDic = new Dictionary<string, string>
		{
			{"Win","WinBS" },
			{"Action1","IdleBS"}
		};
	}

	public void Init(Actor _host,GameObject roleModel){
		base.Init(_host);
		mAnimator = roleModel.GetComponent<Animator>();
		ani = roleModel.GetComponent<AnimComponent>();
		AddAniSound(_host,roleModel);
	}

	//默认待机
	public void ChangeAniToNormal(Action complete = null)
    {
		ChangeAnimator(AnimatorState.BumperNormalAni.ToString(),complete);
    }

    //开始游戏待机
    public void ChangeAniToFight(Action complete = null)
    {
		ChangeAnimator(AnimatorState.BumperFightAni.ToString(), complete);
    }

	/// <summary>
	/// When the load completes, the controller is assigned, its clips are cached, and any cached
	/// state is re-applied. mInited is set and the completion callback runs before the resource
	/// handle is released.
	/// </summary>
	private void ChangeAnimator(string aniName , Action complete)
    {
		GameManager.ResourcesMgr.LoadResAsync(EGameResType.E_AnimationController, aniName, (GameRes res) => {
			RuntimeAnimatorController controller = res.Res as RuntimeAnimatorController;

			if (controller != null)
			{
				mAnimator.runtimeAnimatorController = controller;
				mAllClips = controller.animationClips;
				if (mCachedState != E_ActorState.None)
					ChangeAniState(mCachedState);
				mInited = true;
				complete?.Invoke();
				GameManager.ResourcesMgr.Release(res);
			}
		});
	}

	//播放表情动作
	public void PlayNormalAct(E_NormalAct e_NormalAct)
    {
		if (mAnimator.name != AnimatorState.BumperNormalAni.ToString())
        {
			ChangeAniToNormal(() => 
			{
				PlayAni(e_NormalAct.ToString());
			});
        }
		else
        {
			PlayAni(e_NormalAct.ToString());
		}
    }

	/// <summary>
	/// With a single entry in actions, index is always 0.
	/// </summary>
	public void PlayRandomNormalAct()
    {
		string[] actions = { "Action1" };
		int index = UnityEngine.Random.Range(0, actions.Length);
		if (mAnimator.name != AnimatorState.BumperNormalAni.ToString())
		{
			ChangeAniToNormal(()=> 
			{
				PlayAni(actions[index]);
			});
		}
		else
        {
			PlayAni(actions[index]);
		}
    }

	void PlayAni(string aniName)
    {
		mAnimator.Play(aniName);
		if (bsDic.ContainsKey(aniName))
		{
			mAnimator.Play(bsDic[aniName]);
		}
	}

	public void KeepIdle()
    {
		mAnimator.Play("Idle");
	}
	
	/// <summary>
	/// Returns 0 when no controller has loaded yet or when no clip has that name.
	/// </summary>
	public float GetAnimationClipLength(string clipName){
		AnimationClip clip = FindClip(clipName);
		if(clip != null){
			return clip.length;
		}
		return 0.0f;
	}
	
		
	protected AnimationClip FindClip(string clipName){
		
		if(mAllClips != null){
			foreach(AnimationClip clip in mAllClips){
				if (clip.name == clipName){
					return clip;
				}
			}
		}


		
		return null;
	}

	public void ChangeAniState(E_ActorState eCarState) {

	}
	
	/// <summary>
	/// Called from Actor.LateUpdate.
	/// </summary>
	public void UpdateBones() {
		ani.LimitBoneTrs();
	}

	private void AddAniSound(Actor host, GameObject obj)
    {
        ActorAnimationEventReceiver receiver;
        // An existing receiver is reused, so repeated Init calls on one model do not stack
        // receivers.
        receiver = obj.GetComponent<ActorAnimationEventReceiver>() ? obj.GetComponent<ActorAnimationEventReceiver>() : obj.AddComponent<ActorAnimationEventReceiver>();
        receiver.Bind(host);
    }
}
}
