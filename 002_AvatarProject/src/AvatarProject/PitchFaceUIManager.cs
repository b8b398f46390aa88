/*
 * Runs the face-editing screen. It binds FairyGUI widgets to a CustomPitchFace virtual scene and
 * turns list clicks into face-shape, texture, colour and dress changes on the avatar. On exit it
 * either saves those changes or rolls them back. OnOpen must run first: its first call runs Init
 * once, which looks up the widgets, creates the texture cacher and the CustomPitchFace scene, and
 * subscribes to the click dispatcher and to global EventManager events that Dispose later removes.
 * A menu choice flows from mMenuController.onChanged to OnControllerChanged, which shows the
 * matching content page and fills it from the server or from CustomPitchFace. The fields hairName,
 * glassName, curHairColor and isSaveData are shared by the change handlers, SaveAsync and Clear,
 * and decide what is uploaded or restored.
 */
using System;
using System.Collections;
using AvatarProject;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
    public class PitchFaceUIManager
    {
        
        // 所有UI
        private GComponent mComponent; // 总Component
        private GGraph mRoleHolder;     // 角色占位
        private GLoader mBG;            // 背景

        private GList mMenuList;        // 菜单list
        private GList mContextList;     // 内容list
        private Controller mMenuController;     // 控制器-菜单
        private Controller mBottomShowController; // 底部
        private Controller mBottomController;// 侧脸、正脸控制器
        private GButton mRedoBtn;           // 取消操作按钮
        private GButton mUndoBtn;           // 撤销操作按钮
        private GButton mCancelBtn;         // 关闭按钮
        private GButton mSaveBtn;          // 保存按钮
        private GButton mCustomPFBtn;          // 自定义捏脸按钮
        private GGroup mMenuGroup;          // 菜单group

        private GTextField goldText;
        // 事件分发器
        private AssetBundleLoader mABLoader; 
        private ItemClickDispatcher mDispatcher;
        // 贴图处理模块
        private PitchFaceTextureCacher mTextureCacher;
        // 自定义捏脸
        private CustomPitchFace mCustomPitchFace;
        private CustomPitchFaceParam mCustomPitchFaceParam;
        
        /// <summary>
        /// Stays true only until the first OnOpen. On later opens where the controller already
        /// shows page 0, OnOpen calls OnControllerChanged directly so that page is refreshed.
        /// </summary>
        private bool isFirst = true;
        // 是否初始化
        private bool mIsInit = false;
        // 数据类型
        private EModuleDataType mDataType;
        // 是否进入自定义捏脸
        private bool isInCustom;
        // 是否保存数据
        private bool isSaveData = false;

        /// <summary>
        /// Multicast built in InitUIEvent, first IsCustomPitchFaceBtnShow and then
        /// OnContextListScroll. OnControllerChanged invokes it with the selected page index.
        /// </summary>
        private System.Action<int> OnMenuListItemSelected;
        /// <summary>
        /// Set in OnOpen to changeAdditive.Dress. It receives the hair or glasses prefab loaded in
        /// ChangeAdditiveHandler. While it is null, dress clicks load nothing.
        /// </summary>
        private System.Action<UnityEngine.Object, string> OnChangeDressCallBack;
        
        private ChangeAdditive changeAdditive;
        /// <summary>
        /// Both handlers are copied from the open param on every OnOpen and are null when no param
        /// is given. ReleaseEventHandler clears them.
        /// </summary>
        private System.Action OnCloseHandle;
        private System.Action OnSaveHandle;
        
        private int curMenuIndex = 0;
        
        /// <summary>
        /// GetMenuIndex returns a position in this array, which is compared with the menu
        /// controller index and used as a child index of mContextList. The order therefore has to
        /// follow the menu list: FACE maps to 1 and BEARD to 14.
        /// </summary>
        private SERVERMATTYPE[] MenuIndexs =
        {
            SERVERMATTYPE.HAIR, SERVERMATTYPE.FACE, SERVERMATTYPE.NOSE, SERVERMATTYPE.MOUTH, SERVERMATTYPE.EYEBROWFACE,
            SERVERMATTYPE.EYE, SERVERMATTYPE.EYEBROW, SERVERMATTYPE.EYELID, 
            SERVERMATTYPE.EYELASH, SERVERMATTYPE.LENTIGO, SERVERMATTYPE.GLASSES, SERVERMATTYPE.LIPSTICK,
            SERVERMATTYPE.EYESHADOW, SERVERMATTYPE.PUPIL, SERVERMATTYPE.BEARD
        };

        private FaceChangeScene.PitchFaceParam mParam;
        /// <summary>
        /// Distance from the menu group's top to the background's bottom, computed in InitUIElement
        /// and passed to CustomPitchFace. For example, a background 1334 high with the menu at y
        /// 900 gives 434.
        /// </summary>
        private float mMenuTweenVal;
        /// <summary>
        /// Color.clear means no hair colour has been picked this session. OnChangeAvatarColor sets
        /// it. SaveAsync commits it only if it differs from initHairColor, and both SaveAsync and
        /// ResetDress set it back to clear.
        /// </summary>
        private UnityEngine.Color curHairColor = UnityEngine.Color.clear;
        /// <summary>
        /// Read in OnOpen. ResetDress uses it to repaint the hair when the session is not saved.
        /// </summary>
        private UnityEngine.Color initHairColor;//用于标记发型初始颜色
        
        /// <summary>
        /// These event objects are created once and reused for every Raise. Their fields are
        /// overwritten before each raise.
        /// </summary>
        private PF_ChangeModEvent mChangeModArg;
        private PF_ViewDirChangeEvent viewChangeArg;
        /// <summary>
        /// Names of the last hair and glasses items clicked. A non-empty value marks a dress change
        /// in this session and drives SaveDressData, the upload type in SaveCallback and
        /// ResetDress.
        /// </summary>
        private string glassName;
        private string hairName;

        public PitchFaceUIManager()
        {
            // Only non-UI helpers are created here. Widgets are found later in Init, because the
            // component is known only when OnOpen runs.
            mABLoader = new AssetBundleLoader();
            mDispatcher = new ItemClickDispatcher();
            mChangeModArg = new PF_ChangeModEvent();
            viewChangeArg = new PF_ViewDirChangeEvent();
        }

        /// <summary>
        /// 返回键点击时事件
        /// </summary>
        public void OnBackPressed()
        {
            // In custom mode, back acts like the custom Cancel button and closes only the current
            // panel, not the whole screen.
            if (isInCustom)//微调功能关闭逻辑
            {
                DebugHelper.Log("Face Change Scene is in Custom Back Pressed");
                OnBottomCancelClick();
            }
            else if (AvatarManager.Manager<SceneManager>().CurrentOpenType == SceneData.ESceneName.FaceChangeScene)//捏脸界面返回逻辑
            {
                DebugHelper.Log("Face Change Scene is in menu Back Pressed" + mParam?.isFromNative);
                // Back leaves the screen only while the face-change scene is the open one. OnExit
                // goes back to the native host instead when the param says the screen was opened
                // from there.
                OnExit(NotSave);
            }
        }
        /// <summary>
        /// 打开捏脸界面
        /// </summary>
        public void OnOpen(GComponent comp, GameObject avatar,FaceChangeScene.PitchFaceParam param)
        {
            // Replaced on every open; OnExit reads it to choose between the native return and the
            // close action.
            mParam = param;
            // Init runs once, so a different comp passed to later calls is ignored.
            if (!mIsInit)
            {
                mComponent = comp;
                Init();
            }

            // With a null param both callbacks stay null. SaveToExit then closes the panel itself.
            OnCloseHandle = mParam == null ? null : mParam.OnClose;
            OnSaveHandle = mParam == null? null : mParam.OnSave;

            //Camera Change
            AvatarManager.Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.MainCameraToPitchFace);

            // Cleared here so that a save from an earlier session does not stop Clear from rolling
            // back this one.
            isSaveData = false;
            // The avatar goes to CustomPitchFace before the cacher below reads
            // mCustomPitchFace.mAvatar.
            SetAvatar(avatar);
            
            // After the idle-only animation is set up, StopBSAnim waits one frame and then calls
            // SetBSLayerState(false) on the main avatar.
            avatar.GetComponent<AnimComponent>().InitOriginIdleOnlyAnim(() =>
            {
                Coroutines.Run(StopBSAnim());
            });
           
            // Snapshot of the avatar's state. Clear restores it through RefuseAvatarState when the
            // session ends without a save.
            mTextureCacher.CacheAvatar(mCustomPitchFace.mAvatar);

            // Setting the controller to the index it already holds does not signal a change, so a
            // reopen on page 0 refreshes the page by calling the handler directly.
            if (!isFirst && mMenuController.selectedIndex == 0)
            {
                {
                    mMenuController.selectedIndex = 0;
                    OnControllerChanged(null); 
                }
            }
            else
            {
                isFirst = false;
                mMenuController.selectedIndex = 0;
            }
            
            // Looked up by the current user's uid. Dress loads and hair colour both go through
            // this object.
            changeAdditive =
                AvatarManager.Manager<AvatarCreater>().GetContext(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString()).MChangeAdditive;
            OnChangeDressCallBack = changeAdditive.Dress;
            // Hair colour at open time, kept for comparison in SaveAsync and for the rollback in
            // ResetDress.
            initHairColor = MonoSingleton<AvatarTextureManager>.instance[EMenuType.hair].Color;
            
            // Page 0 holds the normal bottom buttons; OnCustomPitch switches to page 1.
            mBottomShowController.selectedIndex = 0;
            UpdateGold();
        }

        public void UpdateGold()
        {
            // The gold value arrives through a callback. The null check keeps it harmless if it
            // runs before InitUIElement has found the text field.
            ShoppingMgr.Instance.SetGolds(gold =>
            {
                if (goldText != null)
                {
                    goldText.text = gold.ToString();
                }
            });
        }

        IEnumerator StopBSAnim()
        {
            // The frame wait means the blend layer is switched off on the next frame, after the
            // animation callback has returned.
            yield return null;
            AvatarManager.Manager<AvatarCreater>().MainAvatar.GetComponent<AnimComponent>().SetBSLayerState(false);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            //初始化贴图缓存器
            mTextureCacher  = new PitchFaceTextureCacher();
            
            //初始化点击事件分发器
            ContextList.dispatcher = mDispatcher;
            // Handlers are attached before BindType runs, and the static ContextList.dispatcher is
            // set just before that.
            InitItemClickEvent();
            mDispatcher.BindType();
            
            // 初始化UI组件
            InitUIElement();
            // 初始化场景
            mCustomPitchFaceParam = new CustomPitchFaceParam();
            // The first switch runs with isOpen false. The custom button later sets it true and
            // switches again, passing this same instance.
            mCustomPitchFaceParam.isOpen = false;
            mCustomPitchFace = AvatarManager.Manager<SceneManager>().SwitchVirtualScene<CustomPitchFace>(
                SceneData.ESceneName.VirtualCustomPitchFace, mCustomPitchFaceParam);
            // Needs mBG, mRoleHolder and mMenuTweenVal, so InitUIElement must run before this
            // call.
            mCustomPitchFace.InitCustomPitchFace(mBG,mRoleHolder,mMenuTweenVal);
            // 初始化UI事件
            InitUIEvent();
            // 初始化全局事件
            InitGlobalEvent();
            //关闭其他面板
            AvatarManager.Manager<SceneManager>().CloseCurPanel();

            // Set only after everything above succeeds, so OnOpen will not run Init again.
            mIsInit = true;

            mCustomPFBtn.visible = false;
        }

        /// <summary>
        /// 初始化全局事件
        /// </summary>
        private void InitGlobalEvent()
        {
            // Subscribes a method of mCustomPitchFace, so it must run after that scene exists.
            // Uninit removes the same delegates.
            EventManager.instance.AddListener(eSimpleEventID.PitchFace_UpdatePointPos, mCustomPitchFace.UpdatePointPos);
            EventManager.instance.AddListener<PF_SetPointsEvent>(ShowPointers);
            EventManager.instance.AddListener<PF_RedoBtnVisableEvent>(ShowReOpButton);
            EventManager.instance.AddListener<ExitCustomPF>(OnCloseCustomPitchFace);
            EventManager.instance.AddListener<EnterCustomPF>(OnCustomPitch);
            EventManager.instance.AddListener<BackDataEvent>(GetBackDataHandler);
        }
        
        /// <summary>
        /// 初始化列表按钮点击事件
        /// </summary>
        private void InitItemClickEvent()
        {
            // Each list click type is routed to one handler here. Uninit detaches exactly these
            // six handlers.
            mDispatcher.OnClickChangeDress += OnChangeDress;
            mDispatcher.OnClickChangePitch += OnChangeFaceData;
            mDispatcher.OnClickChangeTexture += OnChangeTextureData;
            mDispatcher.OnClickChangeBgColor += OnChangeBGColor;
            mDispatcher.OnClickChangeMenuColor += OnChangeAvatarColor;
            mDispatcher.OnClickChangeMenuShadowColor += OnClickChangeMenuShadowColor;
        }
        
        /// <summary>
        /// Mirrors InitGlobalEvent and InitItemClickEvent. It is called from Dispose before
        /// mCustomPitchFace is disposed, because it still reads mCustomPitchFace.UpdatePointPos.
        /// </summary>
        private void Uninit()
        {
            EventManager.instance.RemoveListener(eSimpleEventID.PitchFace_UpdatePointPos, mCustomPitchFace.UpdatePointPos);
            EventManager.instance.RemoveListener<PF_SetPointsEvent>(ShowPointers);
            EventManager.instance.RemoveListener<PF_RedoBtnVisableEvent>(ShowReOpButton);
            EventManager.instance.RemoveListener<ExitCustomPF>(OnCloseCustomPitchFace);
            EventManager.instance.RemoveListener<EnterCustomPF>(OnCustomPitch);
            EventManager.instance.RemoveListener<BackDataEvent>(GetBackDataHandler);

            mDispatcher.OnClickChangeDress -= OnChangeDress;
            mDispatcher.OnClickChangePitch -= OnChangeFaceData;
            mDispatcher.OnClickChangeTexture -= OnChangeTextureData;
            mDispatcher.OnClickChangeBgColor -= OnChangeBGColor;
            mDispatcher.OnClickChangeMenuColor -= OnChangeAvatarColor;
            mDispatcher.OnClickChangeMenuShadowColor -= OnClickChangeMenuShadowColor;
        }

        /// <summary>
        /// 初始化UI组件
        /// </summary>
        private void InitUIElement()
        {
            // UI
            mBG = mComponent.GetChild("BG").asLoader;
            // The face-change panel is given the same loader, so both work on one background
            // widget.
            AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().SetBGCom(mBG);
            mCancelBtn = mComponent.GetChild("CancelBtn").asButton;
            mSaveBtn = mComponent.GetChild("SaveBtn").asButton;
            mUndoBtn = mComponent.GetChild("UndoBtn").asButton;
            mRedoBtn = mComponent.GetChild("RedoBtn").asButton;
            mCustomPFBtn = mComponent.GetChild("CustomPFBtn").asButton;
            mMenuGroup = mComponent.GetChild("MenuGroup").asGroup;
            // Height of the background minus the menu group's y, the distance the menu can move
            // (see mMenuTweenVal).
            mMenuTweenVal = mBG.height - mMenuGroup.y;
            mRoleHolder = mComponent.GetChild("RoleDisplay").asGraph;
            mRoleHolder.SetPivot(0.5f, 0.5f);

            // The gold number sits one level down, inside the goldCom component.
            goldText = mComponent.GetChild("goldCom").asCom.GetChild("goldNum").asTextField;
            
            mMenuList = mComponent.GetChild("MenuList").asList; // 菜单List
            mContextList = mComponent.GetChild("ContextList").asList; // 内容List

            mMenuController = mComponent.GetController("MenuController"); // 菜单 控制器
            mBottomShowController = mComponent.GetController("BottomShowController");//顶部按钮
            mBottomController = mComponent.GetController("BottomController");//底部按钮
        }

        /// <summary>
        /// 初始化UI事件
        /// </summary>
        private void InitUIEvent()
        {
            // onClick.Set replaces any earlier handler; ChangeBtnAction relies on this to swap
            // what Cancel and Save do.
            mCancelBtn.onClick.Set(OnClose);
            mSaveBtn.onClick.Set(OnClickSave);
            mUndoBtn.onClick.Set(OnUndo);
            mRedoBtn.onClick.Set(OnRedo);
            // Re-enters the custom scene with isOpen true and reuses the existing mCustomPitchFace
            // instead of creating a new one.
            mCustomPFBtn.onClick.Set(() =>
            {
                DebugHelper.Log("on mCustomPFBtn Click");
                mCustomPitchFaceParam.isOpen = true;
                AvatarManager.Manager<SceneManager>().SetBackClickOff();
                AvatarManager.Manager<SceneManager>().SwitchVirtualScene<CustomPitchFace>(
                    SceneData.ESceneName.VirtualCustomPitchFace, mCustomPitchFaceParam,mCustomPitchFace);
            });
            
            // Item clicks are only logged for analytics; page switching happens through
            // mMenuController.
            mMenuList.onClickItem.Add(OnMenumItemClick);
            mContextList.scrollPane.inertiaDisabled = true;
            // One ContextList page per menu item, so page i always belongs to menu item i.
            // ContextItemRender fills each page as it is created.
            mContextList.itemRenderer = ContextItemRender; 
            mContextList.numItems = mMenuList.numItems;

            for (int i = 0; i < mMenuList.numItems; i++)
            {
                // Controller pages are named "0", "1" and so on, one per menu item, so
                // selectedIndex equals the menu position.
                mMenuController.AddPage(i.ToString()); 
            }
            mMenuController.onChanged.Add(OnControllerChanged);
            // Assigned with = and then +=, so the multicast holds exactly these two handlers in
            // this order.
            OnMenuListItemSelected = IsCustomPitchFaceBtnShow;
            OnMenuListItemSelected += OnContextListScroll;
        }

        /// <summary>
        /// 显示可编辑指针
        /// </summary>
        /// <param name="args"></param>
        private void ShowPointers(PF_SetPointsEvent args)
        {
            // Cancel stays locked from OnCustomPitch until the slider points are shown.
            mCustomPitchFace.ShowSliderPointers(args);
            mCancelBtn.touchable = true;
        }

        /// <summary>
        /// 进入自定义捏脸
        /// </summary>
        /// <param name="enterCustomPF"></param>
        private void OnCustomPitch(EnterCustomPF enterCustomPF)
        {
            // Switching the state first swaps the Cancel and Save actions. Cancel then stays
            // untouchable until ShowPointers re-enables it.
            SwitchToCustomPFState(true);
            mCustomPFBtn.visible = false;
            mCancelBtn.touchable = false;
            mCustomPitchFace.OnCustomPitch(mDataType);
            mBottomShowController.selectedIndex = 1;
        }

        /// <summary>
        /// 退出自定义捏脸
        /// </summary>
        /// <param name="isExitScene"></param>
        private void ExitCustomPitchFace(bool isExitScene = false)
        {
            // Always restores the normal button actions and shows the menu again.
            SwitchToCustomPFState(false);
            mMenuGroup.visible = true;
            mCustomPitchFace.ExitCustomPitchFace(isExitScene);
            // When the whole scene is closing, the bottom controller is left as it is.
            if (!isExitScene)
            {
                mBottomShowController.selectedIndex = 0;
            }

        }

        /// <summary>
        /// 结束自定义捏脸
        /// </summary>
        /// <param name="exitCustomPF"></param>
        private void OnCloseCustomPitchFace(ExitCustomPF exitCustomPF)
        {
            // PitchFace_CloseCustomFunc is raised only when the custom panel closes without a
            // save. The flag is then cleared so the next custom session starts unsaved.
            ExitCustomPitchFace(exitCustomPF.isExitScene);
            if (!isSaveData)
            {
                EventManager.instance.Raise(eSimpleEventID.PitchFace_CloseCustomFunc);
            }

            isSaveData = false;
        }

        private void OnSideHeadClick(EventContext context)
        {
            mBottomController.selectedIndex = 1;
            viewChangeArg.ShowType = EShowType.Side;
            viewChangeArg.OnViewDirChanged = () =>
            {
                mCustomPitchFace.ViewChangeCallBack(EShowType.Side);
            };
            EventManager.instance.Raise(viewChangeArg);
        }

        private void OnFrontHeadClick(EventContext context)
        {
            mBottomController.selectedIndex = 0;
            viewChangeArg.ShowType = EShowType.Front;
            viewChangeArg.OnViewDirChanged = () =>
            {
                mCustomPitchFace.ViewChangeCallBack(EShowType.Front);
            };
            EventManager.instance.Raise(viewChangeArg);
        }

        private void OnBottomSaveClick()
        {
           // Setting the flag before closing makes OnCloseCustomPitchFace skip raising
           // PitchFace_CloseCustomFunc.
           isSaveData = true;
            AvatarManager.Manager<SceneManager>().SetBackClickOff();
            AvatarManager.Manager<SceneManager>().CloseCurPanel();
        }

        private void OnBottomCancelClick()
        {
            AvatarManager.Manager<SceneManager>().SetBackClickOff();
            AvatarManager.Manager<SceneManager>().CloseCurPanel();
        }
        
        #region 控制器相关

        private void GetBackDataHandler(BackDataEvent e)
        {
            // Server data is used only while this scene is open and only for the page now
            // selected; any other reply is ignored.
            if (AvatarManager.Manager<SceneManager>().CurrentOpenType !=
                SceneData.ESceneName.FaceChangeScene)
                return;

            if (GetMenuIndex(e.sERVERMATTYPE) != mMenuController.selectedIndex)
                return;
            
            var datas = AvatarManager.Manager<BackDataMgr>().GetBackData(e.sERVERMATTYPE);
            ContextList curList = mContextList.GetChildAt(GetMenuIndex(e.sERVERMATTYPE)) as ContextList;
            // If the page already shows as many items as the server data holds, nothing new has
            // arrived.
            if (curList.mContextList.numItems == datas.Count)
                return;

            EMenuType mMenu;
            // For example, GLASSES becomes "glasses" and parses to EMenuType.glasses, whose bundle
            // name is then swapped to "glass". If parsing fails, mMenu keeps the enum's default
            // value.
            Enum.TryParse(e.sERVERMATTYPE.ToString().ToLower(), out mMenu);
            string itemName = mMenu.ToString();
            itemName = itemName.Equals(EMenuType.glasses.ToString()) ? "glass" : itemName;
            mABLoader.LoadTextures(itemName, ((tex) =>
            {
                // The page's type and sprites are set before numItems, so the items render with
                // the new textures.
                curList.CurMatType = e.sERVERMATTYPE;
                curList.SetSprites(tex);
                curList.mContextList.numItems = datas.Count;
                // The list scrolls back to the top only when the reply is the first page of data.
                if (AvatarManager.Manager<BackDataMgr>().FirstPage(e.sERVERMATTYPE))
                    curList.mContextList.ScrollToView(0);
            }));
        }
        private void SwitchToCustomPFState(bool isCustom)
        {
            // Updates the flag, ContextList.menuName and the button actions together, so all three
            // always match.
            isInCustom = isCustom;
            IsCustomPitchFaceBtnShow(mMenuController.selectedIndex);
            ChangeBtnAction(isCustom);
        }

        /// <summary>
        /// In custom mode, Cancel and Save only close the custom panel. Outside it, they leave or
        /// save the whole screen; the normal-mode Save is OnClickSave, as at setup.
        /// </summary>
        private void ChangeBtnAction(bool isCustom)
        {
            if (isCustom)
            {
                mCancelBtn.onClick.Set(OnBottomCancelClick);
                mSaveBtn.onClick.Set(OnBottomSaveClick);
            }
            else
            {
                mCancelBtn.onClick.Set(OnClose);
                mSaveBtn.onClick.Set(OnClickSave);
                
            }
        }

        #endregion

        #region UI事件相关

        private void OnChangeFaceData(EPFModuleDataType dataType,
            int index, string itemName)
        {
            // The change event and CustomPitchFace's point argument get the same data type before
            // the load, so the points match the module being changed.
            mChangeModArg.DataType = (EModuleDataType) dataType;
            mCustomPitchFace.mShowPointArg.DataType = mChangeModArg.DataType;
            
            // The loading view is queued on a timer and the timer is removed when the data
            // arrives, so a fast load can finish before the view appears.
            AvatarManager.Manager<TimerManager>().AddTimer(500, 1, ShowLoading);
            mABLoader.LoadPitchFaceData(itemName, (data =>
            {
                mChangeModArg.Data = data;
                EventManager.instance.Raise(mChangeModArg);
                
                AvatarManager.Manager<TimerManager>().RemoveTimer(ShowLoading);
                AvatarManager.Manager<LoadingManager>().Hide();
            }));
        }

        private void ShowLoading(int seq)
        {
            AvatarManager.Manager<LoadingManager>().Show(0, 5000);
        }

        #region Change Dress

        /// <summary>
        /// 换装事件
        /// </summary>
        private void OnChangeDress(EPFDressUpType type, int index, string itemName)
        {
            // The uid string is the key for the user's dress entries.
            var myUserId = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
            switch (type)
            {
                case EPFDressUpType.hair:
                    // The unDress entry at index 4 means removing the hair item; any other name
                    // loads a prefab. hairName is recorded in both cases for saving and rollback.
                    if (itemName.Equals(DressDataMgr.Instance.DressModel.unDress[4]))
                    {
                        DressDataMgr.Instance.RemoveDressDicItem("hair", myUserId);
                    }
                    else
                    {
                        ChangeAdditiveHandler(type, itemName);
                    }

                    hairName = itemName;
                    break;
                case EPFDressUpType.glass:
                {
                    // Same rule as hair, using unDress index 7 and the "glasses" key.
                    if (itemName == DressDataMgr.Instance.DressModel.unDress[7])
                    {
                        DressDataMgr.Instance.RemoveDressDicItem("glasses", myUserId);
                    }
                    else
                    {
                        ChangeAdditiveHandler(type, itemName);
                    }

                    glassName = itemName;
                    break;
                }
            }
        }

        private void ChangeAdditiveHandler(EPFDressUpType type, string itemName)
        {
            // Does nothing until OnOpen has set the callback.
            if (OnChangeDressCallBack != null)
            {
                // 获取加载路径
                string path = null;
                if (type == EPFDressUpType.hair)
                {
                    // Prefab lookup uses the same index as the matching unDress entry: 4 for hair
                    // and 7 for glasses.
                    path = DressDataMgr.Instance.GetPrefabName(4, itemName);
                }
                else if(type == EPFDressUpType.glass)
                {
                    path = DressDataMgr.Instance.GetPrefabName(7, itemName);
                }
                
                // If item A resolves to a different prefab B, A is kept as changeAdditive.tex for
                // the dress step. If the item is its own prefab, tex is cleared.
                if (!path.Equals(itemName))
                {
                    changeAdditive.tex = itemName;
                }
                else
                {
                    changeAdditive.tex = null;
                }
                
                // The loaded prefab is passed to changeAdditive.Dress through
                // OnChangeDressCallBack.
                AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(path,OnChangeDressCallBack);
            }
        }
        
        private void SaveDressData()
        {
            // Without a dress model nothing is saved, not even the screenshot reset below.
            if (DressDataMgr.Instance.DressModel == null)
            {
                DebugHelper.Log("SaveDressData DressModel is null");
                return;
            }
            // 保存数据
            if (!string.IsNullOrEmpty(glassName))
            {
                // The unDress entry is stored as an empty string, and any other glasses name is
                // stored as it is.
                if (glassName.Equals(DressDataMgr.Instance.DressModel.unDress[7]))
                {
                    // 保存数据
                    DressDataMgr.Instance.DressModel.SetDressData(DressType.Glasses, "");
                }
                else
                {
                    DressDataMgr.Instance.DressModel.SetDressData(DressType.Glasses, glassName);
                }
            }

            if (!string.IsNullOrEmpty(hairName))
            {
                // Hair follows the same rule, using unDress index 4.
                if (hairName.Equals(DressDataMgr.Instance.DressModel.unDress[4]))
                {
                    // 保存数据
                    DressDataMgr.Instance.DressModel.SetDressData(DressType.Hair, "");
                }
                else
                {
                    DressDataMgr.Instance.DressModel.SetDressData(DressType.Hair, hairName);
                }
            }

            // Any dress change clears the screenshot manager's action texture, if one exists.
            if (!string.IsNullOrEmpty(glassName) || !string.IsNullOrEmpty(hairName))
            {
                var tex = AvatarManager.Manager<ScreenShotManager>().ScreenShotTex;
                if (tex != null)
                {
                    tex.ClearActionTex();
                }
            }
        }

        #endregion

        /// <summary>
        /// 改变贴图
        /// </summary>
        private void OnChangeTextureData(EPFChangeTexType type,
            int index, string itemName)
        {
            // Items that mean "none" are handled by OnClickIndexZero, which returns true to skip
            // the load.
            var menuType = (EMenuType) type;
            if (OnClickIndexZero(menuType, index, itemName)) return;

          mABLoader.LoadTexture(itemName, (tex =>
          {
              // The texture name is recorded in the manager before the texture is stored and
              // applied to the avatar.
              MonoSingleton<AvatarTextureManager>.instance.GetTextureInfo(menuType).TextureName = itemName;
              MonoSingleton<AvatarTextureManager>.instance.SetTexture(menuType, tex);
              
              AvatarTexture.ChangeTexture(mCustomPitchFace.mAvatar, menuType, tex);
          }));
        }

        /// <summary>
        /// 改变背景颜色
        /// </summary>
        /// <param name="itemName"></param>
        private void OnChangeBGColor(string itemName)
        {
            mABLoader.LoadBgColorInfo(itemName, (info =>
            {
                // Builds a 512 by 1024 gradient from the loaded colours and reloads the background
                // with it.
                var texture = AvatarTexture.CreateTextureGradient(info, 512, 1024);
                mBG.texture.Reload(texture);

                var strInfo = new System.Text.StringBuilder();
                // Joins the colours with '-'. For ColorInfos ["A","B"] the builder holds "A-B-",
                // and the Remove below drops the trailing dash to give "A-B".
                for (int i = 0; i < info.ColorInfos.Length; i++)
                {
                    strInfo.Append(info.ColorInfos[i]);
                    strInfo.Append("-");
                }

                strInfo.Remove(strInfo.Length - 1, 1);

                MonoSingleton<AvatarTextureManager>.instance.SetHexFmtColor(EMenuType.bgcolor,strInfo.ToString());
                MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture = texture;
            }));
        }

        private void OnClickChangeMenuShadowColor(EMenuType type, Color col)
        {
            // Only faceshadow is handled; any other type is ignored.
            if (type == EMenuType.faceshadow)
            {
                MonoSingleton<AvatarTextureManager>.instance.SetColor(type, col);

                AvatarTexture.ChangeColor(mCustomPitchFace.mAvatar,type, col);         
            }
        }

        private void OnChangeAvatarColor(EMenuType type, Color col)
        {
            if (type == EMenuType.hair)
            {
                // Hair colour goes to changeAdditive and also straight into the first hair mesh's
                // shared materials whose names match. Shared materials affect every renderer that
                // uses them.
                curHairColor = col;
                changeAdditive.SetHairColor(curHairColor);
                
                Material[] mats = DressDataMgr.Instance.GetDressSkinnedMesh("hair", MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString())[0].sharedMaterials;
                for (int i = 0; i < mats.Length; i++)
                {
                    if (mats[i].name.Contains("New Material") || mats[i].name.Contains("F029B"))
                    {
                        mats[i].color = col;
                    }
                }
            }
            else
            {
                // For lipstick on a "_000" texture, SpecialHandler stores the colour but returns
                // false, so it is not applied to the avatar.
                if (SpecialHandler(type, col))
                {
                    MonoSingleton<AvatarTextureManager>.instance.SetColor(type, col);

                    AvatarTexture.ChangeColor(mCustomPitchFace.mAvatar,type, col);
                    
                    // Body colour is also written into the main avatar's shared materials whose
                    // names contain "Body".
                    if (type == EMenuType.body)
                    {
                        var smr = AvatarManager.Manager<AvatarCreater>().MainAvatar.GetComponent<SkinnedMeshRenderer>();
                        Material[] mats = smr.sharedMaterials;
                        for (int i = 0; i < mats.Length; i++)
                        {
                            if (mats[i].name.Contains("Body"))
                            {
                                mats[i].color = col;
                            }
                        }
                    }
                }
            }
        }

        private bool SpecialHandler(EMenuType type, Color col)
        {
            // The lipstick colour is remembered even though it cannot be shown on the default
            // texture.
            if (type == EMenuType.lipstick &&
                MonoSingleton<AvatarTextureManager>.instance[type]
                    .Texture.name.EndsWith("_000"))
            {
                MonoSingleton<AvatarTextureManager>.instance.SetColor(type, col);
                DebugHelper.Log("默认贴图，无法换颜色");
                return false;
            }

            return true;
        }
        private bool OnClickIndexZero(EMenuType type, int index, string itemName)
        {
            // Returns true only for the "none" item of blush, eyeshadow, eyelid, lentigo or beard,
            // after clearing that texture. Eyebrow, eyelash and lipstick always go on to load.
            switch (type)
            {
                case EMenuType.eyebrow:
                case EMenuType.eyelash:
                case EMenuType.lipstick:
                    return false;
                case EMenuType.blush:
                    if (itemName.Equals("blush_000"))
                    {
                        SetZeroTexCol(type);
                        return true;
                    }
                    break;
                case EMenuType.eyeshadow:
                    if (itemName.Equals("eyeshadow_000"))
                    {
                        SetZeroTexCol(type);
                        return true;
                    }
                    break;
                case EMenuType.eyelid:
                    if (itemName.Equals("Body_P000"))
                    {
                        SetZeroTexCol(type);
                        return true;
                    }
                    break;
                case EMenuType.lentigo:
                    if (itemName.Equals("lentigo_000"))
                    {
                        SetZeroTexCol(type);
                        return true;
                    }
                    break;
                case EMenuType.beard:
                    if (itemName.Equals("E00000"))
                    {
                        SetZeroTexCol(type);
                        return true;
                    }
                    break;
                default:
                    // For other types, index 0 resets the colour to white but still returns false,
                    // so the texture load goes ahead.
                    if (index == 0)
                    {
                        OnChangeAvatarColor(type, UnityEngine.Color.white);
                        return false;
                    }
                    break;
            }

            return false;
        }

        private void SetZeroTexCol(EMenuType type)
        {
            // Clears the name, the avatar's texture and the manager's texture together, so they
            // stay in step.
            MonoSingleton<AvatarTextureManager>.instance.GetTextureInfo(type).TextureName = string.Empty;
            AvatarTexture.ChangeTexture(mCustomPitchFace.mAvatar, type, (Texture2D) null);
            MonoSingleton<AvatarTextureManager>.instance.SetTexture(type, null);
        }

        /// <summary>
        /// 菜单列表点击事件
        /// </summary>
        private void OnMenumItemClick(EventContext context)
        {
            // Used only for logging and analytics; assumes the clicked object is a GButton.
            DebugHelper.Log("Click Menu Item : " + (context.data as GButton).name);
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.ClickPitchFaceMenu, 7,
                new UserAnalysisData { type = (context.data as GButton).name }, EAnalysisPlatform.UMeng);
        }

        private void OnControllerChanged(EventContext context)
        {
            // Updates menuName and scrolls the menu, then snaps the content list to the page
            // without animation.
            OnMenuListItemSelected?.Invoke(mMenuController.selectedIndex);

            mContextList.ScrollToView(mMenuController.selectedIndex, false);

            // The menu button's name, upper-cased, gives the server type. For example, "nose"
            // becomes NOSE. If parsing fails, key keeps the enum's default value.
            Enum.TryParse(mMenuList.GetChildAt(mMenuController.selectedIndex).name.ToUpper(), out SERVERMATTYPE key);
            ContextList list = mContextList.GetChildAt(mMenuController.selectedIndex) as ContextList;
            string itemName = key.ToString().ToLower();
            // Facial-feature pages are filled by CustomPitchFace, and only while they are still
            // empty; eyebrowface uses the "eyebrow" module name.
            if (IsFiveSenes(itemName))
            {
                //是否为五官模块&&列表未更细
                if (list.mContextList.numItems <= 0 && mCustomPitchFace != null)
                {
                    itemName = itemName.Equals(EMenuType.eyebrowface.ToString()) ? EModuleDataType.eyebrow.ToString() : itemName;
                    mCustomPitchFace.SetCurContextList(list, itemName);
                }
            }
            else
            {
                //列表小于等于0
                if (list.mContextList.numItems <= 0)
                {
                    // An empty dress page asks the server for its material list;
                    // GetBackDataHandler fills the page when the reply arrives.
                    AvatarManager.Manager<BackDataMgr>().MaterialListReq(MODULETYPE.DRESS, key);
                }
                else
                {
                    list.CurMatType = key;
                    // Assigning numItems its own value makes the list render its items again with
                    // the CurMatType just set.
                    list.mContextList.numItems = list.mContextList.numItems;
                    list.mContextList.ScrollToView(0);
                }
            }
           
            // For these types the colour list is hidden on every page; for all others only the
            // current page's list is shown.
            if (key == SERVERMATTYPE.MOUTH || key == SERVERMATTYPE.NOSE || key == SERVERMATTYPE.EYE
                || key == SERVERMATTYPE.EYELID || key == SERVERMATTYPE.GLASSES)
            {
                for (int i = 0; i < mContextList.numItems; i++)
                {
                    ((ContextList) mContextList.GetChildAt(i)).mColorList.visible = false;
                }
            }
            else
            {
                list.mColorList.visible = true;
            }
        }

        /// <summary>
        /// 切换色值时刷新上一个（清空）
        /// </summary>
        /// <param name="sERVERMATTYPE"></param>
        public void RefreshBackList(SERVERMATTYPE sERVERMATTYPE)
        {
            // Emptying the page makes the next selection of that menu request or rebuild its
            // items.
            ContextList clearList = mContextList.GetChildAt(GetMenuIndex(sERVERMATTYPE)) as ContextList;
            clearList.mContextList.numItems = 0;
        }

        #endregion

        public int GetMenuIndex(SERVERMATTYPE sERVERMATTYPE)
        {
            // Linear search over MenuIndexs; returns -1 if the type is not listed.
            for (int i = 0; i < MenuIndexs.Length; i++)
            {
                if (MenuIndexs[i] == sERVERMATTYPE)
                    return i;
            }

            return -1;
        }

        private void IsCustomPitchFaceBtnShow(int index)
        {
            // Stores the selected menu button's name in the static ContextList.menuName; a
            // negative index leaves it as it is.
            if (index >= 0)
            {
                ContextList.menuName = mMenuList.GetChildAt(index).asButton.name;
            }
        }

        private void ContextItemRender(int index, GObject item)
        {
            ContextList list = (ContextList) item;

            string itemName = mMenuList.GetChildAt(index).name;
            // Eyebrow, eyelash and beard pages use the hair colour palette.
            if (itemName.Equals(EMenuType.eyebrow.ToString()) ||
                itemName.Equals(EMenuType.eyelash.ToString()) ||
                itemName.Equals(EMenuType.beard.ToString()))
            {
                itemName = EMenuType.hair.ToString();
            }

            mABLoader.LoadColorInfos(itemName,
                colorInfos => { list.RenderColorList(itemName, colorInfos); });

            if (IsFiveSenes(itemName))
            {
                // The face page also loads the faceshadow palette into its shadow colour list.
                if(itemName.Equals(EMenuType.face.ToString()))
                {
                    mABLoader.LoadColorInfos(EMenuType.faceshadow.ToString(),colorInfos =>
                    {
                        list.ShadowColorList(colorInfos);
                    });
                }
            }
            else
            {
                //滑动加载获取后台颜色与贴图信息
                list.mContextList.scrollPane.onPullUpRelease.Set(OnListPullUp);
            }
        }

        private void OnListPullUp(EventContext context)
        {
            // Requests more items for the page that is selected now, not for the page that
            // rendered.
            Enum.TryParse(mMenuList.GetChildAt(mMenuController.selectedIndex).name.ToUpper(), out SERVERMATTYPE key);
            AvatarManager.Manager<BackDataMgr>().MaterialListReq(MODULETYPE.DRESS, key);
        }
        
        /// <summary>
        /// 是否为五官模块
        /// </summary>
        /// <param name="name"></param>
        private bool IsFiveSenes(string name)
        {
            //是否为五官模块
            EMenuType mFiveType;
            // If parsing fails the value is the enum default. The method returns true only for
            // face, nose, mouth, eye and eyebrowface.
            Enum.TryParse(name, out mFiveType);
            if (mFiveType == EMenuType.face || mFiveType == EMenuType.nose
                                            || mFiveType == EMenuType.mouth ||
                                            mFiveType == EMenuType.eye ||
                                            mFiveType == EMenuType.eyebrowface)
            {
                return true;
            }

            return false;
        }

        private void OnContextListScroll(int index)
        {
            curMenuIndex = index;
            // Keeps the menu list scrolled to the selected entry.
            mMenuList.ScrollToView(index);
        }

        private void ShowReOpButton(PF_RedoBtnVisableEvent e)
        {
            // Undo and redo visibility follow the flags that CustomPitchFace raises.
            mUndoBtn.visible = e.IsUndoBtnVisable;
            mRedoBtn.visible = e.IsRedoBtnVisable;
        }

        private void OnUndo()
        {
            // Undo and redo are only raised as events here; the handling lives with the listeners.
            EventManager.instance.Raise(eSimpleEventID.PitchFace_UndoDrag);
        }

        private void OnRedo()
        {
            EventManager.instance.Raise(eSimpleEventID.PitchFace_RedoDrag);
        }

        public void Clear()
        {
            // Shows loading, then finishes any camera tweens (DOKill(true) completes them), resets
            // the idle animation and hides the main avatar.
            AvatarManager.Manager<LoadingManager>().Show(1, 5000);
            MonoSingleton<AvatarManager>.instance.mMainCamera.DOKill(true);
            AvatarManager.Manager<AvatarCreater>().MainAvatar.GetComponent<AnimComponent>().ResetDefaultIdle();
            AvatarManager.Manager<AvatarCreater>().MainAvatar.CustomSetActive(false);

            // Without a save, the cached avatar state, the dress and the custom data are restored,
            // and PitchFace_OnResumData tells listeners to do the same.
            if (!isSaveData)
            {
                //恢复自拍对象状态
                mTextureCacher.RefuseAvatarState(mCustomPitchFace.mAvatar, null);
                ResetDress();
                mCustomPitchFace.ClearData();
                EventManager.instance.Raise(eSimpleEventID.PitchFace_OnResumData);
            }

            // Runs in both cases, so the snapshot from OnOpen does not outlive the session.
            mTextureCacher.Release();
        }

        public void ClearRT()
        {
            // Ends rendering only if a render image exists.
            if (mCustomPitchFace.mRenderImage != null)
            {
                mCustomPitchFace.mRenderImage.EndRender();
            }
        }

        private void OnClickSave(EventContext context)
        {
            // The shopping view runs first and receives OnSave as the step to continue with.
            ShoppingMgr.Instance.Show(OnSave);
        }

        private void OnSave()
        {
            // Back is turned off before the save coroutine starts.
            AvatarManager.Manager<SceneManager>().SetBackClickOff();
            Coroutines.Run(SaveAsync());
        }

        IEnumerator SaveAsync()
        {
            //--View
            AvatarManager.Manager<LoadingManager>().Show(1, 5000);
            // One frame passes so the loading view can appear before the work starts.
            yield return null;

            // Marked saved before anything else, so a Clear during the save does not roll back.
            isSaveData = true;
            // The hair colour is committed only if one was picked and it differs from the colour
            // at open time.
            if (curHairColor != UnityEngine.Color.clear && 
                curHairColor != initHairColor)
            {
                MonoSingleton<AvatarTextureManager>.instance.SetColor(EMenuType.hair, curHairColor);
                curHairColor = UnityEngine.Color.clear;
            }

            // The animator is turned on at normal speed before the capture.
            Animator attr = mCustomPitchFace.mAvatar.GetComponent<Animator>();
            attr.speed = 1;
            attr.enabled = true;

            SaveDressData();
            UpdateGold();
            //--Camera to save picture; and reset
            yield return null;
            yield return null;
            yield return null;
            
            var js = mCustomPitchFace.SaveSliderInfo();
            PFDataManager.SaveBoneDataToPath(mCustomPitchFace.mAvatar.transform, AssetsDataPath.STBoneBytesData, js);
            // SaveCallback runs after the screenshots and carries the flow on to the upload and
            // the exit.
            AvatarManager.Manager<ScreenShotManager>().ShotAll(true, SaveCallback);
            EmoticonShareScene.ClearGifCache();
        }

        void SaveCallback()
        {
            var saveEvent = new PF_SaveDataToSvrEvent();
            if (!string.IsNullOrEmpty(hairName) || !string.IsNullOrEmpty(glassName))
            {
                // A hair or glasses change asks for the dress to be uploaded with the face.
                saveEvent.type = EUploadDataType.FaceAndDress;
            }
            else
            {
                saveEvent.type = EUploadDataType.OnlyFace;
            }
            
            // Nothing is called back after the upload request.
            saveEvent.CallBack = null;
            EventManager.instance.Raise(saveEvent);
            EventManager.instance.Raise(eSimpleEventID.PitchFace_OnSaveData);
            
            // OnExit may go back to the native host instead of running SaveToExit.
            OnExit(SaveToExit);
        }

        private void SaveToExit()
        {
            // Without a save handler the panel closes itself; otherwise the handler decides what
            // comes next and the loading view is hidden.
            if (OnSaveHandle == null)
            {
                DebugHelper.Log("--------------------------------------------------OnSaveHandle is Null");
                AvatarManager.Manager<SceneManager>().CloseCurPanel();
                return;
            }
            else
            {
                OnSaveHandle?.Invoke();
                AvatarManager.Manager<LoadingManager>().Hide();
            }
        }
        private void NotSave()
        {
            // Back is turned off and the panel closed before the caller's close handler runs.
            AvatarManager.Manager<SceneManager>().SetBackClickOff();
            AvatarManager.Manager<SceneManager>().CloseCurPanel();
            OnCloseHandle?.Invoke();
        }

        private void OnClose()
        {
            OnExit(NotSave);
        }

        private void OnExit(System.Action closeAction)
        {
            if (mParam != null)
            {
                DebugHelper.Log("mParam:" + mParam.isFromNative);
            }
            
            // When opened from the native host, control goes back there and closeAction is never
            // run.
            if (mParam != null && mParam.isFromNative)
            {
                NativeMsgManager.Instance.BackToNative();
                return;
            }
            
            closeAction?.Invoke();
        }
        
        private void ResetDress()
        {
            var myUserId = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();

            // Worked out before the names are cleared below, so it still reflects this session's
            // changes.
            bool isDressHair = !string.IsNullOrEmpty(hairName) || !string.IsNullOrEmpty(glassName);
            
            //默认发型为空
            if (!string.IsNullOrEmpty(glassName) && !glassName.Equals(DressDataMgr.Instance.DressModel.unDress[7]))
            {
                glassName = "";
                DressDataMgr.Instance.RemoveDressDicItem("glasses",myUserId);
            }

            if (!string.IsNullOrEmpty(hairName) && !hairName.Equals(DressDataMgr.Instance.DressModel.unDress[4]))
            {
                hairName = "";
                DressDataMgr.Instance.RemoveDressDicItem("hair",myUserId);
            }

            // After any dress change, the user's saved colours are reapplied and the default dress
            // is run again.
            if (isDressHair)  // 换发型不匹配,需要恢复默认发型
            {
                var context = AvatarManager.Manager<AvatarCreater>().GetContext(myUserId);
                context.SetAllColor(MonoSingleton<AvatarManager>.instance.UserInfo.material, MonoSingleton<AvatarManager>.instance.UserInfo.tex);
                context.ExcuteDefault();
            }
            else  // 没有换发型，还原原来的发型颜色
            {
                var objHair = DressDataMgr.Instance.GetDressItem("hair",myUserId);
                // Without a dress change, the hair materials are repainted with the opening
                // colour, and only if the colour was changed and a hair item exists.
                if (initHairColor != curHairColor && objHair != null)
                {
                    var mats = DressDataMgr.Instance.GetDressSkinnedMesh("hair", myUserId)[0].sharedMaterials;
                    for (int i = 0; i < mats.Length; i++)
                    {
                        if (mats[i].name.Contains("New Material") || mats[i].name.Contains("F029B"))
                        {
                            mats[i].color = initHairColor;
                        }
                    }
                }
            }
            
            //用完重置  清零
            curHairColor = UnityEngine.Color.clear;
            
        }

        private void SetAvatar(GameObject avatar)
        {
            // The background widget is handed to AvatarTextureManager together with the avatar.
            mCustomPitchFace.SetCustomPitchFace(avatar);
            MonoSingleton<AvatarTextureManager>.instance.SetBg(mBG);
        }
        private void CacheAvatarTextureInfo()
        {
            
        }

        public void Update()
        {
            // CustomPitchFace is ticked only while custom mode is active.
            if (isInCustom)
            {
                mCustomPitchFace.update();
            }
        }
        
        public void Dispose()
        {
            // Uninit has to run before mCustomPitchFace.Dispose because it still uses that
            // object's handler.
            Uninit();
            mABLoader?.Dispose();
            mABLoader = null;
            mDispatcher = null;
            mCustomPitchFace.Dispose();
        }

        public void ReleaseEventHandler()
        {
            // Drops the caller's callbacks; the next OnOpen sets them again from its param.
            OnSaveHandle = null;
            OnCloseHandle = null;
        }
    }
}
