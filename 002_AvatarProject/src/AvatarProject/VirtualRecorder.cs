/*
 * Drives a scene for recording a short avatar video. Start builds the menu, the crop sliders and
 * the action, music, background and text-effect pages. Open requests the user's avatar, and only
 * after its dress event does showAllPage create the render image and the record page and show the
 * selected page. Each frame, Update ticks the pages and, unless publishing, moves the playhead in
 * m_miniCrop.recordIndex on a 0 to 100 scale, copying it to the music page as a 0 to 1 PlayPoint.
 * Reset undoes that setup and nulls the pages.
 */
using FairyGUI;
using LitJson;
using UnityEngine;
namespace AvatarProject
{
    /// <summary>
    /// Scene id 26 is the same id passed to each analytics call below.
    /// </summary>
    [SceneHandler(26, "VirtualRecorderPackage", "VirtualRecorderMain", SceneData.SceneMode.DontUseCommoneScene)]
    public class VirtualRecorder : BaseScene
    {
        /// <summary>
        /// selectIndex picks the page Open shows first and is clamped to the last page.
        /// </summary>
        public class VirtualRecorderParam : SceneParam
        {
            public NativeGallery.EOpenType OpenType;
            public int selectIndex = 0;
        }
        /// <summary>
        /// Selects how Update moves the playhead each frame.
        /// </summary>
        public enum PlayState
        {
            Playing,
            Recording,
            Pause
        }
        //页面索引
        public const int PageActionIndex = 0, PageMusicIndex = 1, PageBgIndex = 2, PageTextEffectIndex = 3, PageRecordIndex = 4;
        //公共资源页加载
        VirtualRecorderCommonPage m_commonPage = null;
        /// <summary>
        /// The pages are created in Start but get their content from InitPage only once the avatar
        /// is shown; Reset nulls them all.
        /// </summary>
        public ActionPage m_actionPage = null;
        public MusicPage m_musicPage = null;
        /// <summary>
        /// Stays null until showAllPage runs after the avatar's dress event, which is why publish,
        /// back and Update check it.
        /// </summary>
        public VideoRECPage m_videoRECPage = null;
        public VirtualBgPage m_virtualBgPage = null;
        public TextEffectPage m_textEffectPage = null;
        //公共资源
        RenderImage m_renderImg = null;
        GameObject m_avatar = null;
        GButton m_backBtn = null;
        GButton m_finishBtn = null;
        GList m_menuList = null;
        /// <summary>
        /// Holds the crop range as LeftVal and RightVal from 0 to 1, and the recordIndex playhead
        /// slider, whose value runs from 0 to 100.
        /// </summary>
        public MiniCrop m_miniCrop = null;
        MusicCrop m_musicCrop = null;
        //人物是否加载完毕
        public bool m_isDressOver = false;
        private GObject pausePlay;
        private GObject unpausePlay;
        private GObject recordMask;
        AnimComponent animComponent = null;
        /// <summary>
        /// While true, Update stops moving the playhead; OnClickPublish and SetPublickVideoState
        /// set it and OnApplicationUnPause clears it.
        /// </summary>
        bool m_isPulish = false;
        /// <summary>
        /// ShowPage and OnClickUnPasuePlay set this to Playing, OnClickPasuePlay sets it to Pause.
        /// </summary>
        public PlayState CurPlayState = PlayState.Playing;

        public override void Start(SceneParam param)
        {
            // Reset removes this handler again.
            NativeMsgManager.Instance.OnBackPress.Add(OnBackPressed);
            //初始化人物UserMask
            AvatarManager.instance.InitHumanAction();
            CurrentCom.MakeFullScreen(true);
            m_commonPage = new VirtualRecorderCommonPage(CurrentCom);
            //初始化菜单栏和底部按钮
            m_menuList = CurrentCom.GetChild("MenuList").asList;
            m_menuList.onClickItem.Add(OnMenuClick);
            m_backBtn = CurrentCom.GetChild("CloseBtn").asButton;
            m_backBtn.onClick.Add(OnClickClose);
            m_finishBtn = CurrentCom.GetChild("FinishBtn").asButton;
            m_finishBtn.onClick.Add(OnClickPublish);
            //初始化下拽条
            m_miniCrop = new MiniCrop(CurrentCom.GetChild("ActionSlider").asCom);
            //初始化移动滑动条
            m_musicCrop = new MusicCrop(CurrentCom.GetChild("MusicSlider").asCom, m_miniCrop);
            // The crops are built before the pages because MusicCrop takes m_miniCrop and
            // MusicPage takes m_musicCrop.
            m_actionPage = new ActionPage();
            m_musicPage = new MusicPage(m_musicCrop);
            m_virtualBgPage = new VirtualBgPage();
            m_textEffectPage = new TextEffectPage();

            unpausePlay = CurrentCom.GetChild("unpausePlay");
            pausePlay = CurrentCom.GetChild("pausePlay");
            recordMask = (CurrentCom.GetChild("RecordPanel")).asCom.GetChild("recordMask");
            unpausePlay.onClick.Add(OnClickUnPasuePlay);
            pausePlay.onClick.Add(OnClickPasuePlay);
            // The unpause button and record mask start hidden; OnClickPasuePlay shows the unpause
            // button.
            unpausePlay.visible = false;
            recordMask.visible = false;
            // Touching the playhead grip pauses playback, so Update's Pause branch takes the
            // dragged value as the play point.
            GObject _recordIndexGrip = m_miniCrop.recordIndex.GetChild("grip");
            _recordIndexGrip.onTouchBegin.Add(onTouchBeginRecordIndex);
            _recordIndexGrip.onTouchEnd.Add(onTouchEndRecordIndex);
            AvatarManager.Manager<FantasticShowManager>().AddVirtualRECRef(this);
            base.Start(param);
        }

        public void SetPublickVideoState(bool isPulish)
        {
            m_isPulish = isPulish;
        }

        public override void Open(SceneParam sceneParam = null)
        {
            base.Open(sceneParam);
            //显示loading
            AvatarManager.Manager<LoadingManager>().Show(1f, 5000);
            m_miniCrop.Reset();
            // True only when a main avatar already exists; showAllPage hides the loading screen
            // only in that case.
            m_isDressOver = AvatarManager.Manager<AvatarCreater>().MainAvatar != null;
            int _selectIndex = 0;
            VirtualRecorderParam _param = sceneParam as VirtualRecorderParam;
            if (_param != null)
                _selectIndex = Mathf.Min(_param.selectIndex, m_commonPage.GetPageCount() - 1);
            m_commonPage.SetPageCtrl(_selectIndex);
            m_menuList.GetChildAt(_selectIndex).asButton.selected = true;
            //监听试衣生成
            EventManager.instance.RemoveListener<DressOverEvent>(OnAvatarDressOver);
            EventManager.instance.AddListener<DressOverEvent>(OnAvatarDressOver);
            EventManager.instance.AddListener<MiniCropRightDragEnd>(onMiniCropRightDragEnd);
            EventManager.instance.AddListener<MiniCropLeftDragEnd>(onMiniCropLeftDragEnd);
            // The argument is unused; this only requests the avatar.
            InitCom(0);
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.VirtualRecorderOpen, 26, null, EAnalysisPlatform.UMeng);
        }

        void InitCom(int seq)
        {
            InitAvatar();
        }

        void OnAvatarDressOver(DressOverEvent e)
        {
            // Dress events are ignored while the scene is not running and for avatars not tagged
            // Player.
            if (MIsRunning)
            {
                if (e.AvatarObj.CompareTag("Player"))
                {
                    DebugHelper.Log("VitualRecord OnAvatarDressOver");
                    // Dropping any pending call before scheduling a new one means dress events
                    // that arrive close together lead to one OnAvatarShow.
                    AvatarManager.Manager<TimerManager>().RemoveTimer(OnAvatarShow);
                    AvatarManager.Manager<TimerManager>().AddFramer(2, 1, OnAvatarShow);
                }
            }
        }

        void OnAvatarShow(int seq)
        {
            // m_avatar is set only by the GetAvatar callback, so nothing happens if the dress
            // event comes first. showAllPage deactivates the avatar at its end, so it is activated
            // again after that.
            if (m_avatar != null)
            {
                showAllPage(0);
                m_avatar.CustomSetActive(true);
            }
        }

        void onMiniCropLeftDragEnd(MiniCropLeftDragEnd _val)
        {
            playByCrop();
        }

        void onMiniCropRightDragEnd(MiniCropRightDragEnd _val)
        {
            playByCrop();
        }

        void InitAvatar()
        {
            AvatarManager.instance.Rate = 60f;
            // The callback keeps the new avatar hidden until OnAvatarShow, turns on its animation
            // components and stores its AnimComponent.
            AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, (savatar) =>
            {
                m_avatar = savatar.go;
                m_avatar.CustomSetActive(false);
                AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimComponentEnabled(m_avatar, true);
                AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimatorEnabled(m_avatar, true);
                animComponent = m_avatar.GetComponent<AnimComponent>();
                animComponent.PlayActionClip("");
                savatar.go.transform.localEulerAngles = new Vector3(-11.46f, 180, 0);
            }, AvatarManager.instance.UserInfo.uid.ToString(), new Vector3(0, 0f, 8f), Vector3.one * 1.5f, Vector3.up * 180f, null, EExpAvatarType.OnlyBS);
        }

        void showAllPage(int reg)
        {
            //加载roleimage
            m_renderImg = new RenderImage(CurrentCom.GetChild("Role").asGraph, true);
            //序列化视频页
            m_videoRECPage = new VideoRECPage(m_miniCrop, m_musicPage, m_renderImg.RenderTexture);
            // The record page takes the render image's texture, so the render image must exist
            // first; both are created anew on each call.
            m_videoRECPage.Reset();
            m_renderImg.StartRender(m_avatar.transform, new Vector3(0, 0.9f, 5.32f));
            InitPage();
            ShowPage();
            m_avatar.CustomSetActive(false);

            // If no avatar existed when Open ran, the loading screen is not hidden here.
            if (m_isDressOver)
            {
                if (AvatarManager.Manager<ScreenShotManager>().ScreenShotTex.CheckActionTex())
                    AvatarManager.Manager<LoadingManager>().Hide();
            }
            m_videoRECPage.SetDefaultMicAudio();
        }

        void InitPage()
        {
            m_actionPage.InitPage(m_commonPage, m_avatar);
            m_musicPage.InitPage(m_commonPage);
            m_virtualBgPage.InitPage(m_commonPage);
            m_videoRECPage.InitPage(m_commonPage, m_avatar);
            m_textEffectPage.InitPage(m_commonPage);
        }

        void ShowPage()
        {
            // Each case sets the recorder state, Playback on the record page and none elsewhere,
            // shows the chosen page and closes some of the background, record and text-effect
            // pages.
            switch (m_commonPage.GetPageCtrlIndex())
            {
                case PageActionIndex:
                    RecorderFactory.instance.SwitchRecorderState(REC_STATE.State_NONE);
                    m_actionPage.ShowPage();
                    m_virtualBgPage.ClosePage();
                    m_videoRECPage.ClosePage();
                    m_textEffectPage.ClosePage();
                    break;
                case PageMusicIndex:
                    RecorderFactory.instance.SwitchRecorderState(REC_STATE.State_NONE);
                    m_musicPage.ShowPage();
                    m_virtualBgPage.ClosePage();
                    m_videoRECPage.ClosePage();
                    m_textEffectPage.ClosePage();
                    break;
                case PageBgIndex:
                    RecorderFactory.instance.SwitchRecorderState(REC_STATE.State_NONE);
                    m_virtualBgPage.ShowPage();
                    m_videoRECPage.ClosePage();
                    m_textEffectPage.ClosePage();
                    break;
                case PageRecordIndex:
                    RecorderFactory.instance.SwitchRecorderState(REC_STATE.State_Playback);
                    m_videoRECPage.ShowPage();
                    m_virtualBgPage.ClosePage();
                    m_textEffectPage.ClosePage();
                    break;
                case PageTextEffectIndex:
                    RecorderFactory.instance.SwitchRecorderState(REC_STATE.State_NONE);
                    m_textEffectPage.ShowPage();
                    m_videoRECPage.ClosePage();
                    m_virtualBgPage.ClosePage();
                    break;
                default:
                    break;
            }
            DebugHelper.Log(m_commonPage.GetPageCtrlIndex());
            // The record page shows the record playhead and the other pages the play playhead; the
            // music mode bar appears only on the music page when a track is chosen.
            m_miniCrop.recordIndex.visible = m_commonPage.GetPageCtrlIndex() == PageRecordIndex;
            m_miniCrop.playIndex.visible = m_commonPage.GetPageCtrlIndex() != PageRecordIndex;
            m_miniCrop.musicMode.visible = m_commonPage.GetPageCtrlIndex() == PageMusicIndex && !m_musicPage.IsNoneMusic();
            // On the record page the slider resumes from the music play point, so a PlayPoint of
            // 0.35 puts it at 35; on other pages the music resumes instead.
            if (m_commonPage.GetPageCtrlIndex() == PageRecordIndex)
            {
                m_miniCrop.recordIndex.value = m_musicPage.PlayPoint * 100f;
            }
            else
                m_musicPage.UnPause();
            // Any page switch clears a pause, leaving CurPlayState at Playing.
            unpausePlay.visible = false;
            CurPlayState = PlayState.Playing;
            m_virtualBgPage.ResumeGif();
        }

        void OnMenuClick(EventContext context)
        {
            // Menu buttons are named by their page index, which int.Parse reads, so a name that is
            // not a number throws. Clicking the current page does nothing.
            int _name = int.Parse(((GButton)context.data).name);
            DebugHelper.Log("name: " + _name + "   " + m_commonPage.GetPageCtrlIndex());
            if (m_commonPage.IsSelectPage(_name))
                return;
            DebugHelper.Log("change");
            m_commonPage.SetPageCtrl(_name);
            ShowPage();
        }

        public override void OnClickClose()
        {
            // Confirming returns to the native app; the cancel callback does nothing.
            ConfirmScene.Ins.Show("还没完成呢，确定关闭吗？", () =>
             {
                 NativeMsgManager.Instance.BackToNative();
             }, "退出", "继续", () => { });
        }

        /// <summary>
        /// Acts only on the first resume after a publish, and calls ShowPage to restart the current
        /// page unless playback was paused.
        /// </summary>
        internal void OnApplicationUnPause()
        {
            Debug.LogWarning("奇妙秀从其他界面回来");
            if(m_isPulish)
            {
                m_isPulish = false;
                if(CurPlayState == PlayState.Playing)
                {
                    ShowPage();
                }
            }
        }

        void OnClickPublish()
        {
            // Nothing is recorded before the avatar has loaded and the record page is built.
            if (m_videoRECPage == null)
                return;
            // Pauses music and background animation; setting m_isPulish below keeps Update from
            // moving the playhead while publishing.
            m_musicPage.Pause();
            m_virtualBgPage.StopGif();
            AvatarManager.Manager<LoadingManager>().Show(0.5f, 500000);
            m_videoRECPage.ClickPublish();

            //统计
            m_isPulish = true;
            UserAnalysisData param = new UserAnalysisData();
            // The analytics value records whether expression tracing was on.
            param.value = m_videoRECPage.IsTraceExpression? "on": "off";
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.VirtualRecorderComplete, 26, param, EAnalysisPlatform.UMeng);
        }

        public void OnClickUnPasuePlay()
        {
            unpausePlay.visible = false;
            m_musicPage.UnPauseByRecord();
            m_virtualBgPage.ResumeGif();
            CurPlayState = PlayState.Playing;
        }

        public void OnClickPasuePlay()
        {
            // Pausing applies only on the record page.
            if (m_commonPage.GetPageCtrlIndex() != PageRecordIndex) return;
            unpausePlay.visible = true;
            m_musicPage.Pause();
            m_virtualBgPage.StopGif();

            CurPlayState = PlayState.Pause;
        }

        void onTouchBeginRecordIndex()
        {
            OnClickPasuePlay();
        }

        void onTouchEndRecordIndex()
        {
        }

        public override void Update()
        {
            base.Update();
            if (m_actionPage != null)
                m_actionPage.Update();
            if (m_musicPage != null)
                m_musicPage.Update();
            if (m_videoRECPage != null)
                m_videoRECPage.Update();
            if (m_virtualBgPage != null)
                m_virtualBgPage.Update();
            if (m_miniCrop != null)
                m_miniCrop.Update();
            if (m_commonPage != null)
                m_commonPage.Update();
            // Playing: the playhead gains 100/15 units per second, so going from 0 to 100 takes 15
            // seconds, about 0.11 per frame at 60 fps. Past RightVal it wraps to LeftVal and the
            // crop restarts, so a crop of 0.2 to 0.6 loops from 20 to 60 every 6 seconds.
            if (!m_isPulish)
            {
                switch (CurPlayState)
                {
                    case PlayState.Playing:
                        if (m_miniCrop != null)
                        {
                            float _time = m_miniCrop.recordIndex.value + Time.deltaTime * 100f / 15f;
                            if (_time > m_miniCrop.RightVal * 100f)
                            {
                                _time = m_miniCrop.LeftVal * 100f;
                                m_musicPage.PlayPoint = _time / 100f;
                                m_miniCrop.recordIndex.value = _time;
                                playByCrop();
                            }
                            else
                            {
                                m_musicPage.PlayPoint = _time / 100f;
                                m_miniCrop.recordIndex.value = _time;
                            }
                        }
                        if (m_musicCrop != null)
                            m_musicCrop.RenderPlayTrace();
                        break;
                    // Paused: the play point follows the slider, which the user may be dragging.
                    case PlayState.Pause:
                        //暂停中
                        m_musicPage.PlayPoint = m_miniCrop.recordIndex.value / 100f;
                        break;
                    // Recording: the playhead advances at the same rate but stops at 100 instead
                    // of looping.
                    case PlayState.Recording:
                        float _top = m_miniCrop.recordIndex.value + Time.deltaTime * 100f / 15f;
                        if (_top > 100)
                            _top = 100f;
                        m_musicPage.PlayPoint = _top / 100f;
                        m_miniCrop.recordIndex.value = _top;
                        break;
                }
            }

        }

        /// <summary>
        /// Moves the playhead to the crop's left edge; playByCrop does that again and restarts the
        /// music from the crop.
        /// </summary>
        public void RePlay()
        {
            //重新播放把进度设置到开始位置
            m_miniCrop.recordIndex.value = m_miniCrop.LeftVal * 100f;
            m_musicPage.PlayPoint = m_miniCrop.LeftVal;
            playByCrop();
        }


        private void playByCrop()
        {
            // The slider is set first so PlayPoint comes from the left edge: a LeftVal of 0.25
            // gives value 25 and a PlayPoint of 0.25.
            m_miniCrop.recordIndex.value = m_miniCrop.LeftVal * 100f;
            m_musicPage.PlayByCrop();
            m_musicPage.PlayPoint = m_miniCrop.recordIndex.value / 100f;
        }

        //监听返回键盘事件
        private void OnBackPressed()
        {
            //不支持在loading中返回
            // Before the avatar has loaded there is no record page yet, which counts as loading.
            if (m_videoRECPage == null || m_videoRECPage.Loading)
                return;
            //切场景中不能获得回退键盘事件
            if (AvatarManager.Manager<SceneManager>().CurrentOpenType != SceneData.ESceneName.VirtualRecorder)
                return;
            DebugHelper.Log("Virtual Recorder Back Pressed");
            OnClickClose();
        }

        /// <summary>
        /// Open uses m_miniCrop and m_commonPage, which this nulls and only Start creates, so Start
        /// must run again before the next Open.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, 26, new UserAnalysisData() { inTime = InTime, outTime = OutTime }, EAnalysisPlatform.UMeng);
            EventManager.instance.RemoveListener<DressOverEvent>(OnAvatarDressOver);
            EventManager.instance.RemoveListener<MiniCropLeftDragEnd>(onMiniCropLeftDragEnd);
            EventManager.instance.RemoveListener<MiniCropRightDragEnd>(onMiniCropRightDragEnd);
            AvatarManager.Manager<AvatarCreater>().FaceRecgnizeOn = false;
            //魔法电影场景关闭时,释放录屏管理器ReleaseRECManager
            AvatarManager.Manager<FantasticShowManager>().ReleaseRECManager();
            // The render image must stop rendering before it is disposed. Both it and the pages'
            // content exist only once the avatar was shown (showAllPage).
            if (m_renderImg != null)
            {
                m_renderImg.EndRender();
                m_renderImg.Dispose();
                m_commonPage.Clear();
                m_musicPage.Clear();
                m_actionPage.Clear();
                m_videoRECPage.Clear();
                m_virtualBgPage.Clear();
                m_textEffectPage.Clear();
            }

            //防止前后场景切换产生错误
            m_renderImg = null;
            m_commonPage = null;
            m_actionPage = null;
            m_musicPage = null;
            m_videoRECPage = null;
            m_virtualBgPage = null;
            m_textEffectPage = null;
            // m_musicCrop was built on m_miniCrop and is cleared while that one is still set.
            m_musicCrop.Clear();
            m_miniCrop.Clear();
            m_miniCrop = null;
            m_musicCrop = null;
            animComponent = null;
            // The shared main avatar is only deactivated here.
            GameObject _aa = AvatarManager.Manager<AvatarCreater>().MainAvatar;
            _aa?.CustomSetActive(false);

            NativeMsgManager.Instance.OnBackPress.Remove(OnBackPressed);
        }
    }
}
