/*
 * Shows a user's homepage: profile text, follow state, and a rendered 3D avatar that plays random
 * idle clips. Open shows the loading view, registers the back-press handler and works out which
 * user to show. A network check then either fetches the profile over HTTP or, when offline, falls
 * back to the local user's own page or leaves the scene. CommonLoginFunc asks AvatarCreater for
 * the avatar, and the DressOverEvent that follows leads to SetComProperty, which starts rendering,
 * fills in the profile and hides the loading view two frames later. From then on, Update plays a
 * random idle clip on the user's own page whenever the previous clip has finished and ten seconds
 * have passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace AvatarProject
{
    [SceneHandler(SceneData.ESceneName.PersonAgeScene, "HomepagePackage", "HomepageComponent",SceneData.SceneMode.DontDestory | SceneData.SceneMode.DontUseCommoneScene | SceneData.SceneMode.DontUseLoading)]
    public class PersonAgeScene : BaseScene
    {
        /// <summary>
        /// Maximum number of characters of the location shown before LimitStrLen cuts it and
        /// appends "...".
        /// </summary>
        private const int mMaxLocationStrLen = 5;
        /// <summary>
        /// Scene parameter naming the user whose page to open; when no parameter is passed,
        /// LoginScene falls back to the signed-in user.
        /// </summary>
        public class PersonAgeParam : SceneParam
        {
            public string UserID;
        }
        /// <summary>
        /// Static, so the last parameter passed to Open is shared by every instance; GetHttpRequest
        /// reads it again to decide between the self and others layouts.
        /// </summary>
        private static PersonAgeParam mPanelParam;
        /// <summary>
        /// Profile of the shown user, filled by the HTTP response. It stays null until then, and
        /// the follow button and ShowHomePageData skip their work while it is null.
        /// </summary>
        private S2CCommonData mData;

        /// <summary>
        /// Blocks a second tap on the entry buttons once one has started a request or navigation;
        /// only Open sets it back to false.
        /// </summary>
        private bool clickRight = false;
        
        //基本信息
        private GTextField mName;
        private GButton mAgeInfo;
        private GButton mStarInfo;
        private GButton mLocalInfo;
        
        private Controller mBaseInfoCtrl;
        private GTextField mDesc;
        private GGroup mDescGroup;
        private GGroup mHeadGroup;
        private GGraph mHolder;

        private GLoader mBG;
        private GButton mSetting;
        private GButton mBackBtn;
        private GButton mAttentionBtn;
        private Controller mPageShowController;
        private Controller mFollowDisplayCtrl;
        private GTextField mFansInfo;
        private string mUID;

        private RenderImage mRenderImage;
        private RotateAvatar mRotater;
        private GameObject mAvatarObj;
        private AnimComponent mAnim;
        public bool IsSelf = false;
        private GButton momentBtn;

        #region Avatar Components
        /// <summary>
        /// Set as soon as any avatar tagged "Player" finishes dressing, even when another scene is
        /// open, so a later CheckHeadAndPosInLocal can bind the main player.
        /// </summary>
        private bool isDressed = false;
        #endregion

        #region Simulation 

        /// <summary>
        /// Copy of the main camera made by GenerateCamera; its culling mask is zero, so it renders
        /// no layers.
        /// </summary>
        private Camera touchCamera;
        private bool isTouched = false;
        /// <summary>
        /// Set once the self avatar has been fetched; here it is only written to the log in
        /// CheckHeadAndPosInLocal.
        /// </summary>
        private bool isReady = false;
        private float lastTime;
        private bool idleComplete = false;
        /// <summary>
        /// Seconds of unscaled time that must pass after an idle clip completes before Update
        /// starts the next one.
        /// </summary>
        private int timeInterval = 10;
        /// <summary>
        /// Pool for Update's random choice; Random.Range with int bounds excludes the upper bound,
        /// so indexes 0 to 4 are all reachable.
        /// </summary>
        private string[] idleActions =
        {
            "FBX-idle01", "FBX-idle02", "FBX-idle03", "FBX-idle04", "FBX-idle05"
        };
        /// <summary>
        /// Callback given to ChangeAction. It marks the clip as done and restarts the interval
        /// timer, so the next idle clip waits a full interval.
        /// </summary>
        private Action OnComplete;
        #endregion

        /// <summary>
        /// Subscribes once, at init, and the subscription stays in place across opens;
        /// OnAvatarDressOver itself checks whether this scene is the current one.
        /// </summary>
        public override void Init()
        {
            base.Init();
            EventManager.instance.AddListener<DressOverEvent>(OnAvatarDressOver);
        }

        /// <summary>
        /// The back-press list is shared with other scenes, so this handler does nothing unless
        /// this scene is the one currently open.
        /// </summary>
        private void OnBackPressed()
        {
            var curScene = AvatarManager.Manager<SceneManager>().CurrentOpenType;
            if (curScene != SceneData.ESceneName.PersonAgeScene) return;
            DebugHelper.Log($"PersonAgeScene Back Pressed");
            NativeMsgManager.Instance.BackToNative();
        }

        /// <summary>
        /// The dress-over event is raised for every avatar, so the handler filters it. A "Player"
        /// tag marks the main player and leads to CheckHeadAndPosInLocal. The screenshot clone is
        /// ignored. When the page belongs to someone else, the event's avatar is kept as mAvatarObj
        /// and rendered with self set to false.
        /// </summary>
        private void OnAvatarDressOver(DressOverEvent e)
        {
            if (e.AvatarObj.CompareTag("Player")) isDressed = true;
            if (AvatarManager.Manager<SceneManager>().CurrentOpenType != SceneData.ESceneName.PersonAgeScene) return;
            
            if (e.AvatarObj.CompareTag("Player"))
            {
                CheckHeadAndPosInLocal(true,false);
            }
            
            if (e.AvatarObj == AvatarManager.Manager<ScreenShotManager>().AvatarClone) return;
            if (!String.Equals(mUID, MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString()))
            {
                mAvatarObj = e.AvatarObj;
                SetAvatarAnim(mAvatarObj,true);
                SetComProperty(false, mAvatarObj.transform);
            }
        }

        /// <summary>
        /// Binds the UI children and button handlers once. Both edit entry buttons post the same
        /// material check before switching scenes, so any panel already open is refreshed with the
        /// cleared data.
        /// </summary>
        public override void SelfInit()
        {
            base.SelfInit();
            
            mPageShowController = CurrentCom.GetController("PageShowController");
            
            CurrentCom.GetChild("FaceEditEntryBtn").asButton.onClick.Set(() =>
            {
                if(clickRight)
                    return;
                clickRight = true;
                // The response lists material types with new content; each listed type that parses
                // has its cached back data cleared, and any open dress or face panel reloads that
                // type.
                HttpClient.instance.ReqPostHttp("/material/check/new", new Dictionary<string, string>(), json =>
                {
                    BackNewRES temp = JsonUtility.FromJson<BackNewRES>(json);
                    if (temp.data != null && temp.data.Count != 0)
                    {
                        List<string> tmplist = temp.data;
                        for (int i = 0; i < tmplist.Count; i++)
                        {
                            // Names not in SERVERMATTYPE are skipped.
                            SERVERMATTYPE type;
                            if (!Enum.TryParse(tmplist[i], out type))
                            {
                                continue;
                            }
                            AvatarManager.Manager<BackDataMgr>().ClearDic(type);
                            if (AvatarManager.Manager<SceneManager>().IsContainPanel(SceneData.ESceneName.AvatarChangeDress))
                            {
                                AvatarManager.Manager<SceneManager>().GetPanel<AvatarChangeDress>().RefreshBackDataHandler(type);
                            }
                            if (AvatarManager.Manager<SceneManager>().IsContainPanel(SceneData.ESceneName.FaceChangeScene))
                            {
                                AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().RefreshBackList(type);
                            }
                        }
                    }
                    // The scene switch happens whatever the response contained, including an empty
                    // or null list.
                    AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.FaceChangeScene,new FaceChangeScene.PitchFaceParam{isFromNative = false});
                });
            });
            
            CurrentCom.GetChild("DressEntryBtn").asButton.onClick.Set(() =>
            {
                if(clickRight)
                    return;
                clickRight = true;
                HttpClient.instance.ReqPostHttp("/material/check/new", new Dictionary<string, string>(), json =>
                {
                    BackNewRES temp = JsonUtility.FromJson<BackNewRES>(json);
                    if (temp.data != null && temp.data.Count != 0)
                    {
                        List<string> tmplist = temp.data;
                        for (int i = 0; i < tmplist.Count; i++)
                        {
                            SERVERMATTYPE type;
                            if (!Enum.TryParse(tmplist[i], out type))
                            {
                                continue;
                            }
                            AvatarManager.Manager<BackDataMgr>().ClearDic(type);
                            if (AvatarManager.Manager<SceneManager>().IsContainPanel(SceneData.ESceneName.AvatarChangeDress))
                            {
                                AvatarManager.Manager<SceneManager>().GetPanel<AvatarChangeDress>().RefreshBackDataHandler(type);
                            }
                            if (AvatarManager.Manager<SceneManager>().IsContainPanel(SceneData.ESceneName.FaceChangeScene))
                            {
                                AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().RefreshBackList(type);
                            }
                        }
                    }
                    AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.AvatarChangeDress);
                });
            });
            
            mSetting = CurrentCom.GetChild("SettingBtn").asButton;
            mName = CurrentCom.GetChild("NameTxt").asTextField;
            mName.text = "";
            //基础信息
            mBaseInfoCtrl = CurrentCom.GetChild("BaseInfoGroup").asCom.GetController("BaseInfoCtrl");
            mAgeInfo = CurrentCom.GetChild("BaseInfoGroup").asCom.GetChild("AgeInfo").asButton;
            mStarInfo = CurrentCom.GetChild("BaseInfoGroup").asCom.GetChild("StarInfo").asButton;
            mLocalInfo = CurrentCom.GetChild("BaseInfoGroup").asCom.GetChild("LocalInfo").asButton;
            mDesc = CurrentCom.GetChild("DescTxt").asTextField;
            
            mBG = CurrentCom.GetChild("BG").asLoader;
            // A white texture is set first so the loader has something to show until
            // CommonLoginFunc sets the real background.
            mBG.texture = new NTexture(Texture2D.whiteTexture);
            SetBGCom(mBG);
            
            mDescGroup = CurrentCom.GetChild("DescGroup").asGroup;
            mHolder = CurrentCom.GetChild("RoleHolder").asGraph;
            mHeadGroup = CurrentCom.GetChild("HeadGroup").asGroup;
            mFansInfo = CurrentCom.GetChild("FansInfo").asCom.GetChild("text").asTextField;
            mAttentionBtn = CurrentCom.GetChild("AttentionBtn").asButton;
            mAttentionBtn.onClick.Add(OnClickAttentionBtn);
            mFollowDisplayCtrl = mAttentionBtn.GetController("FollowDisplayController");
            
            momentBtn = CurrentCom.GetChild("MomentEntryBtn").asButton;
            momentBtn.visible = true;
            momentBtn.onClick.Set(() =>
            {
                if(clickRight)
                    return;
                clickRight = true;
                
                // Opens the native moments page for the shown user's id.
                CallNative.Instance.Navigate(1002,mUID);
            });
            
            // The avatar is drawn into the RoleHolder graph, while rotation input is read from the
            // BG object with a factor of 0.2.
            mRenderImage = new RenderImage(mHolder, true);
            mRotater = new RotateAvatar(CurrentCom.GetChild("BG"),0.2f);

            mSetting.onClick.Set(() =>
            {
                AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.LoadingScene);
                CallNative.Instance.Navigate(1004,null);
            });

            mBackBtn = CurrentCom.GetChild("BackBtn").asButton;
            mBackBtn.onClick.Set(() =>
            {
                NativeMsgManager.Instance.BackToNative();
            });

            CurrentCom.GetChild("BgEntryBtn").asButton.onClick.Set(() =>
            {
                AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.PersonBg);
            });
            
            // Created once here and reused for every ChangeAction call in Update.
            OnComplete = () =>
            {
                idleComplete = true;
                lastTime = Time.unscaledTime;
            };
        }

        /// <summary>
        /// Unfollowing asks for confirmation first, and the confirm button calls the same request;
        /// following is sent right away. Nothing happens before the profile has loaded.
        /// </summary>
        private void OnClickAttentionBtn()
        {
            if (mData != null)
            {
                if (mData.followed)
                {
                    ConfirmScene.Ins.Show($"确定不在关注ta吗？", RequestToSeverFollow, "确定", "取消");
                }
                else
                {
                    RequestToSeverFollow();
                }
            }
        }
        
        void RequestToSeverFollow()
        {
            // The constructor is given the wanted new state, the opposite of the current one. The
            // uid string must parse as an int, or int.Parse throws before the request is sent.
            new FollowRequest(!mData.followed)
            {
                fUid = int.Parse(mData.uid), 
                OnSuccess = data =>
                {
                    // Runs before the flag flips, so the index chosen from the old value matches
                    // the new state: a followed user (index 1 in ShowHomePageData) now shows index
                    // 0.
                    mFollowDisplayCtrl.selectedIndex = mData.followed ? 0 : 1;  //设置为反。
                    mData.followed = !mData.followed;
                }
            }.Request();
        }
        
        void GenerateCamera()
        {
            //切换场景时会把主场景上的照相机销毁，所以要复制一个
            touchCamera = (GameObject.Instantiate((Camera.main).gameObject) as GameObject).GetComponent<Camera>();
            // Clearing the tag keeps the copy from being returned by Camera.main, and the null
            // target texture makes it draw to the screen.
            touchCamera.tag = "Untagged";
            touchCamera.targetTexture = null;
            touchCamera.cullingMask = 0;
        }

        /// <summary>
        /// Removes the back-press handler added in Open so it does not pile up across opens. The
        /// main player's animation is reset only when the page shown was its own.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
            mRenderImage.EndRender();
            if (IsSelf)
            {
                mMainAnimCom?.ResetAnim();
            }
            NativeMsgManager.Instance.OnBackPress.Remove(OnBackPressed);
        }

        /// <summary>
        /// Undoes the per-open state: it turns multi-touch back on (SetComProperty turns it off),
        /// reports the time spent in the scene, releases the viewed avatar, and removes that avatar
        /// from AvatarCreater only when it was not the signed-in user's.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            Input.multiTouchEnabled = true;
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, (int) SceneData.ESceneName.PersonAgeScene, new UserAnalysisData
            {
                inTime = InTime,
                outTime = OutTime
            });
            ResetCom();
            if (!mUID.Equals(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString()))
            {
                AvatarManager.Manager<AvatarCreater>().RemoveAvatar(mUID);
            }
        }

        private GameObject mMainPlayer;
        private AnimComponent mMainAnimCom;
        /// <summary>
        /// Caches the main avatar and its AnimComponent the first time they exist. Until
        /// AvatarCreater has a MainAvatarProperty it returns without change, which is why callers
        /// invoke it again before use.
        /// </summary>
        private void GetMainPlayer()
        {
            if (mMainPlayer != null) return;
            if (AvatarManager.Manager<AvatarCreater>().MainAvatarProperty == null) return;
            mMainPlayer = AvatarManager.Manager<AvatarCreater>().MainAvatar;
            if (mMainPlayer!=null)
            {
                mMainAnimCom = mMainPlayer.GetComponent<AnimComponent>();
            }
        }
        
        /// <summary>
        /// The loading view is shown before anything else; WaitBGLoaded hides it and sets
        /// isLoadingHide, which Update needs before it plays idle clips.
        /// </summary>
        public override void Open(SceneParam sceneParam = null)
        {
            DebugHelper.Log("Person age Scene Loading");
            AvatarManager.Manager<LoadingManager>().Show(1);
            base.Open(sceneParam);
            isLoadingHide = false;
            CurrentCom.MakeFullScreen(true);
            GetMainPlayer();
            NativeMsgManager.Instance.OnBackPress.Add(OnBackPressed);
            clickRight = false;
            // A missing or differently typed parameter gives null, which LoginScene treats as the
            // signed-in user.
            mPanelParam = sceneParam as PersonAgeParam;
            LoginScene();
        }

        private void LoginScene()
        {
            // The id is fixed here, before the network check, because both the offline branch and
            // the HTTP request read it.
            mUID = mPanelParam == null ? MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString() : mPanelParam.UserID.ToString();
            NetWorkCheck.CheckNetworkStatus(CheckNetworkStatus);
        }

        /// <summary>
        /// Offline on one's own page, the locally stored user info is copied into any profile
        /// already loaded and the self page is shown. Offline on another user's page, the scene
        /// switches to loading and control goes back to native. Any other reachability value does
        /// nothing.
        /// </summary>
        private void CheckNetworkStatus(NetworkReachability obj)
        {
            switch (obj)
            {
                case NetworkReachability.NotReachable:
                    if (mUID == MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString())
                    {
                        Tips.Ins.Show("网络异常，请检查网络设置", 1);
                        if (mData != null)
                        {
                            mData.CopyFrom(MonoSingleton<AvatarManager>.instance.UserInfo);
                        }
                        mPageShowController.selectedIndex = 0;
                        EnterSelfHomepage();
                    }
                    else
                    {
                        Tips.Ins.Show("网络异常，请检查网络设置", 1);
                        AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.LoadingScene);
                        CallNative.Instance.OnBackPressed();
                    }
                    break;
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    GetHttpRequest();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The layout choice compares the parameter's id with the signed-in uid, so a parameter
        /// naming oneself still gets the self page.
        /// </summary>
        private void GetHttpRequest()
        {
            PersonInfoRequest p = new PersonInfoRequest
            {
                uid = mUID
            };
            p.OnSuccess += (PersonInfoS2CDataNew data) =>
            {
                mData = data.data;
                if(mPanelParam != null && !mPanelParam.UserID.Equals(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString()))
                {
                    mPageShowController.selectedIndex = 1;
                    EnterOthersHomepage();
                }
                else
                {
                    mPageShowController.selectedIndex = 0;
                    EnterSelfHomepage();
                }
            };
            p.Request();
        }

        private void EnterSelfHomepage()
        {
            CommonLoginFunc(true);
        }

        private void EnterOthersHomepage()
        {
            CommonLoginFunc(false);
        }
        
        /// <summary>
        /// On one's own page the background comes from null material and the own avatar is fetched.
        /// On another user's page the main player is hidden and their avatar is fetched with no
        /// callback, so their model reaches the scene only through OnAvatarDressOver.
        /// </summary>
        void CommonLoginFunc(bool isSelf)
        {
            IsSelf = isSelf;
            // Reads mData.material for other users, so that path relies on the profile having
            // loaded first.
            MonoSingleton<AvatarTextureManager>.instance.SetBg(mBG, IsSelf ? null : mData.material.bgVal);
            if (isSelf)
            {
                DebugHelper.Log("first time login personagescene");
                AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, savatar =>
                {
                    GetMainPlayer();
                    isReady = true;
                }, mUID);
            }
            else
            {
                if (mMainPlayer != null)
                    mMainPlayer.CustomSetActive(false);
                AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR,null,mUID);
            }
        }


        /// <summary>
        /// Runs only while the scene is running; it re-enables the main player's animation and
        /// binds the main player for display only once it exists and has finished dressing.
        /// </summary>
        private void CheckHeadAndPosInLocal(bool isSelf,bool isNeedUpdate)
        {
            DebugHelper.Log("CheckHeadAndPosInLocal: "+isDressed.ToString()+"  "+isReady.ToString()+"  "+isNeedUpdate.ToString());
            if (!MIsRunning) return;
            GetMainPlayer();
            SetAvatarAnim(mMainPlayer,true);
            
            // Head and pose screenshots are taken only when either cached file is missing on disk;
            // once they are uploaded, SaveTex marks the first install done.
            if (!CFileManager.IsFileExist(AssetsDataPath.PoseTexLocalPath) ||
                !CFileManager.IsFileExist(AssetsDataPath.HeadTexLocalPath))
            {
                AvatarManager.Manager<ScreenShotManager>().ShotAll(isNeedUpdate, SaveTex);
            }
            if (mMainPlayer != null&&isDressed )
            {
                SetComProperty(isSelf, mMainPlayer.transform);
            }
        }

        /// <summary>
        /// Both the Animator and the AnimComponent are switched on for the given object.
        /// </summary>
        private void SetAvatarAnim(GameObject obj,bool state)
        {
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimatorEnabled(obj, true);
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimComponentEnabled(obj, true);
        }
        
        /// <summary>
        /// Binds an avatar to the page: it starts rendering at a fixed camera offset, turns the
        /// model 180 degrees on Y, resets its idle, hands it to the rotator and shows the profile.
        /// Setting idleComplete and lastTime here starts the first ten-second wait for Update.
        /// </summary>
        private void SetComProperty(bool isSelf, Transform avatar)
        {
             // Multi-touch stays off while the avatar is shown; Reset turns it back on.
             Input.multiTouchEnabled = false;

            mRenderImage.StartRender(avatar, new Vector3(0f, 0.91f, 4.45f));

            avatar.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            mAnim = avatar.GetComponent<AnimComponent>();
            mAnim.ResetDefaultIdle();
            mRotater.Avatar = avatar;
            if (mData != null)
            {
                ShowHomePageData(mData, isSelf);
            }

            Coroutines.Run(WaitBGLoaded());
            lastTime = Time.unscaledTime;
            idleComplete = true;
        }
        
        /// <summary>
        /// Waits two frames before hiding the loading view.
        /// </summary>
        IEnumerator WaitBGLoaded() 
        {
            // 视频面板销毁是有延迟
            yield return null;
            yield return null;
            AvatarManager.Manager<LoadingManager>().Hide();
            isLoadingHide = true;
        }

        /// <summary>
        /// Raises the head-and-pose capture for the main player only while the FirstInstall key is
        /// missing or zero. The key becomes 1 only when the head capture succeeds, so a failed
        /// capture is tried again on a later call. AutoDestroyAvatar is false so the main player is
        /// kept.
        /// </summary>
        private void SaveTex()
        {
            GetMainPlayer();
            if( mMainPlayer == null) return;
            
            if (!SaveDataHelper.HasKey("FirstInstall") ||
                SaveDataHelper.GetInt("FirstInstall") == 0)
            {
                //保存形象
                SaveCaptureTexEvent saveCaptureTexEvent = new SaveCaptureTexEvent();
                saveCaptureTexEvent.type = ECaptureTexType.HeadAndPose;
                saveCaptureTexEvent.dataName = "idle";
                saveCaptureTexEvent.isAsync = true;
                saveCaptureTexEvent.AutoDestroyAvatar = false;
                saveCaptureTexEvent.OnHeadSuccess = () =>
                {
                    SaveDataHelper.SetInt("FirstInstall", 1);
                };
                saveCaptureTexEvent.avatar = mMainPlayer.transform;
                EventManager.instance.Raise(saveCaptureTexEvent);
            }
        }

        /// <summary>
        /// Emoji parsing of the name runs 0.1 s after the name is set, and the blend shapes are
        /// reset afterwards when an AnimComponent is bound.
        /// </summary>
        IEnumerator ShowEmojiHandle()
        {
            yield return new WaitForSeconds(0.1f);
            EmojiManager.emojiManagers.TextField(mName);
            mName.AdjustShow(7);
            if (mAnim!=null)
            {
                mAnim.ResetBlendShap();
            }
        }
        
        /// <summary>
        /// Shows the raw text first so the field width can be measured, then caps the width at maxW
        /// and sets the final text from the newline-free description through LimitStrLenByNewLine
        /// with 6 and 30. Replacing newlines writes back into the passed data, so mData keeps the
        /// flattened text.
        /// </summary>
        IEnumerator ShowDescEmojiHandle(S2CCommonData data)
        {
            yield return new WaitForSeconds(0.2f);
            EmojiManager.emojiManagers.TextField(mDesc);
            mDesc.text = data.desc;
            data.desc = data.desc.Replace('\n', ' ');
            LimitStrWidth(mDesc, maxW);
            mDesc.text = StringUtility.LimitStrLenByNewLine(data.desc, 6, 30);
        }

        public void ShowHomePageData(S2CCommonData data,bool isSelf)
        {
            DebugHelper.Log("Show Home Page Data");
            IsSelf = isSelf;
            mName.text = data.name;
            Coroutines.Run(ShowEmojiHandle());

            // A birth of 0 shows age 18. Otherwise birth / 10000 drops the last four digits, and
            // the result is subtracted from the current year with no month or day check.
            int age = data.birth == 0 ? 18 : System.DateTime.Now.Year - data.birth / 10000;
            mAgeInfo.icon = data.gender == 1 ? "ui://HomepagePackage/icon_male"
                : "ui://HomepagePackage/icon_female";
            mAgeInfo.title = string.Format("{0}岁", age);

            // An empty or unknown sign gets the default icon from GetConstellationURL, which
            // matches the default title on the next line.
            mStarInfo.icon = "ui://HomepagePackage/" + GetConstellationURL(data.sign);
            mStarInfo.title = string.IsNullOrEmpty(data.sign) ? "白羊座" : data.sign;
            ShowLocalInfo(GetCityStr(data.city));

            mFansInfo.text = $"粉丝 {data.fansCount} / 关注 {data.focusCount}";

            mFollowDisplayCtrl.selectedIndex = data.followed ? 1 : 0;

            // An empty description hides the description group and selects a different camera
            // type, so the avatar framing depends on whether text is shown.
            if (string.IsNullOrEmpty(data.desc))
            {
                mDescGroup.visible = false;
                AvatarManager.Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.MainCameraToNoneDialog);
            }
            else
            {
                AvatarManager.Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.CameraToPersonAgeScene);
                mDescGroup.visible = true;
                mDesc.text = "";
                Coroutines.Run(ShowDescEmojiHandle(data));
            }
        }

        /// <summary>
        /// Controller page 0 is used for an empty location and page 1 for a present one. For
        /// example, a 7-character city shows its first 5 characters plus "...", and a 5-character
        /// one is shown whole.
        /// </summary>
        private void ShowLocalInfo(string info)
        {
            bool isLocalEmpty = string.IsNullOrEmpty(info);
            mLocalInfo.title = isLocalEmpty ? "" : LimitStrLen(info, mMaxLocationStrLen);
            mBaseInfoCtrl.selectedIndex = isLocalEmpty ? 0 : 1;
        }

        private string GetCityStr(string city)
        {
            // Strips the "autonomous region" suffix (自治区) to keep the city short before the length
            // cap. A missing city stays null, which ShowLocalInfo shows as empty.
            if (city != null && city.Contains("自治区"))
            {
                city = city.Replace("自治区", "");
            }

            return city;
        }
        
        /// <summary>
        /// Makes sure the main player can animate: it enables a disabled Animator and, when no
        /// controller is set, loads "avatarAnim" asynchronously and assigns it in the callback.
        /// </summary>
        private void RunAnimator()
        {
            GetMainPlayer();
            if (mMainPlayer != null)
            {
                DebugHelper.Log("MainAvatar had Created!");
                Animator mAnimator = mMainPlayer.GetComponent<Animator>();
                if (mAnimator == null)
                {
                    DebugHelper.Log("MainAvatar Animator is null!");
                    return;
                }

                if (mAnimator.enabled == false)
                {
                    mAnimator.enabled = true;
                    DebugHelper.Log("MainAvatar Animator is disabled!");
                }

                if (mAnimator.runtimeAnimatorController == null)
                {
                    DebugHelper.Log("MainAvatar runAnimator is null!");
                    AvatarManager.Manager<ResourcesManager>().LoadAsset<RuntimeAnimatorController>("avatarAnim", (obj,abName) =>
                        {
                            mAnimator.runtimeAnimatorController = obj;
                            DebugHelper.Log("MainAvatar runAnimator is assigned");
                        }, ELoadType.Async,false,"App",EResMode.ENoIns);
                }
            }
        }
        
        /// <summary>
        /// Cuts by UTF-16 length, so a 6-character string with len 5 becomes its first 5 characters
        /// followed by "...".
        /// </summary>
        private string LimitStrLen(string str,int len)
        {
            if (str.Length > len)
            {
                str = $"{str.Substring(0, len)}...";
            }

            return str;
        }

        /// <summary>
        /// Only narrows: a field wider than maxW is capped at that width and grows in height
        /// instead, and a narrower one keeps its size.
        /// </summary>
        private void LimitStrWidth(GTextField textField, int maxW)
        {
            if (textField.width > maxW)
            {
                textField.width = maxW;
                textField.maxWidth = maxW;
                textField.autoSize = AutoSizeType.Height;
            }

            mDesc.FlushVars();
        }
        
        /// <summary>
        /// Maps each of the twelve sign names to an icon name in HomepagePackage; any other value,
        /// null included, gets the first sign's icon.
        /// </summary>
        private string GetConstellationURL(string sign)
        {
            string url = "";
            switch (sign)
            {
                case "白羊座":
                    url = "icon_sns_by@3x";
                    break;
                case "金牛座":
                    url = "icon_sns_jn@3x";
                    break;
                case "双子座":
                    url = "icon_sns_sz@3x";
                    break;
                case "巨蟹座":
                    url = "icon_sns_jx@3x";
                    break;
                case "狮子座":
                    url = "icon_sns_shizi@3x";
                    break;
                case "处女座":
                    url = "icon_sns_cn@3x";
                    break;
                case "天秤座":
                    url = "icon_sns_tc@3x";
                    break;
                case "天蝎座":
                    url = "icon_sns_tx@3x";
                    break;
                case "射手座":
                    url = "icon_sns_ss@3x";
                    break;
                case "摩羯座":
                    url = "icon_sns_mj@3x";
                    break;
                case "水瓶座":
                    url = "icon_sns_sp@3x";
                    break;
                case "双鱼座":
                    url = "icon_sns_sy@3x";
                    break;
                default:
                    url = "icon_sns_by@3x";
                    break;
            }

            return url;
        }
        
        /// <summary>
        /// Releases the avatar of another user shown on the page; the main player is never stored
        /// here, so it is not cleared.
        /// </summary>
        private void ResetCom()
        {
            if (mAvatarObj != null)
            {
                AvatarManager.Manager<AvatarCreater>().ClearContext(mAvatarObj);
                mAvatarObj = null;
            }
        }
        
        /// <summary>
        /// Set by WaitBGLoaded once the loading view has been hidden; Update plays no idle clip
        /// before that.
        /// </summary>
        private bool isLoadingHide;
        /// <summary>
        /// Width limit, in pixels, for the description text field.
        /// </summary>
        private const int maxW = 820;
        
        /// <summary>
        /// Plays idle clips only on one's own page, after the loading view is gone, once the
        /// previous clip has completed and at least timeInterval seconds of unscaled time have
        /// passed.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (!IsSelf || !isLoadingHide || !idleComplete || !(Time.unscaledTime - lastTime >= timeInterval))
                return;

            // Cleared before the null check, so without an AnimComponent no new clip is tried
            // until OnComplete or SetComProperty sets the flag again.
            idleComplete = false;
            if (mMainAnimCom == null)
                return;
            mMainAnimCom.ChangeAction(idleActions[UnityEngine.Random.Range(0, idleActions.Length)],OnComplete);
        }
    }
}
