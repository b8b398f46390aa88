/*
 * Manages one FairyGUI panel through its life. SetInitData records the panel info and parent, and
 * SceneStart attaches the component and calls Start. Start adds the component under the parent or
 * GRoot, runs SelfInit, then calls Open to mark the scene running and visible. Closing spans
 * frames: Reset stamps the exit time and, for a running scene, raises mIsDisabled. The next Update
 * calls Disabled and raises mIsDestroy. The Update after that stops the scene and either disposes
 * it through Clear or only hides it, as the panel info decides.
 */
using System;
using FairyGUI;
using UnityEngine;

public class BaseScene : VirtualScene, IScene, IManager {
	private bool mIsDestroy;

	private bool mIsDisabled;

	private bool mIsClear;

	public GComponent CurrentCom;

	public GComponent ParentCom;

	public Action<BaseScene, AvatarProject.SceneData.ESceneName> AsyncOpenComplete;

	public bool defaultVisible = true;

	public bool IsDestroy => mIsDestroy;

	public bool IsDisabled => mIsDisabled;

	private bool mIsRunning { get; set; }

	private bool mIsEnabled { get; set; }

	protected long InTime { get; set; }

	protected long OutTime { get; set; }

	public bool MIsRunning => mIsRunning;

	protected AvatarProject.PanelInfo mPanelInfo { get; set; }

	public AvatarProject.PanelInfo panelInfo => mPanelInfo;

	private AvatarProject.CommonParam mCommonParam { get; set; }

	/// <summary>
	/// Requires mPanelInfo to be set; only a back event carrying this scene's own name reaches
	/// OnBack.
	/// </summary>
	public void OnBackPressed(AvatarProject.PanelInfo info) {
		if (info.SceneName == mPanelInfo.SceneName) {
			OnBack(info);
		}
	}

	protected virtual void OnBack(AvatarProject.PanelInfo info) {
		AvatarManager.Manager<AvatarProject.SceneManager>().CloseCurPanel(null, false, false);
	}

	public virtual void SetInitData(GComponent parentCom, SceneParam param, AvatarProject.PanelInfo panelInfo) {
		mPanelInfo = panelInfo;
		SceneName = panelInfo.SceneName;
		ParentCom = parentCom;
		_param = param;
	}

	public virtual void Init() {
	}

	public void AsyncInit(GObject Object) {
		SceneStart(Object.asCom);
	}

	public void SceneStart(GComponent component) {
		SetComponent(component);
		Start(Param);
	}

	public virtual void Update() {
		if (!MIsRunning) {
			return;
		}
		// This is checked before mIsDisabled, so a flag raised below is handled one frame later.
		// mIsRunning goes false here, so later Updates return at once.
		if (mIsDestroy) {
			mIsDestroy = false;
			mIsRunning = false;
			if (mPanelInfo != null) {
				DebugHelper.Log("basescene mIsDestory:" + mPanelInfo + "update panel:" + mPanelInfo.SceneName);
				if (mPanelInfo.IsAutoDestroyScene) {
					Clear();
				} else {
					DebugHelper.Log("basescene visable:" + mPanelInfo.IsHideScene + "   " + mPanelInfo.SceneName);
					if (CurrentCom != null) {
						CurrentCom.visible = !mPanelInfo.IsHideScene;
					}
				}
			}
		}
		if (mIsDisabled) {
			mIsDisabled = false;
			Disabled();
			mIsDestroy = true;
		}
	}

	public virtual void LatedUpdate() {
		if (MIsRunning) {
			_ = MIsRunning;
		}
	}

	public override void Reset() {
		OutTime = CommonTools.GetTimeStamp(DateTime.Now);
		base.Reset();
		DebugHelper.Log("panel in reset");
		if (panelInfo != null) {
			DebugHelper.Log("panel in reset:" + mPanelInfo.SceneName);
		}
		if (panelInfo != null && panelInfo.IsNeedCommonScene) {
			AvatarManager.Manager<AvatarProject.SceneManager>().GetPanel<AvatarProject.CommonScene>().Reset();
		}
		// A close already pending is not restarted, and a scene that never ran is not marked for
		// disabling.
		if (mIsDisabled) {
			return;
		}
		if (mIsRunning) {
			mIsDisabled = true;
		}
		mIsDestroy = false;
		// After Clear has disposed the panel, the next Reset also forgets its panel info.
		if (mIsClear) {
			DebugHelper.Log("baseScene mIsClear and panel info is null");
			mIsClear = false;
			mPanelInfo = null;
		}
		Resources.UnloadUnusedAssets();
	}

	public virtual void Start(SceneParam param) {
		// Without a parent component the panel goes straight onto the FairyGUI root.
		if (ParentCom == null) {
			GRoot.inst.AddChild(CurrentCom);
		} else {
			ParentCom.AddChild(CurrentCom);
		}
		mIsClear = false;
		SelfInit();
		Open(param);
	}

	public virtual void Enabled() {
		// Guarded by mIsEnabled, so repeated calls do not reset the flags of a scene that is
		// already enabled.
		if (!mIsEnabled) {
			mIsDestroy = false;
			mIsDisabled = false;
			mIsRunning = true;
			mIsEnabled = true;
		}
	}

	public virtual void Disabled() {
		if (mIsEnabled) {
			if (panelInfo != null && panelInfo.IsHideScene && CurrentCom != null) {
				CurrentCom.visible = false;
			}
			mIsEnabled = false;
		}
	}

	public void SetComponent(GComponent component) {
		CurrentCom = component;
	}

	public void SetSortOrder(int order) {
		if (CurrentCom != null) {
			CurrentCom.sortingOrder = order;
		}
	}

	public virtual void SelfInit() {
	}

	public virtual void Clear() {
		DebugHelper.Log("Clear" + CurrentCom);
		if (panelInfo != null) {
			DebugHelper.Log("clear:" + panelInfo.SceneName);
		}
		if (CurrentCom != null) {
			CurrentCom.visible = false;
			CurrentCom.Dispose();
		}
		// The parent component is disposed along with this panel's own component.
		if (ParentCom != null) {
			ParentCom.Dispose();
		}
		AvatarManager.Manager<AvatarProject.WebTexManager>().ClearNTexs();
		AsyncOpenComplete = null;
		// Marks the scene so that the following Reset drops mPanelInfo.
		mIsClear = true;
	}

	public override void Open(SceneParam sceneParam = null) {
		InTime = CommonTools.GetTimeStamp(DateTime.Now);
		base.Open(sceneParam);
		// panelInfo and CurrentCom must be set before Open, as both are read here without null
		// checks.
		if (panelInfo.IsNeedCommonScene) {
			mCommonParam = new AvatarProject.CommonParam();
			mCommonParam.parent = CurrentCom;
			// The shared common scene is opened with this panel's component as its parent.
			AvatarManager.Manager<AvatarProject.SceneManager>().SwitchScene(AvatarProject.SceneData.ESceneName.CommonScene, mCommonParam, null, null);
		}
		mIsRunning = true;
		CurrentCom.visible = defaultVisible;
		AsyncOpenComplete?.Invoke(this, panelInfo.SceneName);
		if (panelInfo.IsNeedLoading) {
			AvatarManager.Manager<LoadingManager>().Hide();
		}
	}

	private GLoader bgLoader { get; set; }

	public void SetBGCom(GLoader bgLoader) {
		this.bgLoader = bgLoader;
	}

	public void UpdateBG() {
		bgLoader?.UpdateBG();
	}

	public virtual void OnClose() {
	}

	public virtual void OnClickClose() {
		AvatarManager.Manager<AvatarProject.SceneManager>().CloseCurPanel(null, false, false);
	}

	public long GetInTime() {
		return InTime;
	}

	public long GetOutTime() {
		return OutTime;
	}
}
