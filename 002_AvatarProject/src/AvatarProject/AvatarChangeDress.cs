/*
 * Runs the avatar dress-change screen. It shows one tab per clothing category, fills each tab's
 * item grid from server item data (BackDataMgr) and sprite bundles, and previews each pick on the
 * player avatar. Init and SelfInit register listeners and wire the UI. Open selects a tab and,
 * once the avatar exists, OpenAfterDressOver takes a snapshot of the worn items and starts the tab
 * logic in ChangedCallBack. Picks go into curDress, a pending slot array that sits beside
 * lastDress. OnSave writes curDress to the dress model and the server, while Disabled, when
 * nothing was saved, returns the avatar to its earlier look and clears both arrays.
 */
namespace AvatarProject
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using System.Text;
	using FairyGUI;
	using UnityEngine;

	/// <summary>
	/// Registers this class as the handler for the AvatarChangeDress scene, with two UI names and
	/// flags that leave out the common scene and the loading scene.
	/// </summary>
	[SceneHandler(SceneData.ESceneName.AvatarChangeDress, "DressUI", "Main", SceneData.SceneMode.DontUseCommoneScene | SceneData.SceneMode.DontUseLoading)]
	public class AvatarChangeDress : BaseScene
	{
		/// <summary>
		/// Set in Open from the scene parameter and cleared in Disabled. It stays null when the
		/// scene was opened without AvatarChangeDressParams, and OnExit and SaveToExit pick their
		/// exit route from it.
		/// </summary>
		private AvatarChangeDress.AvatarChangeDressParams mParams;
		/// <summary>
		/// Colour grids inside the HAIR and HAT tab pages. ChangedCallBack looks them up on the
		/// first hair-type tab, and Reset sets them back to null so they are looked up again.
		/// </summary>
		private GList colorList1;
		private GList colorList2;
		/// <summary>
		/// Listeners are added here and not in Open, and Open does not add them again. The dress
		/// data model's setup is queued on the native init task, not run at once.
		/// </summary>
		public override void Init()
		{
			base.Init();
			EventManager.instance.AddListener(eSimpleEventID.AvatarDress_LoadedOver, new EventManager.EventDelegate<AvatarEvent>(this.OnAvatarDressLoaded));
			EventManager.instance.AddListener<BackDataEvent>(new EventManager.EventDelegate<BackDataEvent>(this.GetBackDataHandler));
			NativeMsgManager.Instance.InitUnityCount.AddTask(new Action(DressDataMgr.Instance.InitDressDataModel));
		}
		/// <summary>
		/// Acts only while this scene is the one open. It calls OnExit with no action, so the
		/// result is a return to native or a plain panel close, and nothing is saved.
		/// </summary>
		private void OnBackPressed()
		{
			if (AvatarManager.Manager<SceneManager>().CurrentOpenType == SceneData.ESceneName.AvatarChangeDress)
			{
				DebugHelper.Log("AvatarChangeDress Back Pressed");
				if (mParams != null)
				{
					DebugHelper.Log("ChangeDress back pressed:" + mParams.isFromNative);
				}
				this.OnExit(null);
			}
		}
		/// <summary>
		/// Disposes the bundle loader created in SelfInit and drops the cached sprite arrays, so
		/// the next open loads the bundles again.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			bundleLoader.Dispose();
			matSpritesDic.Clear();
		}
		/// <summary>
		/// Color.clear means no colour was picked this session. OnSave and Disabled compare it with
		/// initHairColor before they apply or undo a colour.
		/// </summary>
		private UnityEngine.Color curHairColor = UnityEngine.Color.clear;
		/// <summary>
		/// Bundle names indexed by tab index, the same index GetMatIndex returns. They are also the
		/// keys of matSpritesDic. For example, tab 5 loads the "hat" bundle.
		/// </summary>
		private readonly string[] abName = new string[]
		{
			"suit",
			"shirt",
			"pants",
			"hair",
			"headwear",
			"hat",
			"shoes",
			"socks",
			"glass",
			"pupil",
			"mask",
			"baldric"
		};
		/// <summary>
		/// Pending picks, one slot per (int)DressType. An empty string means the slot was not
		/// touched this session. OnSave treats slot 8 as the pupil texture, and Disabled skips
		/// slots 8 and 9 when it rolls back.
		/// </summary>
		private string[] curDress = new string[]
		{
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			""
		};
		/// <summary>
		/// Item names worn when the screen opened, filled from the dress model in
		/// OpenAfterDressOver and overwritten after each click. AdditiveChange and SetItemState
		/// read it, and Disabled clears it.
		/// </summary>
		private string[] lastDress = new string[]
		{
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			""
		};
		/// <summary>
		/// While true, a dress-loaded event hides the loading indicator. OnSave sets it false when
		/// it saves slot 2, so later loads do not hide the indicator that OnSave shows.
		/// </summary>
		private bool revEvent = true;
		/// <summary>
		/// Seconds of unscaled time between the extra dress actions that Update triggers.
		/// </summary>
		private float idleTimeInterval = 6f;
		private GList typeList;
		private GList subList;
		private GLoader mBG;
		private Controller controller;
		private GButton mSaveBtn;
		private GTextField goldText;
		/// <summary>
		/// A key holding a null value means the bundle load has started but not finished.
		/// SetMatItems and GetBackDataHandler wait for a non-null array before they fill a grid.
		/// </summary>
		private Dictionary <string, Sprite[]> matSpritesDic = new Dictionary<string, Sprite[]>();
		private DressType curType;
		private RenderImage render;
		private EventCallback1 callBack;
		private EventCallback1 colorCallBack;
		private RotateAvatar rotateAvatar;
		private AnimComponent animComponent;
		private DressDataModel dataModel;
		/// <summary>
		/// Avatar local positions: the full-body one for clothing tabs, and the half-body one
		/// (lower by 0.52) for head-related tabs.
		/// </summary>
		private Vector3 AllBodyField = new Vector3(0f, 0.22f, 2.9f);
		private Vector3 HalfBodyField = new Vector3(0f, -0.3f, 2.9f);
		private Transform AvatarTrans;
		private Texture2D initEyeTex;
		private Texture2D curPupilTex;
		private UnityEngine.Color initHairColor;
		/// <summary>
		/// Index of the selected tab, kept equal to controller.selectedIndex by ChangedCallBack.
		/// </summary>
		private int lastIndex;
		private string initDressJson;
		private AssetBundleLoader bundleLoader;
		/// <summary>
		/// Set true only in OnSave. Disabled undoes the preview only when it is false.
		/// </summary>
		private bool isSave;
		/// <summary>
		/// Item keys taken from dataModel.unDress that stand for wearing nothing in a slot. Picking
		/// one removes the item, and OnSave stores it as an empty string.
		/// </summary>
		private string hairUndress;
		private string glassUndress;
		private string headwearUndress;
		private string shoesUndress;
		private string socksUndress;
		private string baldricUndress;
		/// <summary>
		/// Keeps NotSaveToExit from closing twice. It is reset in OpenAfterDressOver.
		/// </summary>
		private bool isClickBack;
		/// <summary>
		/// Server category whose BackData RenderItemList reads. It changes only when a grid is
		/// filled or refreshed, so it must match the grid being drawn.
		/// </summary>
		private SERVERMATTYPE CurMatType;
		/// <summary>
		/// idleComplete, startTime and spIdle drive the timed dress actions in Update. spIdle is
		/// true while the full-body dress idle is active.
		/// </summary>
		private bool idleComplete;
		private float startTime;
		private bool spIdle;
		/// <summary>
		/// Gets the gold count through a callback and writes it only if the gold text field has
		/// been looked up.
		/// </summary>
		public void UpdateGold()
		{
			ShoppingMgr.Instance.SetGolds(delegate(int gold)
			{
				if (goldText != null)
				{
					goldText.text = gold.ToString();
				}
			});
		}
		/// <summary>
		/// Hides the loading indicator only while the scene runs and revEvent has not been turned
		/// off by OnSave.
		/// </summary>
		private void OnAvatarDressLoaded(AvatarEvent e)
		{
			if (MIsRunning && revEvent)
			{
				AvatarManager.Manager<LoadingManager>().Hide();
			}
		}
		/// <summary>
		/// Empties the item grid of that category's tab. The next ChangedCallBack on that tab then
		/// sees zero items and asks the server again.
		/// </summary>
		public void RefreshBackDataHandler(SERVERMATTYPE sERVERMATTYPE)
		{
			this.subList.GetChildAt(GetMatIndex(sERVERMATTYPE)).asCom.GetChild("n2").asList.numItems = 0;
		}
		/// <summary>
		/// Handles new item data for a category. It does nothing when another scene is open, when
		/// the data belongs to a tab that is not selected, or when the grid already shows that many
		/// items (for example, 20 shown and 20 received). Otherwise it sets the grid size, which
		/// renders each entry through RenderItemList.
		/// </summary>
		private void GetBackDataHandler(BackDataEvent e)
		{
			if (AvatarManager.Manager<SceneManager>().CurrentOpenType != SceneData.ESceneName.AvatarChangeDress)
			{
				return;
			}
			if (GetMatIndex(e.sERVERMATTYPE) != lastIndex)
			{
				return;
			}
			List<BackData> backData = AvatarManager.Manager<BackDataMgr>().GetBackData(e.sERVERMATTYPE);
			GList glist = subList.GetChildAt(lastIndex).asCom.GetChild("n2").asList;
			if (glist.numItems == backData.Count)
			{
				return;
			}
			CurMatType = e.sERVERMATTYPE;
			// If the tab's sprites are ready, the grid is filled now. If not, a coroutine waits
			// for the bundle and fills it later.
			if (matSpritesDic.ContainsKey(abName[lastIndex]) && matSpritesDic[abName[lastIndex]] != null)
			{
				glist.numItems = backData.Count;
				glist.onClickItem.Set(callBack);
				// Short grids are pinned to the top left and longer ones are centred at the
				// bottom. For example, 5 items give Left and Top, and 9 give Center and Bottom.
				if (glist.numItems <= 8)
				{
					glist.align = AlignType.Left;
					glist.verticalAlign = VertAlignType.Top;
				}
				else
				{
					glist.align = AlignType.Center;
					glist.verticalAlign = VertAlignType.Bottom;
				}
				// Scrolls back to the top only for the first page, so a page added by a pull-up
				// keeps the current scroll position.
				if (AvatarManager.Manager<BackDataMgr>().FirstPage(CurMatType))
				{
					glist.ScrollToView(0);
				}
			}
			else
			{
				Coroutines.Run(SetMatItems(abName[lastIndex], glist, backData.Count));
			}
		}
		/// <summary>
		/// Yields once per frame until the bundle's sprites are stored, then sizes and aligns the
		/// grid with the same 8-item rule. Unlike the direct path, it never scrolls.
		/// </summary>
		private IEnumerator SetMatItems(string ab, GList list, int num)
		{
			while (!matSpritesDic.ContainsKey(ab) || matSpritesDic[ab] == null)
			{
				yield return null;
			}
			list.numItems = num;
			list.onClickItem.Set(callBack);
			if (num <= 8)
			{
				list.align = AlignType.Left;
				list.verticalAlign = VertAlignType.Top;
			}
			else
			{
				list.align = AlignType.Center;
				list.verticalAlign = VertAlignType.Bottom;
			}
		}
		/// <summary>
		/// Looks up the UI parts and reads the undress keys from dataModel.unDress at the slot
		/// indices OnSave checks (4 hair, 7 glasses, 3 headwear, 5 shoes, 6 socks, 10 baldric).
		/// AvatarTrans may still be null here, and OpenAfterDressOver gives rotateAvatar its avatar
		/// later.
		/// </summary>
		public override void SelfInit()
		{
			base.SelfInit();
			mBG = CurrentCom.GetChild("mBG").asLoader;
			SetBGCom(mBG);
			bundleLoader = new AssetBundleLoader();
			dataModel = DressDataMgr.Instance.DressModel;
			initDressJson = dataModel.DRESS_JSONDATA;
			hairUndress = dataModel.unDress[4];
			glassUndress = dataModel.unDress[7];
			headwearUndress = dataModel.unDress[3];
			shoesUndress = dataModel.unDress[5];
			socksUndress = dataModel.unDress[6];
			baldricUndress = dataModel.unDress[10];
			callBack = new EventCallback1(ClickSubItem);
			colorCallBack = new EventCallback1(ClickColorSubItem);
			render = new RenderImage(CurrentCom.GetChild("holder").asGraph, true);
			rotateAvatar = new RotateAvatar(AvatarTrans, CurrentCom.GetChild("n31"), 0.2f);
			rotateAvatar.CanRotate = true;
			goldText = CurrentCom.GetChild("goldCom").asCom.GetChild("goldNum").asTextField;
			typeList = CurrentCom.GetChild("n10").asList;
			subList = CurrentCom.GetChild("n19").asList;
			controller = CurrentCom.GetController("c1");
			CurrentCom.GetChild("btnClose").onClick.Add(new EventCallback0(NotSaveToExit));
			mSaveBtn = CurrentCom.GetChild("btnOK").asButton;
			mSaveBtn.onClick.Add(new EventCallback1(this.OnClickSave));
			// subList holds one page per tab. RenderList sets up each page's inner grid, and tab
			// changes go to ChangedCallBack.
			subList.itemRenderer = RenderList;
			controller.onChanged.Add(ChangedCallBack);
			// This loading indicator is hidden when the first bundle load finishes or when a
			// dress-loaded event arrives.
			AvatarManager.Manager<LoadingManager>().Show(1f, 5000);
		}
		/// <summary>
		/// Saving goes through the shop dialog first, and OnSave runs only when the shop calls it
		/// back.
		/// </summary>
		private void OnClickSave(EventContext context)
		{
			ShoppingMgr.Instance.Show(new Action(this.OnSave));
		}
		private void OnSave()
		{
			string text = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
			bool flag = false;
			UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.OnDressComplete, (int) SceneData.ESceneName.AvatarChangeDress);
			isSave = true;
			if (curDress == null || dataModel == null)
			{
				DebugHelper.Log("curDress/ dataModel is null");
				return;
			}
			// In suit mode the shirt and pants picks are dropped. Otherwise the suit pick is
			// dropped, and a shirt or pants slot that is empty both here and in the model gets the
			// model's default. This keeps the avatar from being saved without one of them.
			if (DressDataMgr.Instance.IsSuit)
			{
				curDress[0] = "";
				curDress[1] = "";
			}
			else
			{
				curDress[2] = "";
				if (string.IsNullOrEmpty(curDress[0]) && string.IsNullOrEmpty(dataModel.GetCurDressName("shirt")))
				{
					curDress[0] = dataModel.GetDefaultName(0);
				}
				if (string.IsNullOrEmpty(curDress[1]) && string.IsNullOrEmpty(dataModel.GetCurDressName("pants")))
				{
					curDress[1] = dataModel.GetDefaultName(1);
				}
			}
			if (DressDataMgr.Instance.DressModel == null)
			{
				DebugHelper.Log("DressModel is null");
				return;
			}
			for (int i = 0; i < curDress.Length; i++)
			{
				if (!string.IsNullOrEmpty(curDress[i]))
				{
					// Slot Length-3, which is 8, is the pupil. It is saved as a texture through
					// AvatarTextureManager and not through SetDressData, and it always counts as a
					// change.
					if (i == curDress.Length - 3)
					{
						MonoSingleton<AvatarTextureManager>.instance.GetTextureInfo(EMenuType.pupil).TextureName = curDress[i];
						MonoSingleton<AvatarTextureManager>.instance.SetTexture(EMenuType.pupil, curPupilTex);
						flag = true;
					}
					else
					{
						// Saving slot 2 clears the shirt and pants entries in the model and
						// removes their item objects, because that slot replaces both.
						if (i == 2)
						{
							string text2 = DressDataMgr.Instance.DressModel.parts[0];
							string text3 = DressDataMgr.Instance.DressModel.parts[1];
							if (!string.IsNullOrEmpty(dataModel.GetCurDressName(text2)))
							{
								dataModel.SetDressData(DressType.Shirt, "");
							}
							if (!string.IsNullOrEmpty(dataModel.GetCurDressName(text3)))
							{
								dataModel.SetDressData(DressType.Pants, "");
							}
							DressDataMgr.Instance.RemoveDressDicItem(text2, text);
							DressDataMgr.Instance.RemoveDressDicItem(text3, text);
							revEvent = false;
						}
						else if (i == 0 || i == 1)
						{
							string text4 = DressDataMgr.Instance.DressModel.parts[2];
							if (!string.IsNullOrEmpty(dataModel.GetCurDressName(text4)))
							{
								dataModel.SetDressData(DressType.Suit, "");
							}
							DressDataMgr.Instance.RemoveDressDicItem(text4, text);
						}
						else if (i == 4)
						{
							if (hairUndress == curDress[i])
							{
								curDress[i] = "";
							}
						}
						else if (i == 7)
						{
							if (glassUndress == curDress[i])
							{
								curDress[i] = "";
							}
						}
						else if (i == 3)
						{
							if (headwearUndress == curDress[i])
							{
								curDress[i] = "";
							}
						}
						else if (i == 5)
						{
							if (shoesUndress == curDress[i])
							{
								curDress[i] = "";
							}
						}
						else if (i == 6)
						{
							if (socksUndress == curDress[i])
							{
								curDress[i] = "";
							}
						}
						else if (i == 10 && baldricUndress == curDress[i])
						{
							curDress[i] = "";
						}
						// IsDifferent is called before SetDressData writes the slot, so it
						// compares against the old value. The flag only ever gathers to true.
						flag = DressDataMgr.Instance.DressModel.IsDifferent(i, curDress[i]) || flag;
						dataModel.SetDressData((DressType)i, curDress[i]);
					}
				}
			}
			// Runs after the loop, so the analytics string leaves out undress picks that became
			// empty.
			UpdateGold();
			SaveBuryingPoint();
			bool flag2 = false;
			// A hair colour is applied only when one was picked and it differs from the colour at
			// open. It is then reset to clear.
			if (curHairColor != UnityEngine.Color.clear && curHairColor != initHairColor)
			{
				MonoSingleton<AvatarTextureManager>.instance.SetColor(EMenuType.hair, curHairColor);
				curHairColor = UnityEngine.Color.clear;
				flag2 = true;
			}
			AvatarManager.Manager<LoadingManager>().Show(1f, 5000);
			// The server upload and new screenshots happen only when a slot or the hair colour
			// changed. The screenshot call continues to OnNext when it finishes, and when nothing
			// changed, OnNext runs at once.
			if (flag || flag2)
			{
				dataModel.SendDataToServer();
				AnimScreenShot animScreenShot = AvatarManager.Manager<ScreenShotManager>().ScreenShotTex;
				if (animScreenShot != null && animScreenShot.CheckActionTex())
				{
					animScreenShot.ClearActionTex();
				}
				AvatarManager.Manager<ScreenShotManager>().ShotAll(true, OnNext);
				EmoticonShareScene.ClearGifCache();
			}
			else
			{
				OnNext();
			}
		}
		/// <summary>
		/// Joins the non-empty slots with "!". For example, slots "a", "" and "b" give "a!b". When
		/// every slot is empty, no event is sent.
		/// </summary>
		private void SaveBuryingPoint()
		{
			bool flag = false;
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < curDress.Length; i++)
			{
				if (!string.IsNullOrEmpty(curDress[i]))
				{
					if (flag)
					{
						stringBuilder.Append("!");
					}
					stringBuilder.Append(curDress[i]);
					if (!flag)
					{
						flag=true;
					}
				}
			}
			if (flag)
			{
				UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.AvatarChangeDressSave, (int) SceneData.ESceneName.AvatarChangeDress, new UserAnalysisData
				{
					saveData = stringBuilder.ToString()
				});
			}
		}
		/// <summary>
		/// OnExit sends a native caller back to native, and SaveToExit is skipped in that case.
		/// </summary>
		private void OnNext()
		{
			OnExit(SaveToExit);
		}
		/// <summary>
		/// An optional tabType string is parsed into a SERVERMATTYPE to choose the first tab.
		/// Without one, tab 0 is used. The DressOver listener is removed before it is added, so a
		/// reopen does not register it twice.
		/// </summary>
		public override void Open(SceneParam param)
		{
			base.Open(param);
			CurrentCom?.MakeFullScreen(true);
			this.mParams = (param as AvatarChangeDress.AvatarChangeDressParams);
			lastIndex = 0;
			if (mParams != null && !string.IsNullOrEmpty(mParams.tabType))
			{
				SERVERMATTYPE mType = CommonToolExtension.RevertEnum<SERVERMATTYPE>(mParams.tabType);
				lastIndex = GetMatIndex(mType);
			}
			curType = GetDressType(lastIndex);
			isSave = false;
			revEvent = true;
			spIdle = false;
			EventManager.instance.RemoveListener<DressOverEvent>(OnDressOver);
			EventManager.instance.AddListener<DressOverEvent>(OnDressOver);
			UpdateGold();
			InitAvatar();
		}
		/// <summary>
		/// Reacts only to the avatar tagged "Player", and only while this scene runs.
		/// </summary>
		private void OnDressOver(DressOverEvent e)
		{
			if (e.AvatarObj.CompareTag("Player") && MIsRunning)
			{
				OpenAfterDressOver(null);
			}
		}
		/// <summary>
		/// When no main avatar exists, it asks for one and waits for DressOverEvent to reach
		/// OpenAfterDressOver. When one exists, it goes there directly.
		/// </summary>
		private void InitAvatar()
		{
			string text = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
			if (string.IsNullOrEmpty(text))
			{
				DebugHelper.Log("uid is null 不可以创建主角");
			}
			else if (AvatarManager.Manager<AvatarCreater>().MainAvatar == null)
			{
				AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, null, text, null, null, null, null, EExpAvatarType.None);
			}
			else
			{
				OpenAfterDressOver(null);
			}
		}
		/// <summary>
		/// Caches the avatar transform and its AnimComponent the first time. It then copies the
		/// model's current names into lastDress (empty names leave the slot as Disabled cleared it)
		/// and records the eye texture and hair colour that Disabled restores. It selects the tab,
		/// runs the tab setup, starts rendering, and subscribes to the native back press, which
		/// Disabled unsubscribes.
		/// </summary>
		private void OpenAfterDressOver(sAvatar savatar)
		{
			MonoSingleton<AvatarTextureManager>.instance.SetBg(mBG, null);
			if (AvatarTrans == null)
			{
				AvatarTrans = AvatarManager.Manager<AvatarCreater>().MainAvatar.transform;
				animComponent = AvatarTrans.GetComponent<AnimComponent>();
			}
			for (int i = 0; i < lastDress.Length; i++)
			{
				string curDressName = dataModel.GetCurDressName(dataModel.parts[i]);
				if (!string.IsNullOrEmpty(curDressName))
				{
					lastDress[i] = curDressName;
				}
			}
			AvatarManager.Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.MainCameraToChangeDress);
			isClickBack = false;
			initEyeTex = GetDefaultTexture(EMenuType.pupil);
			initHairColor = MonoSingleton<AvatarTextureManager>.instance[EMenuType.hair].Color;
			subList.numItems = typeList.numItems;
			controller.selectedIndex = lastIndex;
			ChangedCallBack(null);
			render.StartRender(AvatarTrans, AvatarTrans.localPosition);
			rotateAvatar.Avatar = AvatarTrans;
			NativeMsgManager.Instance.OnBackPress.Add(OnBackPressed);
		}
		/// <summary>
		/// Takes the texture from AvatarTextureManager. If it has none, it reads the property for
		/// that menu type from the shared material of the avatar's "e_L" child, and returns null if
		/// that material is missing. It also overwrites initEyeTex.
		/// </summary>
		public Texture2D GetDefaultTexture(EMenuType type)
		{
			initEyeTex = MonoSingleton<AvatarTextureManager>.instance.GetTexture(type);
			if ((UnityEngine.Object)initEyeTex == (UnityEngine.Object)null)
			{
				Material sharedMaterial = AvatarTrans.Find("e_L").GetComponent<SkinnedMeshRenderer>().sharedMaterial;
				if ((UnityEngine.Object)sharedMaterial != (UnityEngine.Object)null)
				{
					int propertyID = AvatarTexture.GetPropertyID(type);
					return (sharedMaterial.GetTexture(propertyID) as Texture2D);
				}
			}
			return initEyeTex;
		}
		/// <summary>
		/// Exits without saving. The isClickBack guard makes repeated close clicks do nothing until
		/// the screen opens again.
		/// </summary>
		private void NotSaveToExit()
		{
			if (!isClickBack)
			{
				isClickBack = true;
				isSave = false;
				OnExit();
			}
		}
		/// <summary>
		/// With parameters present, the caller's OnNext runs and the loading indicator is hidden
		/// here. Without them, the panel simply closes and the indicator is left as it is.
		/// </summary>
		private void SaveToExit()
		{
			if (mParams!=null)
			{
				mParams.OnNext?.Invoke();
				AvatarManager.Manager<LoadingManager>().Hide();
			}
			else
			{
				AvatarManager.Manager<SceneManager>().CloseCurPanel();
			}
		}
		/// <summary>
		/// A native caller always takes priority, and the action is ignored in that case. Next, a
		/// null action closes the panel, and otherwise the action runs.
		/// </summary>
		private void OnExit(Action action = null)
		{
			if (mParams!=null && mParams.isFromNative)
			{
				NativeMsgManager.Instance.BackToNative();
			}
			else if (action == null)
			{
				AvatarManager.Manager<SceneManager>().CloseCurPanel();
			}
			else
			{
				action?.Invoke();
			}
		}
		/// <summary>
		/// Starts the tab's sprite bundle load only once per tab, storing null as a marker that a
		/// load is in progress. It then updates lastIndex, curType and the camera, and either asks
		/// for the tab's items or redraws the existing ones.
		/// </summary>
		private void ChangedCallBack(EventContext context)
		{
			string ab = abName[controller.selectedIndex];
			if (!matSpritesDic.ContainsKey(ab))
			{
				matSpritesDic.Add(ab, null);
				bundleLoader.LoadTextures(ab, delegate(Sprite[] sprites)
				{
					matSpritesDic[ab]=sprites;
					AvatarManager.Manager<LoadingManager>().Hide();
				});
			}
			typeList.ScrollToView(controller.selectedIndex);
			subList.ScrollToView(controller.selectedIndex, false);
			AvatarManager.Manager<AvatarCreater>().AvatarBoneController.SetAvatarDynamicBone(AvatarTrans.gameObject, false, true);
			lastIndex = controller.selectedIndex;
			curType = GetDressType(lastIndex);
			UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.AvatarChangeDressClick, (int) SceneData.ESceneName.AvatarChangeDress, new UserAnalysisData(){ type = GetMatType(lastIndex).ToString() });
			// The colour grids are shown and made clickable only for hair-type tabs. Both cached
			// grids are switched together.
			if (curType == DressType.Hair)
			{
				if (colorList1 == null || colorList2 == null)
				{
					colorList1 = subList.GetChildAt(GetMatIndex(SERVERMATTYPE.HAIR)).asCom.GetChild("n3").asList;
					colorList2 = subList.GetChildAt(GetMatIndex(SERVERMATTYPE.HAT)).asCom.GetChild("n3").asList;
				}
				colorList1.visible = true;
				colorList1.touchable = true;
				colorList2.visible = true;
				colorList2.touchable = true;
			}
			else if (colorList1 != null)
			{
				colorList1.visible = false;
				colorList1.touchable = false;
				colorList2.visible = false;
				colorList2.touchable = false;
			}
			// Head-related tabs use the half-body position, passing 30 to the camera, and end the
			// dress idle. Other tabs use the full-body position and start the timed dress idle.
			// spIdle keeps moves between two tabs of the same kind from restarting the animation.
			if (curType == DressType.Eye || curType == DressType.Glasses || curType == DressType.Headwear || curType == DressType.Hair)
			{
				AvatarManager.Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.MainCameraToChangeDress, 30f, null, null);
				AvatarTrans.localPosition = HalfBodyField;
				if (spIdle)
				{
					idleComplete = false;
					animComponent.ResetAnim();
					animComponent.InitOriginIdle();
					spIdle = false;
				}
			}
			else
			{
				AvatarManager.Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.MainCameraToChangeDress);
				AvatarTrans.localPosition = AllBodyField;
				if (!spIdle)
				{
					idleComplete = true;
					startTime = Time.unscaledTime;
					animComponent.InitDressIdle();
					spIdle = true;
				}
			}
			// An empty grid means no data yet, so the first page is requested. Otherwise
			// CurMatType is switched to this tab, and setting numItems to its own value redraws
			// the entries with the new type and selection.
			GList glist = subList.GetChildAt(lastIndex).asCom.GetChild("n2").asList;
			if (glist.numItems <= 0)
			{
				AvatarManager.Manager<BackDataMgr>().MaterialListReq(MODULETYPE.DRESS, GetMatType(lastIndex));
			}
			else
			{
				CurMatType = GetMatType(lastIndex);
				glist.numItems = glist.numItems;
				glist.ScrollToView(0);
			}
		}
		/// <summary>
		/// Maps a tab index to the DressType used to index curDress. Tabs 3 and 5 both give Hair,
		/// tabs 8 and 10 both give Glasses, and any other index gives Count.
		/// </summary>
		private DressType GetDressType(int index)
		{
			switch (index)
			{
			case 0:
				return DressType.Suit;
			case 1:
				return DressType.Shirt;
			case 2:
				return DressType.Pants;
			case 3:
				return DressType.Hair;
			case 4:
				return DressType.Headwear;
			case 5:
				return DressType.Hair;
			case 6:
				return DressType.Shoes;
			case 7:
				return DressType.Socks;
			case 8:
				return DressType.Glasses;
			case 9:
				return DressType.Eye;
			case 10:
				return DressType.Glasses;
			case 11:
				return DressType.Baldric;
			default:
				return DressType.Count;
			}
		}
		/// <summary>
		/// One-to-one mapping from tab index to server category. GetMatIndex is its inverse (for
		/// example, 5 gives HAT, and HAT gives 5), and it returns -1 for types outside the table.
		/// </summary>
		private SERVERMATTYPE GetMatType(int index)
		{
			switch (index)
			{
			case 0:
				return SERVERMATTYPE.SUIT;
			case 1:
				return SERVERMATTYPE.SHIRT;
			case 2:
				return SERVERMATTYPE.PANTS;
			case 3:
				return SERVERMATTYPE.HAIR;
			case 4:
				return SERVERMATTYPE.HEADWEAR;
			case 5:
				return SERVERMATTYPE.HAT;
			case 6:
				return SERVERMATTYPE.SHOES;
			case 7:
				return SERVERMATTYPE.SOCKS;
			case 8:
				return SERVERMATTYPE.GLASSES;
			case 9:
				return SERVERMATTYPE.PUPIL;
			case 10:
				return SERVERMATTYPE.MASK;
			case 11:
				return SERVERMATTYPE.ORNAMENT;
			default:
				return SERVERMATTYPE.NONE;
			}
		}
		private int GetMatIndex(SERVERMATTYPE mType)
		{
			switch (mType)
			{
			case SERVERMATTYPE.SUIT:
				return 0;
			case SERVERMATTYPE.SHIRT:
				return 1;
			case SERVERMATTYPE.PANTS:
				return 2;
			case SERVERMATTYPE.HAIR:
				return 3;
			case SERVERMATTYPE.HEADWEAR:
				return 4;
			case SERVERMATTYPE.HAT:
				return 5;
			case SERVERMATTYPE.SHOES:
				return 6;
			case SERVERMATTYPE.SOCKS:
				return 7;
			case SERVERMATTYPE.GLASSES:
				return 8;
			case SERVERMATTYPE.PUPIL:
				return 9;
			case SERVERMATTYPE.MASK:
				return 10;
			case SERVERMATTYPE.ORNAMENT:
				return 11;
			default:
				return -1;
			}
		}
		/// <summary>
		/// Prepares one tab page. Its inner grid becomes virtual and is drawn by RenderItemList,
		/// and pulling past the end asks for more data. Hair-type pages (tabs 3 and 5) load the
		/// hair colours into their colour grid and switch colorCtr to 1.
		/// </summary>
		private void RenderList(int index, GObject item)
		{
			GList gList = item.asCom.GetChild("n2").asList;
			gList.SetVirtual();
			gList.itemRenderer = RenderItemList;
			gList.scrollPane.onPullUpRelease.Set(OnListPullUp);
			DressType dressType = GetDressType(index);
			if (dressType == DressType.Hair)
			{
				GList colorList = item.asCom.GetChild("n3").asList;
				bundleLoader.LoadColorInfos(EMenuType.hair.ToString(), delegate(UnityEngine.Color[] colors)
				{
					colorList.numItems = colors.Length;
					colorList.onClickItem.Set(colorCallBack);
					for (int i = 0; i < colorList.numItems; i++)
					{
						colorList.GetChildAt(i).asCom.GetChild("n5").asImage.color = colors[i];
						colorList.GetChildAt(i).asCom.GetChild("n6").asImage.color = colors[i];
					}
				});
				item.asCom.GetController("colorCtr").SetSelectedIndex(1);
			}
			else
			{
				item.asCom.GetController("colorCtr").SetSelectedIndex(0);
			}
		}
		/// <summary>
		/// Draws one item from the current category's data. It finds the bundle sprite whose name
		/// equals the item key, sets the icon, marks the item selected, and fills in the price and
		/// level. An item with no matching sprite keeps only its name and an unselected state.
		/// </summary>
		private void RenderItemList(int index, GObject item)
		{
			List<BackData> backData = AvatarManager.Manager<BackDataMgr>().GetBackData(CurMatType);
			item.name = backData[index].key;
			item.asButton.selected = false;
			Sprite[] array = matSpritesDic[abName[GetMatIndex(CurMatType)]];
			if (array != null)
			{
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].name.Equals(backData[index].key))
					{
						item.asCom.GetChild("item").asCom.GetChild("icon").asLoader.texture = new NTexture(array[i]);
						// A pick made this session decides the selection. When the slot has no
						// pick, the item the model is wearing is marked instead.
						if (!string.IsNullOrEmpty(curDress[(int)curType]))
						{
							if (string.Equals(curDress[(int)curType], backData[index].key))
							{
								item.asButton.selected = true;
							}
						}
						else if (string.Equals(dataModel.GetCurDressName(dataModel.parts[(int)curType]), backData[index].key))
						{
							// The model's item in the Suit tab is marked only while no slot-0 or
							// slot-1 pick exists. The model's item in slot 0 or in Pants is not
							// marked while slot 2 has a pick.
							if (curType != DressType.Suit || (string.IsNullOrEmpty(curDress[0]) && string.IsNullOrEmpty(curDress[1])))
							{
								if (string.IsNullOrEmpty(curDress[2]) || ((int)curType != 0 && curType != DressType.Pants))
								{
									item.asButton.selected = true;
								}
							}
						}
						ShoppingMgr.Instance.SetGoldNum(item.asCom,backData[index]);
						ShoppingMgr.Instance.SetItemLevel(item.asCom.GetChild("item").asCom, backData[index].level);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Asks for the next page of the selected tab's category.
		/// </summary>
		private void OnListPullUp(EventContext context)
		{
			AvatarManager.Manager<BackDataMgr>().MaterialListReq(MODULETYPE.DRESS, GetMatType(lastIndex));
		}
		/// <summary>
		/// Previews a hair colour taken from the cell's "n5" image. It passes the colour to the
		/// change context and tints, in place, the shared hair materials whose names contain either
		/// of two fixed substrings.
		/// </summary>
		private void ClickColorSubItem(EventContext context)
		{
			UnityEngine.Color color = ((GButton)context.data).GetChild("n5").asImage.color;
			curHairColor = color;
			ChangeContext context2 = AvatarManager.Manager<AvatarCreater>().MainAvatarProperty.context;
			if (context2 != null)
			{
				context2.SetColor(curHairColor);
			}
			Material[] sharedMaterials = (DressDataMgr.Instance.GetDressSkinnedMesh("hair", MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString())[0] as Renderer).sharedMaterials;
			for (int i = 0; i < sharedMaterials.Length; i++)
			{
				if (sharedMaterials[i].name.Contains("New Material") || sharedMaterials[i].name.Contains("F029B"))
				{
					sharedMaterials[i].color = color;
				}
			}
		}
		/// <summary>
		/// Clicking the item that is already picked does nothing. An item whose key equals its own
		/// prefab name is applied as a new mesh (Combine), and any other item is applied as a
		/// texture on its prefab.
		/// </summary>
		private void ClickSubItem(EventContext context)
		{
			GButton gButton = (GButton)context.data;
			string text = gButton.name;
			if (curDress[(int)curType].Equals(text))
			{
				return;
			}
			ChangeContext.ChangeType changeType;
			string type = null;
			if (text.Equals(DressDataMgr.Instance.GetPrefabName((int)curType, text)))
			{
				changeType = ChangeContext.ChangeType.Combine;
			}
			else
			{
				changeType = ChangeContext.ChangeType.Texture;
			}
			type = text;
			string text2 = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
			ChangeContext context2 = AvatarManager.Manager<AvatarCreater>().MainAvatarProperty.context;
			ShoppingMgr.Instance.AddGoods(CurMatType, text, gButton.GetChild("item").asCom.GetChild("icon").asLoader.texture.mSprite);
			switch (curType)
			{
			case DressType.Shirt:
			case DressType.Pants:
			case DressType.Suit:
				// Clears the other side (suit or shirt/pants), stores the pick, then fills the
				// missing half of a shirt/pants pair. isdif is true when the click switches
				// between suit and separates.
				ResetState();
				curDress[(int)curType] = text;
				SetItemState();
				text = DressDataMgr.Instance.GetPrefabName((int)curType, text);
				bool isdif = (DressDataMgr.Instance.IsSuit && curType != DressType.Suit) || (!DressDataMgr.Instance.IsSuit && curType == DressType.Suit);
				if (context2 != null)
				{
					context2.Excute(changeType, dataModel.parts[(int)curType], text, type, isdif);
				}
				break;
			case DressType.Shoes:
			case DressType.Socks:
			case DressType.Baldric:
				curDress[(int)curType] = text;
				// Undress keys remove the worn item and rebuild the avatar, but only when an item
				// of that kind is present.
				if (text.Equals(shoesUndress))
				{
					if (DressDataMgr.Instance.GetDressItem("shoes", text2) != (UnityEngine.Object)null)
					{
						DressDataMgr.Instance.RemoveDressDicItem("shoes", text2);
						if (context2 != null)
						{
							context2.ExcuteDic(false, null);
						}
					}
				}
				else if (text.Equals(socksUndress))
				{
					if (DressDataMgr.Instance.GetDressItem("socks", text2) != (UnityEngine.Object)null)
					{
						DressDataMgr.Instance.RemoveDressDicItem("socks", text2);
						if (context2 != null)
						{
							context2.ExcuteDic(false, null);
						}
					}
				}
				else if (text.Equals(baldricUndress))
				{
					if (DressDataMgr.Instance.GetDressItem("baldric", text2) != (UnityEngine.Object)null)
					{
						DressDataMgr.Instance.RemoveDressDicItem("baldric", text2);
						if (context2 != null)
						{
							context2.ExcuteDic(false, null);
						}
					}
				}
				else
				{
					text = DressDataMgr.Instance.GetPrefabName((int)curType, text);
					if (context2 != null)
					{
						context2.Excute(changeType, dataModel.parts[(int)curType], text, type, false);
					}
				}
				break;
			// Head items use fixed slots (hair 4, glasses 7, headwear 3, pupil 8), which are the
			// indices OnSave checks.
			case DressType.Hair:
				curDress[4] = text;
				if (text.Equals(hairUndress))
				{
					DressDataMgr.Instance.RemoveDressDicItem("hair", text2);
				}
				else
				{
					AdditiveChange(text, type);
				}
				break;
			case DressType.Glasses:
				curDress[7] = text;
				if (text.Equals(glassUndress))
				{
					DressDataMgr.Instance.RemoveDressDicItem("glasses", text2);
				}
				else
				{
					AdditiveChange(text, type);
				}
				break;
			case DressType.Headwear:
				curDress[3] = text;
				if (text.Equals(headwearUndress))
				{
					DressDataMgr.Instance.RemoveDressDicItem("headwear", text2);
				}
				else
				{
					AdditiveChange(text, type);
				}
				break;
			case DressType.Eye:
				curDress[8] = text;
				// The pupil texture loads asynchronously, and curPupilTex, used by OnSave, is set
				// only when it arrives.
				bundleLoader.LoadTexture(text, delegate(Texture2D tex)
				{
					AvatarTexture.ChangeTexture(AvatarTrans.gameObject, EMenuType.pupil, tex);
					curPupilTex = tex;
				});
				break;
			}
			// This records the item key and not the prefab name.
			// AdditiveChange compares lastDress through GetPrefabName.
			lastDress[(int)curType]=type;
		}
		/// <summary>
		/// After a slot-0 pick, pants come from lastDress or the model default. After a Pants pick,
		/// slot 0 is filled the same way, so a pair is always complete.
		/// </summary>
		private void SetItemState()
		{
			if ((int)curType == 0)
			{
				if (string.IsNullOrEmpty(lastDress[1]))
				{
					curDress[1] = dataModel.GetDefaultName(1);
				}
				else
				{
					curDress[1] = lastDress[1];
				}
			}
			else if (curType == DressType.Pants)
			{
				if (string.IsNullOrEmpty(lastDress[0]))
				{
					curDress[0] = dataModel.GetDefaultName(0);
				}
				else
				{
					curDress[0] = lastDress[0];
				}
			}
		}
		/// <summary>
		/// Three routes: with no texture name, the item is added as is. With no earlier item in the
		/// slot, the prefab is added with the texture. When the earlier item uses the same prefab,
		/// only the existing object's texture is swapped, with no reload. Otherwise the prefab is
		/// replaced.
		/// </summary>
		private void AdditiveChange(string name, string texName)
		{
			string text = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
			ChangeContext context = AvatarManager.Manager<AvatarCreater>().MainAvatarProperty.context;
			if (string.IsNullOrEmpty(texName))
			{
				if (context != null)
				{
					context.Excute(ChangeContext.ChangeType.Additive, dataModel.parts[(int)curType], name);
				}
				return;
			}
			string prefabName = DressDataMgr.Instance.GetPrefabName((int)curType, texName);
			string text2 = lastDress[(int)curType];
			if (string.IsNullOrEmpty(text2))
			{
				if (context != null)
				{
					context.Excute(ChangeContext.ChangeType.Additive, dataModel.parts[(int)curType], prefabName, texName);
				}
				return;
			}
			if (DressDataMgr.Instance.GetPrefabName((int)curType, text2).Equals(prefabName))
			{
				// Looks up the worn object by the lower-case DressType name and re-textures its
				// first renderer's shared material.
				GameObject dressItem = DressDataMgr.Instance.GetDressItem(curType.ToString().ToLower(), text);
				dressItem.GetComponent<DressTextureConf>().GetTex(texName, dressItem.GetComponentInChildren<Renderer>().sharedMaterial);
			}
			else if (context != null)
			{
				context.Excute(ChangeContext.ChangeType.Additive, dataModel.parts[(int)curType], prefabName, texName);
			}
		}
		/// <summary>
		/// A suit pick clears the slot-0 and slot-1 picks, and any other pick in this group clears
		/// slot 2.
		/// </summary>
		private void ResetState()
		{
			if (curType == DressType.Suit)
			{
				curDress[0] = "";
				curDress[1] = "";
			}
			else
			{
				curDress[2] = "";
			}
		}
		/// <summary>
		/// While spIdle is on, a dress action starts after idleTimeInterval seconds. idleComplete
		/// stays false during the action, and its callback restarts the timer, so a new action
		/// cannot start before the last one ends.
		/// </summary>
		public override void Update()
		{
			base.Update();
			if (idleComplete && Time.unscaledTime - startTime > idleTimeInterval && spIdle)
			{
				idleComplete = false;
				animComponent.ChangeDressAction(delegate
				{
					startTime = Time.unscaledTime;
					idleComplete = true;
				});
			}
		}
		/// <summary>
		/// Sends time-in-scene analytics, unsubscribes from DressOverEvent, disposes the shop state
		/// and drops the cached colour grids.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, (int) SceneData.ESceneName.AvatarChangeDress, new UserAnalysisData
			{
				inTime = InTime,
				outTime = OutTime
			}, EAnalysisPlatform.UMeng_QMNL);
			EventManager.instance.RemoveListener<DressOverEvent>(OnDressOver);
			ShoppingMgr.Instance.Dispose();
			colorList1 = null;
			colorList2 = null;
		}
		/// <summary>
		/// Releases the render and animation state, hides the avatar and unsubscribes from back
		/// presses. When the session was not saved, it also removes previewed items whose prefab
		/// differs from the model's, then restores the colour context, the eye texture and suit
		/// mode from the model. The avatar is rebuilt to its defaults when any slot differed, and
		/// otherwise only the hair tint is restored.
		/// </summary>
		public override void Disabled()
		{
			base.Disabled();
			string text = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
			mParams = null;
			render.Dispose();
			idleComplete = false;
			if (animComponent)
			{
				animComponent.ResetAnim();
				animComponent.ResetDefaultIdle();
			}
			AvatarTrans.Hide();
			NativeMsgManager.Instance.OnBackPress.Remove(OnBackPressed);
			ChangeContext context = AvatarManager.Manager<AvatarCreater>().MainAvatarProperty.context;
			if (!isSave)
			{
				bool flag = false;
				for (int i = 0; i < curDress.Length; i++)
				{
					// Skips slots Length-3 and Length-2 (8 and 9), and any slot with no pick. A
					// slot counts only if something was worn there at open and the pick differs
					// from the model.
					if (i != curDress.Length - 2 && i != curDress.Length - 3 && curDress[i] != "")
					{
						string text2 = dataModel.parts[i];
						if (!string.IsNullOrEmpty(lastDress[i]) && !curDress[i].Equals(dataModel.GetCurDressName(text2)))
						{
							flag = true;
							// Items that share a prefab differ only by texture, so only a
							// different prefab needs the item object removed.
							if (!DressDataMgr.Instance.GetPrefabName(i, curDress[i]).Equals(DressDataMgr.Instance.GetPrefabName(i, dataModel.GetCurDressName(text2))))
							{
								DressDataMgr.Instance.RemoveDressDicItem(text2, text);
							}
						}
					}
				}
				if (context != null)
				{
					context.SetColor(UnityEngine.Color.clear);
				}
				AvatarTexture.ChangeTexture(AvatarTrans.gameObject, EMenuType.pupil, initEyeTex);
				if (flag)
				{
					// Brings suit mode back into line with the model. In suit mode, any shirt or
					// pants object other than the defaults is removed.
					if (string.IsNullOrEmpty(dataModel.GetCurDressName("suit")))
					{
						DressDataMgr.Instance.IsSuit = false;
						DressDataMgr.Instance.RemoveDressDicItem("suit", text);
					}
					else
					{
						DressDataMgr.Instance.IsSuit = true;
						GameObject dressItem = DressDataMgr.Instance.GetDressItem("shirt", text);
						if (dressItem != (UnityEngine.Object)null && !DressDataMgr.Instance.DefaultShirt.Equals(dressItem))
						{
							DressDataMgr.Instance.RemoveDressDicItem("shirt", text);
						}
						dressItem = DressDataMgr.Instance.GetDressItem("pants", text);
						if (dressItem != (UnityEngine.Object)null && !DressDataMgr.Instance.DefaultPants.Equals(dressItem))
						{
							DressDataMgr.Instance.RemoveDressDicItem("pants", text);
						}
					}
					if (context != null)
					{
						context.ExcuteDefault();
					}
				}
				else
				{
					GameObject dressItem = DressDataMgr.Instance.GetDressItem("hair", text);
					if (initHairColor != curHairColor && dressItem != (UnityEngine.Object)null)
					{
						Material[] sharedMaterials = (DressDataMgr.Instance.GetDressSkinnedMesh("hair", text)[0] as Renderer).sharedMaterials;
						for (int j = 0; j < sharedMaterials.Length; j++)
						{
							if (sharedMaterials[j].name.Contains("New Material") || sharedMaterials[j].name.Contains("F029B"))
							{
								sharedMaterials[j].color = initHairColor;
							}
						}
					}
				}
				curHairColor = UnityEngine.Color.clear;
			}
			// Empties both arrays so the next open starts with no picks.
			for (int k = 0; k < curDress.Length; k++)
			{
				if (curDress[k] != "")
				{
					curDress[k] = "";
				}
				if (lastDress[k] != "")
				{
					lastDress[k] = "";
				}
			}
		}
		/// <summary>
		/// Parameters for opening the scene. isFromNative sends every exit back to native, OnNext
		/// runs after a save, and tabType names the first tab as a SERVERMATTYPE value.
		/// </summary>
		public class AvatarChangeDressParams : SceneParam
		{
			public Action OnNext;
			public Action OnBack;
			public bool isPrimaryLogin;
			public bool isFromNative;
			public string tabType;
		}
	}
}
