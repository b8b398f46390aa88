/*
 * Drives the UI of a camera capture screen. It looks up buttons and images under a panel
 * GameObject, wires their clicks, and forwards photo, record, camera-switch, aspect and pause
 * actions to handlers the owner registers through RegisteEvent. The owner builds it with the
 * panel, calls Init once, then calls Update every frame to advance the recording clock and detect
 * horizontal swipes. Two flags hold the state: mIsRecordModel says video mode is selected, and
 * mIsRecord says a recording is running. Each path that ends a recording plays the rewind
 * animation and goes through StopRecord, and a native JSON callback refreshes the gallery
 * thumbnail.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace AvatarProject {
    public class RecordPanel_CO {
        /// <summary>
        /// The numeric values double as indices into mAspectSprites and as the int passed to the
        /// resolution handler, so their order must match the sprite array.
        /// </summary>
        public enum AspectType : byte
        {
            SixteenToNine,
            FourToThree,
            FullScreen
        }

        private RectTransform mTipsBtns;
        private Button mTakePhotoBtn;
        private Button mRecordBtn;
        private Button mSwitchCamBtn;
        private Button mRecordTipsBtn;
        private Button mTakePhotoTipsBtn;
        private Button mExitBtn;
        private Button mOpenGalleryBtn;
        private Button mDressEntryBtn;
        private Button mSwitchAspectBtn;
        private Image mRecordImg;
        private ImageCycle mPhotoImg;
        private Text mRecordTimeTxt;
        private GameObject mSavingTip;
        private RawImage mCamTex;
        private RawImage mGalleryPreviewTex;
        private Animator mRecAnim;
        /// <summary>
        /// Trigger-name hashes are computed once in the constructor, so SetTrigger calls need no
        /// string lookup.
        /// </summary>
        private int mAnimFwdID = 0;
        private int mAnimRevID = 0;

        /// <summary>
        /// Each handler is set through RegisteEvent and invoked with ?., so a type that was never
        /// registered is skipped silently.
        /// </summary>
        private Action mStartRecHandler = null;
        private Action mStopRecHandler = null;
        private Action mSwichCamHandler = null;
        private Action mCaptureScreenHandler = null;
        private Action<int> mChangeResHandler = null;
        private Action<EAudioType> mPlayAudioHandler = null;
        private Action<bool> mApplicationPauseHandler = null;

        private GameObject mPanel;
        private bool mIsRecord = false;
        /// <summary>
        /// True in video mode and false in photo mode; it stays true between recordings, unlike
        /// mIsRecord.
        /// </summary>
        private bool mIsRecordModel = false;
        private int mScreenWidth = 0;
        private int mScreenHeight = 0;
        private string mImagePath;
        /// <summary>
        /// Horizontal gap between the two tip buttons; a mode switch slides the whole tips strip by
        /// plus or minus this amount.
        /// </summary>
        private float mTipsBtnTweenDis;
        private Sprite[] mAspectSprites;
        /// <summary>
        /// Starts at FullScreen (2), so with three sprites the first OnSwitchAspect gives (2+1)%3 =
        /// 0, SixteenToNine.
        /// </summary>
        private int mCurrentAspect = (int)AspectType.FullScreen;
        /// <summary>
        /// Set when recording starts; UpdateRecordTime shows the time elapsed since this moment.
        /// </summary>
        private DateTime mPreTime;
        private float mOriginScale = 1f;
        public Transform transform
        {
            get
            {
                return mPanel.transform;
            }
        }

        public GameObject gameObject
        {
            get
            {
                return mPanel;
            }
            set
            {
                mPanel = value;
            }
        }

        /// <summary>
        /// Set once a swipe fires, so one drag switches mode at most once; it clears when the touch
        /// ends or is cancelled.
        /// </summary>
        private bool mIsTrigger = false;
        /// <summary>
        /// Minimum horizontal travel, in screen pixels, for a drag to count as a swipe.
        /// </summary>
        private const int Threshold = 100;
        /// <summary>
        /// Screen x where the current touch began.
        /// </summary>
        private float x;
        private Action onRightSwipe;
        private Action onLeftSwipe;

        /// <summary>
        /// Subscribes to back-press, gallery-return and app pause/resume events. Dispose removes
        /// the first two, and OnExit removes the pause/resume listeners.
        /// </summary>
        public RecordPanel_CO(GameObject panel)
        {
            mPanel = panel;
            mScreenWidth = Screen.width;
            mScreenHeight = Screen.height;
            mAnimFwdID = Animator.StringToHash("PlayForward");
            mAnimRevID = Animator.StringToHash("PlayRewind");

            NativeMsgManager.Instance.OnBackPress.Remove(OnBackPressed);
            NativeMsgManager.Instance.OnBackPress.Add(OnBackPressed);
            NativeMsgManager.Instance.MZGalleryBackHandler += OnAppResume;
            EventManager.instance.AddListener(eSimpleEventID.AR_ApplicationPause, OnApplicationPause);
            EventManager.instance.AddListener(eSimpleEventID.AR_ApplicationResume, OnApplicationResume);
        }

        /// <summary>
        /// InitUICom must run first, because InitButtonEvent, ResetUIState and the thumbnail
        /// callback all use the fields it fills. A right swipe selects photo mode and a left swipe
        /// selects video mode.
        /// </summary>
        public void Init()
        {
            onRightSwipe = OnSwitchToPhoto;
            onLeftSwipe = OnSwitchToRecord;
            InitUICom();
            InitButtonEvent();
            ResetUIState();
            GetFirstImage();
        }

        /// <summary>
        /// The delegate is cast to the signature its type expects, so passing the wrong shape (for
        /// example an Action&lt;int&gt; for StartRec) throws InvalidCastException. Registering a
        /// type again replaces the earlier handler.
        /// </summary>
        public void RegisteEvent(Delegate handler, EARUIEventType type)
        {
            switch (type)
            {
                case EARUIEventType.StartRec:
                    mStartRecHandler = (Action)handler;
                    break;
                case EARUIEventType.StopRec:
                    mStopRecHandler = (Action)handler;
                    break;
                case EARUIEventType.SwitchCam:
                    mSwichCamHandler = (Action)handler;
                    break;
                case EARUIEventType.CaptureScreen:
                    mCaptureScreenHandler = (Action)handler;
                    break;
                case EARUIEventType.ChangeRes:
                    mChangeResHandler = (Action<int>)handler;
                    break;
                case EARUIEventType.PlayAudio:
                    mPlayAudioHandler = (Action<EAudioType>)handler;
                    break;
                case EARUIEventType.OnAppPause:
                    mApplicationPauseHandler = (Action<bool>)handler;
                    break;
            }
        }

        internal void Dispose()
        {
            NativeMsgManager.Instance.OnBackPress.Remove(OnBackPressed);
            NativeMsgManager.Instance.MZGalleryBackHandler -= OnAppResume;
        }

        #region UI事件处理
        /// <summary>
        /// Hands the camera RawImage to the caller and ignores a null callback. Init must have run,
        /// or the image passed is null.
        /// </summary>
        public void SendCameraImage(Action<RawImage> setCamImage)
        {
            if (setCamImage != null)
            {
                setCamImage(mCamTex);
            }
        }

        /// <summary>
        /// Finds children by fixed paths. If a path is missing, Find returns null and the chained
        /// GetComponent throws NullReferenceException.
        /// </summary>
        private void InitUICom()
        {
            mTipsBtns = transform.Find("TipsButton").GetComponent<RectTransform>();
            mTakePhotoBtn = transform.Find("TakePhotoBtn").GetComponent<Button>();
            mRecordBtn = transform.Find("RecordBtn").GetComponent<Button>();
            mSwitchCamBtn = transform.Find("SwitchCamFacingBtn").GetComponent<Button>();
            mOpenGalleryBtn = transform.Find("OpenGalleryMask/OpenGalleryBtn").GetComponent<Button>();
            mExitBtn = transform.Find("ExitBtn").GetComponent<Button>();
            mRecordTipsBtn = mTipsBtns.Find("RecTipBtn").GetComponent<Button>();
            mTakePhotoTipsBtn = mTipsBtns.Find("TakePhotoTipBtn").GetComponent<Button>();
            mDressEntryBtn = transform.Find("DressEntryBtn").GetComponent<Button>();
            mSwitchAspectBtn = transform.Find("ScreenAspectBtn").GetComponent<Button>();
            mSwitchAspectBtn.gameObject.SetActive(false); // 根据UI设计，默认状态应该是禁用该按钮
            mRecordTimeTxt = transform.Find("RecordTimeTxt").GetComponent<Text>();
            mSavingTip = transform.Find("SavingTip").gameObject;

            mRecordImg = mRecordBtn.transform.Find("InnerImage/RealImage").GetComponent<Image>();
            mRecAnim = mRecordImg.GetComponent<Animator>();
            mPhotoImg = mTakePhotoBtn.transform.Find("InnerImage").GetComponent<ImageCycle>();

            mCamTex = GameObject.Find("CamTexCanvas").transform.Find("CamTex").GetComponent<RawImage>();
            mGalleryPreviewTex = mOpenGalleryBtn.GetComponent<RawImage>();
            // Gives the thumbnail the device's screen shape; a 1080x2340 display yields a ratio of
            // about 0.46.
            mOpenGalleryBtn.GetComponent<AspectRatioFitter>().aspectRatio = (float)Display.main.systemWidth / Display.main.systemHeight;
            //计算出两Tip按钮之间的位移的差值，此差值用于ToggleMode的Tween。
            mTipsBtnTweenDis = mRecordTipsBtn.GetComponent<RectTransform>().anchoredPosition.x - mTakePhotoTipsBtn.GetComponent<RectTransform>().anchoredPosition.x;
            DebugHelper.Log($"the Tween Dis is : {mTipsBtnTweenDis}");

            // The dress entry button is only shown here when native reports the string "true".
            // OnAppResume later re-evaluates it in both directions.
            if (CallNative.Instance.checkMzAvatarInstalled().Equals("true"))
            {
                mDressEntryBtn.gameObject.SetActive(true);
            }
        }

        private void InitButtonEvent()
        {
            mTakePhotoBtn.onClick.AddListener(OnCaptureScreen);
            mRecordBtn.onClick.AddListener(OnRecordClick);
            mSwitchCamBtn.onClick.AddListener(OnSwitchCamFacingBtnClick);
            mRecordTipsBtn.onClick.AddListener(OnSwitchToRecord);
            mTakePhotoTipsBtn.onClick.AddListener(OnSwitchToPhoto);
            mExitBtn.onClick.AddListener(OnExit);
            mOpenGalleryBtn.onClick.AddListener(OpenGallery);
            mDressEntryBtn.onClick.AddListener(OnDressEntryClick);
            mSwitchAspectBtn.onClick.AddListener(OnSwitchAspect);
        }

        /// <summary>
        /// Returns the panel to photo mode, with the tips strip at x 0 and the record tip
        /// clickable. DOKill stops any running slide first; otherwise its OnComplete could later
        /// hide the photo button or rewrite the time text.
        /// </summary>
        private void ResetUIState()
        {
            mSwitchCamBtn.gameObject.SetActive(true);
            mOpenGalleryBtn.gameObject.SetActive(true);
            mTakePhotoBtn.gameObject.SetActive(true);
            mTipsBtns.DOKill();
            // anchoredPosition is a Vector2, so the Vector3 is converted and z is dropped.
            mTipsBtns.anchoredPosition = new Vector3(0, mTipsBtns.anchoredPosition.y, 0);
            mIsRecord = false;
            mTakePhotoTipsBtn.interactable = false;
            mRecordTipsBtn.interactable = true;
            mRecordTimeTxt.text = string.Empty;
            mIsRecordModel = false;
        }

        /// <summary>
        /// Asks native for the newest media item; the answer arrives later in OnNewImageCaptured.
        /// This also runs on app resume and on return from the gallery.
        /// </summary>
        public void GetFirstImage()
        {
            var callback = new RefreshImageCallback();
            callback.onRefreshImage = OnNewImageCaptured;
            CallNative.Instance.getLatestPhoto(callback);
        }

        /// <summary>
        /// Field names must match the JSON keys, because JsonUtility maps them by name. Items with
        /// type 1 take their preview from thumbPath, and all other items use path.
        /// </summary>
        public class MediaBean
        {
            public int type;
            public string path;
            public string thumbPath;
            public int duration;
            public long size;
            public string displayName;
            public long time;
        }

        /// <summary>
        /// Any callback hides the saving tip. An empty JSON string, or an empty preview path, hides
        /// the gallery button. mImagePath is still updated in the second case.
        /// </summary>
        private void OnNewImageCaptured(string jsonData)
        {
            mSavingTip.SetActive(false);
            DebugHelper.Log(jsonData);
            if (string.IsNullOrEmpty(jsonData))
            {
                SetOpenGalleryBtnActive(false);
                return;
            }
            var data = JsonUtility.FromJson<MediaBean>(jsonData);
            mImagePath = data.path;
            var path = data.type == 1 ? data.thumbPath : data.path;
            if (string.IsNullOrEmpty(path))
            {
                SetOpenGalleryBtnActive(false);
                return;
            }
            SetOpenGalleryBtnActive(true);
            mGalleryPreviewTex.color = Color.white;
            var bytes = PFDataManager.ReadBytesFromFile(path);
            // The 2x2 size is only a placeholder; LoadImage resizes the texture to the decoded
            // image. The previous texture is destroyed so that repeated refreshes do not
            // accumulate textures.
            var tex = new Texture2D(2, 2);
            tex.LoadImage(bytes);
            if (mGalleryPreviewTex.texture != null)
            {
                UnityEngine.Object.Destroy(mGalleryPreviewTex.texture);
            }
            mGalleryPreviewTex.texture = tex;
        }

        /// <summary>
        /// Toggles the mask object that parents the gallery button, and calls SetActive only when
        /// the state actually changes.
        /// </summary>
        private void SetOpenGalleryBtnActive(bool state)
        {
            if (mOpenGalleryBtn.transform.parent.gameObject.activeSelf != state)
            {
                mOpenGalleryBtn.transform.parent.gameObject.SetActive(state);
            }
        }

        private void ResetRecordTime()
        {
            // As a custom numeric format, "00:00:00" formats zero with literal colons, giving
            // "00:00:00".
            mRecordTimeTxt.text = 0.ToString("00:00:00");
        }

        /// <summary>
        /// Only the Hours component is used, so the display wraps after a day. For example, 3725 s
        /// elapsed shows "01:02:05".
        /// </summary>
        private void UpdateRecordTime()
        {
            TimeSpan time = DateTime.Now - mPreTime;
            mRecordTimeTxt.text = time.Hours.ToString("D2") + ":" + time.Minutes.ToString("D2") + ":" + time.Seconds.ToString("D2");
        }

        public enum EAudioType
        {
            TakePhoto,
            RecordStart,
            RecordEnd
        }

        #region UI按钮事件
        /// <summary>
        /// Plays the shutter sound, captures, logs analytics and fires haptic feedback, in that
        /// order. The analytics step reads the current mode and aspect.
        /// </summary>
        private void OnCaptureScreen()
        {
            mPlayAudioHandler?.Invoke(EAudioType.TakePhoto);
            mCaptureScreenHandler?.Invoke();
            RecordEventAnalysis();
            CallNative.Instance.ClickFeedback(CallNative.EFeedbackType.shutter);
        }

        /// <summary>
        /// Scales the photo image to 1.45 over 0.05 s; Rewind then snaps it back to its starting
        /// scale.
        /// </summary>
        private void TakePhotoEffect()
        {
            var t = mPhotoImg.transform.DOScale(Vector3.one * 1.45f, 0.05f);
            t.OnComplete(delegate () { t.Rewind(); });
        }

        /// <summary>
        /// Toggles recording. On start it hides the side controls, runs the start handler, and only
        /// then sets mIsRecord and mPreTime, so the clock counts from after the handler returns.
        /// </summary>
        private void OnRecordClick()
        {
            if (!mIsRecord)
            {
                SetUIToRecordState(false);
                mPlayAudioHandler?.Invoke(EAudioType.RecordStart);
                CallNative.Instance.ClickFeedback(CallNative.EFeedbackType.video_start);
                RecordEventAnalysis();
                mRecAnim.SetTrigger(mAnimFwdID);
                mStartRecHandler?.Invoke();
                mIsRecord = true;
                mPreTime = DateTime.Now;
            }
            else
            {
                mRecAnim.SetTrigger(mAnimRevID);
                StopRecord();
                CallNative.Instance.ClickFeedback(CallNative.EFeedbackType.video_stop);
            }
        }

        /// <summary>
        /// The saving tip stays visible until OnNewImageCaptured hides it. The controls are shown
        /// again and the clock reads "00:00:00" before the stop handler runs.
        /// </summary>
        private void StopRecord()
        {
            mSavingTip.SetActive(true);
            SetUIToRecordState(true);
            mIsRecord = false;
            ResetRecordTime();
            mStopRecHandler?.Invoke();
        }

        /// <summary>
        /// Passing true shows the camera-switch, gallery, tips and dress controls; passing false
        /// hides them while recording.
        /// </summary>
        private void SetUIToRecordState(bool state)
        {
            mSwitchCamBtn.gameObject.SetActive(state);
            mOpenGalleryBtn.transform.parent.gameObject.SetActive(state);
            mTipsBtns.gameObject.SetActive(state);
            mDressEntryBtn.gameObject.SetActive(state);
        }

        private void OnSwitchAspect()
        {
            // Cycles the index 0, 1, 2 over the sprite array. SetAspectSprites must have been
            // called first, otherwise mAspectSprites is null and this throws.
            mCurrentAspect = ++mCurrentAspect % mAspectSprites.Length;
            mSwitchAspectBtn.GetComponent<Image>().sprite = mAspectSprites[mCurrentAspect];
            SwitchAspect();
        }

        private void SwitchAspect()
        {
            mChangeResHandler?.Invoke(mCurrentAspect);
        }

        private void OnSwitchCamFacingBtnClick()
        {
            mSwichCamHandler?.Invoke();
            CallNative.Instance.ClickFeedback(CallNative.EFeedbackType.switch_camera);
        }

        /// <summary>
        /// Does nothing unless in video mode. A running recording is stopped first, then the strip
        /// slides right by the tween distance. The photo button reappears only when the 0.2 s slide
        /// finishes.
        /// </summary>
        private void OnSwitchToPhoto()
        {
            if (!mIsRecordModel)
                return;

            if (mIsRecord)
            {
                mRecAnim.SetTrigger(mAnimRevID);
                StopRecord();
            }

            mIsRecordModel = false;
            mRecordTipsBtn.interactable = true;
            mTakePhotoTipsBtn.interactable = false;
            mTipsBtns.DOAnchorPosX(mTipsBtnTweenDis, 0.2f).SetRelative().SetEase(Ease.Linear).OnComplete(() =>
            {
                mRecordTimeTxt.text = string.Empty;
                mTakePhotoBtn.gameObject.SetActive(true);
            });
            CallNative.Instance.ClickFeedback(CallNative.EFeedbackType.switch_mode);
        }

        /// <summary>
        /// Mirror of OnSwitchToPhoto. The flag and tip interactability change at once, while hiding
        /// the photo button and resetting the clock wait for the slide to finish.
        /// </summary>
        private void OnSwitchToRecord()
        {
            if (mIsRecordModel)
                return;
            mIsRecordModel = true;
            mRecordTipsBtn.interactable = false;
            mTakePhotoTipsBtn.interactable = true;
            mTipsBtns.DOAnchorPosX(-mTipsBtnTweenDis, 0.2f).SetRelative().SetEase(Ease.Linear).OnComplete(() =>
            {
                ResetRecordTime();
                mTakePhotoBtn.gameObject.SetActive(false);
            });
            CallNative.Instance.ClickFeedback(CallNative.EFeedbackType.switch_mode);
        }

        /// <summary>
        /// While recording, back reuses the record toggle, whose else branch stops the capture;
        /// otherwise back leaves the screen.
        /// </summary>
        private void OnBackPressed()
        {
            if (mIsRecord)
            {
                DebugHelper.Log("On Back pressed Stop Record");
                OnRecordClick();
            }
            else
            {
                DebugHelper.Log("On Back Pressed Exit unity");
                OnExit();
            }
        }

        /// <summary>
        /// Stops any recording, resets the UI to photo mode, drops the pause/resume listeners and
        /// returns control to native. The back-press and gallery listeners stay until Dispose.
        /// </summary>
        private void OnExit()
        {
            DebugHelper.Log("Quit Unity");
            if (mIsRecord)
            {
                mRecAnim.SetTrigger(mAnimRevID);
                StopRecord();
            }
            ResetUIState();
            EventManager.instance.RemoveListener(eSimpleEventID.AR_ApplicationPause, OnApplicationPause);
            EventManager.instance.RemoveListener(eSimpleEventID.AR_ApplicationResume, OnApplicationResume);
            NativeMsgManager.Instance.BackToNative();
        }

        private void OpenGallery()
        {
            DebugHelper.Log("OpeGallery");
            // Opens the path from the most recent MediaBean; it is null if no item has arrived
            // yet.
            CallNative.Instance.OpenPhotoPreview(mImagePath, true);
        }

        private void OnDressEntryClick()
        {
            DebugHelper.Log("go to Dress Scene");
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.ARtoChangeDress, 34, null, EAnalysisPlatform.UMeng);
            CallNative.Instance.startMZQMNL();
        }

        /// <summary>
        /// Maps the aspect index to a label, with FullScreen and any other value giving "100". The
        /// mode flag chooses between "Video" and "Photo".
        /// </summary>
        private void RecordEventAnalysis()
        {
            var ratio = mCurrentAspect == (int)AspectType.SixteenToNine ? "16_9"
                         : mCurrentAspect == (int)AspectType.FourToThree ? "4_3"
                         : "100"; // AspectType.FullScreen
            string type = mIsRecordModel ? "Video" : "Photo";

            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.ARrecordClick, 34, new UserAnalysisData
            {
                type = type,
                mode = ratio,
            }, EAnalysisPlatform.UMeng);
        }

        public void SetAspectSprites(Sprite[] sprites)
        {
            mAspectSprites = sprites;
        }

        public enum EARUIEventType : byte
        {
            StartRec,
            StopRec,
            SwitchCam,
            CaptureScreen,
            ChangeRes,
            PlayAudio,
            OnAppPause
        }

        #endregion

        #region 外部引用接口与事件

        /// <summary>
        /// Lets the owner block camera switching, for example while a switch is still in progress.
        /// </summary>
        public void SetSwitchCamBtnInteractable(bool active)
        {
            mSwitchCamBtn.interactable = active;
        }

        #endregion
        #endregion
        /// <summary>
        /// Must be called every frame. The clock only advances while recording, and swipe detection
        /// is skipped inside CheckSliderScreen during recording.
        /// </summary>
        public void Update()
        {
            if (mIsRecord)
            {
                UpdateRecordTime();
            }
            CheckSliderScreen();
        }

        #region Application WhenPauseOrResume
        /// <summary>
        /// Ends any running recording before telling the pause handler true, so capture does not
        /// continue in the background.
        /// </summary>
        private void OnApplicationPause(AvatarEvent e)
        {
            if (mIsRecord)
            {
                mRecAnim.SetTrigger(mAnimRevID);
                StopRecord();
            }
            mApplicationPauseHandler?.Invoke(true);
        }

        /// <summary>
        /// Tells the pause handler false, then refreshes the thumbnail, since the gallery may have
        /// changed while paused.
        /// </summary>
        private void OnApplicationResume(AvatarEvent e)
        {
            mApplicationPauseHandler?.Invoke(false);
            GetFirstImage();
        }

        /// <summary>
        /// Runs on return from the native gallery. It re-checks whether the app behind the dress
        /// entry is installed, showing or hiding that button, and reloads the newest thumbnail.
        /// </summary>
        private void OnAppResume()
        {
            var isAvatarInstalled = CallNative.Instance.checkMzAvatarInstalled().Equals("true");
            mDressEntryBtn.gameObject.SetActive(isAvatarInstalled);
            GetFirstImage();
        }
        #endregion

        #region wantoSwitch
        /// <summary>
        /// Reads only the first touch and ignores touches while recording. A drag starting at x 200
        /// and reaching 320 (+120) selects photo mode, while one reaching 100 or less (-100)
        /// selects video mode. Only one swipe fires per touch.
        /// </summary>
        private void CheckSliderScreen()
        {
            if (!mIsRecord)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began)
                    {
                        x = touch.position.x;
                    }
                    else if (touch.phase == TouchPhase.Moved)
                    {
                        if (mIsTrigger)
                        {
                            return;
                        }
                        if (touch.position.x - x > Threshold)
                        {
                            mIsTrigger = true;
                            onRightSwipe?.Invoke();
                        }
                        else if (touch.position.x - x <= -Threshold)
                        {
                            mIsTrigger = true;
                            onLeftSwipe?.Invoke();
                        }
                    }
                    else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        mIsTrigger = false;
                    }
                }
            }
        }
        #endregion
    }
}
