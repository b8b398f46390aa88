/*
 * Runs the auto-pinch flow. It owns a web camera manager, an image holder and a map of state
 * objects keyed by EAutoPFState, and moves between states through StateValue. InitBridge creates
 * the camera, the holder and the four states, gives each state this bridge through Init, and then
 * Start subscribes to app resume and enters TakePhoto. The StateValue setter calls Exit on the old
 * state and Enter on the new one, and Update drives the camera only while in TakePhoto. Reset
 * disposes the states and empties the map, so InitBridge must run again before the states are
 * used.
 */
using UnityEngine;
using FairyGUI;

namespace AvatarProject
{
    public class AutoPitchFaceBridge
    {
        private WebCameraManager mWebCamMgr;
        private ImageDataHolder mImageHolder; // 持有一张照片和脸部欧拉角, 为初始状态
        private EAutoPFState mStateValue;//Bridge 状态

        //外部接口
        public GComponent Scene { get; private set; }
        public GameObject Avatar { get; set; }
        /// <summary>
        /// Setting the current value again does nothing. Leaving OutofAutoPf only enters the new
        /// state, with no Exit. Moving to OutofAutoPf only exits the old state. A value with no
        /// registered state is passed through without a call. For example, TakePhoto to
        /// ManualPitchFace calls TakePhoto.Exit and then ManualPitchFace.Enter.
        /// </summary>
        public EAutoPFState StateValue
        {
            get => mStateValue;
            set
            {
                DebugHelper.Log(mStateValue);
                if (value.Equals(mStateValue))
                {
                    DebugHelper.Log("同一个状态");
                    return;
                }
                if (mStateValue.Equals(EAutoPFState.OutofAutoPf))
                {
                    mStateValue = value;
                    if (mState.ContainsKey((int)mStateValue))
                    {
                        mState[(int)mStateValue].Enter();
                    }
                    return;
                }
                if (mState.ContainsKey((int)mStateValue))
                {
                    mState[(int)mStateValue].Exit();
                }
                mStateValue = value;
                if (!value.Equals(EAutoPFState.OutofAutoPf) && mState.ContainsKey((int)mStateValue))
                {
                    mState[(int)mStateValue].Enter();
                }
            }
        }

        public void InitBridge(GComponent scene, System.Action onBack, System.Action onComplete)
        {
            DebugHelper.Log("Init Bridge");
            Scene = scene;
            // Destroys any avatar left from a previous session before the states are rebuilt.
            if (Avatar != null)
            {
                GameObject.Destroy(Avatar);
            }
            InitData(onBack, onComplete);
            Start();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="onBack"></param>
        /// <param name="onComplete"></param>
        private void InitData(System.Action onBack, System.Action onComplete)
        {
            // Each InitBridge creates a fresh camera manager and image holder, replacing any
            // earlier ones.
            mWebCamMgr = new WebCameraManager();
            mImageHolder = new ImageDataHolder();
            mWebCamMgr.Init();

            TakePhotoState takephoto = new TakePhotoState();
            takephoto.OnBackPressed = onBack;
            // States are keyed by the enum value cast to int. The indexer overwrites, so a second
            // InitData replaces entries rather than adding duplicates.
            mState[(int)EAutoPFState.TakePhoto] = takephoto;

            AlvalorCreateAvatarState alvalorAvatar = new AlvalorCreateAvatarState();
            // Both avatar-creation states receive the same onComplete callback.
            alvalorAvatar.OnComplete = onComplete;
            mState[(int)EAutoPFState.MZCreateAvatar] = alvalorAvatar;

            CreateAvatarState avatar = new CreateAvatarState();
            avatar.OnComplete = onComplete;
            mState[(int)EAutoPFState.CreateAvatar] = avatar;

            ManualPFState manualPF = new ManualPFState();
            mState[(int)EAutoPFState.ManualPitchFace] = manualPF;
            // Must run after every state is in mState, so that each one gets the bridge reference.
            InitStates();
        }

        private void InitStates()
        {
            foreach (var item in mState)
            {
                item.Value.Init(this);
            }
        }

        public void Start()
        {
            // Added on every Start and removed only in OnDestroy.
            EventManager.instance.AddListener(eSimpleEventID.AR_ApplicationResume, OnResume);
            StateValue = EAutoPFState.TakePhoto;
        }

        private void OnResume(AvatarEvent e)
        {
            // The listener stays registered while other scenes are open, so this check limits the
            // camera switch to the auto-pinch scene.
            if (AvatarManager.Manager<SceneManager>().CurrentOpenType == SceneData.ESceneName.AutoPitchFaceScene)
            {
                DebugHelper.Log("AutoPitchFace OnResume");
                mWebCamMgr.IsFrontFacing = !mWebCamMgr.IsFrontFacing;
                mWebCamMgr.SwitchCameraFacing();
            }
        }

        public void Init()
        {
            // Called once by the scene when it creates the bridge, before InitBridge.
            AuthorizationManager.RequestForAuthorization();
        }

        public void Update()
        {
            // Camera frames are processed only while taking a photo, not in later states.
            if (mStateValue.Equals(EAutoPFState.TakePhoto))
            {
                mWebCamMgr.Update();
            }
        }

        /// <summary>
        /// 重置窗口
        /// </summary>
        public void Reset()
        {
            // After this the holder is null and the map is empty, so the image methods and state
            // changes need a new InitBridge. The three Dispose lines require the states InitData
            // created, because the indexer throws KeyNotFoundException if an entry is missing.
            ReleaseImageHolder();
            mWebCamMgr.OnDestroy();
            mState[(int)EAutoPFState.TakePhoto].Dispose();
            mState[(int)EAutoPFState.ManualPitchFace].Dispose();
            mState[(int)EAutoPFState.CreateAvatar].Dispose();
            mState.Clear();
        }

        public void OnDestroy()
        {
            EventManager.instance.RemoveListener(eSimpleEventID.AR_ApplicationResume, OnResume);
            if (Avatar != null)
            {
                GameObject.Destroy(Avatar);
            }
        }

        internal void OnBackPressed()
        {
            DebugHelper.Log(mStateValue.ToString());
            // The current state must have an entry in mState, otherwise the indexer throws.
            mState[(int)mStateValue].OnBack();
        }

        public void SetAvatarVisable(bool isShow)
        {
            if (Avatar != null)
            {
                Avatar.SetActive(isShow);
            }
        }

        public ImageDataHolder.PassOnImage GetImageFromHolder()
        {
            return mImageHolder.GetPassonImage();
        }

        public void SetImageHolder(Texture srcTex, Vector3 eularAngle)
        {
            mImageHolder.SetImageHolder(srcTex, eularAngle);
        }

        public void SetImage2DHolder(Texture2D srcTex, Vector3 eularAngle, bool isFlip)
        {
            mImageHolder.SetImage2DHolder(srcTex, eularAngle, isFlip);
        }

        public void ReleaseImageHolder()
        {
            mImageHolder = null;
        }

        public void SetCameraImg(Image img, float w, float h)
        {
            mWebCamMgr.SetCamImage(img, w, h);
        }

        public void SwitchCamera()
        {
            mWebCamMgr.SwitchCameraFacing();
        }

        public void PlayWebCamera()
        {
            mWebCamMgr.PlayCamera();
        }

        public void StopWebCamera()
        {
            mWebCamMgr.StopCamera();
        }

        /// <summary>
        /// Initialized when the object is built, so InitData can fill it straight away and Reset
        /// can clear it in place.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, IAutoPFState> mState = new System.Collections.Generic.Dictionary<int, IAutoPFState>();

        public void ResetState()
        {
            // Goes through the setter, so the current state's Exit and TakePhoto's Enter run; this
            // does nothing if the bridge is already in TakePhoto.
            StateValue = EAutoPFState.TakePhoto;
        }
    }
}
