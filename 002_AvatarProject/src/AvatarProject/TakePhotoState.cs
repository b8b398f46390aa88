/*
 * Drives the photo-capture screen of an avatar flow. On entry it starts the webcam, builds a fresh
 * avatar and sets up an AutoPitchFace instance whose completion and failure handlers call back
 * into this class. A photo, taken from the camera texture or picked from the gallery, is passed to
 * the bridge and run through AutoPinch. On success the avatar is reset to default dress and
 * textures, then hair, glasses, eyelid and background are matched and loaded asynchronously. Each
 * step reports to the shared mMatchCount counter, whose registered task reveals the avatar and
 * moves Bridge.StateValue on. The skip button takes a parallel path that fetches a default avatar
 * from the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using System.Text;

namespace AvatarProject
{
    public class TakePhotoState : IAutoPFState
    {
        /// <summary>
        /// Invoked by OnBackClick after the avatar is destroyed and the state is set to
        /// OutofAutoPf, before control returns to the native side.
        /// </summary>
        public Action OnBackPressed;
        /// <summary>
        /// FairyGUI image hosted inside the CamTex graph and handed to the bridge as the camera
        /// display; TakePhoto reads its native texture and rotations.
        /// </summary>
        Image mCamImg;
        GGraph graph;

        /// <summary>
        /// Shared completion counter for both avatar paths. Match sets its threshold to 5 and
        /// SkipAutoPitchFace sets it to 3; increments come from the matchers, the DressOverEvent
        /// handler and the default-avatar callbacks.
        /// </summary>
        CountRaiser mMatchCount = new CountRaiser(5);
        AutoPitchFace mAutoPF;
        /// <summary>
        /// Created in OnInitEnd only when the scene loaded; MatchHair, MatchGlass and MatchEyelid
        /// get asset names from it.
        /// </summary>
        MatchDressManager mMatchDress;
        bool mDressOver;
        /// <summary>
        /// Built in OnCompleteAutoPF before Match runs, because the ChangeAdditive objects created
        /// for hair and glasses take it through SetContext; Exit clears it.
        /// </summary>
        private ChangeContext mChangeContext;
        public override void Enter()
        {
            EventManager.instance.AddListener<DressOverEvent>(OnAvatarDressOver);
            // Removing before adding keeps repeated Enter calls from registering OnBackClick
            // twice.
            NativeMsgManager.Instance.OnBackPress.Remove(OnBackClick);
            NativeMsgManager.Instance.OnBackPress.Add(OnBackClick);
            DebugHelper.Log("进入取照场景");
            // Clears the counter so increments left from an earlier visit do not count toward this
            // one.
            ResetAutoPF();
            Coroutines.Run(EnterAsync());
        }

        IEnumerator EnterAsync()
        {
            // The loading overlay stays up until the end of EnterAsync, covering camera start and
            // avatar creation.
            AvatarManager.Manager<LoadingManager>().Show(1, 5000);
            Bridge.PlayWebCamera();
            // The webcam is started before the avatar is created, with short waits between camera
            // start, avatar setup and revealing the scene.
            yield return new WaitForSeconds(0.1f);
            InitAutoPitchFace();
            yield return new WaitForSeconds(0.5f);
            DebugHelper.Log("============>Scene.Visable");
            if (Scene != null && !Scene.visible)
            {
                DebugHelper.Log("Scene Visalbe set to true");
                Scene.visible = true;
            }
            AvatarManager.Manager<LoadingManager>().Hide();
        }

        public override void Exit()
        {
            EventManager.instance.RemoveListener<DressOverEvent>(OnAvatarDressOver);
            NativeMsgManager.Instance.OnBackPress.Remove(OnBackClick);
            if (Scene.visible)
            {
                Scene.visible = false;
            }
            // Pairs with PlayWebCamera in EnterAsync, so each visit starts and stops the camera
            // once.
            Bridge.StopWebCamera();
            ResetAutoPF();
            mChangeContext = null;
        }
        protected override string GetPath()
        {
            return "TakePhotoScene";
        }
        protected override void OnInitEnd()
        {
            // All button bindings and the camera image depend on the loaded scene; without it
            // mMatchDress stays null and the later match steps have no source for asset names.
            if (Scene != null)
            {
                // FairyGUI onClick.Set replaces any earlier callback, so running this again does
                // not stack handlers.
                Bridge.Scene.GetChild("SwitchCamBtn").asButton.onClick.Set(SwitchCamera);
                Bridge.Scene.GetChild("SkipBtn").asButton.onClick.Set(SkipAutoPitchFace);
                Bridge.Scene.GetChildInGroup(Scene, "TakePhotoBtn").asButton.onClick.Set(TakePhoto);
                Bridge.Scene.GetChildInGroup(Scene, "GalleryBtn").asButton.onClick.Set(OpenGallery);
                Bridge.Scene.GetChildInGroup(Scene, "BackButton").asButton.onClick.Set(OnBackClick);
                mCamImg = new Image();
                graph = Bridge.Scene.GetChildInGroup(Scene, "CamTex").asGraph;
                // The graph hosts the Image as its native display object, and the image is sized
                // to the graph before the bridge receives the same dimensions.
                graph.SetNativeObject(mCamImg);
                mCamImg.SetSize(graph.width, graph.height);
                Bridge.SetCameraImg(mCamImg, graph.width, graph.height);
                mMatchDress = new MatchDressManager();
                mMatchDress.Init();
            }
            else
            {
                DebugHelper.LogWarning(">>>>>>>>>>>>没有加载到预制体");
            }
        }

        /// <summary>
        /// Bypasses face recognition: it uses a threshold of 3 with the same reveal logic as
        /// OnDownloadDressAssetsOver, then requests a default avatar for the user's gender and lets
        /// DefaultAvatarCallBack supply the increments.
        /// </summary>
        void SkipAutoPitchFace(EventContext context)
        {
            AvatarManager.Manager<LoadingManager>().Show(1, 5000);
            mMatchCount.SetThreshold(3);
            mMatchCount.AddTask(() =>
            {
                Bridge.SetAvatarVisable(true);
                Bridge.Avatar.transform.localEulerAngles = Vector3.up * 180;
                // LoginFromMZ selects MZCreateAvatar over CreateAvatar as the next state.
                if (NativeMsgManager.Instance.LoginFromMZ)
                {
                    Bridge.StateValue = EAutoPFState.MZCreateAvatar;
                }
                else
                {
                    Bridge.StateValue = EAutoPFState.CreateAvatar;
                }
                AvatarManager.Manager<LoadingManager>().Hide();
            });
            

            Dictionary<string, string> dic = new Dictionary<string, string>();
            DebugHelper.Log("SkipAutoPitchFace gender: " + AvatarManager.instance.UserInfo.gender.ToString());
            dic.Add("gender", AvatarManager.instance.UserInfo.gender.ToString());

            HttpClient.instance.ReqPostHttp("/sys/def/avatar", dic, DefaultAvatarCallBack);
        }

        /// <summary>
        /// Expects a JSON object with code and data fields, and compares code as the string "200".
        /// On success it can add two increments: one when SetAvatarTextures finishes, only if
        /// Bridge.Avatar exists, and one from the face config load whether it succeeds or fails.
        /// The remaining increment toward the threshold of 3 can come from OnAvatarDressOver.
        /// </summary>
        void DefaultAvatarCallBack(string json)
        {
            var jd = LitJson.JsonMapper.ToObject(json);
            DebugHelper.Log("DevTrace DefaultAvatarCallBack:" + json);
            if (jd["code"].ToString() == "200")
            {
                AvatarData data = LitJson.JsonMapper.ToObject<AvatarData>(jd["data"].ToString());

                if (Bridge.Avatar != null)
                {
                    var uid = AvatarManager.instance.UserInfo.uid.ToString();
                    var context = new ChangeContext(Bridge.Avatar, uid, EAvatarType.APP_AVATAR);
                    // Dress part data is stored before ExcuteDefault runs on the new context, then
                    // the same dress JSON is saved and sent.
                    DressDataMgr.Instance.DressModel.SetDressPartData(uid, null, data.dress, true);
                    context.ExcuteDefault();

                    DressDataMgr.Instance.DressModel.SetDressJson(data.dress);
                    DressDataMgr.Instance.DressModel.SendDataToServerOld(null);

                    TextureInfoDataList list = JsonUtility.FromJson<TextureInfoDataList>(data.tex);
                    MonoSingleton<AvatarTextureManager>.instance.Avatar = Bridge.Avatar;
                    MonoSingleton<AvatarTextureManager>.instance.GetDefaultTexture();
                    MonoSingleton<AvatarTextureManager>.instance.SetDefaultColor();
                    // Texture and HexFmtColor are set from the same gradient string, so the stored
                    // color text matches the generated 512 by 1024 texture.
                    MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture = AvatarTexture.CreateTextureGradient(512, 1024, "#3045FF-#C9EFFF");
                    MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].HexFmtColor = "#3045FF-#C9EFFF";
                    MonoSingleton<AvatarTextureManager>.instance.ChangeJsonData(list);
                    MonoSingleton<AvatarTextureManager>.instance.SetAvatarTextures(uid, EAvatarType.APP_AVATAR, Bridge.Avatar, list, () =>
                    {
                        mMatchCount.IncreaseRaiseTime(1);
                    });  
                }
                // Both callbacks increment, so a failed face config load still advances the
                // counter; the success path applies the JSON to the avatar and saves its bone
                // data.
                PFDataManager.LoadConfigFromServer(data.face, (file) =>
                 {
                     PitchFaceManager.ChangeAvatarWithJson(Bridge.Avatar, file);
                     PFDataManager.SaveBoneData(Bridge.Avatar.transform);
                     mMatchCount.IncreaseRaiseTime(1);
                 }, () =>
                 {
                     mMatchCount.IncreaseRaiseTime(1);
                 });
            }
            else
            {
                // On any other code the tip shows that code and the overlay is hidden, while the
                // counter is left unchanged.
                Tips.Ins.Show("网络请求错误，错误码：" + jd["code"].ToString(), 1);
                AvatarManager.Manager<LoadingManager>().Hide();
            }
        }

        /// <summary>
        /// Received through EventManager while the state is entered; each event adds one increment,
        /// the fifth step Match counts alongside hair, glasses, eyelid and background.
        /// </summary>
        void OnAvatarDressOver(DressOverEvent e)
        {
            DebugHelper.LogWarning("OnDressOver");
            mDressOver = true;
            DebugHelper.Log("DevTrace===============Match Dress Over!");
            mMatchCount.IncreaseRaiseTime(1);
        }

        void InitAutoPitchFace()
        {
            
            DebugHelper.Log("AUTO PITCH FACE ENTER");
            // Any previous avatar is destroyed so each entry works on a fresh one.
            if (Bridge.Avatar != null )
            {
                UnityEngine.Object.Destroy(Bridge.Avatar);
                Bridge.Avatar = null;
            }
            DebugHelper.LogWarning("takephotostate CreateAvatarNoInited");
            AvatarManager.Manager<AvatarCreater>().CreateAvatarNoInited((gameobject) =>
            {
                Bridge.Avatar = gameobject;
            });
            // If CreateAvatarNoInited has not called back by the time it returns, Bridge.Avatar is
            // still null and the method stops before initialising mAutoPF.
            if (Bridge.Avatar == null)
            {
                return;
            }
            Bridge.Avatar.transform.position = Vector3.right * 9920;
            DebugHelper.Log(AvatarManager.instance.mMainCamera.orthographicSize);
            // mAutoPF is reused across visits and re-initialised with the new avatar's transform
            // each time.
            if (mAutoPF == null)
            {
                mAutoPF = new AutoPitchFace();
            }
            mAutoPF.Init(Bridge.Avatar.transform);
            // The avatar's animator and animation component are turned off before face pinching.
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimatorEnabled(Bridge.Avatar, false);
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimComponentEnabled(Bridge.Avatar, false);
            // AutoPitchFace reports its results only through these two handlers, which are
            // reassigned on every init.
            mAutoPF.AutoPFCompleteHandler = OnCompleteAutoPF;
            mAutoPF.OnAutoPFFailedHandler = OnFailAutoPF;
            DebugHelper.Log("AutoPinchFace Init Over");
        }

        /// <summary>
        /// Announces the result with AutoPF_OnPFFinshedEvent, resets textures and dress data to
        /// their defaults, builds the shared change context and then starts Match. The order
        /// matters: mChangeContext must exist before Match because the hair and glass loads use it.
        /// </summary>
        void OnCompleteAutoPF(STFaceAttributes attr, STFaceFeatures features)
        {
            DebugHelper.Log("自动捏脸结束回调");
            AutoPF_OnPFFinshedEvent finishedEvent = new AutoPF_OnPFFinshedEvent();
            finishedEvent.Attributes = attr;
            finishedEvent.Features = features;
            finishedEvent.Avatar = Bridge.Avatar;
            EventManager.instance.Raise(finishedEvent);
            MonoSingleton<AvatarTextureManager>.instance.Avatar = Bridge.Avatar;
            MonoSingleton<AvatarTextureManager>.instance.GetDefaultTexture();
            MonoSingleton<AvatarTextureManager>.instance.SetDefaultColor();


            
            // The dress model is reverted and the manager disposed before the default look is
            // applied through the new context.
            DressDataMgr.Instance.DressModel.SetDressRevert();
            DressDataMgr.Instance.Dispose();

            mChangeContext = new ChangeContext(Bridge.Avatar, AvatarManager.instance.UserInfo.uid.ToString(), EAvatarType.APP_AVATAR);
            
            mChangeContext.ExcuteDefault();
            Match(attr, features);
        }

        /// <summary>
        /// Clearing the counter lets a retry start from zero, and hiding the overlay undoes the
        /// Show in AutoPitchFace.
        /// </summary>
        void OnFailAutoPF()
        {
            Tips.Ins.Show("检测脸部特征失败,请正视摄像头,重新识别！", 1);
            ResetAutoPF();
            AvatarManager.Manager<LoadingManager>().Hide();
        }

        /// <summary>
        /// The threshold of 5 equals the four matcher increments below plus one from
        /// OnAvatarDressOver. Each matcher adds one increment on every shown path, except a failed
        /// hair download in ChangeHair, which calls Clear instead.
        /// </summary>
        void Match(STFaceAttributes attr, STFaceFeatures features)
        {
            
            mMatchCount.SetThreshold(5);
            mMatchCount.AddTask(() => { OnDownloadDressAssetsOver(); });
            MatchHair(features.hair.boyHair, features.hair.girlHair);//加载头发
            MatchGlass(features.glass);//眼镜
            MatchEyelid(features.eyelid);//眼影
            MatchBGColor();//背景颜色
        }

        void MatchHair(STFaceFeatureHairBoy boyHair, STFaceFeatureHairGirl girlHair)
        {
            string hairName = STHumanActionManager.Instance.isMale ? mMatchDress.MatchBoyHair(boyHair) : mMatchDress.MatchGirlHair(girlHair);
            // A "none" result means no hair: a male avatar still gets the F006B asset, while a
            // female one just counts the step. A null or empty name falls back to F001G.
            if (hairName == "none")
            {
                DebugHelper.Log("Hair match there is no hair");
                if (STHumanActionManager.Instance.isMale)
                {
                    AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>("F006B", (obj, str) =>
                    {
                        Coroutines.Run(ChangeHair(obj, str, "F006B"));
                    }, ELoadType.Async, false, resMode: EResMode.ENoIns);
                }
                else
                {
                    mMatchCount.IncreaseRaiseTime(1);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(hairName))
                {
                    DebugHelper.LogWarning("Hair matched failed,So use default");
                    hairName = "F001G";
                }
                DebugHelper.Log("---------->HairMatch:" + hairName);
                AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(hairName, (obj, str) =>
                {
                    Coroutines.Run(ChangeHair(obj, str, hairName));
                }, ELoadType.Async, false, resMode: EResMode.ENoIns);
            }
        }

        /// <summary>
        /// Runs as a coroutine after the hair asset loads. A null or destroyed asset shows a tip
        /// and clears the counter instead of incrementing. Otherwise the existing hair is removed,
        /// and the two yielded frames let Unity finish that deferred Destroy before the new hair is
        /// dressed with the parsed color and the shared change context.
        /// </summary>
        IEnumerator ChangeHair(UnityEngine.Object obj, string str, string hairName)
        {
            Color c;
            ColorUtility.TryParseHtmlString("#95766E", out c);
            TransformExtention.FindChildWithName(Bridge.Avatar.transform, "Head_S_N");
            if (!obj)
            {
                DebugHelper.Log("下载头发资源失败");
                Tips.Ins.Show("自动识别失败，请正视摄像头", 1);
                mMatchCount.Clear();
                yield break;
            }
            var headPos = DestroyExistHair();

            yield return null;
            yield return null;

            DebugHelper.Log("DevTrace===============Hair ChangeAdditive Begin!");
            ChangeAdditive change = new ChangeAdditive(Bridge.Avatar);
            change.SetContext(mChangeContext);
            change.SetHairColor(c);
            
            change.Dress(obj, str);
            DebugHelper.Log("DevTrace===============Hair ChangeAdditive End!");
            // Two more frames pass before the color and dress data are recorded and the step is
            // counted.
            yield return null;
            yield return null;
            ChangeHairColor(change, c, headPos, hairName);
            DebugHelper.Log("DevTrace===============Match Hair Over!");
            mMatchCount.IncreaseRaiseTime(1);
        }

        /// <summary>
        /// Records the hair color in the texture manager and the hair name in the dress model, then
        /// sends the dress data to the server.
        /// </summary>
        void ChangeHairColor(ChangeAdditive change, Color c, Transform headPos, string hairName)
        {
            MonoSingleton<AvatarTextureManager>.instance.SetColor(EMenuType.hair, c);
            DressDataMgr.Instance.DressModel.SetDressData(DressType.Hair, hairName);
            DressDataMgr.Instance.DressModel.SendDataToServer();

            DebugHelper.Log("hair matched " + hairName);
        }

        /// <summary>
        /// Destroys only the first child of the head node, if there is one, and returns the head
        /// transform.
        /// </summary>
        Transform DestroyExistHair()
        {
            Transform head = TransformExtention.FindChildWithName(Bridge.Avatar.transform, "Head_S_N");
            if (head.childCount > 0)
            {
                GameObject.Destroy(head.GetChild(0).gameObject);
            }
            return head;
        }

        /// <summary>
        /// Null, empty and "none" all mean no glasses and count the step at once. Otherwise the
        /// dress data is recorded and sent before the loaded asset is dressed on the avatar.
        /// </summary>
        void MatchGlass(STFaceFeatureGlass type)
        {
            string msg = mMatchDress.MatchGlasses(type);
            if (!string.IsNullOrEmpty(msg) && !msg.Equals("none"))
            {
                AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(msg, (obj, str) =>
                {
                    ChangeAdditive change = new ChangeAdditive(Bridge.Avatar);
                    change.SetContext(mChangeContext);

                    DressDataMgr.Instance.DressModel.SetDressData(DressType.Glasses, msg);
                    DressDataMgr.Instance.DressModel.SendDataToServer();

                    change.Dress(obj,str);
                    DebugHelper.Log("DevTrace===============Match Glass Over!");
                    mMatchCount.IncreaseRaiseTime(1);
                }, ELoadType.Async, false, resMode: EResMode.ENoIns);
            }
            else
            {
                DebugHelper.Log("glasses match none");
                DebugHelper.Log("DevTrace===============Match Glass Over!");
                mMatchCount.IncreaseRaiseTime(1);
            }
        }

        /// <summary>
        /// Uses the same no-match rules as MatchGlass. A match loads a Texture2D, stores its name
        /// under the eyelid menu entry and applies it to the avatar.
        /// </summary>
        void MatchEyelid(STFaceFeatureEyelid type)
        {
            string msg = mMatchDress.MatchEyelid(type);
            if (!string.IsNullOrEmpty(msg) && !msg.Equals("none"))
            {
                AvatarManager.Manager<ResourcesManager>().LoadAsset<Texture2D>(msg, (obj, str) =>
                {
                    MonoSingleton<AvatarTextureManager>.instance[EMenuType.eyelid].TextureName = msg;
                    AvatarTexture.ChangeTexture(Bridge.Avatar, EMenuType.eyelid, obj as Texture2D);
                    DebugHelper.Log("---------->EyelidMatch:" + msg);
                    DebugHelper.Log("DevTrace===============Match Eyelid Over!");
                    mMatchCount.IncreaseRaiseTime(1);
                }, ELoadType.Async, false, resMode: EResMode.ENoIns);
            }
            else
            {
                DebugHelper.Log("eyelid match none");
                DebugHelper.Log("DevTrace===============Match Eyelid Over!");
                mMatchCount.IncreaseRaiseTime(1);
            }
        }

        /// <summary>
        /// Picks a background only when none is set yet, so a texture set earlier, such as by
        /// DefaultAvatarCallBack, is kept.
        /// </summary>
        void MatchBGColor()
        {
            if (MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture == null)
            {
                // Random.Range with integers excludes the upper bound, so the index is 1 to 18.
                // "D2" pads it to two digits, so 7 gives "bg_jb07.asset".
                string colorName = "bg_jb" + UnityEngine.Random.Range(1, 19).ToString("D2") + ".asset";
                DebugHelper.Log("---------->BackgroudColorMatch:" + colorName);
                AvatarManager.Manager<ResourcesManager>().LoadAsset<MixedColorInfo>(colorName, (obj, name) =>
                {
                    // A null asset or the name "error" falls back to the fixed gradient and still
                    // counts the step.
                    if (!obj || name.Equals("error"))
                    {
                        MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture = AvatarTexture.CreateTextureGradient(512, 1024, "#3045FF-#C9EFFF");
                        MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].HexFmtColor = "#3045FF-#C9EFFF";
                        mMatchCount.IncreaseRaiseTime(1);
                        return;
                    }
                    
                    var mix = obj as MixedColorInfo;
                    Texture2D tex = AvatarTexture.CreateTextureGradient(mix, 512, 1024);
                    StringBuilder builder = new StringBuilder();
                    // Joins the color entries with "-" and then removes the trailing separator, so
                    // entries x and y give "x-y", the same form as the fallback string.
                    for (int i = 0; i < mix.ColorInfos.Length; i++)
                    {
                        builder.Append(mix.ColorInfos[i]);
                        builder.Append("-");
                    }
                    builder.Remove(builder.Length - 1, 1);
                    MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture = tex;
                    MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].HexFmtColor = builder.ToString();
                    DebugHelper.Log("DevTrace===============Match BGColor Over!");
                    mMatchCount.IncreaseRaiseTime(1);
                }, ELoadType.Async, false, resMode: EResMode.ENoIns);
            }
            else
            {
                DebugHelper.Log("bg color exist");
                DebugHelper.Log("DevTrace===============Match BGColor Over!");
                mMatchCount.IncreaseRaiseTime(1);
            }
        }

        /// <summary>
        /// Registered by Match as the counter task. It shows the avatar turned 180 degrees about Y,
        /// chooses the next state by LoginFromMZ and hides the overlay.
        /// </summary>
        void OnDownloadDressAssetsOver()
        {
            Bridge.SetAvatarVisable(true);
            Bridge.Avatar.transform.localEulerAngles = Vector3.up * 180;
            if (NativeMsgManager.Instance.LoginFromMZ)
            {
                Bridge.StateValue = EAutoPFState.MZCreateAvatar;
            }
            else
            {
                Bridge.StateValue = EAutoPFState.CreateAvatar;
            }
            AvatarManager.Manager<LoadingManager>().Hide();
        }

        /// <summary>
        /// Called from Enter, Exit and OnFailAutoPF so every attempt starts with an empty counter.
        /// </summary>
        void ResetAutoPF()
        {
            mDressOver = false;
            mMatchCount.Clear();
        }

        public override void OnBack()
        {
            OnBackClick();
        }
        

        /// <summary>
        /// Shared by the back button, the native back press and OnBack. It destroys the avatar,
        /// leaves the auto-pinch state, notifies OnBackPressed and then returns to native.
        /// </summary>
        void OnBackClick()
        {
            if (Bridge.Avatar != null)
            {
                UnityEngine.Object.Destroy(Bridge.Avatar);
            }
            Bridge.StateValue = EAutoPFState.OutofAutoPf;
            OnBackPressed?.Invoke();
            NativeMsgManager.Instance.BackToNative();
            DebugHelper.LogWarning("TakePhotoOnBackClick");
        }

        /// <summary>
        /// Kept so the image callback can be detached in OnSeletedPhoto or Dispose.
        /// </summary>
        NativeImageSelector selector;

        /// <summary>
        /// A new selector is created on each click; the previous one is simply replaced.
        /// </summary>
        void OpenGallery()
        {
            DebugHelper.Log("Click Openm Gallery");
            selector = new NativeImageSelector();
            selector.OnLoadedImage += OnSeletedPhoto;
            CallNative.Instance.selectImage(selector);
        }

        /// <summary>
        /// The handler is removed after the first image, and the photo is stored in the bridge
        /// before pinching starts.
        /// </summary>
        void OnSeletedPhoto(Texture2D tex)
        {
            DebugHelper.Log(">>>>>>>>>>>>>>通过相册选择照片");
            Bridge.SetImage2DHolder(tex, Vector3.zero, true);
            selector.OnLoadedImage -= OnSeletedPhoto;
            AutoPitchFace();
        }
        
        void TakePhoto()
        {
            DebugHelper.Log(">>>>>>>>>>>>>>>>通过拍照生成照片");
            // Only the Android camera permission is checked; without it a tip is shown and nothing
            // is captured.
            if (UnityEngine.Android.Permission.HasUserAuthorizedPermission(UnityEngine.Android.Permission.Camera))
            {
                // Captures the current camera texture and passes the Image's rotationX, rotationY
                // and rotation together as one vector.
                Bridge.SetImageHolder(mCamImg.texture.nativeTexture, new Vector3(mCamImg.rotationX, mCamImg.rotationY, mCamImg.rotation));
                AutoPitchFace();
            }
            else
            {
                Tips.Ins.Show("未获取摄像机权限，请开启权限", 1);
            }
        }

        /// <summary>
        /// Shared by both photo sources; results return through OnCompleteAutoPF or OnFailAutoPF,
        /// which InitAutoPitchFace assigns.
        /// </summary>
        void AutoPitchFace()
        {
            AvatarManager.Manager<LoadingManager>().Show(1, 5000);
            mAutoPF.AutoPinch(Bridge.GetImageFromHolder());
        }

        void SwitchCamera()
        {
            DebugHelper.Log("SwitchCamera");
            Bridge.SwitchCamera();
        }

        /// <summary>
        /// Removes the same listeners as Exit plus the selector handler, without stopping the
        /// camera or hiding the scene.
        /// </summary>
        public override void Dispose()
        {
            if (selector != null) selector.OnLoadedImage -= OnSeletedPhoto;
            EventManager.instance.RemoveListener<DressOverEvent>(OnAvatarDressOver);
            NativeMsgManager.Instance.OnBackPress.Remove(OnBackClick);
        }
    }
}
