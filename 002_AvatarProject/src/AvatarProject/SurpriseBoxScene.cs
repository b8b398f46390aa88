/*
 * Runs a blind-box lottery screen. Open resets per-visit state, loads box placement configs and
 * then asks the server for the box list. OnLotteryList picks the requested box or the first one,
 * and RefreshSurpriseBoxUI shows its 3D model, fetching the box's award list on first view. The
 * open button checks the local coin count and posts a draw request. A win plays a two-second open
 * animation before ShowWinPrizeUI shows the prize model. mCurSelectBoxData, the three busy flags
 * and the model caches are shared by all these callbacks, and OnClose destroys the caches so the
 * next Open starts empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using DG.Tweening;

using FairyGUI;
using LitJson;
using System.IO;

/// <summary>
///  盲盒界面》
/// </summary>
namespace AvatarProject
{
    /// <summary>
    /// 抽奖参数
    /// </summary>
    [SceneHandlerAttribute((int)SceneData.ESceneName.SurpriseBoxScene, "SurpriseBox", "SurpriseBoxPanel", SceneData.SceneMode.DontUseCommoneScene)]
    public class SurpriseBoxScene : BaseScene
    {
        /// <summary>
        /// Parameter passed to Open; mSceneParam keeps it so that OnLotteryList can read
        /// DefaultBoxId and OnExit can read isFromNative.
        /// </summary>
        public class SurpriseBoxSceneParam : SceneParam
        {
            /// <summary>
            /// Null or empty selects the first box. Any other value goes through int.Parse, so it
            /// must be integer text or OnLotteryList throws. If no box has that id, a tip is shown
            /// and the first box is used.
            /// </summary>
            public string DefaultBoxId;
        }

        /// <summary>
        /// Shape of the /urge/lottery/list reply as LitJson deserializes it. Only code 200 is
        /// handled, and the data array is appended to mSurpriseBoxList in server order.
        /// </summary>
        [Serializable]
        public class SurpriseBoxDataAllInfo
        {
            public int code;
            public SurpriseBoxData[] data;
            public string message;

        }

        /// <summary>
        /// Shape of the /urge/lottery/awardList reply. On code 200 with a non-empty data array, the
        /// array becomes the selected box's awardDatas.
        /// </summary>
        [Serializable]
        public class AwardDataAllInfo
        {
            public int code;
            public AwardData[] data;
            public string message;
        }

        /// <summary>
        /// One box as the server lists it. res is the asset loaded for the 3D box. It is also the
        /// key into mBoxConfigDict and mCacheBoxWrapperDict.
        /// </summary>
        public class SurpriseBoxData
        {
            /// <summary>
            /// Compared with mGolden before a draw is sent, and subtracted from mGolden locally
            /// after a winning draw.
            /// </summary>
            public int cost;
            public string desc;
            public int id;
            public string name;
            public string res;
            /// <summary>
            /// Not read anywhere in this class.
            /// </summary>
            public string type;
            /// <summary>
            /// Stays null until RequestAwardList fills it. RefreshSurpriseBoxUI treats null as
            /// "award list not fetched yet", so an empty array is never stored here.
            /// </summary>
            public AwardData[] awardDatas;
        }

        /// <summary>
        /// 奖品的数据
        /// </summary>
        public class AwardData
        {
            /// <summary>
            /// 获奖概率
            /// </summary>
            public string desc;
            /// <summary>
            /// 1 shows the "has" badge on the award's list item. ShowWinPrizeUI sets it to 1
            /// locally when a non-gold prize is won.
            /// </summary>
            public int has;
            /// <summary>
            /// Matched against mPrizeID from the draw reply to find the won award. It also keys the
            /// per-box exposure de-duplication in mHasSentDict.
            /// </summary>
            public int id;
            /// <summary>
            /// 图片
            /// </summary>
            public string image;
            /// <summary>
            /// 奖品等级 1-->普通，2-->稀有，3-->精品，4-->传说
            /// </summary>
            public int level;
            /// <summary>
            /// 名字
            /// </summary>
            public string name;
            /// <summary>
            /// 数量
            /// </summary>
            public int num;
            /// <summary>
            /// 资源id,如果type是金币，则为空字符串
            /// </summary>
            public string res;

            /// <summary>
            /// Compared case-insensitively with "GOLD". A gold award adds num to the coin count and
            /// gets the gold background instead of a level badge.
            /// </summary>
            public string type;

            /// <summary>
            /// Passed to BackDataMgr.GetDressType in GetResDependName to choose how res becomes a
            /// prefab name.
            /// </summary>
            public string materialType;
        }

        /// <summary>
        /// Boxes from the lottery list, indexed by mSelectBoxIndex with wrap-around. Open clears it
        /// before each new request so that replies are not appended twice.
        /// </summary>
        private List<SurpriseBoxData> mSurpriseBoxList = new List<SurpriseBoxData>();

        /// <summary>
        /// Instantiated award models keyed by award res. ShowModelRenderImage reuses them, the
        /// close handlers deactivate them, and OnClose destroys them.
        /// </summary>
        private Dictionary<string, Transform> mCacheAwardDict = new Dictionary<string, Transform>();

        /// <summary>
        /// Box model wrappers keyed by box res, so switching back to a box reuses its instance
        /// instead of loading it again. Each wrapper is disposed in OnClose.
        /// </summary>
        private Dictionary<string, GoWrapper> mCacheBoxWrapperDict = new Dictionary<string, GoWrapper>();

        /// <summary>
        /// Folder under persistent data where GetTexture2D stores downloaded images. Open creates
        /// it if it is missing.
        /// </summary>
        private string cachePath = Application.persistentDataPath + "/AwardThumbCache/";

        /// <summary>
        /// Maps box id to the award ids already reported. A key being present means the box
        /// exposure event was sent. The list stops repeat prize exposure events. It is cleared in
        /// OnClose, so a new visit reports everything again.
        /// </summary>
        private Dictionary<int, List<int>> mHasSentDict = new Dictionary<int, List<int>>();

        /// <summary>
        /// Placement per box asset name, filled from SurpriseBoxSO by FBXName. ShowSurpriseBox
        /// falls back to zero angle and scale 160 when a box res has no entry.
        /// </summary>
        private Dictionary<string, SurpriseBoxSOConfig> mBoxConfigDict = new Dictionary<string, SurpriseBoxSOConfig>();

        GTextField mLabelGolden;
        GTextField mLabelBoxName;
        GTextField mLabelCost;
        GTextField mLabelDesc;
        GTextField mDetailLabel;
        GTextField mLabelRule;

        GComponent mTipsPanel;
        GComponent mAwardPanel;
        GComponent mRulePanel;
        GComponent mAwardDetailPanel;

        /// <summary>
        /// Virtual list, so item objects are reused across indices and OnItemRender must set every
        /// item it touches.
        /// </summary>
        GList mUIAwardList;
        GGraph mAwardModelImg;
        GImage mGoldenFrame;
        GLoader mAwardDetailBG;
        GLoader mAwardPrizeBG;

        /// <summary>
        /// 奖品详情》
        /// </summary>
        GGraph mAwardDetailImg;

        GGroup mGroupNextPrev;

        GGroup mDetailGroupNextPrev;

        GGraph mDummy;
        GGraph mBoxImg;
        GGraph mEffectImg;

        SurpriseBoxSceneParam mSceneParam;

        /// <summary>
        /// Local coin balance shown in mLabelGolden. It is set from /urge/account, reduced by cost
        /// on a winning draw and raised by gold prizes, without asking the server again.
        /// </summary>
        int mGolden = 0;

        /// <summary>
        /// Wrapper currently placed in mBoxImg. It is hidden when another box is shown or when the
        /// open animation ends, and shown again when the prize panel closes. It stays null until
        /// the first box model has loaded.
        /// </summary>
        GoWrapper mLastRenderWrapper;
        GoWrapper mEffectWrapper;

        SurpriseBoxData mCurSelectBoxData = null;
        int mSelectBoxIndex = 0;

        /// <summary>
        /// Index into mCurSelectBoxData.awardDatas for the detail panel. The next and previous
        /// handlers wrap it.
        /// </summary>
        int mCurClickAwardIndex = 0;

        /// <summary>
        /// Draws the clicked award into the detail panel's graph. mRenderPrizeImage does the same
        /// for the won prize in the award panel.
        /// </summary>
        RenderImage mRenderImage;
        RenderImage mRenderPrizeImage;

        /// <summary>
        /// Both rotators spin the model currently assigned to their Avatar, driven from the panel
        /// background loader passed in Open.
        /// </summary>
        RotateAvatar mRotater;
        RotateAvatar mPrizeRotater;

        /// <summary>
        /// Directional light created per visit and restricted to the UI layer, where box models are
        /// placed. OnClose destroys it after half a second.
        /// </summary>
        Light mLight;

        private float mOriginlWidth = 0;
        private float mOriginlX = 0;

        /// <summary>
        /// True for the two seconds of the open animation. While it is set, OnBackPressed does
        /// nothing.
        /// </summary>
        private bool mIsOpenBox = false;
        /// <summary>
        /// True while the selected box's model is loading. OnClickBtnOpenBox refuses to draw until
        /// it clears.
        /// </summary>
        private bool mIsLoadingBox = false;
        /// <summary>
        /// True from sending a draw request until any reply arrives, which blocks a second draw
        /// from repeated taps.
        /// </summary>
        private bool mIsDrawing = false;

        /// <summary>
        /// Set to -1 when a draw starts and to the awarded id on a win. ShowWinPrizeUI skips the
        /// prize lookup while it is negative.
        /// </summary>
        private int mPrizeID = 0;

        /// <summary>
        /// Screen width over height. For example, 1080x1920 gives 0.5625, inside the 0.52–0.58
        /// band, while 1080x1728 gives 0.625, inside the 0.6–0.65 band. Both bands trigger layout
        /// shifts.
        /// </summary>
        private float mRatio;

        /// <summary>
        /// Award res names whose model load is in flight, so a second click on the same award
        /// during loading does not start another load.
        /// </summary>
        List<string> mLoadingItemList = new List<string>();

        /// <summary>
        /// Cleared by the close button before leaving. The asset-load callbacks check it so that
        /// late loads are not instantiated into a closed scene.
        /// </summary>
        private bool isOpen = false;

        /// <summary>
        /// Order matters: InitUIPackage must run before the RenderImage and RotateAvatar
        /// constructors, because they take graph and loader fields that it assigns. mRatio must be
        /// set before InitUIPackage, which uses it for layout. The loading overlay shown here is
        /// hidden by ShowSurpriseBox when the first box model finishes loading or fails.
        /// </summary>
        public override void Open(SceneParam param = null)
        {
            isOpen = true;
            mSceneParam = param as SurpriseBoxSceneParam;
            base.Open(param);

            CurrentCom.MakeFullScreen(true);

            AvatarManager.Manager<LoadingManager>().Show();

            // The scene object is reused between visits, so all selection and busy state is reset
            // on every Open.
            mSelectBoxIndex = 0;
            mCurClickAwardIndex = 0;
            mOriginlWidth = 0;
            mOriginlX = 0;
            mPrizeID = 0;
            mIsOpenBox = false;
            mIsDrawing = false;

            mLoadingItemList.Clear();

            mIsLoadingBox = false;

            mCurSelectBoxData = null;
            mLastRenderWrapper = null;

            //设置成角色界面的相机位置
            AvatarManager.Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.CameraToPersonAgeScene);

            mSurpriseBoxList.Clear();

            if (!Directory.Exists(cachePath))
            {
                //创建文件夹
                Directory.CreateDirectory(cachePath);
            }

            //获取INO表里的数据
            AvatarManager.Manager<ResourcesManager>().LoadAsset<SurpriseBoxSO>("SurpriseBoxSO", (arg1, arg2) =>
            {
                SurpriseBoxSO config = arg1;
                for (int i = 0; i < config.BoxConfigs.Length; i++)
                {
                    // Set by FBXName, so opening again without OnClose keeps one entry per box.
                    mBoxConfigDict[config.BoxConfigs[i].FBXName] = config.BoxConfigs[i];
                }

                RequestSurpriseBox();
            });

            mRatio = (float)Screen.width / (float)Screen.height;

            InitUIPackage();

            RequestMyGolden();

            mRenderImage = new RenderImage(mAwardDetailImg, true);
            mRenderPrizeImage = new RenderImage(mAwardModelImg, true);

            mRotater = new RotateAvatar(mAwardDetailBG, 0.2f);
            mPrizeRotater = new RotateAvatar(mAwardPrizeBG, 0.2f);

            // Lights the box models, which sit on the UI layer. The mask is one bit at that
            // layer's index; for layer 5, for example, it is 32.
            mLight = new GameObject("Temp Light").AddComponent<Light>();
            mLight.type = LightType.Directional;
            mLight.bounceIntensity = 0;

            int uiLayer = LayerMask.NameToLayer("UI");
            mLight.cullingMask = 1 << uiLayer;

            // Removing before adding keeps OnBackPressed registered once even if Open runs twice
            // without OnClose.
            NativeMsgManager.Instance.OnBackPress.Remove(OnBackPressed);
            NativeMsgManager.Instance.OnBackPress.Add(OnBackPressed);

        }

        /// <summary>
        /// Releases everything Open and the load callbacks created: award models, box wrappers,
        /// both render images and the light. The dictionaries are cleared after the objects are
        /// destroyed, so the next visit loads fresh instances.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
            NativeMsgManager.Instance.OnBackPress.Remove(OnBackPressed);

            mSelectBoxIndex = 0;
            mCurSelectBoxData = null;
            // -1 marks no award selected after closing. Open sets it back to 0.
            mCurClickAwardIndex = -1;
            foreach (var item in mCacheAwardDict)
            {
                GameObject.Destroy(item.Value.gameObject);
            }

            foreach (var item in mCacheBoxWrapperDict)
            {
                item.Value.Dispose();
            }

            if (mRenderImage != null)
            {
                mRenderImage.EndRender();
                mRenderImage.Dispose();
            }

            if (mRenderPrizeImage != null)
            {
                mRenderPrizeImage.EndRender();
                mRenderPrizeImage.Dispose();
            }

            mSurpriseBoxList.Clear();
            mBoxConfigDict.Clear();
            mCacheBoxWrapperDict.Clear();
            mCacheAwardDict.Clear();
            mHasSentDict.Clear();

            if (mLight != null)
            {
                // The half-second delay keeps the light alive briefly after closing instead of
                // destroying it at once.
                GameObject.Destroy(mLight.gameObject, 0.5f);
            }
        }

        /// <summary>
        /// Sends the in and out times of this visit as a scene analytics event.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, (int)SceneData.ESceneName.SurpriseBoxScene, new UserAnalysisData() { inTime = InTime, outTime = OutTime });
        }

        /// <summary>
        /// 初始化获得界面
        /// </summary>
        private void InitUIPackage()
        {
            //打开盲盒
            GButton btn = CurrentCom.GetChild("BtnOpen").asButton;
            btn.onClick.Add(OnClickBtnOpenBox);

            //规则
            btn = CurrentCom.GetChild("BtnRules").asButton;
            mOriginlX = btn.x;

            btn.onClick.Add(OnClickBtnRules);

            //退出
            btn = CurrentCom.GetChild("BtnClose").asButton;
            btn.onClick.Add(OnClickBtnClose);

            //下一个盲盒
            btn = CurrentCom.GetChild("BtnNextBox").asButton;
            btn.onClick.Add(OnClickBtnNextBox);

            //上一个盲盒
            btn = CurrentCom.GetChild("BtnPrev").asButton;
            btn.onClick.Add(OnClickBtnPrevBox);

            mLabelGolden = CurrentCom.GetChild("GoldenNum").asTextField;
            mLabelBoxName = CurrentCom.GetChild("BoxName").asTextField;

            mLabelCost = CurrentCom.GetChild("CostGolden").asTextField;

            //奖品的界面
            mAwardPanel = CurrentCom.GetChild("AwardPanel").asCom;

            mAwardDetailPanel = CurrentCom.GetChild("AwardDetailPanel").asCom;

            //红色的提示框
            mTipsPanel = CurrentCom.GetChild("TipsPanel").asCom;

            mRulePanel = CurrentCom.GetChild("Rule").asCom;

            mDummy = CurrentCom.GetChild("DummyImg").asGraph;

            mAwardModelImg = mAwardPanel.GetChild("AwardImg").asGraph;

            btn = mRulePanel.GetChild("BtnCloseRight").asButton;
            btn.onClick.Add(OnClickBtnCloseRule);

            btn = mAwardPanel.GetChild("BtnClose").asButton;
            btn.onClick.Add(OnClickBtnCloseAward);

            btn = mAwardPanel.GetChild("BtnOpenAgain").asButton;
            btn.onClick.Add(OnClickBtnOpenAgain);

            btn = mAwardDetailPanel.GetChild("BtnNext").asButton;
            btn.onClick.Add(OnClickBtnNextAward);

            btn = mAwardDetailPanel.GetChild("BtnPrev").asButton;
            btn.onClick.Add(OnClickBtnPrevAward);

            btn = mAwardDetailPanel.GetChild("BtnClose").asButton;
            btn.onClick.Add(OnClickBtnCloseAwardDetail);

            mAwardDetailImg = mAwardDetailPanel.GetChild("AwardImg").asGraph;
            mAwardDetailBG = mAwardDetailPanel.GetChild("BG").asLoader;

            mBoxImg = CurrentCom.GetChild("BoxImg").asGraph;

            mAwardPrizeBG = mAwardPanel.GetChild("BG").asLoader;

            mGroupNextPrev = CurrentCom.GetChild("PrevNextGroup").asGroup;

            mDetailGroupNextPrev = mAwardDetailPanel.GetChild("GroupNextPrev").asGroup;

            mLabelDesc = mAwardPanel.GetChild("LabelDesc").asTextField;
            mEffectImg = mAwardPanel.GetChild("effectImg").asGraph;

            mDetailLabel = mAwardDetailPanel.GetChild("LabelDesc").asTextField;

            mGoldenFrame = CurrentCom.GetChild("GoldenFrame").asImage;

            mOriginlWidth = mGoldenFrame.width;

            mEffectImg.visible = false;
            mAwardPanel.visible = false;
            mTipsPanel.visible = false;
            mRulePanel.visible = false;
            mAwardDetailPanel.visible = false;

            mLabelRule = mRulePanel.GetChild("LabelRule").asTextField;

            mUIAwardList = CurrentCom.GetChild("AwardList").asList;

            // The provider always returns the same item URL, so every list entry shares one
            // layout.
            mUIAwardList.itemRenderer = OnItemRender;
            mUIAwardList.itemProvider = OnItemProvider;
            mUIAwardList.onClickItem.Set(OnItemClick);

            mUIAwardList.SetVirtual();

            // Screen-shape tweak: for ratios from 0.6 to 0.65 the award list moves down 80 and the
            // detail text 200. For ratios from 0.52 to 0.58 only the detail text moves, by 150.
            if (mRatio >= 0.6f && mRatio <= 0.65f)
            {
                mUIAwardList.y += 80;
                mDetailLabel.y += 200;
            }
            else if (mRatio >= 0.52f && mRatio <= 0.58f)
            {
                mDetailLabel.y += 150;
            }
        }



        /// <summary>
        /// Handles the device back key from the innermost layer out: the award detail panel first,
        /// then the prize panel, then leaving the scene. It is ignored during the open animation
        /// and when another scene is current.
        /// </summary>
        private void OnBackPressed()
        {
            if (mIsOpenBox)
            {
                return;
            }

            if (AvatarManager.Manager<SceneManager>().CurrentOpenType == SceneData.ESceneName.SurpriseBoxScene)
            {
                if (mAwardDetailPanel.visible)
                {
                    OnClickBtnCloseAwardDetail();
                }
                else if (mAwardPanel.visible)
                {
                    OnClickBtnCloseAward();
                }
                else
                {
                    OnClickBtnClose();
                }
            }
        }

        /// <summary>
        /// mPrizeID and mIsDrawing are set before the request, so a reply can overwrite them and
        /// repeated taps are rejected. The click analytics event is sent when the request starts,
        /// whatever the reply turns out to be.
        /// </summary>
        private void OpenBlindBox(int boxID)
        {
            mPrizeID = -1;
            mIsDrawing = true;
            RequestLotteryDraw(boxID);

            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.BlindBoxClick, (int)SceneData.ESceneName.SurpriseBoxScene, new UserAnalysisData { boxId = boxID });
        }

        /// <summary>
        /// Keeps res unchanged when the server type maps to a background colour. Other types are
        /// turned into a prefab name by DressDataMgr using the dress type's integer value.
        /// </summary>
        string GetResDependName(string serverType, string res)
        {
            string resDepend = res;
            DressType dressType = AvatarManager.Manager<BackDataMgr>().GetDressType(serverType);
            if (dressType != DressType.BgColor)
            {
                resDepend = DressDataMgr.Instance.GetPrefabName((int)dressType, res);
            }

            return resDepend;
        }

        /// <summary>
        /// 显示盲盒打开后的动画
        /// </summary>
        void ShowOpenBoxEffect()
        {
            if (mCurSelectBoxData == null)
            {
                return;
            }

            GoWrapper boxTrans = null;

            if (mCacheBoxWrapperDict.TryGetValue(mCurSelectBoxData.res, out boxTrans))
            {
                PlayOpenBoxAnimation(boxTrans.wrapTarget.transform, true);
                PlayOpenBoxEffect(boxTrans.wrapTarget.transform, true);

                SetDisplayPartsUI(false);
            }

            if (boxTrans == null)
            {
                return;
            }

            mIsOpenBox = true;
            // Declared before AddTimer so the lambda can capture the variable and remove its own
            // timer once it has fired.
            int timeId = 0;
            timeId = AvatarManager.Manager<TimerManager>().AddTimer((int)(2 * 1000), 1, (time) =>
            {
                // Hidden before ShowWinPrizeUI. ShowModelRenderImage turns it back on once the
                // prize model is ready, because the award panel is visible by then.
                mAwardModelImg.visible = false;
                ShowWinPrizeUI();
                
                SetDisplayPartsUI(true);

                PlayOpenBoxEffect(boxTrans.wrapTarget.transform, false);
                mLastRenderWrapper.visible = false;

                AvatarManager.Manager<TimerManager>().RemoveTimer(timeId);
            });
        }

        /// <summary>
        /// A cached wrapper is shown at once. Otherwise the box asset is loaded, and the captured
        /// data is compared with mCurSelectBoxData when the load finishes so a stale load does not
        /// replace the box now selected.
        /// </summary>
        void ShowSurpriseBox()
        {
            SurpriseBoxData data = mCurSelectBoxData;

            if (string.IsNullOrEmpty(data.res))
            {
                return;
            }

            SurpriseBoxSOConfig config;

            // A box with no config entry gets no rotation, no offset and a uniform scale of 160.
            if (!mBoxConfigDict.TryGetValue(data.res, out config))
            {
                config = new SurpriseBoxSOConfig();
                config.angle = Vector3.zero;
                config.pos = Vector3.zero;
                config.scale = Vector3.one * 160;
            }

            GoWrapper wrapper;
            if (mCacheBoxWrapperDict.TryGetValue(data.res, out wrapper))
            {
                // The cache only fills through the load branch below. A load that finishes for a
                // box no longer selected is cached without setting mLastRenderWrapper.
                if (mLastRenderWrapper != null)
                    mLastRenderWrapper.visible = false;
                // Restarts the reused box without its effect, in case it was last hidden while the
                // open effect was active.
                PlayOpenBoxEffect(wrapper.wrapTarget.transform, false);
                wrapper.wrapTarget.SetActive(true);
                wrapper.visible = true;

                mBoxImg.SetNativeObject(wrapper);
                mLastRenderWrapper = wrapper;

                mIsLoadingBox = false;
            }
            else
            {
                // Set before the load so that a draw cannot start until the model exists.
                // ShowOpenBoxEffect needs the cached wrapper.
                mIsLoadingBox = true;
                AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(data.res, (obj, str) =>
                {
                    if (obj == null)
                    {
                        // A failed load only clears the busy flag and the overlay if the box is
                        // still selected. A later selection manages its own flag.
                        if (data == mCurSelectBoxData)
                        {
                            mIsLoadingBox = false;
                            if (AvatarManager.Manager<LoadingManager>().GetVisible())
                                AvatarManager.Manager<LoadingManager>().Hide();
                        }
                        return;
                    }

                    // Drops the result if the scene has closed or been replaced while loading.
                    if (AvatarManager.Manager<SceneManager>().CurrentOpenType != SceneData.ESceneName.SurpriseBoxScene || !isOpen)
                    {
                        return;
                    }

                    // Placed on the UI layer so that mLight, which only lights that layer, reaches
                    // it.
                    GameObject go = GameObject.Instantiate<GameObject>(obj, Vector3.zero, Quaternion.identity);
                    MMGame_Math.SetLayer(go, LayerMask.NameToLayer("UI"));

                    ResetShader(go.transform);

                    // The prefab must have a child named "box", and PlayOpenBoxEffect needs one
                    // named "effect". Without them, Find returns null and the next line throws.
                    Transform box = go.transform.Find("box");
                    box.localScale = config.scale;
                    box.localEulerAngles = config.angle;

                    PlayOpenBoxEffect(go.transform, false);

                    GoWrapper tempWrapper = new GoWrapper(go);
                    // If a load for the same res was cached first, this instance is not added, so
                    // the first one stays the cached copy.
                    if (!mCacheBoxWrapperDict.ContainsKey(data.res))
                    {
                        mCacheBoxWrapperDict.Add(data.res, tempWrapper);
                    }

                    // A load for a box the user has since left is placed and cached but not shown.
                    if (data != mCurSelectBoxData)
                    {
                        SetBoxEffectUIPosition(tempWrapper);
                        return;
                    }

                    if (mLastRenderWrapper != null)
                    {
                        mLastRenderWrapper.visible = false;
                    }

                    SetBoxEffectUIPosition(tempWrapper);
                    mBoxImg.SetNativeObject(tempWrapper);

                    mLastRenderWrapper = tempWrapper;

                    if (AvatarManager.Manager<LoadingManager>().GetVisible())
                        AvatarManager.Manager<LoadingManager>().Hide();
                    mIsLoadingBox = false;
                });
            }
        }

        /// <summary>
        /// 刷新盲盒界面UI
        /// </summary>
        void RefreshSurpriseBoxUI()
        {
            SurpriseBoxData data = mCurSelectBoxData;

            if (!mHasSentDict.ContainsKey(data.id))
            {
                UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.BlindBoxExposure, (int)SceneData.ESceneName.SurpriseBoxScene, new UserAnalysisData { boxId = data.id });

                mHasSentDict.Add(data.id, new List<int>());
            }

            mLabelBoxName.text = data.name;

            mLabelCost.text = data.cost.ToString();

            ShowSurpriseBox();

            if (data.awardDatas == null)
            {
                RequestAwardList(data.id);
            }
            else
            {
                mUIAwardList.numItems = data.awardDatas.Length;
            }
        }

        /// <summary>
        /// x is half the width of the "n46" loader and y is the negated y position of mDummy. For
        /// example, a loader 750 wide gives x = 375. In the 0.6–0.65 ratio band, the box is scaled
        /// to 0.8 and raised by 100.
        /// </summary>
        void SetBoxEffectUIPosition(GoWrapper wrapper)
        {
            float x = CurrentCom.GetChild("n46").asLoader.width / 2;
            float y = -mDummy.position.y;

            wrapper.wrapTarget.transform.localPosition = new Vector3(x, y, 0);
            if (mRatio >= 0.6f && mRatio <= 0.65f)
            {
                wrapper.wrapTarget.transform.localScale = Vector3.one * 0.8f;
                wrapper.wrapTarget.transform.localPosition = new Vector3(x, y + 100, 0);
            }
        }

        void ResetAnimator(Transform trans)
        {
            Animator animator = trans.GetComponentInChildren<Animator>();
            animator.Play("OpenBox", 0, 0);
            animator.Update(0);
            animator.enabled = false;
        }

        void ResetShader(Transform trans)
        {
        }

        /// <summary>
        /// Adds one empty_head instance under a hair model. Instantiate names the copy
        /// "empty_head(Clone)", which is what the check looks for, so repeated renders of the same
        /// cached hair do not stack heads.
        /// </summary>
        void AddHeadToHair(Transform hair)
        {
            if (hair.Find("empty_head(Clone)") != null)
            {
                return;
            }

            AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>("empty_head", (obj, str) =>
            {
                if (obj == null)
                {
                    return;
                }

                GameObject go = GameObject.Instantiate<GameObject>(obj, Vector3.zero, Quaternion.identity);
                // RTModel is the same layer ShowModelRenderImage gives award models, so the head
                // is drawn together with the hair.
                MMGame_Math.SetLayer(go, LayerMask.NameToLayer("RTModel"));
                go.transform.SetParent(hair);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.transform.localEulerAngles = Vector3.zero;
            });
        }

        /// <summary>
        /// Plays the "OpenBox" or "Idle" state on the first Animator under the box. A box without
        /// an Animator is left as it is.
        /// </summary>
        void PlayOpenBoxAnimation(Transform box, bool isOpen)
        {
            Animator animator = box.GetComponentInChildren<Animator>();
            if (animator == null)
            {
                return;
            }

            if (isOpen)
            {
                animator.Play("OpenBox");
            }
            else
            {
                animator.Play("Idle");
            }
        }

        /// <summary>
        /// Turns the "effect" child on or off. The box prefab must contain it.
        /// </summary>
        void PlayOpenBoxEffect(Transform boxTrans, bool isPlay)
        {
            Transform effect = boxTrans.Find("effect");
            effect.gameObject.SetActive(isPlay);
        }

        /// <summary>
        /// Stores the index in the item name for OnItemClick, because the virtual list reuses items
        /// for other indices. It reports each award's exposure once per box and visit, then loads
        /// the thumbnail asynchronously and sets the owned badge from has.
        /// </summary>
        private void OnItemRender(int index, GObject gObject)
        {
            GButton btn = gObject.asButton;
            GLoader image = btn.GetChild("Sprite").asLoader;

            GLoader has = btn.GetChild("has").asLoader;

            image.fill = FillType.ScaleFree;

            btn.name = index.ToString();

            if (mCurSelectBoxData == null)
            {
                return;
            }
            if (mCurSelectBoxData.awardDatas != null)
            {
                if (mCurSelectBoxData.awardDatas.Length == 0)
                {
                    return;
                }

                // Guards against numItems still holding a larger count than this box's awards.
                if (index > mCurSelectBoxData.awardDatas.Length - 1)
                {
                    return;
                }

                AwardData data = mCurSelectBoxData.awardDatas[index];

                // The list exists only after RefreshSurpriseBoxUI has added the box, so exposure
                // is reported only for the box the user is viewing.
                if (mHasSentDict.TryGetValue(mCurSelectBoxData.id, out List<int> boxList))
                {
                    if (boxList != null)
                    {
                        if (!boxList.Contains(data.id))
                        {
                            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.BoxPrizeExposure, (int)SceneData.ESceneName.SurpriseBoxScene, new UserAnalysisData { PrizeId = data.id });
                            boxList.Add(data.id);
                        }
                    }
                }

                AvatarManager.Manager<WebTexManager>().GetNTexture(data.image, (nTex) =>
                 {
                     image.visible = true;
                     image.texture = nTex;
                 });

                has.visible = mCurSelectBoxData.awardDatas[index].has == 1 ? true : false;
            }
        }

        private string OnItemProvider(int index)
        {
            return "ui://SurpriseBox/AwardItem";
        }

        /// <summary>
        /// Reads back the index stored in the item name by OnItemRender. The 3D box is hidden while
        /// the detail panel is open, and OnClickBtnCloseAwardDetail shows it again.
        /// </summary>
        private void OnItemClick(EventContext context)
        {
            GButton btn = context.data as GButton;
            int index = 0;
            if (int.TryParse(btn.name, out index))
            {
                mBoxImg.visible = false;
                mCurClickAwardIndex = index;
                RefreshAwardUI();
            }
        }

        /// <summary>
        /// Hiding always hides the box navigation arrows. Showing only restores them when there is
        /// more than one box, so a single-box list never shows arrows.
        /// </summary>
        void SetDisplayPartsUI(bool isShow)
        {
            if (isShow)
            {
                if (mSurpriseBoxList.Count > 1)
                {
                    mGroupNextPrev.visible = isShow;
                }
            }
            else
            {
                mGroupNextPrev.visible = isShow;
            }

            mUIAwardList.visible = isShow;
            mLabelBoxName.visible = isShow;
            mLabelCost.visible = isShow;

            CurrentCom.GetChild("GodlenGroup").visible = isShow;

            CurrentCom.GetChild("BoxDetailGroup").visible = isShow;
            CurrentCom.GetChild("BtnOpen").visible = isShow;
            CurrentCom.GetChild("BtnRules").visible = isShow;

            CurrentCom.GetChild("tip").visible = isShow;
            CurrentCom.GetChild("BtnClose").visible = isShow;
            CurrentCom.GetChild("shop").visible = isShow;
        }

        /// <summary>
        /// Deactivates every cached award model rather than only the one shown, since any of them
        /// may have been the last one rendered.
        /// </summary>
        private void OnClickBtnCloseAwardDetail()
        {
            mBoxImg.visible = true;
            mAwardDetailPanel.visible = false;
            foreach (var item in mCacheAwardDict)
            {
                item.Value.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The coin check uses the local mGolden. When it fails, the red tip shows for 2000 ms.
        /// Otherwise a draw starts only if no box is loading and no draw is pending. The server can
        /// still refuse with code 400202.
        /// </summary>
        private void OnClickBtnOpenBox()
        {
            if (mGolden < mCurSelectBoxData.cost)
            {
                mTipsPanel.visible = true;

                AvatarManager.Manager<TimerManager>().AddTimer((int)(2 * 1000), 1, (time) =>
                {
                    mTipsPanel.visible = false;
                });
            }
            else
            {
                if (!mIsLoadingBox && !mIsDrawing)
                {
                    OpenBlindBox(mCurSelectBoxData.id);
                }
            }
        }

        /// <summary>
        /// Wraps forward. With 5 awards, index 4 becomes 5, which is past the end, so it resets to
        /// 0.
        /// </summary>
        private void OnClickBtnNextAward()
        {
            mCurClickAwardIndex++;
            if (mCurClickAwardIndex > mCurSelectBoxData.awardDatas.Length - 1)
            {
                mCurClickAwardIndex = 0;
            }

            RefreshAwardUI();
        }

        /// <summary>
        /// Wraps backward. With 5 awards, index 0 becomes -1 and is set to 4.
        /// </summary>
        private void OnClickBtnPrevAward()
        {
            mCurClickAwardIndex--;

            if (mCurClickAwardIndex < 0)
            {
                mCurClickAwardIndex = mCurSelectBoxData.awardDatas.Length - 1;
            }

            RefreshAwardUI();
        }

        /// <summary>
        /// The prize panel is shown even if no prize id is set, so the user can always close it. A
        /// gold prize raises the local coin count. Any other prize is marked owned, and numItems is
        /// reassigned so that the list redraws with the new badge.
        /// </summary>
        private void ShowWinPrizeUI()
        {
            mAwardPanel.visible = true;

            if (mPrizeID < 0 || mCurSelectBoxData == null)
            {
                mIsOpenBox = false;
                return;
            }

            for (int i = 0; i < mCurSelectBoxData.awardDatas.Length; i++)
            {
                AwardData data = mCurSelectBoxData.awardDatas[i];
                if (data.id == mPrizeID)
                {
                    ShowModelRenderImage(data, mRenderPrizeImage, mPrizeRotater);

                    SetAwardQualityUI(mAwardPanel, data);

                    if (String.Compare(data.type, "GOLD", StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        mGolden += data.num;

                        UpdateGolden(mGolden);
                    }
                    else
                    {
                        data.has = 1;

                        // Reassigning numItems makes the virtual list call OnItemRender again,
                        // which is how the owned badge appears.
                        mUIAwardList.numItems = mCurSelectBoxData.awardDatas.Length;
                    }

                    mLabelDesc.text = data.desc;
                    break;
                }
            }

            mIsOpenBox = false;

            GTextField costGolden = mAwardPanel.GetChild("CostGolden").asTextField;
            costGolden.text = mCurSelectBoxData.cost.ToString();

            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.BoxPrizeClick, (int)SceneData.ESceneName.SurpriseBoxScene, new UserAnalysisData { PrizeId = mPrizeID });
        }

        /// <summary>
        /// Hides all four level badges and then shows at most one. Gold uses its own background and
        /// shows no badge. Level 4, 3 and 2 get their own badges, and any other level, including 0
        /// and 1, is shown as common.
        /// </summary>
        private void SetAwardQualityUI(GComponent panel, AwardData data)
        {
            var label = panel.GetChild("LabelName").asTextField;
            var chuanshuo = panel.GetChild("chuanshuo").asImage;
            var jingpin = panel.GetChild("jingpin").asImage;
            var xiyou = panel.GetChild("xiyou").asImage;
            var putong = panel.GetChild("putong").asImage;
            var bg = panel.GetChild("BG").asLoader;

            chuanshuo.visible = false;
            jingpin.visible = false;
            xiyou.visible = false;
            putong.visible = false;

            label.text = data.name;

            if (String.Compare(data.type, "GOLD", StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                bg.url = "ui://fx6dbu6jlruo21";
            }
            else
            {
                if (data.level == 4)
                {
                    bg.url = "ui://fx6dbu6jdffk15";
                    chuanshuo.visible = true;
                }
                else if (data.level == 3)
                {
                    jingpin.visible = true;
                    bg.url = "ui://fx6dbu6jdffk17";
                }
                else if (data.level == 2)
                {
                    xiyou.visible = true;
                    bg.url = "ui://fx6dbu6jlruo22";
                }
                else
                {
                    bg.url = "ui://fx6dbu6jdffk16";
                    putong.visible = true;
                }
            }
        }

        /// <summary>
        /// 刷新奖品界面
        /// </summary>
        private void RefreshAwardUI()
        {
            if (mCurClickAwardIndex > mCurSelectBoxData.awardDatas.Length - 1)
            {
                return;
            }

            if (mCurSelectBoxData.awardDatas.Length > 1)
            {
                mDetailGroupNextPrev.visible = true;
            }
            else
            {
                mDetailGroupNextPrev.visible = false;
            }

            AwardData data = mCurSelectBoxData.awardDatas[mCurClickAwardIndex];

            mAwardDetailPanel.visible = true;

            mDetailLabel.text = data.desc;

            // linesNum is read right after text is assigned, so the alignment is chosen from the
            // new text's layout.
            if (mDetailLabel.linesNum == 1)
            {
                mDetailLabel.align = AlignType.Center;
            }
            else
            {
                mDetailLabel.align = AlignType.Left;
            }

            SetAwardQualityUI(mAwardDetailPanel, data);

            ShowModelRenderImage(data, mRenderImage, mRotater);
        }

        /// <summary>
        /// Returns the position passed to RenderImage.StartRender for an award model. The default
        /// is (0, 0.57, 2.97), names containing "jingbi" use their own value, and other items are
        /// chosen by dress type. Most branches read the half-height of the first
        /// SkinnedMeshRenderer, so those models must have one or the call throws.
        /// </summary>
        Vector3 GetDressOffsetPos(string name, Transform trans)
        {
            DressType type = DressDataMgr.Instance.GetDressTypeByName(name);
            Vector3 pos = new Vector3(0, 0.57f, 2.97f);

            if (name.Contains("jingbi"))
            {
                pos = new Vector3(0, -0.4f, 12.3f);
            }
            else
            {
                switch (type)
                {
                    case DressType.Glasses:
                        pos = new Vector3(0, 2.3f, 2.97f);
                        break;
                    case DressType.Shoes:
                        pos = new Vector3(0, 2.35f, 2.5f);
                        Bounds bounds = trans.GetComponentInChildren<SkinnedMeshRenderer>().bounds;

                        if (bounds.extents.y > 0.15f)
                        {
                            pos = new Vector3(0, 2.1f, 3.2f);
                        }

                        break;
                    case DressType.Shirt:
                        pos = new Vector3(0, 0.9f, 5f);

                        Bounds boundsShirt = trans.GetComponentInChildren<SkinnedMeshRenderer>().bounds;

                        if(boundsShirt.extents.y >= 0.5f)
                        {
                            pos = new Vector3(0, 0.93f, 5.5f);
                        }

                        break;
                    case DressType.Suit:
                        // Suits whose name contains "AA0044G" use a fixed position; other suits
                        // are placed by size.
                        if (name.Contains("AA0044G"))
                        {
                            pos = new Vector3(0, 0.2f, 7.5f);

                            Bounds bounds1 = trans.GetComponentInChildren<SkinnedMeshRenderer>().bounds;
                            Debug.Log(bounds1.extents.y);
                        }
                        else
                        {
                            Bounds bounds2 = trans.GetComponentInChildren<SkinnedMeshRenderer>().bounds;
                            // The bands are checked in order. A half-height of exactly 0.45
                            // matches none of the first three, so it falls to the last branch, (0,
                            // 1, 6.2).
                            if (bounds2.extents.y > 0.8f)
                            {
                                pos = new Vector3(0, 0.6f, 7f);
                            }
                            else if (bounds2.extents.y > 0.5f && bounds2.extents.y <= 0.8f)
                            {
                                pos = new Vector3(0, 0.85f, 6.5f);
                            }
                            else if (bounds2.extents.y > 0.25f && bounds2.extents.y < 0.45f)
                            {
                                pos = new Vector3(0, 0.65f, 6.2f);
                            }
                            else
                            {
                                pos = new Vector3(0, 1f, 6.2f);
                            }

                            Debug.Log(bounds2.extents.y);
                        }
                        break;
                    case DressType.Pants:
                        pos = new Vector3(0, 1.45f, 3.5f);

                        Bounds boundsPants = trans.GetComponentInChildren<SkinnedMeshRenderer>().bounds;

                        if (boundsPants.extents.y > 0.4f)
                        {
                            pos = new Vector3(0, 1.3f, 5);
                        }

                        break;
                    case DressType.Socks:
                        Bounds boundSocks = trans.GetComponentInChildren<SkinnedMeshRenderer>().bounds;
                        if (boundSocks.extents.y > 0.2f)
                        {
                            pos = new Vector3(0, 1.76f, 4f);
                        }
                        else
                        {
                            pos = new Vector3(0, 2.23f, 2.5f);
                        }

                        break;
                    case DressType.Hair:
                        float hairZ = 5;

                        Bounds hairBoudnds = trans.GetComponentInChildren<SkinnedMeshRenderer>().bounds;
                        // Tall hair is moved by 0.3 times the difference between ten times its
                        // half-height and 5. For example, a half-height of 0.4 gives 4, then (4 -
                        // 5) * 0.3 = -0.3, so z = 5 - 0.3 - 0.1 = 4.6.
                        if (hairBoudnds.extents.y > 0.29f)
                        {
                            float extents = hairBoudnds.extents.y * 10;

                            float octZ = (extents - hairZ) * 0.3f;

                            pos = new Vector3(0, 0.49f, hairZ + octZ - 0.1f);
                        }
                        else
                        {
                            pos = new Vector3(0, 0.5f, hairZ);
                        }

                        AddHeadToHair(trans);
                        break;
                    case DressType.Headwear:
                        pos = new Vector3(0, 0.7f, 3.5f);

                        Bounds hwtBounds = trans.GetComponentInChildren<SkinnedMeshRenderer>().bounds;
                        // A half-height of exactly 0.1 or 0.2 matches no branch and keeps (0, 0.7,
                        // 3.5).
                        if (hwtBounds.extents.y < 0.1f)
                        {
                            pos = new Vector3(0, 0.5f, 3.5f);
                        }
                        else if (hwtBounds.extents.y > 0.2f)
                        {
                            pos = new Vector3(0, 0.4f, 4f);
                        }
                        else if (hwtBounds.extents.y > 0.1f && hwtBounds.extents.y < 0.2f)
                        {
                            pos = new Vector3(0, 0.4f, 4f);
                        }
                        break;
                }

            }

            DebugHelper.Log($"width = {Screen.width}        Screen.height == {Screen.height}");

            // On screens from 0.52 to 0.58, every type except shoes, glasses, socks and pants is
            // lowered by a fifth of its y. For example, 0.57 becomes 0.456.
            if (mRatio >= 0.52f && mRatio <= 0.58f && type != DressType.Shoes && type != DressType.Glasses && type != DressType.Socks && type != DressType.Pants)
            {
                pos = new Vector3(pos.x, pos.y - pos.y / 5, pos.z);
            }

            DebugHelper.Log($"pos = {pos}");

            return pos;
        }

        /// <summary>
        /// Default rotation is (7, -180, 0). Names containing "jingbi" use (0, -130, 0) and glasses
        /// use (-80, 180, 0). No other type changes it.
        /// </summary>
        Vector3 GetDressOffsetEulerAngles(string name)
        {
            Vector3 angle = new Vector3(7, -180, 0);

            if (name.Contains("jingbi"))
            {
                angle = new Vector3(0, -130, 0);
            }
            else
            {
                if (DressDataMgr.Instance.GetDressTypeByName(name) == DressType.Glasses)
                {
                    angle = new Vector3(-80, 180, 0);
                }
            }

            return angle;
        }

        /// <summary>
        /// Shows an award's 3D model in the given render image. A cached model is reactivated and
        /// reused. Otherwise the asset name is resolved, the load is guarded against duplicates,
        /// and the result is instantiated on the RTModel layer and cached. The rotation axis is
        /// placed at the mesh bounds' centre height, except glasses, which spin around the forward
        /// axis.
        /// </summary>
        void ShowModelRenderImage(AwardData data, RenderImage renderImage, RotateAvatar rotateAvatar)
        {
            if (string.IsNullOrEmpty(data.res))
            {
                return;
            }

            Transform trans = null;

            if (mCacheAwardDict.TryGetValue(data.res, out trans))
            {
                // A cached model was hidden when its panel closed: it is shown again before its
                // renderers are looked up, as StartRender shows it.
                trans.gameObject.SetActive(true);
                renderImage.StartRender(trans, GetDressOffsetPos(data.res, trans));
                trans.localEulerAngles = GetDressOffsetEulerAngles(data.res);

                rotateAvatar.Avatar = trans;

                SkinnedMeshRenderer skinMeshRender = trans.GetComponentInChildren<SkinnedMeshRenderer>();
                if (skinMeshRender != null)
                {
                    rotateAvatar.SetRotateAxis(new Vector3(0, skinMeshRender.bounds.center.y, 0));
                }

                if (DressDataMgr.Instance.GetDressTypeByName(data.res) == DressType.Glasses)
                {
                    rotateAvatar.SetRotateAxis(Vector3.forward);
                }

                // The prize graph is only made visible when the prize panel is open. Calls from
                // the detail panel leave it untouched.
                if (mAwardPanel.visible)
                {
                    mAwardModelImg.visible = true;
                }
            }
            else
            {
                string depend = "";
                // Names containing "jingbi" are loaded by res directly. All others go through the
                // dress-type lookup.
                if (data.res.Contains("jingbi"))
                {
                    depend = data.res;
                }
                else
                {
                    depend = GetResDependName(data.materialType, data.res);
                }

                // A request for a model that is already loading returns at once. The pending load
                // will render it when it finishes.
                if (mLoadingItemList.Contains(data.res))
                {
                    return;
                }
                mLoadingItemList.Add(data.res);

                AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(depend, (obj, str) =>
                {
                    if (obj == null)
                    {
                        return;
                    }

                    if (mLoadingItemList.Contains(data.res))
                    {
                        mLoadingItemList.Remove(data.res);
                    }

                    // The loading entry is removed before this check, so a load that finishes
                    // after closing can be started again on a later visit.
                    if (AvatarManager.Manager<SceneManager>().CurrentOpenType == SceneData.ESceneName.SurpriseBoxScene && isOpen)
                    {
                        GameObject go = GameObject.Instantiate<GameObject>(obj, Vector3.zero, Quaternion.identity);
                        MMGame_Math.SetLayer(go, LayerMask.NameToLayer("RTModel"));

                        // Added without a key check. The cache lookup and the loading guard above
                        // keep a second instance of the same res from reaching this line.
                        mCacheAwardDict.Add(data.res, go.transform);
                        renderImage.StartRender(go.transform, GetDressOffsetPos(data.res, go.transform));
                        
                        go.transform.localEulerAngles = GetDressOffsetEulerAngles(data.res);

                        rotateAvatar.Avatar = go.transform;

                        SkinnedMeshRenderer skinMeshRender = go.transform.GetComponentInChildren<SkinnedMeshRenderer>();
                        if (skinMeshRender != null)
                        {
                            rotateAvatar.SetRotateAxis(new Vector3(0, skinMeshRender.bounds.center.y, 0));
                        }

                        if (DressDataMgr.Instance.GetDressTypeByName(data.res) == DressType.Glasses)
                        {
                            rotateAvatar.SetRotateAxis(Vector3.forward);
                        }

                        if (mAwardPanel.visible)
                        {
                            mAwardModelImg.visible = true;
                        }
                    }
                });
            }
        }



        /// <summary>
        /// Wraps to the first box after the last. For example, with 3 boxes, index 2 becomes 3 and
        /// resets to 0.
        /// </summary>
        private void OnClickBtnNextBox()
        {
            mSelectBoxIndex++;
            if (mSelectBoxIndex > mSurpriseBoxList.Count - 1)
            {
                mSelectBoxIndex = 0;
            }

            mCurSelectBoxData = mSurpriseBoxList[mSelectBoxIndex];

            RefreshSurpriseBoxUI();
        }

        private void OnClickBtnCloseTipsPanel()
        {
            mTipsPanel.visible = false;
            mAwardPanel.visible = false;
            mEffectImg.visible = false;
        }

        /// <summary>
        /// Wraps to the last box before the first. With 3 boxes, index 0 becomes -1 and is set to
        /// 2.
        /// </summary>
        private void OnClickBtnPrevBox()
        {
            mSelectBoxIndex--;

            if (mSelectBoxIndex < 0)
            {
                mSelectBoxIndex = mSurpriseBoxList.Count - 1;
            }

            mCurSelectBoxData = mSurpriseBoxList[mSelectBoxIndex];

            RefreshSurpriseBoxUI();
        }

        /// <summary>
        /// Shows the selected box's desc text as its rules.
        /// </summary>
        private void OnClickBtnRules()
        {
            mRulePanel.z = -500;

            mRulePanel.visible = true;

            mLabelRule.text = mCurSelectBoxData.desc;
        }

        /// <summary>
        /// isOpen is cleared before leaving so that asset loads still in flight drop their results.
        /// </summary>
        private void OnClickBtnClose()
        {
            isOpen = false;
            OnExit();
        }

        private void OnClickBtnCloseRule()
        {
            mRulePanel.visible = false;
        }

        /// <summary>
        /// 关闭奖品界面
        /// </summary>
        private void OnClickBtnCloseAward()
        {
            mLastRenderWrapper.visible = true;
            mAwardPanel.visible = false;
            mEffectImg.visible = false;

            foreach (var item in mCacheAwardDict)
            {
                item.Value.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the surrounding UI before trying another draw. If the coin check fails and shows
        /// the tip, the UI comes back after 2500 ms. Otherwise the draw reply or the open-animation
        /// timer restores it.
        /// </summary>
        private void OnClickBtnOpenAgain()
        {
            mLastRenderWrapper.visible = true;
            mAwardPanel.visible = false;
            mEffectImg.visible = false;

            SetDisplayPartsUI(false);

            OnClickBtnOpenBox();

            if (mTipsPanel.visible)
            {
                AvatarManager.Manager<TimerManager>().AddTimer((int)(2.5f * 1000), 1, (time) =>
                {
                    SetDisplayPartsUI(true);
                });
            }
        }

        void UpdateGolden(int num)
        {
            mLabelGolden.text = num.ToString();
        }

        /// <summary>
        /// Returns to the native host when the scene was opened from there; otherwise closes the
        /// current panel.
        /// </summary>
        void OnExit()
        {
            if (mSceneParam != null && mSceneParam.isFromNative == true)
            {
                NativeMsgManager.Instance.BackToNative();
            }
            else
            {
                AvatarManager.Manager<SceneManager>().CloseCurPanel();
            }
        }

        #region Request

        /// <summary>
        /// Posts the box id as lotteryId. Any reply clears mIsDrawing first. Code "200" with type
        /// "NONE" shows a no-prize tip and restores the UI without touching coins. Any other "200"
        /// subtracts cost locally, stores the prize id and starts the open animation. Code "400202"
        /// and all other codes show a tip and restore the UI after 2500 ms.
        /// </summary>
        private void RequestLotteryDraw(int boxID)
        {
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("lotteryId", boxID.ToString());

            HttpClient.instance.ReqPostHttp("/urge/lottery/draw", postData, (data) =>
            {
                mIsDrawing = false;
                //反序列化 
                var resultJson = JsonMapper.ToObject(data);

                // The code is compared as text, so the JSON number 200 and the string "200" both
                // match.
                string code = resultJson["code"].ToString();
                if (code == "200")
                {
                    string awardId = resultJson["data"]["id"].ToString();
                    if (string.IsNullOrEmpty(awardId))
                    {
                        DebugHelper.LogError("RequestLotteryDraw id is error");
                        return;
                    }

                    if (string.Compare(resultJson["data"]["type"].ToString(), "NONE", StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        Tips.Ins.Show("抽奖未中奖", 1);

                        SetDisplayPartsUI(true);
                    }
                    else
                    {
                        mGolden -= mCurSelectBoxData.cost;
                        UpdateGolden(mGolden);

                        mPrizeID = int.Parse(awardId);

                        ShowOpenBoxEffect();
                    }
                }
                else if (code == "400202")
                {
                    Tips.Ins.Show("金币不足", 1);

                    AvatarManager.Manager<TimerManager>().AddTimer((int)(2.5f * 1000), 1, (time) =>
                    {
                        SetDisplayPartsUI(true);
                    });
                }
                else
                {
                    Tips.Ins.Show("抽奖失败", 1);

                    AvatarManager.Manager<TimerManager>().AddTimer((int)(2.5f * 1000), 1, (time) =>
                    {
                        SetDisplayPartsUI(true);
                    });
                }
            });
        }

        /// <summary>
        /// Reads data.deposit as the coin balance. int.Parse throws if it is not integer text.
        /// Non-200 replies leave mGolden unchanged.
        /// </summary>
        private void RequestMyGolden()
        {
            HttpClient.instance.ReqPostHttp("/urge/account", new Dictionary<string, string>(), (data) =>
            {
                //反序列化 
                var resultJson = JsonMapper.ToObject(data);

                if (resultJson["code"].ToString() == "200")
                {
                    string deposit = resultJson["data"]["deposit"].ToString();
                    mGolden = int.Parse(deposit);
                    UpdateGolden(mGolden);
                }
            });
        }

        /// <summary>
        /// The reply is only applied if the same box is still selected when it arrives. Otherwise
        /// it is dropped, and the box requests again the next time it is shown.
        /// </summary>
        private void RequestAwardList(int boxID)
        {
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("lotteryId", boxID.ToString());

            HttpClient.instance.ReqPostHttp("/urge/lottery/awardList", postData, (data) =>
            {
                if (mCurSelectBoxData != null && mCurSelectBoxData.id == boxID)
                {
                    OnAwardList(data);
                }
            });
        }

        /// <summary>
        /// Asks only for lotteries of type BLIND_BOX. The reply goes to OnLotteryList.
        /// </summary>
        private void RequestSurpriseBox()
        {
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("type", "BLIND_BOX");
            HttpClient.instance.ReqPostHttp("/urge/lottery/list", postData, OnLotteryList);
        }

        #endregion

        #region Response

        /// <summary>
        /// Ignores non-200 replies and empty award arrays. awardDatas is only filled while it is
        /// still null, so a duplicate reply for the same box does not replace data whose has flags
        /// were already updated.
        /// </summary>
        void OnAwardList(string data)
        {
            AwardDataAllInfo dataInfo = JsonMapper.ToObject<AwardDataAllInfo>(data);
            if (dataInfo.code == 200)
            {
                if (dataInfo.data == null || dataInfo.data.Length == 0)
                {
                    return;
                }

                // The reply only fills awardDatas for the box selected when it arrives. Replies
                // for a box that is no longer selected are dropped in RequestAwardList.
                if (mCurSelectBoxData.awardDatas == null)
                {
                    mCurSelectBoxData.awardDatas = dataInfo.data;
                    mUIAwardList.numItems = dataInfo.data.Length;
                }
            }
        }

        /// <summary>
        /// Appends the boxes and picks the requested one by id. For example, with box ids [3, 7, 9]
        /// and DefaultBoxId "7", index 1 is selected; with "5", a tip is shown and index 0 is used.
        /// If the list is empty, nothing is selected and the arrows stay hidden.
        /// </summary>
        void OnLotteryList(string data)
        {
            SurpriseBoxDataAllInfo dataInfo = JsonMapper.ToObject<SurpriseBoxDataAllInfo>(data);
            if (dataInfo.code == 200)
            {
                int newBoxId = -1;
                SurpriseBoxData newSurprise = null;

                if (mSceneParam != null)
                {
                    if (!string.IsNullOrEmpty(mSceneParam.DefaultBoxId))
                    {
                        newBoxId = int.Parse(mSceneParam.DefaultBoxId);
                    }
                }

                for (int i = 0; i < dataInfo.data.Length; i++)
                {
                    mSurpriseBoxList.Add(dataInfo.data[i]);

                    if (newBoxId > -1)
                    {
                        if (mSurpriseBoxList[i].id == newBoxId)
                        {
                            newSurprise = mSurpriseBoxList[i];
                            mSelectBoxIndex = i;
                        }
                    }
                }

                if (newSurprise == null && newBoxId > -1)
                {
                    Tips.Ins.Show("此盲盒已下架了", 1);
                }


                if (mSurpriseBoxList.Count > 0)
                {
                    if (newSurprise != null && newBoxId > -1)
                    {
                        mCurSelectBoxData = newSurprise;
                    }
                    else
                    {
                        mSelectBoxIndex = 0;
                        mCurSelectBoxData = mSurpriseBoxList[mSelectBoxIndex];
                    }

                    RefreshSurpriseBoxUI();
                }

                if (mSurpriseBoxList.Count > 1)
                {
                    mGroupNextPrev.visible = true;
                }
                else
                {
                    mGroupNextPrev.visible = false;
                }
            }
        }

        //下载图片
        IEnumerator LoadAwardThumb(AwardData[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                yield return GetTexture2D(data[i].image, (mTex) =>
                {
                    if (mTex != null)
                    {
                        NTexture texture = new NTexture(mTex);
                    }
                });
            }
        }

        /// <summary>
        /// Uses the cached file if one exists under cachePath with the same file name, otherwise
        /// the given URL. The request times out after 5 seconds. On error the callback receives
        /// null. On success it receives the texture, and the raw bytes are written to the cache
        /// only if no file was there.
        /// </summary>
        private IEnumerator GetTexture2D(string path, Action<Texture2D> complete)
        {
            string fileName = Path.GetFileName(path);
            string cacheTexName = cachePath + fileName;

            if (File.Exists(cacheTexName))
            {
                path = "file:///" + cacheTexName;
            }

            using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(path))
            {
                uwr.timeout = 5;
                yield return uwr.SendWebRequest();
                if (uwr.error != null)
                {
                    DebugHelper.LogError("Get Texure Error----" + path + "-----" + uwr.error);
                    complete?.Invoke(null);
                }
                else
                {
                    Texture2D tex2d = DownloadHandlerTexture.GetContent(uwr);
                    complete?.Invoke(tex2d);

                    if (!File.Exists(cacheTexName))
                    {
                        File.WriteAllBytes(cacheTexName, uwr.downloadHandler.data);
                    }
                }
            }
        }

        #endregion
    }
}
