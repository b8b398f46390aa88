/*
 * Plays a text animation on the child Animator. It swaps a named clip into the first slot of the
 * Animator's controller through an override controller, then starts state "Text" at a given time.
 * PlayActionClip loads a new clip by name asynchronously and starts it once loaded. The same name,
 * or PlayDefaultActionByTime, replays the current clip from the new time.
 */
using UnityEngine;

public class TextAnim : MonoBehaviour {
	private Animator animator;

	private RuntimeAnimatorController runtimeAnimatorController;

	private AnimatorOverrideController overrideController;

	private bool isActionPlaying;

	private float curBeginTime;

	private float curBeginNorTime;

	private float aciontTimeLen;

	private string curActionName;

	private void Awake() {
		// Requires an Animator on this object or a child, inactive ones included; otherwise the
		// next line throws.
		animator = GetComponentInChildren<Animator>(includeInactive: true);
		runtimeAnimatorController = animator.runtimeAnimatorController;
		overrideController = new AnimatorOverrideController();
	}

	private void InitRuntimeAnimCtrl() {
		overrideController.runtimeAnimatorController = runtimeAnimatorController;
	}

	private void InitOverrideController(AnimationClip animClip) {
		InitRuntimeAnimCtrl();
		AnimationClip[] animationClips = runtimeAnimatorController.animationClips;
		for (int i = 0; i < animationClips.Length; i++) {
			// Only the first clip of the original controller is overridden.
			if (i == 0) {
				AnimationClip originalClip = animationClips[i];
				overrideController[originalClip] = animClip;
			}
		}
		UpdateRuntimeAnimCtrl();
	}

	private void UpdateRuntimeAnimCtrl() {
		animator.runtimeAnimatorController = null;
		animator.runtimeAnimatorController = overrideController;
	}

	public void PlayActionClip(string actionName, float beginTime) {
		isActionPlaying = false;
		animator.speed = 1f;
		curBeginTime = beginTime;
		// curActionName is updated before the load finishes. A repeat call with the same name in
		// the meantime replays the clip already in the controller.
		if (string.IsNullOrEmpty(curActionName) || !curActionName.Equals(actionName)) {
			curActionName = actionName;
			AvatarManager.Manager<AvatarProject.ResourcesManager>().LoadAsset<AnimationClip>(actionName, LoadActionCallbackByOnlyBegin, AvatarProject.ELoadType.Async, isList: false, "App", AvatarProject.EResMode.ENoIns);
		} else {
			PlayTheSameActionByOnlyBegin();
		}
	}

	public void PlayDefaultActionByTime(float beginTime) {
		isActionPlaying = false;
		animator.speed = 1f;
		curBeginTime = beginTime;
		PlayTheSameActionByOnlyBegin();
	}

	private void LoadActionCallbackByOnlyBegin(UnityEngine.Object obj, string abName) {
		AnimationClip animationClip = obj as AnimationClip;
		if (animationClip != null) {
			InitOverrideController(animationClip);
			aciontTimeLen = animationClip.length;
			float frameCount = animationClip.length * animationClip.frameRate;
			// Start times past the clip length are wrapped by whole lengths and then normalised.
			// With length 2 and begin 5.5, two lengths are removed, leaving 1.5, which plays from
			// 0.75.
			if (curBeginTime > aciontTimeLen && aciontTimeLen > 0f) {
				curBeginTime -= (int)(curBeginTime / aciontTimeLen) * aciontTimeLen;
			}
			if (frameCount > 0f) {
				curBeginNorTime = curBeginTime * animationClip.frameRate / frameCount;
			}
			animator.Play("Text", 0, curBeginNorTime);
		}
	}

	private void PlayTheSameActionByOnlyBegin() {
        AnimationClip[] animationClips = animator.runtimeAnimatorController.animationClips;
        if (animationClips != null && animationClips.Length != 0) {
            float frameCount = animationClips[0].length * animationClips[0].frameRate;
            // aciontTimeLen stays 0 until a clip has loaded, so before that no wrapping happens.
            if (curBeginTime > aciontTimeLen && aciontTimeLen > 0f) {
                curBeginTime -= (int)(curBeginTime / aciontTimeLen) * aciontTimeLen;
            }
            if (frameCount > 0f) {
                curBeginNorTime = curBeginTime * animationClips[0].frameRate / frameCount;
            }
            animator.Play("Text", 0, curBeginNorTime);
        }
	}

	public void EnableAnimator(bool enable) {
		animator.enabled = enable;
	}
}
