/*
 * Drives a camera capture panel: it finds its child widgets, wires their buttons, switches between
 * photo mode and video-record mode, and forwards each click to a handler the caller registers
 * through RegisteBtnClick. The constructor subscribes to back-press and to application pause and
 * resume events, and Init must run before anything else, since every other method uses the widgets
 * it looks up. The class is not a MonoBehaviour, so its owner has to call Update each frame to
 * keep the elapsed recording time current. The gallery preview is fetched from the native side
 * through a callback and decoded into a texture. Exiting stops any recording, resets the UI,
 * unsubscribes, and then either returns to native or closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AvatarProject
{
    public class RecordPanel
    {
        public enum ButtonClickType : byte
        {
            StartRec,
            StopRec,
            SwitchCam,
            CaptureScreen,
            ChangeRes,
            PlayAudio
        }

        #region UI
        /// <summary>
        /// The two mode tip buttons sit under mTipsBtns, which is hidden as a whole while
        /// recording.
        /// </summary>
        RectTransform mTipsBtns;
        RectTransform mBg;
        Button mTakePhotoBtn;
        Button mRecordBtn;
        Button mSwitchCamBtn;
        Button mRecordTipsBtn;
        Button mTakePhotoTipsBtn;
        Button mExitBtn;
        Button mOpenGalleryBtn;

        Text mRecordTimeTxt;
        Text mSavingTipTxt;

        RawImage mCamTex;
        RawImage mGalleryPreviewTex;
        #endregion

        #region Record 

        /// <summary>
        /// Filled by RegisteBtnClick, and each one is called with ?. so a missing handler makes its
        /// click a no-op.
        /// </summary>
        private Action mStartRecHandler;
        private Action mStopRecHandler;
        private Action mSwichCamHandler;
        private Action mCaptureScreenHandler;
        private Action<int> mChangeResHandler;

        /// <summary>
        /// mIsRecord is true only between start and stop of a recording, while mIsRecordModel is
        /// true whenever record mode is selected, even before recording starts.
        /// </summary>
        private bool mIsFromNativeScene;
        private bool mIsRecord;
        private bool mIsRecordModel;

        private string mImagePath;
        /// <summary>
        /// Shown in mSavingTipTxt when a recording stops, and cleared when the next latest-media
        /// result arrives.
        /// </summary>
        const string SAVETIP = "正在保存";

        /// <summary>
        /// mUnrecSprite is read from the record button's initial sprite in InitUICom, while
        /// mRecSprite comes from the constructor.
        /// </summary>
        Sprite mUnrecSprite;
        Sprite mRecSprite;
        DateTime mPreTime;

        /// <summary>
        /// Read only by RecordEventAnalysis, where a value that matches neither compared AspectType
        /// reports "100".
        /// </summary>
        int mCurrentAspect = 2;

        #endregion
        float mOriginScale = 1.0f;
        /// <summary>
        /// The selected mode's tip gets the opaque select color, and the other tip gets
        /// half-transparent white.
        /// </summary>
        Color mTipsSelectCol = new Color(0.9255f, 0.2510f, 0.3686f, 1);
        Color mTipsOriginCol = new Color(1, 1, 1, 0.5f);
        public GameObject gameObject
        {
            get;
            set;
        }

        public Transform transform => gameObject.transform;

        /// <summary>
        /// Removing before adding guards against a duplicate registration of this handler. The
        /// pause and resume listeners are removed only in OnExit.
        /// </summary>
        public RecordPanel(GameObject panel, Sprite recSprite, bool isFromNative)
        {
            mIsFromNativeScene = isFromNative;
            this.gameObject = panel;
            mRecSprite = recSprite;
            NativeMsgManager.Instance.OnBackPress.Remove(OnBackPressed);
            NativeMsgManager.Instance.OnBackPress.Add(OnBackPressed);
            EventManager.instance.AddListener(eSimpleEventID.AR_ApplicationPause, OnApplicationPause);
            EventManager.instance.AddListener(eSimpleEventID.AR_ApplicationResume, OnApplicationResume);
        }

        /// <summary>
        /// InitUICom must come first because the later steps dereference the components it finds,
        /// and ResetUIState leaves the panel in photo mode.
        /// </summary>
        public void Init()
        {
            InitUICom();
            InitButtonEvent();
            ResetUIState();
            GetFirstImage();
        }

        /// <summary>
        /// The delegate is cast to the type the slot expects, so a delegate of another type throws
        /// InvalidCastException. ChangeRes needs Action&lt;int&gt;, and PlayAudio falls to the
        /// default branch and registers nothing.
        /// </summary>
        public void RegisteBtnClick(Delegate clickHandler, ButtonClickType type)
        {
            switch (type)
            {
                case ButtonClickType.StartRec:
                    mStartRecHandler = (Action)clickHandler;
                    break;
                case ButtonClickType.StopRec:
                    mStopRecHandler = (Action)clickHandler;
                    break;
                case ButtonClickType.SwitchCam:
                    mSwichCamHandler = (Action)clickHandler;
                    break;
                case ButtonClickType.CaptureScreen:
                    mCaptureScreenHandler = (Action)clickHandler;
                    break;
                case ButtonClickType.ChangeRes:
                    mChangeResHandler = (Action<int>)clickHandler;
                    break;
                default:
                    break;
            }
        }

        #region Action

        /// <summary>
        /// Dispose method
        /// </summary>
        internal void Dispose()
        {
            // Only the back-press subscription is removed here.
            NativeMsgManager.Instance.OnBackPress.Remove(OnBackPressed);
        }

        /// <summary>
        /// Send camera image from native to panel by RequieCameraController
        /// </summary>
        /// <param name="setCamImage"></param>
        public void SendCameraImage(Action<RawImage> setCamImage)
        {
            // Lets a caller apply the camera feed to mCamTex. A null callback is ignored, and
            // mCamTex stays null until Init has run.
            if (setCamImage != null)
            {
                setCamImage(mCamTex);
            }
        }

        #region UI Init
        /// <summary>
        /// UI components init
        /// </summary>
        void InitUICom()
        {
            // Transform.Find returns null for a missing child, so any child name that does not
            // match makes the chained GetComponent calls throw.
            mBg = transform.Find("Background") as RectTransform;
            mTipsBtns = transform.Find("TipsButton") as RectTransform;
            mTakePhotoBtn = transform.Find("TakePhotoBtn").GetComponent<Button>();
            mRecordBtn = transform.Find("RecordBtn").GetComponent<Button>();
            // Saved before any state change so StopRecord and ResetUIState can restore it.
            mUnrecSprite = mRecordBtn.image.sprite;
            mSwitchCamBtn = transform.Find("SwitchCamFacingBtn").GetComponent<Button>();
            mOpenGalleryBtn = transform.Find("OpenGalleryMask").Find("OpenGalleryBtn").GetComponent<Button>();
            mExitBtn = transform.Find("ExitBtn").GetComponent<Button>();
            mRecordTipsBtn = (mTipsBtns as Transform).Find("RecTipBtn").GetComponent<Button>();
            mTakePhotoTipsBtn = (mTipsBtns as Transform).Find("TakePhotoTipBtn").GetComponent<Button>();
            mRecordTimeTxt = transform.Find("RecordTimeTxt").GetComponent<Text>();
            mSavingTipTxt = transform.Find("SavingTip").GetComponent<Text>();

            // Looked up scene-wide rather than under this panel, so the CamTexCanvas object must
            // exist and be active when Init runs.
            mCamTex = GameObject.Find("CamTexCanvas").transform.Find("CamTex").GetComponent<RawImage>();
            mGalleryPreviewTex = mOpenGalleryBtn.GetComponent<RawImage>();
            // Makes the preview match the screen shape, for example a 1080 by 2340 display gives a
            // ratio of about 0.46.
            mOpenGalleryBtn.GetComponent<AspectRatioFitter>().aspectRatio = (float)Display.main.systemWidth / (float)Display.main.systemHeight;
        }

        /// <summary>
        /// UI button click event init
        /// </summary>
        void InitButtonEvent()
        {
            // AddListener stacks listeners, so running Init twice makes every button fire its
            // action twice.
            mTakePhotoBtn.onClick.AddListener(OnCaptureScreen);
            mRecordBtn.onClick.AddListener(OnRecordClick);
            mSwitchCamBtn.onClick.AddListener(OnSwitchCamFacingBtnClick);
            mRecordTipsBtn.onClick.AddListener(OnSwitchToRecord);
            mTakePhotoTipsBtn.onClick.AddListener(OnSwitchToPhoto);
            mExitBtn.onClick.AddListener(OnExit);
            mOpenGalleryBtn.onClick.AddListener(OpenGallery);
        }

        /// <summary>
        /// Reset UI state
        /// </summary>
        void ResetUIState()
        {
            // Photo mode: the capture button is shown, the record button is hidden, and the photo
            // tip is non-interactable because it is already selected.
            mSwitchCamBtn.gameObject.SetActive(true);
            mOpenGalleryBtn.gameObject.SetActive(true);
            mRecordBtn.image.sprite = mUnrecSprite;
            SetTipsBtnColor(isRecord: false);
            mIsRecord = false;
            mRecordBtn.gameObject.SetActive(false);
            mTakePhotoBtn.gameObject.SetActive(true);
            mTakePhotoTipsBtn.interactable = false;
            mRecordTipsBtn.interactable = true;
            mRecordTimeTxt.text = string.Empty;
            mIsRecordModel = false;
        }

        private void SetTipsBtnColor(bool isRecord)
        {
            mRecordTipsBtn.image.color = isRecord ? mTipsSelectCol : mTipsOriginCol; 
            mTakePhotoTipsBtn.image.color = !isRecord ? mTipsSelectCol : mTipsOriginCol; 
        }

        /// <summary>
        /// The native side answers through onRefreshImage, which is bound to the private string
        /// overload below.
        /// </summary>
        public void GetFirstImage()
        {
            var imageCb = new RefreshImageCallback();
            imageCb.onRefreshImage = this.GetFirstImage;
            CallNative.Instance.getLatestPhoto(imageCb);
        }

        /// <summary>
        /// Get the newest image form native and set it in open gallery button.
        /// </summary>
        /// <param name="jsonData"></param>
        void GetFirstImage(string jsonData)
        {
            mSavingTipTxt.text = string.Empty;
            // An empty reply means there is no media, so the gallery entry is hidden.
            if (string.IsNullOrEmpty(jsonData))
            {
                SetOpenGalleryBtnActive(false);
                return;
            }

            DebugHelper.Log("Json Data" + jsonData);
            // JsonUtility throws on malformed JSON, and the parsed fields drive both the preview
            // and mImagePath.
            RecordPanel_CO.MediaBean mediaInfo = JsonUtility.FromJson<RecordPanel_CO.MediaBean>(jsonData);
            // The full media path is kept even for videos, so OpenGallery opens the media itself
            // rather than its thumbnail.
            mImagePath = mediaInfo.path;
            // Videos use their thumbnail; any other media type uses its own path.
            string path = mediaInfo.type == (int)eMediaType.VIDEO ? mediaInfo.thumbPath : mediaInfo.path;
            DebugHelper.Log("Preview Image Path: " + path);
            if (path == null || path == string.Empty)
            {
                SetOpenGalleryBtnActive(false);
                DebugHelper.Log("there is no preview image in path " + path);
                return;
            }
            SetOpenGalleryBtnActive(true);
            // Restores the tint after SetPreviewTexToNull has turned it black.
            mGalleryPreviewTex.color = Color.white;
            Byte[] data = PFDataManager.ReadBytesFromFile(path);
            // The 2x2 size is a placeholder, since LoadImage resizes the texture to the decoded
            // image.
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(data);
            // The previous preview texture is destroyed before it is replaced, so repeated
            // refreshes do not pile up textures.
            if (mGalleryPreviewTex.texture != null)
            {
                GameObject.Destroy(mGalleryPreviewTex.texture);
            }
            mGalleryPreviewTex.texture = tex;
        }

        void SetOpenGalleryBtnActive(bool state)
        {
            // Works on the parent mask object, which SetUIToRecordState also toggles.
            if (mOpenGalleryBtn.transform.parent.gameObject.activeSelf != state)
            {
                mOpenGalleryBtn.transform.parent.gameObject.SetActive(state);
            }
        }
        void SetPreviewTexToNull()
        {
            if (mGalleryPreviewTex.texture != null)
            {
                GameObject.Destroy(mGalleryPreviewTex.texture);
            }
            mGalleryPreviewTex.texture = null;
            mGalleryPreviewTex.color = Color.black;
            DebugHelper.Log("there is no preview image");
        }

        #endregion
        void ResetRecordTime()
        {
            // A custom numeric format applied to 0 yields "00:00:00".
            mRecordTimeTxt.text = (0).ToString("00:00:00");
        }

        void UpdateRecordTime()
        {
            // Only the Hours, Minutes and Seconds parts are shown, so 1 h 2 min 5 s since mPreTime
            // renders as "01:02:05".
            var diff = DateTime.Now - this.mPreTime;

            mRecordTimeTxt.text = diff.Hours.ToString("D2") + ":" + diff.Minutes.ToString("D2") + ":" + diff.Seconds.ToString("D2");
        }

        #region onClick

        private void OnCaptureScreen()
        {
            // Analytics runs after the handler and reports "Photo", since the capture button is
            // visible only in photo mode.
            mCaptureScreenHandler?.Invoke();
            RecordEventAnalysis();
        }

        private void OnRecordClick()
        {
            if (!mIsRecord)
            {
                // Passing false hides the background, camera switch, gallery and tips while
                // recording.
                SetUIToRecordState(false);
                RecordEventAnalysis();
                mRecordBtn.image.sprite = mRecSprite;
                mStartRecHandler?.Invoke();
                mIsRecord = true;
                // The start time is taken after the start handler returns, and Update measures
                // elapsed time from it.
                this.mPreTime = DateTime.Now;
            }
            else
            {
                StopRecord();
            }
        }

        void StopRecord()
        {
            // The saving text is cleared later, when a latest-media result arrives.
            mSavingTipTxt.text = SAVETIP;
            SetUIToRecordState(true);
            mIsRecord = false;
            // Sets the display back to "00:00:00" rather than clearing it, because the panel stays
            // in record mode.
            ResetRecordTime();
            mStopRecHandler?.Invoke();
            mRecordBtn.image.sprite = mUnrecSprite;
        }

        void SetUIToRecordState(bool state)
        {
            mBg.gameObject.SetActive(state);
            mSwitchCamBtn.gameObject.SetActive(state);
            mOpenGalleryBtn.transform.parent.gameObject.SetActive(state);
            (mTipsBtns as Transform).gameObject.SetActive(state);
        }

        private void OnSwitchCamFacingBtnClick()
        {
            mSwichCamHandler?.Invoke();
        }

        void OnSwitchToPhoto()
        {
            // Does nothing if photo mode is already selected, and stops an active recording before
            // switching.
            if (!mIsRecordModel)
            {
                return;
            }
            if (mIsRecord)
            {
                StopRecord();
            }
            mIsRecordModel = false;
            SetTipsBtnColor(false);
            mTakePhotoTipsBtn.interactable = false;
            mRecordTimeTxt.text = string.Empty;
            mRecordTipsBtn.interactable = true;
            mTakePhotoBtn.gameObject.SetActive(true);
            mRecordBtn.gameObject.SetActive(false);
        }

        void OnSwitchToRecord()
        {
            // Does nothing if record mode is already selected, and shows a zeroed timer under the
            // newly visible record button.
            if (mIsRecordModel)
            {
                return;
            }
            mIsRecordModel = true;
            SetTipsBtnColor(true);
            mRecordTipsBtn.interactable = false;
            ResetRecordTime();
            mTakePhotoTipsBtn.interactable = true;
            mTakePhotoBtn.gameObject.SetActive(false);
            mRecordBtn.gameObject.SetActive(true);
        }

        /// <summary>
        /// System return Event
        /// - if Record state, stop recording, and exit
        /// - else exit
        /// </summary>
        private void OnBackPressed()
        {
            // During a recording, the back press takes the stop branch of OnRecordClick and does
            // not exit. A second back press then exits.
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

        void OnExit()
        {
            DebugHelper.Log("Quit Unity");
            // The recording is stopped and the UI reset before unsubscribing, so the stop handler
            // still runs on exit.
            if (mIsRecord)
            {
                StopRecord();
            }
            ResetUIState();
            EventManager.instance.RemoveListener(eSimpleEventID.AR_ApplicationPause, OnApplicationPause);
            EventManager.instance.RemoveListener(eSimpleEventID.AR_ApplicationResume, OnApplicationResume);

            // The constructor's isFromNative flag decides whether the panel returns to native or
            // only closes.
            if (mIsFromNativeScene)
            {
                NativeMsgManager.Instance.BackToNative();
            }
            else
            {
                AvatarManager.Manager<SceneManager>().CloseCurPanel(null, false, false);
            }
        }

        private void OpenGallery()
        {
            DebugHelper.Log("OpeGallery");
            // mImagePath stays null until a latest-media reply with a path has arrived.
            CallNative.Instance.OpenPhotoPreview(mImagePath, false);
        }
        #endregion

        #endregion

        #region Analysis

        private void RecordEventAnalysis()
        {
            // Values matching SixteenToNine map to "16_9" and FourToThree to "4_3", and anything
            // else maps to "100".
            string aspectType = mCurrentAspect == (int)RecordPanel_CO.AspectType.SixteenToNine ?
                            "16_9" : mCurrentAspect == (int)RecordPanel_CO.AspectType.FourToThree ? "4_3" : "100";
            // "Video" is reported whenever record mode is selected, so starting a recording counts
            // as a Video click.
            string type = !mIsRecordModel? "Photo":"Video";
            UserAnalysisData analysisData = new UserAnalysisData
            {
                type = type,
                mode = aspectType
            };
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.ARrecordClick, 37, analysisData, EAnalysisPlatform.UMeng);
        }

        #endregion

        #region public function
        public void SetSwitchCamBtnInteractable(bool active)
        {
            mSwitchCamBtn.interactable = active;
        }

        /// <summary>
        /// The elapsed time text only advances while mIsRecord is true.
        /// </summary>
        public void Update()
        {
            if (mIsRecord)
            {
                UpdateRecordTime();
            }
        }

        void OnApplicationResume(AvatarEvent e)
        {
            // Asks for the latest media again on resume so the preview reflects anything saved
            // meanwhile.
            GetFirstImage();

        }

        void OnApplicationPause(AvatarEvent e)
        {
            // A pause ends an active recording through the same path as the stop button.
            if (mIsRecord)
            {
                StopRecord();
            }
        }
        #endregion
    }
}
