/*
 * Keeps a stack of open screens and drives opening, closing and back navigation for the UI. Screen
 * instances are looked up in mMsgHandlers by the integer value of their ESceneName, and a
 * requested name with no handler is opened as a plain VirtualScene entry. SwitchScene reaches
 * HelpOpenPanel, which closes the current screen and starts the OpenNewPanel coroutine; that
 * coroutine waits on the old screen, builds or reopens the new one, and ends in
 * SwitchSceneComplete, which pushes it onto mOpenScenes through AddCurrentScene. Closing pops the
 * top entry, and the CurrentPanel setter decides whether the screen below is switched to again.
 * The Escape key is locked while a switch runs and unlocked by a TimerManager callback afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine.Networking;
using UnityEngine.Experimental.Rendering;
using UnityEngine.Experimental.Rendering.LightweightPipeline;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Rendering;

namespace AvatarProject
{
	public class SceneManager : AttributeHandler<BaseScene>,IManager
	{
		/// <summary>
		/// One record of the open-screen stack: virtualScene is filled for every entry, while
		/// baseScene, panelinfo, sceneParam and parentCom are filled only for a BaseScene, so a
		/// pure virtual entry has panelinfo null. Being a struct, List Contains and Remove compare
		/// entries field by field, and a default sScene has every field null.
		/// </summary>
		struct sScene
		{
			public VirtualScene virtualScene;
			public BaseScene baseScene;
			public PanelInfo panelinfo;
			public SceneParam sceneParam;
			public FairyGUI.GComponent parentCom;
		}
		
		/// <summary>
		/// True blocks OnKeyDown from closing the current screen; SetBackClickOff sets it and
		/// OnTimerUp clears it.
		/// </summary>
		bool isBackClick ;
		/// <summary>
		/// Last window found by GRoot.GetTopWindow; ClosePanel and CloseCurPanel hide it.
		/// </summary>
		Window topWindow;
		/// <summary>
		/// Null when the current entry is virtual only or nothing has been opened.
		/// </summary>
		public BaseScene GetCurScene() {
			return mCurrentPanel.baseScene;
		}

		sScene mCurrentPanel;
		/// <summary>
		/// Assigning this does more than store: the previous entry is compared with the new one,
		/// and the new screen may be opened again through SwitchScene.
		/// </summary>
		sScene CurrentPanel
		{
			get { return mCurrentPanel; }
			set
			{
				sScene lastScene = mCurrentPanel;
				mCurrentPanel = value;

				//---需要重新显示上一个界面
				SceneData.ESceneName openType = mCurrentPanel.panelinfo == null ? mCurrentPanel.virtualScene.SceneName : mCurrentPanel.panelinfo.SceneName;
				// On a push the caller has already set mCurrentOpenType to the new name, so the
				// open stops at HelpOpenPanel's early return; on a pop it still names the closed
				// screen, so the screen below really is opened again. Example: with stack Main
				// then V (virtual, parent Main), closing V makes Main current, V's parent equals
				// Main, and only mCurrentOpenType changes.
				if (lastScene.virtualScene==null||lastScene.virtualScene.ParentSceneName == SceneData.ESceneName.None ||
					(CurrentPanel.panelinfo!=null && lastScene.virtualScene.ParentSceneName != CurrentPanel.panelinfo.SceneName))
				{
					SwitchScene(openType, mCurrentPanel.sceneParam, mCurrentPanel.parentCom);
					// A kept panel (IsAutoDestroyScene false) is also given Enabled straight after
					// the switch request; for a BaseScene the switch itself may still finish later
					// in the coroutine.
					if (mCurrentPanel.panelinfo != null && !mCurrentPanel.panelinfo.IsAutoDestroyScene)
					{
						mCurrentPanel.baseScene.Enabled();
					}
				}
				// Updated whether or not SwitchScene was called above.
				mCurrentOpenType = openType;
			}
		}
		
		/// <summary>
		/// Name of the screen treated as current; None until something opens, and compared in
		/// HelpOpenPanel to skip reopening the same screen.
		/// </summary>
		SceneData.ESceneName mCurrentOpenType = SceneData.ESceneName.None;
		/// <summary>
		/// Stack of open entries with the top at the end; a pushed BaseScene gets the stack count
		/// as its sort order, e.g. the third entry gets 3.
		/// </summary>
		List<sScene> mOpenScenes = new List<sScene>();

		/// <summary>
		/// Entries whose panel has IsAutoDestroyScene false; AddDontDestroyScene keeps it in step
		/// with pushes and ClearAllPanel empties it.
		/// </summary>
		List<sScene> mDontDestroyScenes = new List<sScene>();
		
		/// <summary>
		/// Names of FairyGUI packages already added, so AddPackage loads each name once.
		/// </summary>
		LinkedList<string> PackageList = new LinkedList<string>();
		public SceneData.ESceneName CurrentOpenType { get { return mCurrentOpenType; } }


		/// <summary>
		/// Scales the UI to a 1080 by 2160 design size, matching screen width, then registers types
		/// marked with SceneHandlerAttribute from the assembly that defines BaseScene.
		/// </summary>
		void IManager.Init()
		{
			//注册处理分辨率
			GRoot.inst.SetContentScaleFactor(1080,2160,UIContentScaler.ScreenMatchMode.MatchWidth);
			RegisterAttribute(typeof(SceneHandlerAttribute), typeof(BaseScene).Assembly);
		}
		

		/// <summary>
		/// complete runs once the screen is on the stack; for an async load that is after
		/// AsyncOpenComplete, and for a request naming the current screen it runs at once.
		/// </summary>
		public void SwitchScene(SceneData.ESceneName scene,SceneParam sceneParam=null,FairyGUI.GComponent parentCom=null,Action complete=null)
		{
			if (scene != SceneData.ESceneName.None)
			{
				/////开启光源渲染
				LightweightRenderPipeline.StartRefreshPipeline();
			}
			SetBackClickOff();
			OpenPanel(scene, sceneParam,parentCom,complete);
		}

		/// <summary>
		/// 切换虚拟界面
		/// </summary>
		/// <param name="sceneName"></param>
		/// <param name="sceneParam"></param>
		/// <param name="parentCom"></param>
		/// <typeparam name="T">必须是VirtualScene的子类</typeparam>
		[LuaInterface.NoToLuaAttribute]
		public T SwitchVirtualScene<T>(SceneData.ESceneName sceneName, SceneParam sceneParam = null,T tempScene=null) where T : VirtualScene,new()
		{
			DebugHelper.Log("SwitchVirtualScene================");
			SetBackClickOff();
			         
			//---是否已有该界面
			T scene = IsContainVirtualScene(sceneName).virtualScene as T;
			if (scene == null)
			{

				if (tempScene==null)
				{
					scene = new T();
				}
				else
				{
					scene = tempScene;
				}

				scene.SceneName = sceneName;
				scene.ParentSceneName = GetVirtualParent();
			}
			
			//---显示界面
			scene.Open(sceneParam);
			// Set before AddCurrentScene so the CurrentPanel setter's SwitchScene call stops at
			// HelpOpenPanel's early return.
			mCurrentOpenType = sceneName;

			AddCurrentScene(scene);
			SetBackClickWithTime();
			return scene;
		}

		/// <summary>
		/// Example: stack Main then Setting with Setting current gives index 1 and returns the
		/// integer value of Main; a single entry or an unfound current gives -1.
		/// </summary>
		public int GetPreviousPanel()
		{
			int curIndex = GetCurrentPanelPlaceInStack();
			
			if (mOpenScenes.Count > 1 && curIndex>0)
			{
				// A virtual entry below has no panel info and is named by its virtual screen.
				sScene previous = mOpenScenes[curIndex - 1];
				return (int)(previous.panelinfo == null ? previous.virtualScene.SceneName : previous.panelinfo.SceneName);
			}

			return -1;
		}

		/// <summary>
		/// Searches from the top for the panel entry named by CurrentOpenType; virtual entries
		/// never match, and index 0 is not examined, so a match there also gives -1.
		/// </summary>
		private int GetCurrentPanelPlaceInStack()
		{
			for (int i = mOpenScenes.Count-1; i > 0; i--)
			{
				if (mOpenScenes[i].panelinfo != null && CurrentOpenType == mOpenScenes[i].panelinfo.SceneName)
				{
					return i;
				}
			}

			return -1;
		}


		/// <summary>
		/// The nearest BaseScene entry from the top supplies a new virtual screen's parent; an
		/// empty stack or one with only virtual entries gives None.
		/// </summary>
		private SceneData.ESceneName GetVirtualParent()
		{
			for (int i = mOpenScenes.Count-1; i >=0 ; i--)
			{
				if (mOpenScenes[i].baseScene != null)
				{
					return mOpenScenes[i].panelinfo.SceneName;
				}
			}
			return SceneData.ESceneName.None;
		}

		/// <summary>
		/// Returns the first entry from the bottom whose virtual scene has the name, BaseScene
		/// entries included since they fill virtualScene too; a default sScene means none, so
		/// callers test virtualScene for null.
		/// </summary>
		private sScene IsContainVirtualScene(SceneData.ESceneName name)
		{
			foreach(var item in mOpenScenes)
			{
				if (item.virtualScene!=null 
				    &&item.virtualScene.SceneName == name)
				{
					return item;
				}
			}

			return new sScene();
		}
		
		
		/// <summary>
		/// Same search over panel entries by panelinfo name, with a default sScene when none match.
		/// </summary>
		private sScene IsContainScene(SceneData.ESceneName name)
		{
			foreach (var item in mOpenScenes)
			{
				if (item.panelinfo != null && item.panelinfo.SceneName == name)
				{
					DebugHelper.Log("isContainScene:" + name);
					return item;
				}
			}

			return new sScene();
		}

		public bool IsContainPanel(SceneData.ESceneName name)
		{
			foreach (var item in mOpenScenes)
			{
				if (item.panelinfo != null && item.panelinfo.SceneName == name)
				{
					DebugHelper.Log("isContainScene:" + name);
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// attribute is read from the handler's runtime type, inherited attributes included, and
		/// stays as passed in when no handler exists.
		/// </summary>
		protected BaseScene ReflectionScene(SceneData.ESceneName ePanelType, ref SceneHandlerAttribute attribute)
		{
			BaseScene panel = null;
			mMsgHandlers.TryGetValue((int)ePanelType, out panel);
			if (panel != null)
			{
				attribute =
					System.Reflection.CustomAttributeExtensions.GetCustomAttribute(panel.GetType(),
						typeof(SceneHandlerAttribute), true) as SceneHandlerAttribute;
			}
			return panel;
		}

		public void Start(SceneParam param)
		{
			
		}
		public void Update()
		{

		}

		public void LatedUpdate()
		{
			
		}
		public void Clear()
		{
			PackageList = null;
			mOpenScenes.Clear();
		}

		public void Reset()
		{
			
		}
		void OpenPanel(SceneData.ESceneName ePanelType, SceneParam sceneParam,FairyGUI.GComponent parentCom,Action complete)
		{
			HelpOpenPanel(ePanelType, sceneParam,parentCom,complete);
		}
		
		/// <summary>
		/// A BaseScene with IsUseOpenSceneHandle false is not tracked. Otherwise the earlier entry
		/// with the same name is dropped, CurrentPanel is set while the old top is still current,
		/// and only then is the new entry appended.
		/// </summary>
		void AddCurrentScene(VirtualScene virtualScene)
		{
			BaseScene basePanel = virtualScene as BaseScene;
			if (basePanel != null && basePanel.panelInfo != null && !basePanel.panelInfo.IsUseOpenSceneHandle)
			{
				return;
			}

			sScene removeScene = new sScene();
			sScene scene = new sScene();
			scene.virtualScene = virtualScene;
			scene.baseScene = basePanel;

			if (basePanel != null)
			{
				scene.panelinfo = basePanel.panelInfo;
				scene.sceneParam = basePanel.Param;
				scene.parentCom = basePanel.ParentCom;
				removeScene = IsContainScene(basePanel.panelInfo.SceneName);
			}
			else
			{
				removeScene = IsContainVirtualScene(scene.virtualScene.SceneName);
			}

			//---删除旧记录
			if (mOpenScenes.Contains(removeScene))
			{
				DebugHelper.Log("addCurrentPanel contain remove: " + removeScene.virtualScene.SceneName);
				mOpenScenes.Remove(removeScene);
			}
			//---设置当前操作
			CurrentPanel = scene;
			//---添加到打开记录
			mOpenScenes.Add(scene);

			AddDontDestroyScene(scene, removeScene);

			if (basePanel != null)
			{
				basePanel.SetSortOrder(mOpenScenes.Count);
			}
		}
		
		/// <summary>
		/// Mirrors the replacement in the kept list: a replaced kept entry is removed and the new
		/// entry is added when its panel is kept.
		/// </summary>
		void AddDontDestroyScene(sScene scene,sScene removeScene)
		{
			if (removeScene.panelinfo != null && !removeScene.panelinfo.IsAutoDestroyScene && mDontDestroyScenes.Contains(removeScene))
			{
				DebugHelper.Log("AddDontDestroyScene contain remove: " + removeScene.panelinfo.SceneName);
				mDontDestroyScenes.Remove(removeScene);
			}
			if (scene.panelinfo != null && !scene.panelinfo.IsAutoDestroyScene)
			{
				mDontDestroyScenes.Add(scene);
			}
		}

		/// <summary>
		/// A virtual-only entry is Reset; a BaseScene entry just has its sort order set to 0.
		/// Returns the new top, or a default sScene when the stack is empty.
		/// </summary>
		sScene RemoveCurrentScene(sScene scene,bool isHidePanel=false,bool isDestroyScene=false)
		{
			if (mOpenScenes.Contains(scene))
			{
				if (scene.baseScene==null&&scene.virtualScene!=null)
				{
					scene.virtualScene.Reset();
				}
				else
				{
					scene.baseScene.SetSortOrder(0);
				}
				
				mOpenScenes.Remove(scene);
			}
			return GetCurrentScene();
		}

		sScene GetCurrentScene()
		{
			if (mOpenScenes.Count > 0)
			{
				return mOpenScenes[mOpenScenes.Count - 1];
			}

			return new sScene();
		}

		void HelpOpenPanel(SceneData.ESceneName ePanelType, SceneParam sceneParam,FairyGUI.GComponent parentCom, Action complete)
		{
			DebugHelper.Log(string.Format("OpenType:{0} currentType:{1}",ePanelType,mCurrentOpenType));
			// Opening the screen that is already current does nothing but run complete, and a
			// repeat request does not close and reopen it.
			if (mCurrentOpenType == ePanelType)
			{
				complete?.Invoke();
				return;
			}

			// Unless the target is CommonScene, the current handler gets OnClose and is then
			// closed through ClosePanel; a CommonScene request leaves the current screen open.
			SceneHandlerAttribute attribute = null;
			var basePanel = ReflectionScene(ePanelType, ref attribute);
			BaseScene oldpanel;
			if (ePanelType != SceneData.ESceneName.CommonScene &&
			    mMsgHandlers.TryGetValue((int) mCurrentOpenType, out oldpanel))
			{
				oldpanel.OnClose();
			}

			SceneData.ESceneName eOldPanelType = mCurrentOpenType;
			//---关闭之前界面
			if (ePanelType != SceneData.ESceneName.CommonScene && eOldPanelType != SceneData.ESceneName.None)
			{
				ClosePanel(eOldPanelType);
			}
			// attribute is only filled when a handler exists, so this branch means no handler is
			// registered for the name.
			if (basePanel == null&&attribute==null)
			{
				//---虚拟界面
				SwitchVirtualScene<VirtualScene>(ePanelType);
				complete?.Invoke();
				return;
			}


			// The rest runs in a coroutine because OpenNewPanel may have to wait frames for the
			// old screen.
			Coroutines.Run(OpenNewPanel(eOldPanelType,basePanel,attribute, ePanelType, sceneParam,parentCom,complete));

		}

		/// <summary>
		/// OpenNewPanel polls this once per frame: it waits while the old panel reports IsDestroy
		/// or IsDisabled and continues once neither is set.
		/// </summary>
		bool IsNextStep(BaseScene oldpanel)
		{
			if (oldpanel == null)
			{
				return true;
			}

			if (!oldpanel.IsDestroy && !oldpanel.IsDisabled)
			{
				return true;
			}

			return false;
		}

		void ShowLoading(PanelInfo info)
		{
			if (info.IsNeedLoading)
			{
				AvatarManager.Manager<LoadingManager>().Show();
			}
		}

		IEnumerator OpenNewPanel(SceneData.ESceneName eOldPanelType,BaseScene basePanel,SceneHandlerAttribute attribute, SceneData.ESceneName ePanelType,
									SceneParam sceneParam,FairyGUI.GComponent parentCom,Action complete)
		{
			BaseScene oldpanel = null;
			mMsgHandlers.TryGetValue((int)eOldPanelType, out oldpanel);
			while (!IsNextStep(oldpanel))
			{
				yield return null;
			}
			// A panel with no PanelInfo yet, or one marked for auto-destroy, is built again from
			// its attribute's package URL, component name and mode; a kept panel that already has
			// a PanelInfo is only reopened with Open.
			if (basePanel.panelInfo==null||basePanel.panelInfo.IsAutoDestroyScene)
			{
				var info = new PanelInfo(attribute.PackageURL,attribute.ComponentName,ePanelType,attribute.CurSceneMode);
				//---是否需要等待加载界面
				ShowLoading(info);
				HelpInit(basePanel,sceneParam,parentCom,info,complete);
				// An async load completes through AsyncOpenComplete once the component exists.
				if (info.IsAsyncLoadScene)
				{
					yield break;
				}
			}
			else
			{
				//---是否需要等待加载界面
				 ShowLoading(basePanel.panelInfo);
				basePanel.Open(sceneParam);

				
			}
			
			// On this path the screen is pushed and complete runs in the same frame the component
			// is created or reopened.
			SwitchSceneComplete(basePanel,ePanelType,complete);

		}

		/// <summary>
		/// Adds the package once, hands the panel its parent, parameter and info, then either
		/// creates the component now and calls SceneStart or creates it asynchronously with
		/// AsyncInit as the callback.
		/// </summary>
		void HelpInit(BaseScene basePanel,SceneParam sceneParam, FairyGUI.GComponent parentCom,PanelInfo panelInfo, Action complete)
		{
			//---添加包
			string packName = panelInfo.GetPackName();
			AddPackage(packName);

			basePanel.SetInitData(parentCom,sceneParam,panelInfo);

			if (!panelInfo.IsAsyncLoadScene)
			{
				GComponent asCom = UIPackage.CreateObject(panelInfo.GetPackName(), panelInfo.GetComName()).asCom;
				basePanel.SceneStart(asCom);
			}
			else
			{
				// Once only: a later reopen of a kept screen completes through OpenNewPanel.
				Action<BaseScene, SceneData.ESceneName> onOpened = null;
				onOpened = (bPanel, ePanelType) =>
				{
					bPanel.AsyncOpenComplete -= onOpened;
					SwitchSceneComplete(bPanel, ePanelType,complete);
				};
				// Assigned with = rather than +=, so an earlier handler on AsyncOpenComplete is
				// replaced.
				basePanel.AsyncOpenComplete = onOpened;
				basePanel.Param = sceneParam;
				FairyGUI.UIPackage.CreateObjectAsync(panelInfo.GetPackName(), panelInfo.GetComName(), basePanel.AsyncInit);	
			}

		}

		/// <summary>
		/// CommonScene and panels without PanelInfo are neither pushed nor given complete; a panel
		/// with IsUseOpenSceneHandle false runs complete without being pushed or changing
		/// mCurrentOpenType. The unlock timer restarts in every case.
		/// </summary>
		void SwitchSceneComplete(BaseScene basePanel, SceneData.ESceneName ePanelType,Action complete=null)
		{
			if (ePanelType != SceneData.ESceneName.CommonScene
				&& basePanel != null && basePanel.panelInfo != null)
			{
				if (basePanel.panelInfo.IsUseOpenSceneHandle)
				{
					mCurrentOpenType = ePanelType;
					AddCurrentScene(basePanel);
				}

				if (!basePanel.panelInfo.IsAsyncLoadScene)
				{
					DebugHelper.Log("SwitchSceneComplete begin to complete");
				}
				
				if (complete!=null)
				{
					complete();
				}
			}
			SetBackClickWithTime();
		}
		
		/// <summary>
		/// 跳转到大厅时，需要关闭虚拟界面
		/// </summary>
		void RemoveAllSceneIfMain()
		{
			// Runs only when the current entry is MainScene; walks from the top so removals do not
			// shift indices not yet visited, and keeps virtual entries, kept panels and MainScene
			// itself.
			if (CurrentPanel.baseScene!=null&&CurrentPanel.panelinfo.SceneName == SceneData.ESceneName.MainScene)
			{
				if (mOpenScenes.Count > 0)
				{
					for (int i = mOpenScenes.Count-1; i >=0; i--)
					{
						if (mOpenScenes[i].baseScene!=null&&mOpenScenes[i].panelinfo.IsAutoDestroyScene&&mOpenScenes[i].panelinfo.SceneName != CurrentPanel.panelinfo.SceneName)
						{
							mOpenScenes.Remove(mOpenScenes[i]);
						}
					}
				}
			}

		}

		/// <summary>
		/// When the stack becomes empty CurrentPanel is left unchanged; otherwise the new top goes
		/// through the CurrentPanel setter, which may reopen it.
		/// </summary>
		void RemovePanel(sScene scene,bool isHidePanel=false,bool isDestroyScene=false)
		{
			var currentScene = RemoveCurrentScene(scene,isHidePanel,isDestroyScene);
			if (currentScene.baseScene!=null || currentScene.virtualScene != null)
			{
				CurrentPanel = currentScene;
			}
		}

		
		/// <summary>
		/// Resets the registered panel, or else an open virtual scene of that name, and hides the
		/// topmost window; the entry stays on the stack unless the panel has IsUseOpenSceneHandle
		/// false.
		/// </summary>
		public void ClosePanel(SceneData.ESceneName ePanelType)
		{
			if (ePanelType == SceneData.ESceneName.None)
			{
				return;
			}
			BaseScene panel;
			if (mMsgHandlers.TryGetValue((int) ePanelType, out panel))
			{
				panel.Reset();
			}
			else
			{
				//---判断一下是否虚拟界面
				sScene scene = IsContainVirtualScene(ePanelType);
				if (scene.virtualScene != null)
				{
					scene.virtualScene.Reset();
				}
			}

			//---界面复用
			if (panel != null && panel.panelInfo != null && !panel.panelInfo.IsUseOpenSceneHandle)
			{
				sScene reuseScene = new sScene();
				for (int i = 0; i < mOpenScenes.Count; i++)
				{
					if (mOpenScenes[i].baseScene == panel)
					{
						reuseScene = mOpenScenes[i];
						break;
					}
				}
				
				mOpenScenes.Remove(reuseScene);
			}
			
			topWindow = GRoot.inst.GetTopWindow();
			if (topWindow!=null)
			{
				topWindow.Hide();
			}
		}
		/// <summary>
		/// An open window is hidden on its own and the stack is untouched; otherwise the current
		/// entry is popped, complete runs after the screen below has become current, and an emptied
		/// stack returns false before the unlock timer restarts.
		/// </summary>
		public bool CloseCurPanel(Action complete=null,bool isHidePanel=false,bool isDestroyScene=false)
		{
			SetBackClickOff();
			
			topWindow = GRoot.inst.GetTopWindow();
			if (topWindow!=null)
			{
				topWindow.Hide();
			}
			else
			{
				
				RemovePanel(mCurrentPanel,isHidePanel,isDestroyScene);
				//---显示上一个界面
				if (complete!=null)
				{
					complete();
				}

				if (mOpenScenes.Count == 0)
				{
					DebugHelper.LogError("当前没有打开任何界面");
					return false;
				}
			}
			
			SetBackClickWithTime();

			return true;
		}

		/// <summary>
		/// Closes the current screen unless it is None or MainScene, so mCurrentOpenType stays
		/// MainScene in that case. Both lists are then drained from the top, and every registered
		/// panel except MainScene gets Clear and Reset.
		/// </summary>
		public void ClearAllPanel()
		{
			if (mCurrentOpenType!=SceneData.ESceneName.None&&mCurrentOpenType != SceneData.ESceneName.MainScene)
			{
				BaseScene panel;
				DebugHelper.Log("ClearAllPanel mCurrentOpenType:" + mCurrentOpenType);
				if (mMsgHandlers.TryGetValue((int) mCurrentOpenType, out panel))
				{
					panel.OnClose();
				}
				ClosePanel(mCurrentOpenType);
				mCurrentOpenType = SceneData.ESceneName.None;
			}
			
			if (mOpenScenes!=null)
			{
				DebugHelper.Log("ClearAllPanel mOpenscenes Num:" + mOpenScenes.Count);
				while (mOpenScenes.Count>0)
				{
					sScene scene = GetCurrentScene();
					if (scene.baseScene != null&& scene.panelinfo != null && scene.panelinfo.SceneName != SceneData.ESceneName.MainScene)
					{
						BaseScene panel;
						if (mMsgHandlers.TryGetValue((int) scene.panelinfo.SceneName, out panel))
						{
							panel.Clear();
							panel.Reset();
						}
					}
					mOpenScenes.Remove(scene);
				}

				DebugHelper.Log(" After ClearAllPanel mOpenscenes Num:" + mOpenScenes.Count);
			}
			
			if (mDontDestroyScenes!=null)
			{
				DebugHelper.Log("ClearAllPanel mDontDestroyScenes Num:"  + mDontDestroyScenes.Count);
				while (mDontDestroyScenes.Count>0)
				{
					sScene scene = mDontDestroyScenes[mDontDestroyScenes.Count - 1];
					if (scene.baseScene != null && scene.panelinfo != null && scene.panelinfo.SceneName != SceneData.ESceneName.MainScene)
					{
						BaseScene panel;
						if (mMsgHandlers.TryGetValue((int) scene.panelinfo.SceneName, out panel))
						{
							panel.Clear();
							panel.Reset();
						}
					}
					mDontDestroyScenes.Remove(scene);
				}
				
				DebugHelper.Log(" After ClearAllPanel mDontDestroyScenes Num:" + mDontDestroyScenes.Count);
			}
		}


		/// <summary>
		/// Linear scan of recorded names; a new name is added to FairyGUI and recorded, a known one
		/// is ignored.
		/// </summary>
		void AddPackage(string packName)
		{
			var node = PackageList.First;
			while (node != null)
			{
				if (node.Value == packName)
				{
					return;
				}
				node = node.Next;
			}

			UIPackage.AddPackage(packName);
			
			var packNode = new LinkedListNode<string>(packName);
			PackageList.AddLast(packNode);
		}
		
		void DeletePackage(string packName)
		{
			var node = PackageList.First;
			while (node != null)
			{
				if (node.Value == packName)
				{
					PackageList.Remove(node);
					UIPackage.RemovePackage(packName);
				}
				node = node.Next;
			}
			
		}
		
		#region 下载assetbundle包
		/// <summary>
		/// A download without an asset bundle is ignored; otherwise the package comes from the
		/// bundle and is recorded under the bundle's name.
		/// </summary>
		void DownBundleComplete(UnityEngine.WWW www,string loadedURL,string version)
		{
			AssetBundle ab = www.assetBundle;
			if (ab == null) return;
			
			UIPackage.AddPackage(ab);
			
			PackageList.AddLast(ab.name);
		}
		#endregion

		/// <summary>
		/// With one entry on the stack and no window open, Escape quits the application; the close
		/// request below still runs in the same call when the lock is off.
		/// </summary>
		void OnKeyDown(EventContext context)
		{
			if (context.inputEvent.keyCode == KeyCode.Escape)
			{
				if (mOpenScenes.Count==1&&GRoot.inst.GetTopWindow()==null)
				{
					Application.Quit();
				}
				
				if (!isBackClick)
				{
					DebugHelper.Log("===================>back");
					// A virtual screen has no base scene to close.
					mCurrentPanel.baseScene?.OnClickClose();
				}
			}
		}
		public void SetBackClick(bool isClick)
		{
			isBackClick = isClick;
		}

		/// <summary>
		/// Cancels any pending unlock before locking, so an earlier timer cannot unlock during this
		/// switch.
		/// </summary>
		public void SetBackClickOff()
		{
			AvatarManager.Manager<TimerManager>().RemoveTimer(new CTimer.OnTimeUpHandler(OnTimerUp));
			SetBackClick(true);
		}

		/// <summary>
		/// Removing before adding means repeated calls restart the delay instead of queuing several
		/// unlocks.
		/// </summary>
		void SetBackClickWithTime()
		{
			AvatarManager.Manager<TimerManager>().RemoveTimer(new CTimer.OnTimeUpHandler(OnTimerUp));
			AvatarManager.Manager<TimerManager>().AddTimer(1000, 1, new CTimer.OnTimeUpHandler(OnTimerUp));
		}

		void OnTimerUp(int seq)
		{
			SetBackClick(false);
		}

		/// <summary>
		/// Returns the handler dictionary itself, so a change made by the caller affects every
		/// lookup here.
		/// </summary>
		public Dictionary<int, BaseScene> GetAllScenes()
		{
			return mMsgHandlers;
		}

		/// <summary>
		/// Returns the first handler that is a T in dictionary order, or null when none is.
		/// </summary>
		public T GetPanel<T>() where T : BaseScene
		{
			var baseScenes = GetAllScenes();
			foreach (var baseScene in baseScenes)
			{
				if (baseScene.Value is T)
				{
					return baseScene.Value as T;
				}
			}

			return null;
		}
		
		public void NaiveOnBackPressed()
		{
			CallNative.Instance.OnBackPressed();
		}

		/// <summary>
		/// Null callbacks are ignored, both here and in NaiveRemoveOnBackPress.
		/// </summary>
		public void NaiveAddOnBackPress(Action func)
		{
			if (func != null)
			{
				NativeMsgManager.Instance.OnBackPress.Add(func);
			}
		}

		public void NaiveRemoveOnBackPress(Action func)
		{
			if (func != null)
			{
				NativeMsgManager.Instance.OnBackPress.Remove(func);
			}
		}
	}

}//end of namespace
