/*
 * Drives an avatar's Animator by swapping clips into fixed slots of an AnimatorOverrideController:
 * slot 1 holds the body pose and slot 3 its blendshape twin (played on layer 1), while the clips
 * cached in Awake as idle and idle-BS are the idle slots. Clips arrive through asynchronous
 * ResourcesManager loads whose callbacks patch the override, reattach it and fire triggers or seek
 * the "Pose" state. Update runs two timers: one loops a chosen begin/end window of an action, and
 * one ends one-shot actions and returns to idle. LateUpdate reapplies face data and eye-bone
 * limits every frame. Bones and the body mesh are looked up once in Awake, so later face work
 * depends on that hierarchy being present.
 */
using System;
using System.Collections.Generic;
using AvatarProject;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;
using Object = UnityEngine.Object;

/// <summary>
/// Expects an Animator whose controller has at least four clips in a fixed order, a "Pose" state on
/// layers 0 and 1, and an "idle" state on layer 1.
/// </summary>
public class AnimComponent : MonoBehaviour
{
	/// <summary>
	/// 是否处于空闲状态
	/// </summary>
	public bool IsIdle => !isPlaying;

	/// <summary>
	/// Cached in Awake and used for every call below.
	/// </summary>
	private Animator animator;
	/// <summary>
	/// The unmodified base controller; override controllers are built on top of it, and
	/// InitNewRuntimeCtrl can replace it with whatever the Animator currently holds.
	/// </summary>
	private RuntimeAnimatorController runtimeAnimatorController;

	/// <summary>
	/// Created lazily by newOverrideController and reused, so each load patches the same override
	/// instead of building a new one.
	/// </summary>
	private AnimatorOverrideController overrideController;

	/// <summary>
	/// Fired when a body pose clip has been swapped in; the BS trigger does the same for layer 1
	/// and the reset trigger leaves the pose after a one-shot finishes.
	/// </summary>
	private const string triggerName = "showPose";
	private const string BSTriggerName = "showPoseBS";
	private const string ResetTriggerName = "reset";
	
	private const string ChangeBGAnimName = "FBX-Huanbeijing";

	/// <summary>
	/// ChangeDressAction picks one of these at random each time.
	/// </summary>
	private readonly string[] DressAnims = {"FBX-dressAnim01", "FBX-dressAnim02", "FBX-dressAnim03", "FBX-dressAnim04"};
	private const string DressDefaultAnimName = "zhaoshou";

	private const string IdleDefaultAnimName = "FBX-idle";
	private const string IdleOriginAnimName = "FBX-originStatic";
	private const string IdleDressAnimName = "FBX-dressAnim00";
	/// <summary>
	/// Frame at which InitAnimationEvent places the capture event, read as a 30 fps frame index.
	/// </summary>
	private int shotFrame = 1;

	/// <summary>
	/// Captured from controller slots 0 and 2 in Awake; they stay the keys whose overrides the idle
	/// loaders replace.
	/// </summary>
	private AnimationClip idleAnimClip;
	private AnimationClip idleBSClip;


	private AnimationClip poseClip;
	private AnimationClip poseBSClip;
	private AnimationClip curClip;
	private AnimationClip curBSClip;

	/// <summary>
	/// Seconds elapsed in the current one-shot action; Update compares it with curClip.length.
	/// </summary>
	private float mPlayTime;
	/// <summary>
	/// While true, Update's completion timer is frozen until AnimShotEvent clears it.
	/// </summary>
	private bool isNeedAddEvent = false;

	/// <summary>
	/// Lower-case action name parsed from the bundle path; ChangeAction compares against it to
	/// restart instead of reloading.
	/// </summary>
	private string curAction;
	private bool isPlaying;

	private bool mIsNeedLocalFaceData = false;

	/// <summary>
	/// When set, LateUpdate skips face updates if webcam access has been granted.
	/// </summary>
	public bool bREC;

	/// <summary>
	/// Invoked once by Update when the current non-looping one-shot reaches its end.
	/// </summary>
	private Action OnComplete;

	private AnimationClip clonePosClip;

	private SkinnedMeshRenderer mSmr;
	/// <summary>
	/// Vertical gap between the two eyelid bones at setup, kept next to the latest gap measured
	/// each frame.
	/// </summary>
	private float mOriginDiff;
	private float mCurDiff;

	private Transform upper;
	private Transform down;


	/// <summary>
	/// Short bone names, index-aligned with eyeBallFullName below; entries 4 and 6 feed the eyelid
	/// measurement in PreCalculate.
	/// </summary>
	private static string[] eyeBallName = {"eyeball_p_L", "eyeball_p_R", "eyebrow_L", "eyebrow_R", "eye_02_L", "eye_02_R", "eye_04_L", "eye_04_R", "eye_03_L", "eye_03_R"};

	/// <summary>
	/// Path from the avatar root to the head node; all eye bone paths are relative to it.
	/// </summary>
	private static string headPath = "Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head/head_all_N/head_all_p_N/";

	private static string[] eyeBallFullName = {"eye_L/eye_p_L/eyeball_L/eyeball_p_L", "eye_R/eye_p_R/eyeball_R/eyeball_p_R", "eyebrow_L", "eyebrow_R", "eye_L/eye_p_L/eye_s_L/eye_02_L", "eye_R/eye_p_R/eye_s_R/eye_02_R", "eye_L/eye_p_L/eye_s_L/eye_04_L",
		"eye_R/eye_p_R/eye_s_R/eye_04_R", "eye_L/eye_p_L/eye_s_L/eye_03_L", "eye_R/eye_p_R/eye_s_R/eye_03_R"};
	
	/// <summary>
	/// Frame used when no configured frame is found for an action.
	/// </summary>
	public const int DefaultFrame = 0;
	// 默认动作名称
	private const string mDefaultActionName = "FBX-A0000-1";

	// 默认动作停留结束时间
	private float curEndTime = 0;
	// 默认动作停留开始时间
	private float curBeginTime = 0;
	// 动作时间
	private float curTime = 0f;
	/// <summary>
	/// Begin time converted to a 0–1 normalized time for Animator.Play.
	/// </summary>
	private float curBeginNorTime = 0;

	// 动作文件总时长
	private float aciontTimeLen = 0;
	// 是否正在循环默认动作
	private bool isActionPlaying = false;
	// 默认动作当前循环次数
	private int curLoopNum = 0;
	// 默认动作要循环的总次数
	private int loopNum = 0;
	// 输入的原始时间
	private float initialEndTime = 0;
	// 以帧数来计算时间
	private bool isFrame = false;
	// 当前播放的动作名称
	private string curActionName;

	/// <summary>
	/// Maps each short eye bone name to its Transform; filled once by PreGetTrans.
	/// </summary>
	private Dictionary<string, Transform> mLimitBoneList = new Dictionary<string, Transform>();


	/// <summary>
	/// Runs before anything else so that animator, the cached controller and the eye bones exist
	/// before any play call.
	/// </summary>
	private void Awake()
    {
        // Requires an Animator on the same GameObject; the later calls all dereference it.
        animator = GetComponent<Animator>();
        runtimeAnimatorController = animator.runtimeAnimatorController;
        try
        {
	        // Slot order is assumed: 0 is idle, 1 is pose, 2 is idle-BS, 3 is pose-BS; a
	        // controller with fewer clips lands in the catch and leaves the idle clips null.
	        AnimationClip[] clips = runtimeAnimatorController.animationClips;
	        //初始化默认clip
	        idleAnimClip = clips[0];
	        idleBSClip = clips[2];
        }
        catch (Exception e)
        {
	        DebugHelper.Log("Index Out of Range");
        }

        // Must follow the controller setup; it also caches the mesh and eyelid gap used by
        // LateUpdate.
        PreGetTrans();
    }

    /// <summary>
    /// Ensures overrideController is non-null without touching its base controller, which callers
    /// set separately.
    /// </summary>
    private void newOverrideController()
    {
	    if(overrideController == null){
		    overrideController = new AnimatorOverrideController();
	    }
    }
    
    public void SetFaceLocalData(bool isNeedLoacalFaceData)
    {
        mIsNeedLocalFaceData = isNeedLoacalFaceData;
    }
    /// <summary>
    /// Layer 1 carries the blendshape animation; weight 1 shows it fully, 0 hides it.
    /// </summary>
    public void SetBSLayerState(bool state) {
        if(state) {
            animator.SetLayerWeight(1,1);
        } else {
            animator.SetLayerWeight(1,0);
        }

    }
    
    //用于任意播放动作和换装特殊处理表情问题
    public void PlayAnimForShots(string name = DressDefaultAnimName, int frame = 25)
    {
	    // Blocks Update's completion timer until the capture event fires at the requested frame,
	    // e.g. frame 25 gives 25 / 30 ≈ 0.83 s into the clip.
	    isNeedAddEvent = true;
	    shotFrame = frame;
        ChangeAction(name);
    }
    
    public void ChangeDressAction(Action action = null)
    {
	    ChangeAction(DressAnims[UnityEngine.Random.Range(0, DressAnims.Length)], action, true);
    }

    public void ChangeBGAction()
    {
	    ChangeAction(ChangeBGAnimName, null, true);
    }

    /// <summary>
    /// Same name as the last loaded action restarts the Pose state at time 0 on layer 0 (and layer
    /// 1 when a BS clip applies); any other name triggers async loads of the body clip and its BS
    /// clip.
    /// </summary>
    public void ChangeAction(string name, Action onComplete = null, bool playBS = false)
    {
        OnComplete = onComplete;
        // curAction is stored lower-case, so the incoming name is lowered for the match; names
        // differing only by case count as the same action.
        if (!string.IsNullOrEmpty(curAction) && curAction.Equals(name.ToLower()))
        {
            isPlaying = true;
            mPlayTime = 0f;//默认值为0
            
            // 强制从首帧开始播放
            animator.Play("Pose", 0, 0f);
            if (playBS)
            {
	            animator.Play("Pose", 1, 0f);
            }
            else if (DressDataMgr.Instance.GetActionConfig(name) != null)
            {
	            animator.Play("Pose", 1, 0f);
            }
        }
        else
        {
	        AvatarManager.Manager<ResourcesManager>()
		            .LoadAsset<AnimationClip>(name, LoadAnimCallBack, ELoadType.Async);
	        if (playBS)
	        {
		        // The BS clip is found by replacing "FBX" with "BS" in the name, e.g.
		        // "FBX-dressAnim02" loads "BS-dressAnim02".
		        AvatarManager.Manager<ResourcesManager>()
			        .LoadAsset<AnimationClip>(name.Replace("FBX", "BS"), LoadBSCallBack, ELoadType.Async);
	        }
	        else
	        {
		        // Without playBS the BS clip comes only from an ActionConfig entry; no config
		        // means layer 1 keeps its previous clip.
		        ActionConfig config = DressDataMgr.Instance.GetActionConfig(name);
		        if (config != null)
		        {
			        AvatarManager.Manager<ResourcesManager>()
				        .LoadAsset<AnimationClip>(config.BSName, LoadBSCallBack, ELoadType.Async);
		        }
	        }
	        
        }
    }
    
    //动作动画加载完成处理
    private void LoadBSCallBack(Object obj, string abName)
    {
	    // Patches slot 3 only; the loop is equivalent to clips[3] and does nothing if the
	    // controller has fewer than four clips.
	    newOverrideController();
	    AnimationClip animClip = obj as AnimationClip;
	    AnimationClip[] clips = runtimeAnimatorController.animationClips;
	    for (var i = 0; i < clips.Length; i++)
	    {
		    if (i == 3)
		    {
			    poseBSClip = clips[i];
			    overrideController[poseBSClip] = animClip;
		    };
	    }

	    // Clears nothing else; the body callback resets curBSClip to null, so the outcome depends
	    // on which async load finishes last.
	    curBSClip = animClip;
	    animator.SetTrigger(BSTriggerName);
    }

    private void LoadAnimCallBack(Object obj, string abName)
    {
	    // A failed load is dropped silently; isPlaying and OnComplete stay as they were.
	    if (obj == null)
	    {
		    return;
	    }
        AnimationClip animClip = obj as AnimationClip;
        curBSClip = null;
        InitOverrideController(animClip);
        // Parses the name from the bundle path so a later ChangeAction with the same name can
        // restart without reloading.
        curAction = GetActionName(abName);
        mPlayTime = 0f;//默认值是0
        isPlaying = true;
        if (isNeedAddEvent)
        {
	        // Must follow setting curAction, since the event carries it as its string parameter.
	        InitAnimationEvent(animClip);
        }
        animator.SetTrigger(triggerName);
    }

    public void ResetAnim()
    {
	    // Setting curAction empty forces the next ChangeAction to reload; mPlayTime of 100 s is
	    // past most clips if playing resumes.
	    mPlayTime = 100f;
	    curAction = string.Empty;
    }

    public void ResetDefaultIdle()
    {
	    AvatarManager.Manager<ResourcesManager>()
		    .LoadAsset<AnimationClip>(IdleDefaultAnimName, LoadIdleCallBack, ELoadType.Async);
	    AvatarManager.Manager<ResourcesManager>()
		    .LoadAsset<AnimationClip>(IdleDefaultAnimName.Replace("FBX","BS"), LoadIdleBSCallBack, ELoadType.Async);
    }

    public void InitOriginIdle()
    {
	    AvatarManager.Manager<ResourcesManager>()
		    .LoadAsset<AnimationClip>(IdleOriginAnimName, LoadIdleCallBack, ELoadType.Async);
	    AvatarManager.Manager<ResourcesManager>()
		    .LoadAsset<AnimationClip>(IdleDefaultAnimName.Replace("FBX","BS"), LoadIdleBSCallBack, ELoadType.Async);
    }

    //加入回调
    public void InitOriginIdle(Action callback)
    {
	    AvatarManager.Manager<ResourcesManager>()
		    .LoadAsset<AnimationClip>(IdleOriginAnimName, (obj, str) =>
		    {
			    LoadIdleCallBack(obj, str);
			    callback?.Invoke();
		    }, ELoadType.Async);
	    AvatarManager.Manager<ResourcesManager>()
		    .LoadAsset<AnimationClip>(IdleDefaultAnimName.Replace("FBX","BS"), (obj, str) =>
		    {
			    LoadIdleBSCallBack(obj, str);
			    callback?.Invoke();
		    }, ELoadType.Async);
    }
    
    // 换装镜头替换idle动画且不替换bs动画
    public void InitOriginIdleOnlyAnim(Action callback)
    {
	    AvatarManager.Manager<ResourcesManager>()
		    .LoadAsset<AnimationClip>(IdleOriginAnimName, (obj, str) =>
		    {
			    LoadIdleCallBack(obj, str);
			    // The callback and the blendshape reset go through TimerManager.AddFramer instead
			    // of running at once after the idle clip is attached.
			    AvatarManager.Manager<TimerManager>().AddFramer(1, 1, (seq) =>
			    {
				    callback?.Invoke();
				    ResetBlendShap();
			    });
		    }, ELoadType.Async);
    }

    public void InitDressIdle()
    {
	    AvatarManager.Manager<ResourcesManager>()
		    .LoadAsset<AnimationClip>(IdleDressAnimName, LoadIdleCallBack, ELoadType.Async);
	    AvatarManager.Manager<ResourcesManager>()
		    .LoadAsset<AnimationClip>(IdleDressAnimName.Replace("FBX","BS"), LoadIdleBSCallBack, ELoadType.Async);
    }


    /// <summary>
    /// Overrides the idle slot captured in Awake; the base controller is assigned only if the
    /// override has none yet, so earlier pose overrides are kept.
    /// </summary>
    private void LoadIdleCallBack(Object obj, string abName)
    {
	    if (animator == null)
	    {
		    return;
	    }
	    newOverrideController();
	    AnimationClip animClip = obj as AnimationClip;
	    if (overrideController.runtimeAnimatorController == null)
	    {
		    overrideController.runtimeAnimatorController = runtimeAnimatorController;
	    }
	    overrideController[idleAnimClip] = animClip;
	    // Clearing and reassigning makes the Animator rebind to the override controller with its
	    // updated slot.
	    animator.runtimeAnimatorController = null;
	    animator.runtimeAnimatorController = overrideController;
    }

    private void LoadIdleBSCallBack(Object obj, string abName)
    {
	    if (animator == null)
	    {
		    return;
	    }
	    newOverrideController();
	    AnimationClip animClip = obj as AnimationClip;
	    if (overrideController.runtimeAnimatorController == null)
	    {
		    overrideController.runtimeAnimatorController = runtimeAnimatorController;
	    }
	    overrideController[idleBSClip] = animClip;
	    animator.runtimeAnimatorController = null;
	    animator.runtimeAnimatorController = overrideController;
    }
    //动画播放事件
    
    private void AnimShotEvent(string name)
    {
	    // Re-enables Update's completion timer for the current action.
	    isNeedAddEvent = false;
	    // Objects tagged "Player" only resume timing; other avatars freeze on this frame and
	    // request a pose capture, and their context is cleared once the capture succeeds.
	    if (!CompareTag("Player"))
	    {
		    animator.speed = 0.0f; // 暂停播放
		    var evt = new SaveCaptureTexEvent();
		    evt.type = ECaptureTexType.Pose;
		    evt.avatar = transform;
		    evt.dataName = name;
		    evt.OnPoseSuccess += () =>
		    {
			    AvatarManager.Manager<AvatarCreater>().ClearContext(gameObject);
		    };
		    EventManager.instance.Raise(evt);
	    }
    }
    

    /// <summary>
    /// Rebuilds the override on the cached base controller each time, then replaces slot 1 (the
    /// pose) with the loaded clip and reattaches it.
    /// </summary>
    private void InitOverrideController(AnimationClip animClip)
    {
	    newOverrideController();
	    InitRuntimeAnimCtrl();
        AnimationClip[] clips = runtimeAnimatorController.animationClips;
        for (int i = 0; i < clips.Length; i++)
        {
            if (i == 1)
            {
                poseClip = clips[i];
                overrideController[poseClip] = animClip;
            }
        }
        curClip = animClip;
        UpdateRuntimeAnimCtrl();
    }

    //初始化克隆体 animator 的独立动画控制器
    private void InitAvatarCloneOverrideCtrl(AnimationClip animClip)
    {
	    newOverrideController();
	    
	    // newOverrideController has already made the override non-null, so in practice this checks
	    // only for a missing base controller.
	    if (overrideController == null || overrideController.runtimeAnimatorController == null)
	    {
		    InitNewRuntimeCtrl();
	    }
	    AnimationClip[] clips = overrideController.runtimeAnimatorController.animationClips;
	    clonePosClip = clips[1]; // 动作
	    overrideController[clonePosClip] = animClip;
        
        curClip = animClip;
        UpdateRuntimeAnimCtrl();
    }

    private void InitRuntimeAnimCtrl()
    {
	    newOverrideController();
	    overrideController.runtimeAnimatorController = runtimeAnimatorController;
	    bool isNull = overrideController.runtimeAnimatorController == null;
    }

    /// <summary>
    /// Replaces both cached references with a fresh override built on the Animator's current
    /// controller, discarding earlier overrides.
    /// </summary>
    public void InitNewRuntimeCtrl()
    {
	    runtimeAnimatorController = animator.runtimeAnimatorController;
	    overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
    }
    

    private void UpdateRuntimeAnimCtrl()
    {
	    newOverrideController();
	    animator.runtimeAnimatorController = null;
	    animator.runtimeAnimatorController = overrideController;
    }

    /// <summary>
    /// Turns the frame index into seconds at 30 fps, e.g. shotFrame 25 gives 0.833 s; the event is
    /// appended to the clip itself, so repeated loads of one clip add further events.
    /// </summary>
    private void InitAnimationEvent(AnimationClip clip)
    {
	    AnimationEvent animationEvent = new AnimationEvent();
	    animationEvent.time = shotFrame / 30.0f;
	    animationEvent.functionName = "AnimShotEvent";
	    animationEvent.stringParameter = curAction;
	    clip.AddEvent(animationEvent);
    }

    /// <summary>
    /// 根据Assetbundle包名解析动作名称
    /// </summary>
    /// <param name="abName"></param>
    /// <returns></returns>
    private string GetActionName(string abName)
    {
	    // Takes the last path segment and cuts at "_ab", e.g. "actions/fbx-a0001_ab" yields
	    // "fbx-a0001".
	    string[] tempArray = abName.Split('/');
	    if (tempArray.Length == 0)
	    {
		    return null;
	    }
	    string baseName = tempArray[tempArray.Length - 1];
	    string actionName = baseName.Substring(0, baseName.IndexOf("_AB".ToLower()));
	    return actionName;
    }

    private void Update()
    {
	    #region 播放默认动作2
			// Loops the window from curBeginTime to curEndTime in seconds; while loops remain the
			// clip restarts from 0 each time curTime passes its length, then Play jumps back to
			// the begin point once curEndTime is passed.
			if(isActionPlaying)
			{
				curTime += Time.deltaTime;
				// Example: length 4, begin 1, end 10 gives loopNum 2, so playback runs 1→4, 0→4,
				// 0→2 — 9 s in total, equal to end minus begin.
				if(curLoopNum > 0)
				{
					if(curTime > aciontTimeLen)
					{
						curTime = 0;
						animator.Play("Pose",0, 0);
						curLoopNum--;
					}
				}
				else if(curTime > curEndTime)
				{
					Play();
				}
				
			}
			#endregion
        // One-shot completion for ChangeAction paths; it waits while a capture event is pending.
        if (isPlaying && !isNeedAddEvent)
        {
            mPlayTime += Time.deltaTime;
            // Looping clips never finish here, so their OnComplete is never invoked by this timer.
            if (!curClip.isLooping && mPlayTime >= curClip.length)
            {
                mPlayTime = 0;
                isPlaying = false;
                OnComplete?.Invoke();
                // Sends layer 0 back through the reset trigger and restarts layer 1 at idle.
                animator.SetTrigger(ResetTriggerName);
                animator.Play("idle",1);
            }
        }
    }

    /// <summary>
    /// Runs after the Animator has written bones, so face data and bone limits override the
    /// animated values each frame.
    /// </summary>
    private void LateUpdate()
    {
	    if (!bREC)
	    {
		    SetFaceBsValue();
	    }
	    else
	    {
		    // While recording, face data is applied only when webcam access is not granted.
		    if (!Application.HasUserAuthorization(UserAuthorization.WebCam))
		    {
			    SetFaceBsValue();
		    }
	    }
    }

	/// <summary>
	/// 设置面部BS数据
	/// </summary>
    private void SetFaceBsValue()
    {
	    AvatarManager.Manager<AvatarCreater>().SetAvatarFace(gameObject, mIsNeedLocalFaceData);
	    CalculateBlendShapeValue();
	    LimitBoneTrs();
    }

    /// <summary>
	/// 上下眼皮获取值
	/// </summary>
	private void PreCalculate()
    {
	    // Requires a child named "body" with a SkinnedMeshRenderer.
	    mSmr = transform.Find("body").GetComponent<SkinnedMeshRenderer>();
	    // The eyelid pair is the first child of eye_02_L (upper) and of eye_04_L (lower); their
	    // vertical gap at setup becomes the reference.
	    upper = mLimitBoneList[eyeBallName[4]].GetChild(0);
	    down = mLimitBoneList[eyeBallName[6]].GetChild(0);
	    mOriginDiff = upper.position.y - down.position.y;
	    mCurDiff = mOriginDiff;
    }

    private void RecalculateBoneDiff(AvatarEvent e)
    {
	    mCurDiff = upper.position.y - down.position.y;
    }

    /// <summary>
	/// 计算BlendShape大小
	/// </summary>
    private void CalculateBlendShapeValue()
    {
	    if (mSmr == null)
	    {
		    return;
	    }
	    
	    float blinkLeft = mSmr.GetBlendShapeWeight(0);
	    float blinkRight = mSmr.GetBlendShapeWeight(7);

	    mCurDiff = upper.position.y - down.position.y;
	    float percent = mCurDiff / mOriginDiff;
		    SetBlendShapeWeight(0, blinkLeft);
		    SetBlendShapeWeight(7, blinkRight);
	    
    }


    /// <summary>
    /// 设置BlendShap权重
    /// </summary>
    /// <param name="index">顶点index</param>
    /// <param name="weight">权重，0-100</param>
    private void SetBlendShapeValue(int index, int weight)
    {
	    // Indices from 52 upward are ignored.
	    if (index >= 52)
	    {
		    return;
	    }
	    mSmr.SetBlendShapeWeight(index, weight);
    }
    /// <summary>
    /// Skips meshes with no blendshapes at all; the index itself is not range-checked.
    /// </summary>
    private void SetBlendShapeWeight(int index, float weight)
    {
	    if (mSmr.sharedMesh.blendShapeCount <= 0)
	    {
		    return;
	    }
	    
	    mSmr.SetBlendShapeWeight(index, weight);
    }

    /// <summary>
    /// Looks up the body mesh if it is missing, then zeroes every blendshape on it.
    /// </summary>
    public void ResetBlendShap()
    {
	    if (mSmr == null)
	    {
		    mSmr = transform.Find("body").GetComponent<SkinnedMeshRenderer>();
	    }
	    for (int i = 0; i < mSmr.sharedMesh.blendShapeCount; i++)
	    {
		    mSmr.SetBlendShapeWeight(i, 0);
	    }
    }

    // 播放换装动作
    public void PlayActionByFrame(Object obj, string abName, int frame)
    {
	    if (obj == null)
	    {
		    DebugHelper.Log("动作文件下载失败" + abName);
	        return;
	    }

	    SetFaceLocalData(true);
	    AnimationClip animClip = obj as AnimationClip;
	    InitAvatarCloneOverrideCtrl(animClip);
	    // Total frames, e.g. a 2 s clip at 30 fps gives 60, so frame 30 maps to normalized time
	    // 0.5.
	    float endFrame = animClip.length * animClip.frameRate;
	    if (frame < 0 || frame > endFrame)
	    {
		    frame = GetActionFrame(abName);
	    }
	    animator.Play("Pose", 0, frame / endFrame);//换装镜头播放视频前先播放动作
	    animator.speed = 0.0f; // 暂停播放
    }
    
	//获取换装动作的帧数
    private int GetActionFrame(string abName)
    {
	    if (string.IsNullOrEmpty(abName))
	    {
		    DebugHelper.Log("GetActionFrame: AB 包的名字为空");
		    return DefaultFrame;
	    }

	    // Side effect: curAction is overwritten with the parsed name.
	    curAction = GetActionName(abName);
	    ActionConfig config = DressDataMgr.Instance.GetActionConfig(curAction);
	    return config == null ? DefaultFrame : (int) config.Frame;
    }

    /// <summary>
    /// Integer seconds: the window end is begin plus length, e.g. begin 2 and length 3 give an end
    /// of 5 s.
    /// </summary>
    public void PlayActionClip(string actionName, int beginTime, int acionLen)
    {
	    isActionPlaying = false;
	    isFrame = false;
	    animator.speed = 1;
	    //循环第几秒
		curBeginTime = beginTime;
        // Here the end time is given as begin plus length, and initialEndTime is set to it
        // for SureEndTime.
        initialEndTime = curBeginTime + acionLen;
        curEndTime = initialEndTime;

        // A new name loads the clip and sets up the window in LoadActionCallback; the same name
        // reuses the loaded clip right away.
        if (string.IsNullOrEmpty(curActionName) || !curActionName.Equals(actionName))
        {
            curActionName = actionName;
            AvatarManager.Manager<ResourcesManager>()
                    .LoadAsset<AnimationClip>(actionName, LoadActionCallback, ELoadType.Async);
        }
        else
        {
		    PlayTheSameAction();
        }
    }
    /// <summary>
    /// Same windowed playback as above, but with an explicit end time, and it also loads the
    /// configured BS clip for layer 1.
    /// </summary>
    public void PlayActionClip(string actionName, float beginTime, float endTime)
    {
	    DebugHelper.Log("PlayActionClip:" + curActionName + "actionName:" + actionName);
	    if (string.IsNullOrEmpty(actionName))
	    {
		    DebugHelper.Log("PlayActionClip aciontName is null");
		    return;
	    }
	    //开始播放前，重置一些参数
	    isActionPlaying = false;
	    isFrame = false;
	    animator.speed = 1;
	    //循环第几秒
	    curBeginTime = beginTime;
	    initialEndTime = endTime;
	    curEndTime = initialEndTime;

	    if (string.IsNullOrEmpty(curActionName) || !curActionName.Equals(actionName))
        {
            curActionName = actionName;
            AvatarManager.Manager<ResourcesManager>()
                    .LoadAsset<AnimationClip>(actionName, LoadActionCallback, ELoadType.Async);
            ActionConfig config = DressDataMgr.Instance.GetActionConfig(actionName);
            if (config != null)
            {
	            DebugHelper.Log("BSAction: " + config.BSName);
	            AvatarManager.Manager<ResourcesManager>()
		            .LoadAsset<AnimationClip>(config.BSName, LoadBSCallBack, ELoadType.Async);
            }
        }
        else
        {
		    PlayTheSameAction();
        }
    }
    
    //通过帧数读取视频
    public void PlayActionClip(string actionName = "", float beginTime = 0, bool isFrame = false)
    {
	    actionName = ReadyToPlayAction(actionName, isFrame);
	    curBeginTime = beginTime;

	    if (string.IsNullOrEmpty(curActionName) || !curActionName.Equals(actionName))
	    {
		    curActionName = actionName;
		    AvatarManager.Manager<ResourcesManager>()
			    .LoadAsset<AnimationClip>(actionName, LoadActionCallbackByOnlyBegin, ELoadType.Async);
		    PlayActionBS(actionName);
	    }
	    else
	    {
		    PlayTheSameActionByOnlyBegin();
	    }
    }
    
    //与表情相关的ActionConfig
    public void PlayEmoticonActionClip(string actionName = "", float beginTime = 0)
    {
	    //开始播放前，重置一些参数
	    isActionPlaying = false;
	    animator.speed = 1;
	    //循环第几秒
	    curBeginTime = beginTime;
	    
	    actionName = string.IsNullOrEmpty(actionName) ? mDefaultActionName : actionName;

	    if (string.IsNullOrEmpty(curActionName) || !curActionName.Equals(actionName))
	    {
		    curActionName = actionName;
		    AvatarManager.Manager<ResourcesManager>()
			    .LoadAsset<AnimationClip>(actionName, LoadActionCallbackByOnlyBegin, ELoadType.Async);
		    EmoticonActionConfig config = EmoticonShareScene.GetEmoticonActionConfig(actionName);
		    if (config != null)
		    {
			    AvatarManager.Manager<ResourcesManager>()
				    .LoadAsset<AnimationClip>(config.BSName, LoadBSCallBack, ELoadType.Async);
		    }
	    }
	    else
	    {
		    PlayTheSameActionByOnlyBegin();
	    }
    }

    /// <summary>
    /// 播放动作，播放前数据处理
    /// </summary>
    /// <param name="actionName"></param>
    /// <param name="frame"></param>
    /// <returns>动作名称</returns>
    private string ReadyToPlayAction(string actionName, bool frame = false)
    {
	    //开始播放前，重置一些参数
	    isActionPlaying = false;
	    isFrame = frame;
	    animator.speed = 1;
	    
	    actionName = string.IsNullOrEmpty(actionName) ? mDefaultActionName : actionName;
	    return actionName;
    }

    private void PlayActionBS(string actionName)
    {
	    ActionConfig config = DressDataMgr.Instance.GetActionConfig(actionName);
	    if (config != null)
	    {
		    AvatarManager.Manager<ResourcesManager>()
			    .LoadAsset<AnimationClip>(config.BSName, LoadBSCallBack, ELoadType.Async);
	    }
    }

    /// <summary>
    /// Rewinds layer 0 to the start and freezes it; isActionPlaying is left unchanged.
    /// </summary>
    public void ActionClipResetAndPause()
    {
	    // 动画重置
	    curBeginTime = 0;
	    curTime = 0f;
	    curBeginNorTime = 0; 
		animator.Play("Pose", 0, 0);
		animator.speed = 0;
    }

    /// <summary>
    /// 播放状态暂停
    /// </summary>
    public void ActionClipPause ()
    {
    	isActionPlaying = false;
    	animator.speed = 0;
    }

    /// <summary>
    /// 播放状态重置，idle
    /// </summary>
    public void ResetAction()
    {
	    isActionPlaying = false;
	    curActionName = "";
	    animator.Play("Idle", 0);
	    animator.Play("idle",1);
    }

    /// <summary>
    /// 播放状态恢复
    /// </summary>
    public void ActionClipResume ()
    {
    	isActionPlaying = true;
    	animator.speed = 1;
    }
    /// <summary>
    /// 动画加载完成
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="abName"></param>
    private void LoadActionCallbackByOnlyBegin(Object obj, string abName)
    {
	    AnimationClip animClip = obj as AnimationClip;

	    InitOverrideController(animClip);
	    CalculateTimeToPlay(animClip, 0);
    }

    /// <summary>
    /// 动作相同直接播放
    /// </summary>
    private void PlayTheSameActionByOnlyBegin()
    {
	    // Reuses the clips already in slots 1 and 3 and seeks both layers to the same begin point;
	    // the layer 0 call wraps curBeginTime first, so layer 1 gets the wrapped value.
	    AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
	    CalculateTimeToPlay(clips[1], 0);
	    CalculateTimeToPlay(clips[3], 1);
    }

    /// <summary>
    /// 计算开始播放的时间
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="layer"></param>
    private void CalculateTimeToPlay(AnimationClip clip, int layer)
    {
	    // 当整个 clip 都为空时，直接播放 Pose 的第 0 帧
	    if (clip == null)
	    {
		    DebugHelper.Log("CalculateTimeToPlay clip is null");
		    animator.Play("Pose", layer, 0f);
		    return;
	    }
	    
	    float endFrame = clip.length * clip.frameRate;
	    
	    if (isFrame)
	    {
		    // Frame mode: begin is a frame index, e.g. 150 in a 120-frame clip wraps to 30, giving
		    // 30 / 120 = 0.25.
		    if (curBeginTime > endFrame && endFrame > 0)
		    {
			    curBeginTime = curBeginTime % endFrame;
			    DebugHelper.Log("curBeginTime" + curBeginTime);
		    }
	    }
	    else if(curBeginTime > clip.length && clip.length > 0)
	    {
		    // Seconds mode drops whole clip lengths, e.g. begin 9 in a 4 s clip becomes 1, then 1
		    // × fps / endFrame = 0.25.
		    curBeginTime = curBeginTime - (int) (curBeginTime/clip.length)*clip.length;
	    }

	    if (endFrame > 0)
	    {
		    curBeginNorTime = isFrame ? curBeginTime / endFrame : curBeginTime * clip.frameRate / endFrame;
	    }
	    
	    animator.Play("Pose",layer, curBeginNorTime);
    }
    /// <summary>
    /// 动画加载完成
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="abName"></param>
    private void LoadActionCallback(Object obj, string abName)
    {
    	AnimationClip animClip = obj as AnimationClip;
	    InitOverrideController(animClip);

	    //动作文件总时长
        aciontTimeLen = animClip.length;
        float endFrame = animClip.length * animClip.frameRate;
        CheckTime(animClip.length);
        curTime = curBeginTime;
        curLoopNum = loopNum;
        ActionClipResume();

        if(endFrame > 0)
        {
        	curBeginNorTime = curBeginTime * animClip.frameRate / endFrame;
        }
        Play();
    }
    private void PlayTheSameAction()
    {

    	// Reads slot 1 from the Animator's current controller instead of reloading.
    	AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
	    // 剪辑需要的视频时长
	    aciontTimeLen = clips[1].length;
	    float endFrame = clips[1].length * clips[1].frameRate;
	    CheckTime(clips[1].length);
	    curTime = curBeginTime;
	    // 剪辑需要的视频循环次数
	    curLoopNum = loopNum;
	    ActionClipResume();

	    if (endFrame > 0)
	    {
		    curBeginNorTime = curBeginTime * clips[1].frameRate / endFrame;
	    }
	    Play();
    }

    #region LoopActionTime计算
    
    /// <summary>
    /// 播放动作之前，计算开始时间和结束时间的合理性
    /// </summary>
    /// <param name="len">动作时长</param>
    private void CheckTime(float len)
    {
	    //计算默认动作需要开始播放的时间
	    curBeginTime = SureTimeLen(curBeginTime, len);
	    //计算默认动作需要停留到那一秒
	    SureEndTime(len);
    }

    /// <summary>
    /// Whole number of clip lengths contained in time; a zero length gives 0.
    /// </summary>
    private int GetTimeInterval(float time, float len)
    {
	    return (int)(len > 0 ? time / len : 0);
    }

    /// <summary>
    /// Times not past len are kept; e.g. 9 with len 4 → 9 − 2 × 4 = 1, but exactly 4 stays 4.
    /// </summary>
    private float SureTimeLen(float time, float len)
    {
	    var t = time;
	    if(time > len)
	    {
		    int interval = GetTimeInterval(time, len);
		    t -= interval * len;
	    }
	    return t;
    }
	//间剪默认要停留的时间
    private void SureEndTime(float len)
    {
    	//剪辑总时长
	    loopNum = 0;
	    if(initialEndTime > len)
	    {
		    curEndTime = SureTimeLen(initialEndTime, len);
		    //循环一次
		    if(curEndTime < curBeginTime)
		    {
			    loopNum = 1;
		    }
		    //循环n次
		    else
		    {
			    // Otherwise loops = whole lengths in the end, e.g. begin 1, end 10, len 4 gives 2.
			    loopNum = GetTimeInterval(initialEndTime, len);
		    }
	    }
    }
    
    #endregion

    /// <summary>
    /// Restores the loop counter and restarts the window at the begin point on layer 0 only.
    /// </summary>
    private void Play()
    {
        curTime = curBeginTime;
        curLoopNum = loopNum;
        animator.Play("Pose", 0, curBeginNorTime);
    }


    /// <summary>
    /// 设置动画BlendShape
    /// 用来修复换装的眼球问题
    /// </summary>
    /// <param name="bsCaches"></param>
    public void SetAnimBS(List<BlendShapCache> bsCaches)
    {
	    if (bsCaches == null)
	    {
		    return;
	    }

	    // Each entry passes through SetBlendShapeValue, so indices of 52 or more are skipped.
	    if (bsCaches.Count > 0)
	    {
		    foreach (var blend in bsCaches)
		    {
			    SetBlendShapeValue(blend.index, blend.weight);
		    }
	    }
    }

    /// <summary>
    /// Returns null for an index outside the current controller's clip list.
    /// </summary>
    public AnimationClip GetCurAnimeClip(int index)
    {
	    AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
	    if (clips != null && index >= 0 && index < clips.Length)
	    {
		    return clips[index];
	    }

	    return null;
    }

    private void PreGetTrans()
    {
	    // Each bone is found relative to the head; a missing head or bone is not checked here.
	    Transform head = transform.Find(headPath);
	    for (int i = 0; i < eyeBallName.Length; i++)
	    {
		    Transform bone = head.Find(eyeBallFullName[i]);
		    mLimitBoneList.Add(eyeBallName[i], bone);
	    }
	    // Needs the eye_02_L and eye_04_L entries just added.
	    PreCalculate();
    }
    
    /// <summary>
    /// Hands each cached eye bone and its short name to CommonTools.ChangeFaceBoneTrs, once per
    /// LateUpdate.
    /// </summary>
    public void LimitBoneTrs()
    {
	    for (int i = 0; i < eyeBallName.Length; i++)
	    {
		    if (mLimitBoneList.ContainsKey(eyeBallName[i]))
		    {
			    CommonTools.ChangeFaceBoneTrs(mLimitBoneList[eyeBallName[i]], eyeBallName[i]);
		    }
	    }
    }
}
