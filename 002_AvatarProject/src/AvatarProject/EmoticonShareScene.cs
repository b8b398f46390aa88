/*
 * Shows a scrollable list of animated emoticon thumbnails and a detail view in which a temporary
 * avatar plays the selected clip, with optional text and an extra object, rendered into a UI
 * graph. The detail clip can then be recorded to a GIF and shared or saved through native calls.
 * Open prepares the camera, avatar, text prefab, list and recorder, and InitUI creates one
 * EmoticonShareData per action config and queues each one for thumbnail loading. ChangeDetaiImg
 * selects an index and either reuses assets that were loaded before or starts four loads, which
 * RaiseDownloadCount tallies while downloadSerial discards callbacks from older selections. Update
 * advances playback, loads thumbnail bundles one at a time and steps thumbnail frames, gated by
 * bIsShow, bIsRecording and isAnimDownloading; OnClose tears this state down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// The attribute ties this scene's enum value to the package and panel names shown here, and
    /// passes DontUseCommoneScene as its scene mode.
    /// </summary>
    [SceneHandler(SceneData.ESceneName.EmoticonShareScene, "EmoticonSharePackage",
        "EmoticonSharePanel", SceneData.SceneMode.DontUseCommoneScene)]
    public class EmoticonShareScene : BaseScene
    {
        /// <summary>
        /// Open keeps the result of casting its parameter to this type in mParam; a parameter of
        /// another type becomes null there, and OnExit then takes the panel-close path.
        /// </summary>
        public class EmoticonShareSceneParam : SceneParam
        {
        }
        
        
        public static string AssetBundlePrefix = "sprites" + "/" + "emojigif";
        public static string SaveGifPrefix = "ShareGif_";
        /// <summary>
        /// Formatted with curClickIndex, so clip 3 maps to myGif3.gif under GifInnerPath; whether
        /// that file exists decides if share and save must record first.
        /// </summary>
        public static string GifName = "myGif{0}.gif";
        /// <summary>
        /// Formatted with a yyyyMMddHHmmss timestamp and appended to the Android internal files
        /// directory, so each save gets a new name, unique to the second.
        /// </summary>
        public static string GifSavePath = "/" + "DCIM" + "/" + "gif{0}.gif";

        /// <summary>
        /// gif缓存目录
        /// </summary>
        public static string GifTempPath
        {
            get { return Application.persistentDataPath + "/" + "EmoticonShareTemp" + "/"; }
        }

        /// <summary>
        /// Share and save look here for a recorded GIF before recording one; ClearGifCache deletes
        /// the whole folder, which forces the next share to record again.
        /// </summary>
        public static string GifInnerPath
        {
            get { return Application.persistentDataPath + "/" + "EmoticonShareGif" + "/"; }
        }

        /// <summary>
        /// Holds one entry per action config, so the list index, the config index and curClickIndex
        /// all name the same clip; OnClose nulls the list, so it is rebuilt on each open.
        /// </summary>
        private List<EmoticonShareData> dataLst;
        //移动列表的
        private GGroup detailGroup;
        /// <summary>
        /// The UI graph that renderImg draws the avatar into.
        /// </summary>
        private GGraph gRole;
        /// <summary>
        /// Its EmoticonStartRender call, made in OnAvatarShow, restarts the avatar render at 512 by
        /// 512 from avatarPos.
        /// </summary>
        private RenderImage renderImg;
        private GList gLst;

        //背景
        private GLoader mBg;
        private GameObject m_avatar;
        
        /// <summary>
        /// The avatar's body mesh; OnResetBsComplete zeroes each of its blend shape weights so the
        /// face from one clip does not carry into the next.
        /// </summary>
        private SkinnedMeshRenderer mSkinnedMeshRemderer;
        /// <summary>
        /// Eyelid texture taken off the avatar on dress-over and put back in OnClose before the
        /// avatar is destroyed.
        /// </summary>
        private Texture2D mEyelid;
        private AnimComponent animComponent;
        
        /// <summary>
        /// The first two children of the text prefab supply the text meshes, and DefaultText is
        /// read at indexes 0 and 1 to fill them.
        /// </summary>
        private const int maxTextMeshCount = 2;
        private const string textPrefabName = "emoticon_text_prefab";
        private TextAnim textAnim;
        private TextMesh[] textMeshes = new TextMesh[maxTextMeshCount];
        /// <summary>
        /// A value of -1 means nothing is selected, and GetCurEmoticonShareData then returns null,
        /// so Update plays nothing.
        /// </summary>
        private int curClickIndex = -1;
        /// <summary>
        /// InitUI replaces this value with the number of action configs; ChangeDetaiImg uses it to
        /// wrap the index around.
        /// </summary>
        private int maxItems = 25;
        /// <summary>
        /// Extra objects are kept per clip index across selections; HandleEmoticonData leaves only
        /// the entry for curClickIndex active.
        /// </summary>
        private Dictionary<int, EmoticonAddGoData> addGameObjectDict = new Dictionary<int, EmoticonAddGoData>();
        /// <summary>
        /// Playback time in seconds: Update samples every clip at this time and then adds
        /// Time.deltaTime, and OnAvatarShow sets it back to 0.
        /// </summary>
        private float curActionStartTime = 0;
        /// <summary>
        /// Passed to EmoticonStartRender; HandleEmoticonData and Update overwrite it with the
        /// current clip's DefaultAvatarPosition.
        /// </summary>
        private Vector3 avatarPos = new Vector3(0, 0.9f, 5.32f);
        private bool bShowDetail = false;
        /// <summary>
        /// True between StartRecord and OnFinishRecord; it pauses all of Update's work and makes
        /// OnBackPressed ignore the back key.
        /// </summary>
        private bool bIsRecording = false;
        /// <summary>
        /// Guards Open against running twice and gates Update; OnClose and OnExit clear it.
        /// </summary>
        private bool bIsShow = false;


        //纪录idle表情数据
        private Dictionary<GLoader, EmoticonShareData> m_gifDataDct;
        //gif 录制
        private GameObject ffmpegGO;
        /// <summary>
        /// Found or added by InitFFmpegREC, so it must exist before StartRecord calls StartGenGif.
        /// </summary>
        private FFmpegGenGIFMaster gifMaster;

        /// <summary>
        /// Must be set from outside before Open, because InitUI reads ActionConfigs.Length straight
        /// after the null check.
        /// </summary>
        public static EmoticonActionSO emoticonActionSO;
        private EmoticonShareSceneParam mParam;
        private float touchX = 0;
        /// <summary>
        /// Set when a dress-over event comes from an avatar not tagged Player; CoDownloadFinish
        /// checks it before applying clip data.
        /// </summary>
        private bool bCloned = false;
        /// <summary>
        /// Thumbnail data waiting to load; Update serves only its head, so bundles load one after
        /// another.
        /// </summary>
        private Queue<EmoticonShareData> gifDataLoadQueue;
        /// <summary>
        /// Indexes whose four-part download has finished; ChangeDetaiImg skips the loading screen
        /// for them. OnClose does not clear this set.
        /// </summary>
        private HashSet<int> hasLoadedSet = new HashSet<int>();
        
        /// <summary>
        /// Counts the settled parts of the current download, out of needDownloadCount.
        /// </summary>
        int downloadCount = 0;
        /// <summary>
        /// Bumped for each new selection; load callbacks compare it with the value they captured
        /// and do not count when it has changed.
        /// </summary>
        int downloadSerial = 0;
        const int needDownloadCount = 4;//mainAnim, ba, textAnim, addObj
        /// <summary>
        /// While true, Update neither plays the detail clip nor advances the thumbnail load queue.
        /// </summary>
        bool isAnimDownloading = false;
        /// <summary>
        /// One fifteenth of a second, about 0.067 s, between thumbnail frame steps.
        /// </summary>
        float gifFrameTime = 1 / 15f;
        /// <summary>
        /// Time.time of the last thumbnail frame step.
        /// </summary>
        float lastTime = 0;
        
        /// <summary>
        /// Builds the data list and load queue, wires the buttons, background swipe and virtual
        /// list, and starts with the detail view hidden. Open calls it after the avatar and camera
        /// are set up.
        /// </summary>
        public  void InitUI()
        {
            if(emoticonActionSO == null)
            {
                DebugHelper.LogError("EmoticonShareScene.emoticonActionSO is null");
            }

            // The queue is created once and emptied on each call; it is refilled only when the
            // data list is created below.
            if (gifDataLoadQueue == null)
            {
                gifDataLoadQueue = new Queue<EmoticonShareData>();
            }
            gifDataLoadQueue.Clear();

            // Each action config becomes one list item, so a config array of 25 gives 25 items
            // with indexes 0 to 24.
            maxItems = emoticonActionSO.ActionConfigs.Length;
            // The list and the queue are filled together, so every new EmoticonShareData is also
            // queued for its thumbnail bundle.
            if (dataLst == null)
            {
                dataLst = new List<EmoticonShareData>();
                for (int i = 0; i < maxItems; i++)
                {
                    EmoticonShareData data = new EmoticonShareData(i);
                    dataLst.Add(data);
                    gifDataLoadQueue.Enqueue(data);
                }
            }
            CurrentCom.GetChild("BackBtn").asButton.onClick.Add(OnBackClick);
            CurrentCom.GetChild("PreBtn").asButton.onClick.Add(OnPreClick);
            CurrentCom.GetChild("NextBtn").asButton.onClick.Add(OnNextClick);
            CurrentCom.GetChild("QQShareBtn").asButton.onClick.Add(OnQQShareClick);
            CurrentCom.GetChild("WxShareBtn").asButton.onClick.Add(OnWxShareClick);
            CurrentCom.GetChild("LocalSaveBtn").asButton.onClick.Add(OnSaveClick);
            CurrentCom.GetChild("CloseDetailBtn").asButton.onClick.Add(OnCloseDetail);

            // Showing or hiding this group is the only visible switch between list mode and detail
            // mode; ShowDetail toggles it.
            detailGroup = CurrentCom.GetChild("DetailGroup").asGroup;
            gRole = CurrentCom.GetChild("Role").asGraph;
            mBg = CurrentCom.GetChild("bg4").asLoader;
            // A touch that begins on the background and ends on it counts as a swipe between
            // clips.
            mBg.onTouchBegin.Add(OnTouchBegin);
            mBg.onTouchEnd.Add(OnTouchEnd);
            
            renderImg = new RenderImage(gRole, true);
            gLst = CurrentCom.GetChild("ContentList").asList;
            // The list is virtual: the provider gives every item the same template, and the
            // renderer binds the item at an index to dataLst at that index.
            gLst.itemRenderer = OnItemRender;
            gLst.itemProvider = OnItemProvider;
            gLst.onClickItem.Set(OnItemClick);
            // Setting numItems makes the list render its items, which runs OnItemRender and
            // registers each icon loader for frame animation.
            gLst.numItems = dataLst.Count;
            
            ShowDetail(false);
        }

        /// <summary>
        /// Guarded by bIsShow so a second open does nothing until OnClose or OnExit clears it. The
        /// order matters: the camera and avatar are ready before InitUI, and the recorder exists
        /// before any share button can be pressed.
        /// </summary>
        public override void Open(SceneParam param = null)
        {
            if(bIsShow)
                return;
            bIsShow = true;
            // Cleared so CoDownloadFinish waits for this session's dress-over event.
            bCloned = false;
            mParam = param as EmoticonShareSceneParam;
            base.Open(param);
            AvatarManager.Manager<LoadingManager>().Show(1.0f, 5000);
            CurrentCom.MakeFullScreen(true);
            // Removing before adding leaves at most one subscription of this handler, however many
            // times the scene opens.
            EventManager.instance.RemoveListener<DressOverEvent>(OnAvatarDressOver);
            EventManager.instance.AddListener<DressOverEvent>(OnAvatarDressOver);
            this.InitCamera();
            this.InitAvatar();
            // The text prefab loads asynchronously, so textAnim and textMeshes stay null until
            // OnTextPrefabLoaded runs.
            this.InitTextMesh();
            AvatarManager.Manager<LoadingManager>().Hide();
            InitUI();
            InitFFmpegREC();
            // Back-key handling is registered here and removed first thing in OnClose.
            NativeMsgManager.Instance.OnBackPress.Add(this.OnBackPressed);   
        }

        /// <summary>
        /// Undoes Open: it drops the back-key hook, destroys the text objects, recorder object and
        /// extra objects, clears every data entry, stops the render, and restores the eyelid
        /// texture before destroying the avatar.
        /// </summary>
        public override void OnClose()
        {
            NativeMsgManager.Instance.OnBackPress.Remove(this.OnBackPressed);
            bIsShow = false;
            
            base.OnClose();
            ClearTextMesh();
            // Returns to the no-selection state, so a later open starts in list mode.
            curClickIndex = -1;
            gifMaster = null;
            if(ffmpegGO != null)
            {
                GameObject.Destroy(ffmpegGO);
                ffmpegGO = null;
            }
            if(textAnim != null)
            {
                GameObject.Destroy(textAnim.gameObject);
                textAnim = null;
            }

            // Each extra object's data is cleared before the dictionary itself is emptied.
            foreach (var data in addGameObjectDict)
            {
                data.Value.Clear();
            }
            addGameObjectDict.Clear();
            
            if (dataLst != null)
            {
                // Entries are cleared and nulled one by one; a null entry is only logged.
                for (int i = 0; i < dataLst.Count; i++)
                {
                    if(dataLst[i] != null)
                    {
                        dataLst[i].Clear();
                        dataLst[i] = null;
                    }   
                    else
                    {
                        Debug.LogError(i + "=null");
                    }
                }
                dataLst.Clear();
                dataLst = null;
            }

            if (renderImg != null)
            {
                renderImg.EndRender();
                renderImg.Dispose();
            }

            if (m_gifDataDct != null)
            {
                m_gifDataDct.Clear();
            }
        

            // Clears the avatar creator's context for the animated object before the avatar itself
            // is destroyed.
            if (animComponent != null)
            {
                AvatarManager.Manager<AvatarCreater>().ClearContext(animComponent.gameObject);
            }

            if (m_avatar != null)
            {
                // Puts back the eyelid texture taken off in OnAvatarDressOver before the avatar is
                // destroyed.
                AvatarTexture.ChangeTexture(m_avatar, EMenuType.eyelid, mEyelid);
                CommonTools.DestoryObject(m_avatar, false);
                m_avatar = null;
            }
            // Resets the solid background colour that InitCamera and HandleEmoticonData set.
            MonoSingleton<AvatarManager>.instance.mMainCamera.backgroundColor = Color.clear;
            DebugHelper.Log("emoticon scene on close");
        }

        /// <summary>
        /// Besides the base reset, reports the scene's InTime and OutTime as an in/out analytics
        /// event.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, (int) SceneData.ESceneName.EmoticonShareScene,
                new UserAnalysisData() {inTime = InTime, outTime = OutTime}, EAnalysisPlatform.UMeng);
        }
        
        /// <summary>
        /// Asks the anim component to return to its original idle and zeroes the blend shapes when
        /// that finishes; called before every clip change and when the detail view closes.
        /// </summary>
        private void ResetBs()
        {
            if (animComponent != null)
            {
                animComponent.InitOriginIdle(OnResetBsComplete);
            }
        }

        void OnResetBsComplete()
        {
            if (m_avatar != null)
            {
                if(mSkinnedMeshRemderer != null)
                {
                    // Counted from the shared mesh, so every blend shape the body has is reset,
                    // whatever the previous clip used.
                    int blendShapeCount = mSkinnedMeshRemderer.sharedMesh.blendShapeCount;
                    for (int i = 0; i < blendShapeCount; i++)
                    {
                        mSkinnedMeshRemderer.SetBlendShapeWeight(i, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the shared main camera to a solid blue clear, a 28 degree perspective view and a
        /// fixed pose facing the avatar; OnClose resets only the background colour.
        /// </summary>
        private void InitCamera()
        {
            Camera camera = MonoSingleton<AvatarManager>.instance.mMainCamera;
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.backgroundColor = Color.blue;
            camera.orthographic = false;
            camera.fieldOfView = 28;
            camera.transform.position = new Vector3(-0.22f, 2.74f, 3.75f);
            camera.transform.localEulerAngles = new Vector3(11.46f, 0, 0);
            camera.transform.localScale = Vector3.one;
            camera.nearClipPlane = 0.3f;
            camera.farClipPlane = 1000f;
        }
        
        /// <summary>
        /// 视频录制
        /// </summary>
        private void InitFFmpegREC()
        {
            // Reuses a recorder object left in the scene by name, so repeated opens do not create
            // duplicates.
            ffmpegGO = GameObject.Find("ffmpegGO");
            if (ffmpegGO == null)
            {
                ffmpegGO = new GameObject("ffmpegGO");
            }
            // The same rule applies to the component: it is reused when present and added only
            // when missing.
            gifMaster = ffmpegGO.GetComponent<FFmpegGenGIFMaster>();
            if (gifMaster == null)
            {
                gifMaster = ffmpegGO.AddComponent<FFmpegGenGIFMaster>();
            }
        }
        
        /// <summary>
        /// TempAvatar fills m_avatar and animComponent through ref; the body renderer is then
        /// looked up under a child named body.
        /// </summary>
        private void InitAvatar()
        {
            AvatarManager.Manager<AvatarCreater>().TempAvatar(ref m_avatar, ref animComponent);
            mSkinnedMeshRemderer = m_avatar.transform.Find("body").GetComponent<SkinnedMeshRenderer>();
        }

        /// <summary>
        /// Instantiates the text prefab, adds a TextAnim to it, moves it to the RTModel layer so
        /// the render image captures it, and keeps the TextMesh of each of its first two children.
        /// </summary>
        void OnTextPrefabLoaded(GameObject obj, string url)
        {
            GameObject prefab = obj;
            if (prefab != null)
            {
                GameObject textPrefab = GameObject.Instantiate(prefab) as GameObject;
                textAnim = textPrefab.AddComponent<TextAnim>();
                TransformMgr.SetLayer (textPrefab, "RTModel");
                for (int i = 0; i < maxTextMeshCount; i++)
                {
                    Transform child = textPrefab.transform.GetChild(i);
                    if (child != null)
                    {
                        textMeshes[i] = child.GetComponent<TextMesh>();
                        //编辑器会正常，真机上z写得很后面，但是在最顶层
                        textMeshes[i].GetComponent<MeshRenderer>().material.renderQueue = 3100;
                    }
                    
                }
            }
        }
        
        /// <summary>
        /// Loads the text prefab asynchronously; the scene works with null text objects until
        /// OnTextPrefabLoaded runs.
        /// </summary>
        private void InitTextMesh()
        {
            AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(textPrefabName, OnTextPrefabLoaded, ELoadType.Async, false, "App", EResMode.ENoIns);
        }
        
        /// <summary>
        /// Destroys the two text mesh objects at once and nulls the slots; OnClose then destroys
        /// the prefab root through textAnim.
        /// </summary>
        private void ClearTextMesh()
        {
            for (int i = 0; i < maxTextMeshCount; i++)
            {
                if(textMeshes[i] != null)
                {
                    GameObject.DestroyImmediate(textMeshes[i].gameObject);
                    textMeshes[i] = null;
                }
            }
        }
        
        /// <summary>
        /// Responds only while the scene is running and only to avatars not tagged Player. It marks
        /// the clone as ready, takes off the eyelid texture, and schedules OnAvatarShow a couple of
        /// frames later.
        /// </summary>
        void OnAvatarDressOver(DressOverEvent e)
        {
             if(MIsRunning)
             {
                 if (!e.AvatarObj.CompareTag("Player"))
                 {
                     bCloned = true;
                     //编辑形象，保存形象，被克隆体会发消息进来
                     DebugHelper.Log("VitualRecord OnAvatarDressOver");
                     
                     //优先级低，因为eyelid很淡, 先直接拿掉.
                     mEyelid = AvatarTexture.GetTexture(m_avatar, EMenuType.eyelid);
                     AvatarTexture.ChangeTexture(m_avatar, EMenuType.eyelid, null);

                     // Removing any pending timer first means several dress-over events in a row
                     // end in one OnAvatarShow call.
                     AvatarManager.Manager<TimerManager>().RemoveTimer(OnAvatarShow);
                     //延时保证资源下载完成
                     AvatarManager.Manager<TimerManager>().AddFramer(2, 1, OnAvatarShow);
                 }
             }
        }
        
        /// <summary>
        /// Only in detail mode: it restarts the avatar render and rewinds playback to 0, so the
        /// clip plays from the start. The sequence argument is not read.
        /// </summary>
        void OnAvatarShow(int seq)
        {
            if (bShowDetail)
            {
                if (m_avatar != null)
                {
                    renderImg.EmoticonStartRender(m_avatar.transform, 512, 512, avatarPos);
                    curActionStartTime = 0;
                }
            }
        }

        /// <summary>
        /// Returns to native code when the scene was opened from there; otherwise it closes the
        /// current panel through the scene manager.
        /// </summary>
        void OnExit()
        {
            bIsShow = false;
            if(mParam != null && mParam.isFromNative)
            {
                NativeMsgManager.Instance.BackToNative();
            }
            else
            {
                AvatarManager.Manager<SceneManager>().CloseCurPanel();
            }
        }

        void OnBackClick()
        {
            OnExit();
        }
        
        void OnTouchBegin(EventContext context)
        {
            // Capturing the touch lets OnTouchEnd fire even when the finger is released outside
            // the background.
            context.CaptureTouch();
            touchX = context.inputEvent.x;
        }

        /// <summary>
        /// Compares the end x with the start x: from 300 to 120 is a left swipe, which goes to the
        /// next clip, and from 120 to 300 goes to the previous one. An equal x does nothing.
        /// </summary>
        void OnTouchEnd(EventContext context)
        {
            float x = context.inputEvent.x;
            if (x < touchX)
            {
                ChangeDetaiImg(curClickIndex + 1);
            }
            else if (x > touchX)
            {
                ChangeDetaiImg(curClickIndex - 1);
            }
        }

        void OnPreClick()
        {
            ChangeDetaiImg(curClickIndex - 1);
        }

        void OnNextClick()
        {
            ChangeDetaiImg(curClickIndex + 1);
        }

        /// <summary>
        /// Shares the cached GIF for the current index at once when the file exists; otherwise it
        /// records first and shares from OnQQShareFinish. The analytics event is sent in both
        /// cases.
        /// </summary>
        void OnQQShareClick()
        {
            DebugHelper.Log("qq share click");
            string destPath = GifInnerPath + string.Format(GifName, curClickIndex);
            if (File.Exists(destPath))
            {
                // This call and the one in OnWxShareClick differ only in their first argument.
                CallNative.Instance.shareGif(1, destPath, 1, curClickIndex);
            }
            else
            {
                StartRecord(OnQQShareFinish);
            }
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.MemeShare, (int) SceneData.ESceneName.EmoticonShareScene,
                new UserAnalysisData() {memeId = curClickIndex, type = "2"}, EAnalysisPlatform.UMeng);
        }

        /// <summary>
        /// Called by the recorder when recording ends; it shares the file that was just written and
        /// then restores the scene through OnFinishRecord.
        /// </summary>
        void OnQQShareFinish()
        {
            string destPath = GifInnerPath + string.Format(GifName, curClickIndex);
            CallNative.Instance.shareGif(1, destPath, 1, curClickIndex);
            OnFinishRecord();
        }

        /// <summary>
        /// Follows the same cached-or-record pattern as OnQQShareClick, with a different share
        /// target and analytics type.
        /// </summary>
        void OnWxShareClick()
        {
            DebugHelper.Log("wx share click");
            string destPath = GifInnerPath + string.Format(GifName, curClickIndex);
            if (File.Exists(destPath))
            {
                CallNative.Instance.shareGif(2, destPath, 1, curClickIndex);
            }
            else
            {
                StartRecord(OnWxShareFinish);
            }
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.MemeShare, (int) SceneData.ESceneName.EmoticonShareScene,
                new UserAnalysisData() {memeId = curClickIndex, type = "1"}, EAnalysisPlatform.UMeng);
        }

        void OnWxShareFinish()
        {
            string destPath = GifInnerPath + string.Format(GifName, curClickIndex);
            CallNative.Instance.shareGif(2, destPath, 1, curClickIndex);
            OnFinishRecord();
        }

        /// <summary>
        /// Copies the cached GIF to a timestamped file in the Android internal files directory, or
        /// records first and copies in OnSaveFinish.
        /// </summary>
        void OnSaveClick()
        {
            DebugHelper.Log("save click");
            string curPath = GifInnerPath + string.Format(GifName, curClickIndex);
            if (File.Exists(curPath))
            {
                string str3 = AssetsDataPath.GetAndroidInternalFilesDir() +
                              string.Format(GifSavePath, DateTime.Now.ToString("yyyyMMddHHmmss"));
                CallNative.Instance.saveGif(curPath, str3, curClickIndex);
            }
            else
            {
                StartRecord(OnSaveFinish);
            }
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.MemeShare, (int) SceneData.ESceneName.EmoticonShareScene,
                new UserAnalysisData() {memeId = curClickIndex, type = "3"}, EAnalysisPlatform.UMeng);
        }

        /// <summary>
        /// Builds the timestamp only after recording, so the saved name reflects when the copy
        /// happens.
        /// </summary>
        void OnSaveFinish()
        {
            string curPath = GifInnerPath + string.Format(GifName, curClickIndex);
            string str3 = AssetsDataPath.GetAndroidInternalFilesDir() +
                          string.Format(GifSavePath, DateTime.Now.ToString("yyyyMMddHHmmss"));
            CallNative.Instance.saveGif(curPath, str3, curClickIndex);
            OnFinishRecord();
        }

        /// <summary>
        /// Leaves detail mode: it resets the face, hides the detail group and clears the selection,
        /// which also stops Update from playing a clip.
        /// </summary>
        void OnCloseDetail()
        {
            ResetBs();
            ShowDetail(false);
            curClickIndex = -1;
            gLst.ClearSelection();
        }

        /// <summary>
        /// The button name becomes the item index, which OnItemClick parses back. A recycled loader
        /// is simply mapped to its new data in m_gifDataDct.
        /// </summary>
        private void OnItemRender(int index, GObject gObject)
        {   
            GButton btn = gObject.asButton;
            GLoader loader = btn.GetChild("icon").asLoader;
            loader.fill = FillType.ScaleFree;
            SetGifData(loader, dataLst[index]);
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.AvatarMemeExposure,
                (int) SceneData.ESceneName.EmoticonShareScene,
                new UserAnalysisData() {memeId = index}, EAnalysisPlatform.UMeng);
            btn.name = index.ToString();
        }

        /// <summary>
        /// Every item uses the same button template from the emoticon package.
        /// </summary>
        private string OnItemProvider(int index)
        {
            string strUrl = "ui://" + "EmoticonSharePackage" + "/" + "IconItemBtn";
            return strUrl;
        }

        /// <summary>
        /// Uses the index stored in the button name; clicking the clip already shown does nothing.
        /// </summary>
        private void OnItemClick(EventContext context)
        {
            int index;
            if (Int32.TryParse(((GButton)(context.data)).name, out index))
            {
                //确保图片名称name不会冲突并且从0开始！！
                if (curClickIndex != index)
                {
                    ChangeDetaiImg(index);
                }
            };
        }

        /// <summary>
        /// Selects a clip by index, wrapping past either end, then either reuses loaded assets or
        /// starts a counted download.
        /// </summary>
        void ChangeDetaiImg(int index)
        {
            ResetBs();
            ShowDetail(true);
            // With 25 items, -1 becomes 24 and 25 becomes 0, so the previous and next buttons and
            // swipes cycle through the list.
            if (index < 0)
            {
                index = maxItems - 1;
            }
            else if (index > maxItems - 1)
            {
                index = 0;
            }

            curClickIndex = index;
            // Keeps the list highlight in step with swipes and the previous and next buttons.
            gLst.selectedIndex = index;
            
            // A clip loaded earlier skips the loading screen. Only the extra object is rebuilt if
            // it is absent from addGameObjectDict, and placement and playback restart straight
            // away. downloadSerial is bumped so late callbacks of an earlier download are not
            // counted; that download's wait ends here.
            if(hasLoadedSet.Contains(curClickIndex))
            {   
                downloadCount = 0;
                downloadSerial++;
                isAnimDownloading = false;
                AvatarManager.Manager<LoadingManager>().Hide();
                InstantiateAddGo();
                HandleEmoticonData();
                OnAvatarShow(0);
            }
            else
            {
                // Shows the loading screen, pauses playback and starts a new serial before the
                // four loads begin, so every callback captures the new serial.
                ResetDownloadCount();
                DownloadEmoticonData();
            }
            
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.AvatarMemeClick,
                (int) SceneData.ESceneName.EmoticonShareScene,
                new UserAnalysisData() {memeId = curClickIndex}, EAnalysisPlatform.UMeng);
            DebugHelper.Log("index click " + index);
        }

        /// <summary>
        /// Every branch of DownloadEmoticonData calls this exactly once for the current download: after a load callback, or
        /// at once when a name is empty. The count therefore reaches needDownloadCount (4) only
        /// after all four parts are settled, whatever the clip's config holds.
        /// </summary>
        void RaiseDownloadCount()
        {
            // Callbacks that see an old serial skip this method, so only the four parts of the
            // current selection add to the count.
            downloadCount++;
            if(downloadCount >= needDownloadCount)
            {
                //任意之后加载的都会影响程序绘制，所以做了协程，确保只会进入一次
                Coroutines.Run(CoDownloadFinish());
            }
        }

        /// <summary>
        /// Waits one frame when the cloned avatar or the text prefab is not ready yet; the wait is
        /// a single yield, not a loop. It then applies the clip data, restarts the render, records
        /// the index as loaded and resumes playback.
        /// </summary>
        IEnumerator CoDownloadFinish()
        {
            //必须等资源真正加载进来
            if(!bCloned || textAnim == null)
            {
                yield return null;
            }
            
            HandleEmoticonData();
            OnAvatarShow(0);
            // From here on, reselecting this index takes the cached branch of ChangeDetaiImg.
            hasLoadedSet.Add(curClickIndex);
            AvatarManager.Manager<LoadingManager>().Hide();
            isAnimDownloading = false;
        }
        
        /// <summary>
        /// Must run before DownloadEmoticonData so the serial captured there is the new one.
        /// </summary>
        void ResetDownloadCount()
        {
            isAnimDownloading = true;
            AvatarManager.Manager<LoadingManager>().Show(0.5f, 10000);
            downloadCount = 0;
            downloadSerial++;
        }

        /// <summary>
        /// Requests the body clip, face clip, text clip and extra object named by the current
        /// config, and counts each one once it settles. An empty name counts at once, so a config
        /// with only a body clip still reaches four counts.
        /// </summary>
        void DownloadEmoticonData()
        {
            //动作
            EmoticonShareData curData = GetCurEmoticonShareData();
            // The serial and index are captured now, because the user can move to another clip
            // before the callbacks run.
            int serial = downloadSerial;
            int loadIndex = curClickIndex;
            if(curData != null)
            {
                if(curData.actionConfig != null)
                {
                    if(!string.IsNullOrEmpty(curData.actionConfig.FBXName))
                    {
                        string name = curData.actionConfig.FBXName;
                        // The loaded clip is not kept here; the callback only adds to the count
                        // when its serial is still current.
                        AvatarManager.Manager<ResourcesManager>().LoadAsset<AnimationClip>(name, name, (obj, url) =>
                        {
                            if (serial == downloadSerial)
                            {
                                RaiseDownloadCount();
                            }
                        }, ELoadType.Async, "App", EResMode.ENoIns);
                    }
                    else
                    {
                        RaiseDownloadCount();
                    }

                    if(!string.IsNullOrEmpty(curData.actionConfig.BSName))
                    {
                        string name = curData.actionConfig.BSName;
                        AvatarManager.Manager<ResourcesManager>().LoadAsset<AnimationClip>(name, name, (obj, url) =>
                        {
                            if (serial == downloadSerial)
                            {
                                RaiseDownloadCount();
                            }
                        }, ELoadType.Async, "App", EResMode.ENoIns);
                    }
                    else
                    {
                        RaiseDownloadCount();
                    }

                    if (!string.IsNullOrEmpty(curData.actionConfig.TextFBXName))
                    {
                        string name = curData.actionConfig.TextFBXName;
                        AvatarManager.Manager<ResourcesManager>().LoadAsset<AnimationClip>(name, name, (obj, url) =>
                        {
                            if (serial == downloadSerial)
                            {
                                RaiseDownloadCount();
                            }
                        }, ELoadType.Async, "App", EResMode.ENoIns);
                    }
                    else
                    {
                        RaiseDownloadCount();
                    }

                    if(!string.IsNullOrEmpty(curData.actionConfig.AddFBXName))
                    {
                        string name = curData.actionConfig.AddFBXName;
                        // The extra object is instantiated and stored under the index it was
                        // requested for even when the serial is stale, and it stays inactive
                        // unless that index is still selected.
                        AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(name, name, (obj, url) =>
                        {
                            GameObject bundle = obj;
                            if (bundle != null)
                            {
                                GameObject addGo = GameObject.Instantiate(bundle) as GameObject;
                                EmoticonAddGoData data = new EmoticonAddGoData(addGo);
                                TransformMgr.SetLayer (addGo, "RTModel");
                                // Replacing an existing entry does not destroy the object it held.
                                if (addGameObjectDict.ContainsKey(loadIndex))
                                {
                                    addGameObjectDict[loadIndex] = data;
                                }
                                else
                                {
                                    addGameObjectDict.Add(loadIndex, data);
                                }
                                addGo.SetActive(loadIndex == curClickIndex);
                            }
                            // Only the count is gated by the serial; the object was stored above
                            // either way.
                            if (serial == downloadSerial)
                            {
                                RaiseDownloadCount();
                            }
                        }, ELoadType.Async, "App", EResMode.ENoIns);
                    }
                    else
                    {
                        RaiseDownloadCount();
                    }
                }
            }
        }
        
        /// <summary>
        /// Used on the cached path when the current index has no extra object, for example after
        /// OnClose emptied the dictionary. The object is placed in its callback, because
        /// HandleEmoticonData may have run before it arrives.
        /// </summary>
        void InstantiateAddGo()
        {
            if (!addGameObjectDict.ContainsKey(curClickIndex))
            {
                EmoticonShareData curData = GetCurEmoticonShareData();
                if(curData != null)
                {
                    if(curData.actionConfig != null)
                    {
                        if (!string.IsNullOrEmpty(curData.actionConfig.AddFBXName))
                        {
                            string name = curData.actionConfig.AddFBXName;
                            // Captured so a late callback stores the object under the clip that
                            // asked for it and leaves it hidden when the selection has moved on.
                            int loadIndex = curClickIndex;
                            AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(name, name,
                                (obj, url) =>
                                {
                                    GameObject bundle = obj;
                                    if (bundle != null)
                                    {
                                        GameObject addGo = GameObject.Instantiate(bundle) as GameObject;
                                        EmoticonAddGoData data = new EmoticonAddGoData(addGo);
                                        TransformMgr.SetLayer (addGo, "RTModel");
                                        if (addGameObjectDict.ContainsKey(loadIndex))
                                        {
                                            addGameObjectDict[loadIndex] = data;
                                        }
                                        else
                                        {
                                            addGameObjectDict.Add(loadIndex, data);
                                        }
                                        addGo.SetActive(loadIndex == curClickIndex);

                                        // Placement is done here because the object can arrive
                                        // after HandleEmoticonData has already placed the extra
                                        // objects.
                                        addGo.transform.position = curData.actionConfig.DefaultAddPosition;
                                        addGo.transform.eulerAngles = curData.actionConfig.DefaultAddRotation;
                                        addGo.transform.localScale = curData.actionConfig.DefaultAddScale;
                                    }
                                }, ELoadType.Async, "App", EResMode.ENoIns);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Applies the current config to the scene: camera background, avatar pose, text pose and
        /// animator state, and the extra object's pose.
        /// </summary>
        void HandleEmoticonData()
        {
            EmoticonShareData curData = GetCurEmoticonShareData();
            if(curData != null)
            {
                if(curData.actionConfig != null)
                {
                    DebugHelper.Log(curData.actionConfig.FBXName + curData.actionConfig.BSName);
                    MonoSingleton<AvatarManager>.instance.mMainCamera.backgroundColor = curData.actionConfig.camColor;
                    avatarPos = curData.actionConfig.DefaultAvatarPosition;
                    m_avatar.transform.position = curData.actionConfig.DefaultAvatarPosition;
                    m_avatar.transform.eulerAngles = curData.actionConfig.DefaultAvatarRotation;
                    m_avatar.transform.localScale = curData.actionConfig.DefaultAvatarScale;
                    
                    if (textAnim != null)
                    {
                        textAnim.transform.position = curData.actionConfig.DefaultTextPosition;
                        textAnim.transform.eulerAngles = curData.actionConfig.DefaultTextRotation;
                        textAnim.transform.localScale = curData.actionConfig.DefaultTextScale;
                        
                        // The text animator runs only for clips that name a text clip; Update
                        // resets the text transforms for the rest.
                        textAnim.EnableAnimator(!string.IsNullOrEmpty(curData.actionConfig.TextFBXName));
                    }
                    
                    EmoticonAddGoData addGoData;
                    if (addGameObjectDict.TryGetValue(curClickIndex, out addGoData))
                    {
                        addGoData.gameObject.transform.position = curData.actionConfig.DefaultAddPosition;
                        addGoData.gameObject.transform.eulerAngles = curData.actionConfig.DefaultAddRotation;
                        addGoData.gameObject.transform.localScale = curData.actionConfig.DefaultAddScale;
                    }

                    // Every stored extra object but the current one is hidden, so objects from
                    // clips seen earlier do not show in the render.
                    foreach (var data in addGameObjectDict)
                    {
                        data.Value.gameObject?.SetActive(data.Key == curClickIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the detail flag that OnAvatarShow and Update check, and shows or hides the detail
        /// group.
        /// </summary>
        void ShowDetail(bool show)
        {
            bShowDetail = show;
            detailGroup.visible = show;
        }

        /// <summary>
        /// Runs only while shown and not recording. It samples the current clip at
        /// curActionStartTime, moves the thumbnail load queue on, and steps thumbnail frames at
        /// gifFrameTime.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if(!bIsRecording && bIsShow)
            {
                if(bShowDetail && !isAnimDownloading)
                {
                    EmoticonShareData curData = GetCurEmoticonShareData();
                    if(curData != null)
                    {
                        if(curData.actionConfig != null)
                        {
                            if(animComponent != null)
                            {
                                // The clip is sampled at the running time every frame, and the
                                // avatar transform is set again each frame from the config.
                                animComponent.PlayEmoticonActionClip(curData.actionConfig.FBXName, curActionStartTime);
                                avatarPos = curData.actionConfig.DefaultAvatarPosition;
                                m_avatar.transform.position = curData.actionConfig.DefaultAvatarPosition;
                                m_avatar.transform.eulerAngles = curData.actionConfig.DefaultAvatarRotation;
                                m_avatar.transform.localScale = curData.actionConfig.DefaultAvatarScale;
                            }

                            if(textAnim != null && !string.IsNullOrEmpty(curData.actionConfig.TextFBXName))
                            {
                                textAnim.PlayActionClip(curData.actionConfig.TextFBXName, curActionStartTime);
                            
                                for (int i = 0; i < maxTextMeshCount; i++)
                                {
                                    if(textMeshes[i] != null)
                                    {
                                        // Index i of DefaultText goes to text mesh i, so the
                                        // config needs at least two entries.
                                        textMeshes[i].text = curData.actionConfig.DefaultText[i];
                                    }
                                }
                            }
                            else
                            {
                                // Without a text animation the meshes keep the default text and
                                // are reset to their parent's origin with no rotation and unit
                                // scale.
                                for (int i = 0; i < maxTextMeshCount; i++)
                                {
                                    if(textMeshes[i] != null)
                                    {
                                        textMeshes[i].text = curData.actionConfig.DefaultText[i];
                                        textMeshes[i].transform.localPosition = Vector3.zero;
                                        textMeshes[i].transform.localEulerAngles = new Vector3(0, 0, 0);
                                        textMeshes[i].transform.localScale = Vector3.one;
                                    }
                                }
                            }
                            
                            var emoticonAddGoData = addGameObjectDict.TryGetValue(curClickIndex, out var addGoData);
                            if (emoticonAddGoData)
                            {
                                if(addGoData.textAnim != null)
                                {
                                    // The extra object's own text animation follows the same time
                                    // as the avatar.
                                    addGoData.textAnim.PlayDefaultActionByTime(curActionStartTime);
                                }
                            }

                            // Advances only while the clip plays, so recording and downloads pause
                            // the clock.
                            curActionStartTime += Time.deltaTime;
                        }
                    }
                }

                // Serves the queue head only: its bundle load starts once because of isStartLoad,
                // and it is dequeued when loaded, so the next item starts on a later frame.
                if (!isAnimDownloading && gifDataLoadQueue != null && gifDataLoadQueue.Count > 0)
                {
                    EmoticonShareData curData = gifDataLoadQueue.Peek();
                    if(!curData.isStartLoad)
                    {
                        curData.DownLoadAB();
                    }
                    if (curData.isLoaded == true)
                    {
                        gifDataLoadQueue.Dequeue();
                    }
                }

                // Steps every registered loader by one frame when more than gifFrameTime has
                // passed; at 60 fps that happens about every fifth frame.
                if(m_gifDataDct != null && Time.time - lastTime > gifFrameTime)
                {
                    lastTime = Time.time;
                    var enumerator = m_gifDataDct.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        EmoticonShareData curData = enumerator.Current.Value;
                        if (curData != null)
                        {
                            if (curData.images != null && curData.images.Count > 0)
                            {
                                // Keeps the index in range: with 10 frames, curFrame 10 goes back
                                // to 0, so each thumbnail loops.
                                if (curData.curFrame < 0)
                                {
                                    curData.curFrame = 0;
                                }

                                if (curData.curFrame >= curData.images.Count)
                                {
                                    curData.curFrame = 0;
                                }

                                // Frames run only after the entry's images have loaded; until then
                                // the loader keeps its current texture.
                                enumerator.Current.Key.texture = curData.images[curData.curFrame];
                                curData.curFrame++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there is no list, or when curClickIndex is -1 or is not below
        /// maxItems; callers treat null as no clip.
        /// </summary>
        EmoticonShareData GetCurEmoticonShareData()
        {
            if(dataLst != null && curClickIndex >= 0 && curClickIndex < maxItems)
            {
                return dataLst[curClickIndex];
            }
            return null;
        }

        /// <summary>
        /// Maps a list icon loader to the data whose frames it shows; a recycled loader is pointed
        /// at its new data instead of being added twice.
        /// </summary>
        void SetGifData(GLoader loader, EmoticonShareData data)
        {
            if (m_gifDataDct == null)
            {
                m_gifDataDct = new Dictionary<GLoader, EmoticonShareData>();
            }

            if (loader == null)
            {
                return;
            }
            
            if (m_gifDataDct.ContainsKey(loader))
            {
                m_gifDataDct[loader] = data;
            }
            else
            {
                m_gifDataDct.Add(loader, data);
            }
        }
        
        //录制gif
        void StartRecord(Action onFinish)
        {
            // Setting this flag first pauses Update's playback and blocks the back key until
            // OnFinishRecord.
            bIsRecording = true;
            AvatarManager.Manager<LoadingManager>().Show(0.5f, 500000);
            EmoticonShareData curData = GetCurEmoticonShareData();
            EmoticonAddGoData addGoData;
            // addGoData stays null when the clip has no extra object, and is passed to the
            // recorder as it is.
            addGameObjectDict.TryGetValue(curClickIndex, out addGoData);
            gifMaster.StartGenGif(m_avatar, curData, textAnim, addGoData, onFinish);
        }
        
        /// <summary>
        /// Hides the loading screen, lets Update run again and rewinds the render so the clip plays
        /// from the start.
        /// </summary>
        void OnFinishRecord()
        {
            AvatarManager.Manager<LoadingManager>().Hide();
            bIsRecording = false;
            OnAvatarShow(0);
        }

        /// <summary>
        /// Returns the first config whose FBXName equals the given name, or null when nothing
        /// matches or no config asset is set.
        /// </summary>
        public static EmoticonActionConfig GetEmoticonActionConfig(string name)
        {
            if(emoticonActionSO != null)
            {
                EmoticonActionConfig[] arr = emoticonActionSO.ActionConfigs;
                int length = arr.Length;
                for (int i = 0; i < length; i++)
                {
                    if (arr[i].FBXName.Equals(name))
                    {
                        return arr[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Leaves the scene only when it is the scene currently open and no recording is running;
        /// otherwise the back key is ignored here.
        /// </summary>
        void OnBackPressed()
        {
            if (AvatarManager.Manager<SceneManager>().CurrentOpenType ==
                SceneData.ESceneName.EmoticonShareScene &&
                !bIsRecording)
            {
                DebugHelper.Log("EmoticonShareScene OnBackpress");
                if (mParam != null)
                {
                    DebugHelper.Log("EmoticonShareScene OnBackpress:" + mParam.isFromNative.ToString());
                }
                OnExit();
            }
        }
        
        /// <summary>
        /// Static, so it can be called while the scene is closed. It deletes the recorded GIF
        /// folder and everything under it.
        /// </summary>
        public static void ClearGifCache()
        {
            DebugHelper.LogError("clear gif cache");
            if (Directory.Exists(GifInnerPath))
            {
                Directory.Delete(GifInnerPath, true);
            }
        }
    }
}
