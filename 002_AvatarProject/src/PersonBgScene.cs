/*
 * Lets the user choose a background for the main avatar, either a preset gradient from a paged
 * list or a device photo that can be dragged and pinch-zoomed, and then saves it. Open loads the
 * preset sprites into a virtual list and waits for the main avatar, which is rendered into the
 * RoleHolder graph through RenderImage. Picking a photo switches isShowNative on, which hooks
 * stage touch events and shifts the avatar. Confirming a photo captures the stage camera to a PNG,
 * uploads it and registers it through two HTTP posts. Confirming a preset stores its gradient
 * string and raises a save event. isShowNative decides what close, confirm and avatar placement
 * do.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using UnityEngine.Networking;
using AvatarProject;
using static AvatarProject.SceneData;
using LitJson;

[SceneHandler(35, "HomepagePackage", "PersonBg", SceneMode.DontUseCommoneScene)]
class PersonBgScene : BaseScene
{
    /// <summary>
    /// Cache entry pairing a loaded texture with the color string that OnChangeBGColor restores as
    /// currentBgStr when the same preset is picked again.
    /// </summary>
    class TexInfo
    {
        public NTexture texCache;
        public string color;

        public TexInfo(NTexture tex,string color)
        {
            this.texCache = tex;
            this.color = color;
        }
    }

    /// <summary>
    /// Declares no members of its own; isFromNative, read in OnExit and OnBackPressed, comes from
    /// SceneParam.
    /// </summary>
    public class PersonBgParam : SceneParam
    {
        
    }

    GLoader mBG;
    GList gList;
    GGroup dropBgGroup;   //背景容器
    GLoader dragBgLoader;
    GGroup bgUpGroup;  //背景列表的上方容器
    GGroup bgLstGroup; //背景列表的容器
    /// <summary>
    /// Render offset passed to RenderImage.StartRender for the normal preset-list layout.
    /// </summary>
    Vector3 vector1 = new Vector3(0f, 0.86f, 5.6f);
    /// <summary>
    /// Render offset used while a photo is being placed, so the avatar sits lower than in the list
    /// layout.
    /// </summary>
    Vector3 vector2 = new Vector3(0f, 0.4f, 5.6f);
    /// <summary>
    /// Keyed by the list button name, which is the preset sprite name.
    /// </summary>
    Dictionary<string, TexInfo> texCache = new Dictionary<string, TexInfo>();
    /// <summary>
    /// Preset sprites from the asset bundle; RenderImg uses index 0 as the add-photo slot, so
    /// mSprites[0] is never drawn.
    /// </summary>
    Sprite[] mSprites;
    GObject mHint;
    AssetBundleLoader mABLoader;
    AnimComponent AnimCom;
    RenderImage renderImage;
    GObject bgContainer;
    Controller listScrollCon;
    GList bgPointList;
    StringBuilder sb = new StringBuilder();
    bool isShowNative = false;
    string bgPath;
    /// <summary>
    /// Set by GetPhoto to the photo's fitted cover size; ChangeBgScale uses it as the minimum size
    /// and as the unit for the maximum.
    /// </summary>
    float mPreferredBgWidth = 256;
    float mPreferredBgHeight = 256;
    /// <summary>
    /// Null until a preset is picked; SaveAndPushBg saves a preset only when this is non-empty.
    /// </summary>
    string currentBgStr; //当前背景值（颜色）0-0-0- 渐变格式

    //listControl
    GObject[] points;
    GGraph mHolder;
    Transform avatar;

    /// <summary>
    /// InitUI must run first because SetClickEvent attaches handlers to gList and the buttons it
    /// looks up.
    /// </summary>
    public override void SelfInit()
    {
        base.SelfInit();
        InitUI();
        SetClickEvent();
    }

    void InitUI()
    {
        mHolder = CurrentCom.GetChild("RoleHolder").asGraph;
        renderImage = new RenderImage(mHolder, true);
        listScrollCon = CurrentCom.GetController("ListScrollCon");
        listScrollCon.onChanged.Add(OnControllerChanged);
        bgPointList = CurrentCom.GetChild("bgPointList").asList;
        mBG = CurrentCom.GetChild("BG").asLoader;
        SetBGCom(mBG);
        mBG.name = "person - bg";
        dropBgGroup = CurrentCom.GetChild("DragBg").asGroup;
        dropBgGroup.visible = false;
        bgUpGroup = CurrentCom.GetChild("BgUpGroup").asGroup;
        dragBgLoader = CurrentCom.GetChild("BgContainer").asLoader;
        gList = CurrentCom.GetChild("bgList").asList;
        // A virtual list recycles its items, so RenderImg has to rewrite both the icon and the
        // name on every call.
        gList.SetVirtual();
        // RotateAvatar is given mBG; its Avatar is set later in OpenAfterDressOver once the main
        // avatar exists.
        mRotater = new RotateAvatar(mBG, 0.2f);
        gList.itemRenderer = RenderImg;
        mABLoader = new AssetBundleLoader();
        bgContainer = CurrentCom.GetChild("BgContainer");
        bgLstGroup = CurrentCom.GetChild("BgListGroup").asGroup;
        mHint = CurrentCom.GetChild("Desc");
        mHint.visible = false;
    }

    void SetClickEvent()
    {
        // Set replaces any earlier handler, so calling this again does not stack duplicates.
        gList.onClickItem.Set(ClickBgItem);
        CurrentCom.GetChild("bgClose").asButton.onClick.Set(() =>
        {
            // In photo mode, close only leaves photo mode and puts the avatar back in the list
            // layout; otherwise it restores the stored background on mBG and leaves the scene.
            if (isShowNative)
            {
                ChangeOrResetAvatar();
            }
            else
            {
                MonoSingleton<AvatarTextureManager>.instance.SetBg(mBG);
                OnExit();
            }

            SetShowNativeMode(false);
        });

        CurrentCom.GetChild("bgOK").asButton.onClick.Set(() =>
        {
            // Runs as a coroutine because the photo path waits one frame after the capture.
            Coroutines.Run(SaveAndPushBg(avatar));
        });
    }

    void OnControllerChanged(EventContext context)
    {
        ChangePointColor(listScrollCon.selectedIndex);
    }

    /// <summary>
    /// Child 1 of each page dot is its highlight, and exactly one dot is lit. The dots exist only
    /// once the presets loaded; closing earlier clears the pages (index -1) with none.
    /// </summary>
    void ChangePointColor(int index)
    {
        // points stays null until ShowBg's load callback runs, so the check keeps page changes
        // before that harmless.
        for (int i = 0; points != null && i < points.Length; i++)
        {
            if (i == index)
            {
                points[i].asCom.GetChildAt(1).visible = true;
            }
            else
            {
                points[i].asCom.GetChildAt(1).visible = false;
            }
        }
    }

    void ClickBgItem(EventContext context)
    {
        // The name was assigned by RenderImg: either "add" or a preset sprite name.
        string bgName = (context.data as GButton).name;
        if (bgName == "add")
        {
            //打开相册
            var callback = new RefreshImageCallback();
            // GetPhoto receives the chosen file path from the native picker.
            callback.onRefreshImage += GetPhoto;
            CallNative.Instance.selectImage(callback);
            return;
        }

        OnChangeBGColor(bgName);
    }

    void RenderImg(int index, GObject gObject)
    {
        GButton btn = gObject.asButton;
        // Slot 0 is always the add-photo button; every other index maps straight to
        // mSprites[index].
        if (index == 0)
        {
            btn.GetChild("icon").asLoader.url = "ui://cuclke5jl8eh41";
            btn.name = "add";
        }
        else
        {
            btn.GetChild("icon").asLoader.texture = new NTexture(mSprites[index]);
            btn.name = mSprites[index].name;
        }
    }

    /// <summary>
    /// Called from OnClose; it drops cached presets, the list pages and the page dots, and disposes
    /// the bundle loader.
    /// </summary>
    void ClearData()
    {
        texCache.Clear();
        listScrollCon.ClearPages();
        points = null;
        mABLoader.Dispose();
    }

    public override void Open(SceneParam sceneParam = null)
    {
        // The base call gets null, and the parameter is kept in mParam here instead.
        base.Open(null);
        mParam = sceneParam as PersonBgParam;
        CurrentCom?.MakeFullScreen();
        DebugHelper.Log("userInfo: " + JsonUtility.ToJson(MonoSingleton<AvatarManager>.instance.UserInfo));
        // Shows the currently stored background before any preset is picked.
        MonoSingleton<AvatarTextureManager>.instance.SetBg(mBG);
        dropBgGroup.visible = false;
        ShowBg();
        gList.ClearSelection();
        // Reset so that confirming without picking anything just exits.
        currentBgStr = null;
        // The listener is removed before it is added so that reopening the scene never registers
        // it twice.
        EventManager.instance.RemoveListener<DressOverEvent>(OnDressOver);
        EventManager.instance.AddListener<DressOverEvent>(OnDressOver);
        InitAvatar();
        // Paired with the Remove in OnClose.
        NativeMsgManager.Instance.OnBackPress.Add(OnBackPressed);
    }

    /// <summary>
    /// Downloads the user's saved background from mat.bgVal when bgId is non-zero. On a network or
    /// HTTP error, it stores a generated 512x1024 background texture instead. Either way, mBG then
    /// shows whatever texture manager now holds.
    /// </summary>
    IEnumerator CoSetBgTexture()
    {
        var userInfo = MonoSingleton<AvatarManager>.instance.UserInfo;
        UserInfoMat mat = userInfo.material;
        Texture2D tex = null;
        if (mat != null && mat.bgId != 0)
        {
            var url = mat.bgVal;
            using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(new Uri(url)))
            {
                yield return uwr.SendWebRequest();
                if (uwr.isNetworkError || uwr.isHttpError)
                {
                    DebugHelper.LogError(uwr.error);
                    MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture =
                        AvatarTexture.CreateBGTexture(512, 1024);
                }
                else
                {
                    tex = DownloadHandlerTexture.GetContent(uwr);
                    MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture = tex;
                }
            }

            mBG.texture = new NTexture(MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture);
        }
    }


    void OnDressOver(DressOverEvent e)
    {
        // Only the Player-tagged avatar counts, and only while this scene is running.
        if (e.AvatarObj.CompareTag("Player"))
        {
            if (MIsRunning)
            {
                OpenAfterDressOver();
            }
        }
    }

    /// <summary>
    /// If there is no main avatar yet, it requests one and OnDressOver finishes the setup once
    /// dressing is done. An empty uid aborts without creating one. An existing avatar is set up at
    /// once.
    /// </summary>
    void InitAvatar()
    {
        string _uid = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
        if (AvatarManager.Manager<AvatarCreater>().MainAvatar == null)
        {
            if (string.IsNullOrEmpty(_uid))
            {
                DebugHelper.Log("uid is null 不可以创建主角");
                return;
            }

            AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, null, _uid);
        }
        else
        {
            OpenAfterDressOver();
        }
    }

    /// <summary>
    /// Points the camera at this scene, resets the avatar to its default idle, lets mRotater turn
    /// it and renders it in the layout for the current mode. The loading overlay is hidden last.
    /// </summary>
    void OpenAfterDressOver()
    {
        AvatarManager.Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.CameraToPersonAgeScene);
        avatar = AvatarManager.Manager<AvatarCreater>().MainAvatar.transform;
        AnimCom = avatar.GetComponent<AnimComponent>();
        AnimCom.ResetDefaultIdle();
        mRotater.Avatar = avatar;
        ChangeOrResetAvatar();
        AvatarManager.Manager<LoadingManager>().Hide();
    }

    /// <summary>
    /// Leaving photo mode first unhooks the touch handlers. A scene opened from native hands
    /// control back to the native side; otherwise it shows the loading overlay and closes the
    /// panel.
    /// </summary>
    void OnExit()
    {
        SetShowNativeMode(false);
        if (mParam != null)
        {
            if (mParam.isFromNative)
            {
                NativeMsgManager.Instance.BackToNative();
                return;
            }
        }

        AvatarManager.Manager<LoadingManager>().Show(1f, 5000);
        AvatarManager.Manager<SceneManager>().CloseCurPanel();
    }

    public override void OnClose()
    {
        base.OnClose();
        // Also undoes the avatar's animation changes made while the scene was open.
        AnimCom?.ResetAnim(); // null when closed before the avatar came (OpenAfterDressOver)
        NativeMsgManager.Instance.OnBackPress.Remove(OnBackPressed);
        ClearData();
        EventManager.instance.RemoveListener<DressOverEvent>(OnDressOver);
    }

    void ShowBg()
    {
        // The callback runs asynchronously, so the list and the page dots stay empty until the
        // presets arrive.
        mABLoader.LoadTextures(EMenuType.bgcolor.ToString(), colorInfos =>
        {
            mSprites = colorInfos;
            gList.numItems = mSprites.Length;
            // Each page holds 8 items and the division truncates. For example, 20 sprites give 2
            // pages, so the last 4 items get no page dot of their own.
            int pagesCount = mSprites.Length / 8;
            for (int i = 0; i < pagesCount; i++)
            {
                listScrollCon.AddPage(i.ToString());
            }
            bgPointList.numItems = pagesCount;
            gList.RefreshVirtualList();
            // Dots are read only after numItems is set, and the first one is lit.
            points = bgPointList.GetChildren();
            ChangePointColor(0);
        });
    }

    void OnChangeBGColor(string itemName)
    {
        // A cached preset is applied at once; otherwise its color info is loaded asynchronously.
        if (texCache.ContainsKey(itemName))
        {
            var texture = texCache[itemName].texCache;
            mBG.texture = texture;
            currentBgStr = texCache[itemName].color;
        }
        else
        {
            mABLoader.LoadBgColorInfo(itemName, info =>
            {
                    // The entries are joined with "-"; three entries A, B and C give "A-B-C",
                    // which is applied as a top-to-bottom gradient and kept for saving.
                    sb.Clear();
                    int length = info.ColorInfos.Length;
                    for (int i = 0; i < length; i++)
                    {
                        if (i != 0)
                        {
                            sb.Append("-");
                        }

                        sb.Append(info.ColorInfos[i]);
                    }

                    currentBgStr = sb.ToString();

                mBG.SetGradientColor(GLoader.GradientType.T2B, currentBgStr);
            });
        }

        // This runs right away on both paths, even before the asynchronous color load finishes.
        AnimCom.ChangeBGAction();
    }



    void GetPhoto(string path)
    {
        DebugHelper.Log($">>>>>>>>>>>>>>>>Path:{path}");
        // A null path means nothing was picked, and the scene stays as it is.
        if (path != null)
        {
            //图像设置到背景上
            Coroutines.Run(GetTexture2D(path, (tex) =>
            {
                if (tex != null)
                {
                    var width = tex.width;
                    var height = tex.height;

                    var wScale = dropBgGroup.width / width;
                    var hScale = dropBgGroup.height / height;
                    // The larger ratio makes the photo cover the whole drop area. For an area of
                    // 1080x1920 and a 1000x1000 photo, wScale is 1.08 and hScale is 1.92, so the
                    // photo becomes 1920x1920.
                    var scale = (wScale > hScale) ? (wScale) : (hScale);
                    dragBgLoader.texture = new NTexture(tex);
                    dragBgLoader.width = scale * width;
                    dragBgLoader.height = scale * height;
                    mPreferredBgWidth = dragBgLoader.width;
                    mPreferredBgHeight = dragBgLoader.height;
                    dragBgLoader.x = 0;
                    dragBgLoader.y = 0;
                    // Centers the photo. In the example above, x is (1080-1920)/2 = -420, which
                    // lies inside the clamp range [-840, 0], and y is 0.
                    CheckBgPos((dropBgGroup.width - dragBgLoader.width) * 0.5f, (dropBgGroup.height - dragBgLoader.height) * 0.5f);
                    // Photo mode starts only after the texture has loaded and has been fitted.
                    SetShowNativeMode(true);
                }
                else
                {
                    SetShowNativeMode(false);
                    DebugHelper.LogError(">>>>>>>>>>>>>>>>>>>>>回调失败");
                }
            }));
        }
    }

    IEnumerator SaveAndPushBg(Transform avatar)
    {
        // There are three outcomes: a placed photo is captured and uploaded, a picked preset is
        // saved through an event, and with neither the scene just exits.
        if (isShowNative)
        {
            //截屏
            var tex = CaptureScreen(StageCamera.main);
            // Waits one frame after the capture before using the texture.
            yield return 0;
            //设置到背景上 FairGui
            mBG.texture = new NTexture(tex);
            MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture = mBG.texture.nativeTexture as Texture2D;
            SetShowNativeMode(false);
            AvatarManager.Manager<LoadingManager>().Show(1f, 500000);
            // The loading overlay stays up through the upload chain; PushBg hides it on each
            // failure, and it exits on success.
            PushBg();
        }
        else if (!string.IsNullOrEmpty(currentBgStr))
        {
            AvatarManager.Manager<LoadingManager>().Show(1f, 5000);
            MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture = mBG.texture.nativeTexture as Texture2D;
            // The bgcolor texture is cleared and then the gradient string is recorded.
            MonoSingleton<AvatarTextureManager>.instance.SetTexture(EMenuType.bgcolor, null);
            MonoSingleton<AvatarTextureManager>.instance.SetHexFmtColor(EMenuType.bgcolor, currentBgStr);

            var type = currentBgStr;
            var PF_SaveDataEvent = new PF_SaveDataToSvrEvent();
            PF_SaveDataEvent.type = EUploadDataType.Bg;
            PF_SaveDataEvent.bgStr = type;

            // The result is not inspected. The callback hides the loading overlay, destroys the
            // stored bgcolor texture, clears it and exits.
            PF_SaveDataEvent.CallBack = (result) =>
            {
                AvatarManager.Manager<LoadingManager>().Hide();
                if (MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture != null)
                {
                    CommonTools.DestoryObject(MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture, false);
                    MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture = null;
                }

                OnExit();
            };
            EventManager.instance.Raise(PF_SaveDataEvent);
        }
        else
        {
            OnExit();
        }
    }

    void ChangeOrResetAvatar()
    {
        if (isShowNative)
        {
            renderImage.StartRender(avatar, vector2);
        }
        else
        {
            renderImage.StartRender(avatar, vector1);
        }
        // Both layouts turn the avatar to face the camera with a yaw of -180.
        avatar.transform.localEulerAngles = new Vector3(0, -180, 0);
    }

    void OnBackPressed()
    {
        // The native back-press list is shared, so this reacts only while PersonBg is the current
        // scene.
        if (AvatarManager.Manager<SceneManager>().CurrentOpenType == ESceneName.PersonBg)
        {
            DebugHelper.Log("PersonBgScene OnBackpress");
            
            if (mParam != null)
                DebugHelper.Log("PersonBgScene OnBackpress:" + mParam.isFromNative.ToString());
            
            OnExit();
        }
    }

    /// <summary>
    /// Hides the upper group, the avatar holder and the hint so that the shot holds only the placed
    /// background. It renders the stage camera into a screen-sized RenderTexture and reads it back
    /// as RGB24 without alpha. It then writes the result as a PNG to persistentDataPath and
    /// restores the hidden elements.
    /// </summary>
    Texture2D CaptureScreen(Camera came)
    {
        bgUpGroup.visible = false;
        mHolder.visible = false;
        mHint.visible = false;
        var width = UnityEngine.Screen.width;
        var height = UnityEngine.Screen.height;
        //设置RenderTexture对象
        RenderTexture rt = new RenderTexture(width, height, 0);
        //激活，申请一个一个rt临时区域
        came.targetTexture  = rt;
        came.Render();
        // ReadPixels reads from RenderTexture.active, so the target must be made active before
        // reading.
        RenderTexture.active = rt;
        //创建纹理
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        //保存在纹理中
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply uploads the pixels that were read, so the texture can be displayed.
        tex.Apply();

        //鉴于读取完毕后最好释放资源，所以一定要断开链接，释放RenderTexture
        came.targetTexture = null;
        //ReadPixels针对RT进行的读取，使用RT时，最好将其释放掉，RT是一块显存空间。因其不属于托管内存，所以至于其销毁就必须手动书写代码解决。
        RenderTexture.active = null;

        // The RenderTexture is not managed memory, so it is destroyed here once it is detached.
        UnityEngine.Object.Destroy(rt);

        byte[] bytes = tex.EncodeToPNG();
        bgPath = Application.persistentDataPath + "/personbg.png";
        // bgPath is set only here, so PushBg must run after a capture.
        File.WriteAllBytes(bgPath, bytes);
        bgUpGroup.visible = true;
        mHolder.visible = true;
        mHint.visible = true;
        return tex;
    }


    /// <summary>
    /// Loads a texture from a path or URI; new Uri needs an absolute form. The callback gets null
    /// on a network or HTTP error, which GetPhoto treats as a failure.
    /// </summary>
    IEnumerator GetTexture2D(string path, Action<Texture2D> complete)
    {
        using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(new Uri(path)))
        {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                DebugHelper.LogError(uwr.error);
                complete(null);
            }
            else
            {
                Texture2D tex = DownloadHandlerTexture.GetContent(uwr);
                complete(tex);
            }
        }
    }

    /// <summary>
    /// Uploads the captured PNG, named by its MD5 hash, to OSS. It then registers the URL, which
    /// returns an id in "data", and saves that id with the URL as the user's background. Success
    /// updates the user's material, refreshes native user info and exits. Each failure shows a tip,
    /// hides the loading overlay and stays in the scene.
    /// </summary>
    void PushBg()
    {
        string name = MD5Code.GetMD5HashFromFile(bgPath);
        AvatarManager.Manager<OssManager>().PushFileAsync(OssManager.EFileType.image, "personbg", name, bgPath,
            (_isSucc, _url) =>
            {
                if (_isSucc)
                {
                    //发送到服务器
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data["value"] = _url;
                    data["name"] = name;
                    HttpClient.instance.ReqPostHttp("/material/bg/add", data, (_json) =>
                    {
                        DebugHelper.Log(_json);
                        // A null response or any code other than "200" takes the failure branch.
                        JsonData jd = _json == null ? null : JsonMapper.ToObject(_json);
                        if (jd != null && jd["code"].ToString() == "200")
                        {
                            //请求上传接口
                            Dictionary<string, string> data2 = new Dictionary<string, string>();
                            data2["bgVal"] = _url;
                            data2["bgId"] = jd["data"].ToString();
                            HttpClient.instance.ReqPostHttp("/user/avatar/save", data2, (_json2) =>
                            {
                                DebugHelper.Log(_json2);
                                JsonData jd2 = _json2 == null ? null : JsonMapper.ToObject(_json2);
                                if (jd2 != null && jd2["code"].ToString() == "200")
                                {
                                    Tips.Ins.Show("背景图上传成功");
                                    // The id comes back as text from the first response and is
                                    // parsed to an int here.
                                    MonoSingleton<AvatarManager>.instance.UserInfo.material.bgId = int.Parse(data2["bgId"]);
                                    MonoSingleton<AvatarManager>.instance.UserInfo.material.bgVal = _url;
                                    CallNative.Instance.RefreshUserInfo();
                                    OnExit();
                                }
                                else
                                {
                                    Tips.Ins.Show("本地背景上传个人装扮服务器失败！");
                                    AvatarManager.Manager<LoadingManager>().Hide();
                                }
                            });
                        }
                        else
                        {
                            Tips.Ins.Show("本地背景上传资源管理服务器失败！");
                            AvatarManager.Manager<LoadingManager>().Hide();
                        }
                    });
                }
                else
                {
                    Tips.Ins.Show("本地背景上传Oss失败！");
                    AvatarManager.Manager<LoadingManager>().Hide();
                    DebugHelper.LogError("[PersonBgScene.uploadOss]本地图片上传失败");
                }
            });
    }

    /// <summary>
    /// Entering photo mode enables multitouch, swaps the preset list for the drop area, hooks the
    /// stage touch events and shifts the avatar into the photo layout. Leaving reverses all of
    /// these except multitouch.
    /// </summary>
    void SetShowNativeMode(bool showNative)
    {
        isShowNative = showNative;
        if (isShowNative)
        {
            //显示本地图片方式
            //隐藏内置背景和列表
            Input.multiTouchEnabled = true;
            dropBgGroup.visible = true;
            bgLstGroup.visible = false;
            Stage.inst.onTouchBegin.Add(OnTouchBegin);
            Stage.inst.onTouchMove.Add(OnTouchMove);
            Stage.inst.onTouchEnd.Add(OnTouchEnd);
            //设置人物朝前 并调整位置到展示位置
            renderImage.StartRender(avatar, vector2);
            avatar.transform.localEulerAngles = new Vector3(0, -180, 0);
            mHint.visible = true;
        }
        else
        {
            //显示内置背景
            dropBgGroup.visible = false;
            bgLstGroup.visible = true;
            Stage.inst.onTouchBegin.Remove(OnTouchBegin);
            Stage.inst.onTouchMove.Remove(OnTouchMove);
            Stage.inst.onTouchEnd.Remove(OnTouchEnd);
            //恢复到调格界面
            renderImage.StartRender(avatar, vector1);
            avatar.transform.localEulerAngles = new Vector3(0, -180, 0);
            mHint.visible = false;
        }
    }

    RotateAvatar mRotater;
    PersonBgParam mParam;

    /// <summary>
    /// Holds the ids of the two touches, filled when the second finger goes down.
    /// </summary>
    int[] mTouches;
    Vector2 touchMid;

    /// <summary>
    /// Records the starting state once per gesture. For one finger, that is the start position. For
    /// two, it is the touch ids, their midpoint in bgContainer space and their starting distance.
    /// </summary>
    private void OnTouchBegin(EventContext context)
    {
        if (isShowNative)
        {
            int _touchCount = Stage.inst.touchCount;
            if (_touchCount == 1)
            {
                if (bSingleFingleTouch == false)
                {
                    mLastFinglePos = Stage.inst.touchPosition;
                }

                bSingleFingleTouch = true;
            }
            else if (_touchCount == 2)
            {
                if (mTouches == null)
                {
                    mTouches = new int[2];
                }

                Stage.inst.GetAllTouch(mTouches);
                if (!bMoreFinglesTouch)
                {
                    Vector2 pos1 = Stage.inst.GetTouchPosition(mTouches[0]);
                    Vector2 pos2 = Stage.inst.GetTouchPosition(mTouches[1]);
                    touchMid = bgContainer.GlobalToLocal((pos1 + pos2) / 2);
                    mStartDis = Vector2.Distance(pos1, pos2);
                }

                bMoreFinglesTouch = true;
            }
        }
    }

    /// <summary>
    /// One finger drags the photo by the change since the last move. Two fingers scale it, but only
    /// after their distance has changed by more than touchDragSensitivity, so small jitter is
    /// ignored.
    /// </summary>
    private void OnTouchMove(EventContext context)
    {
        if (isShowNative)
        {
            int _touchCount = Stage.inst.touchCount;
            if (_touchCount == 1)
            {
                if (bSingleFingleTouch)
                {
                    Vector2 position = Stage.inst.touchPosition;
                    ChangeBgPos(position.x - mLastFinglePos.x, position.y - mLastFinglePos.y);
                    mLastFinglePos = position;
                }
            }
            else if (_touchCount == 2)
            {
                if (bMoreFinglesTouch)
                {
                    Vector2 pos1 = Stage.inst.GetTouchPosition(mTouches[0]);
                    Vector2 pos2 = Stage.inst.GetTouchPosition(mTouches[1]);

                    var dis= Vector2.Distance(pos1, pos2);
                    if (bMoreFinglesStart == false)
                    {
                        if (Mathf.Abs(dis - mStartDis) > UIConfig.touchDragSensitivity)
                        {
                            // Scaling is measured from mStartDis, so the first step also includes
                            // the change made before the threshold was passed.
                            bMoreFinglesStart = true;
                            mScale = 1;
                            mLastScale = 1;
                        }
                    }
                    if (bMoreFinglesStart == true)
                    {
                        // mScale is the change since the last move, applied to the current size.
                        // With a start distance of 200, a last one of 220 and a current one of
                        // 240, scale goes from 1.1 to 1.2 and the photo grows by 1.2 / 1.1.
                        float scale = dis / mStartDis;
                        mScale = scale / mLastScale;
                        mLastScale = scale;
                        ChangeBgScale(mScale);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Any lift ends both gestures. A finger still down does nothing until a new touch begins,
    /// because the move handler needs these flags.
    /// </summary>
    private void OnTouchEnd(EventContext context)
    {
        if (isShowNative)
        {
            bSingleFingleTouch = false;
            bMoreFinglesTouch = false;
            bMoreFinglesStart = false;
        }
    }

    bool bSingleFingleTouch = false;
    Vector2 mLastFinglePos;

    bool bMoreFinglesTouch = false;
    bool bMoreFinglesStart = false;
    float mStartDis;
    float mLastScale;
    float mScale;

    void ChangeBgPos(float deltaX, float deltaY)
    {
        var posX = dragBgLoader.x + deltaX;
        var posY = dragBgLoader.y + deltaY;
        CheckBgPos(posX, posY);
    }

    /// <summary>
    /// A photo narrower than the area must stay inside it, while a wider one must keep covering it.
    /// With an area of 1080 and a photo width of 1920, x is clamped to [-840, 0]; each axis is
    /// handled separately.
    /// </summary>
    void CheckBgPos(float x, float y)
    {
        if (dragBgLoader.width < dropBgGroup.width)
        {
            dragBgLoader.x = Mathf.Clamp(x, 0, dropBgGroup.width - dragBgLoader.width);
        }
        else
        {
            dragBgLoader.x = Mathf.Clamp(x, dropBgGroup.width - dragBgLoader.width, 0);
        }

        if (dragBgLoader.height < dropBgGroup.height)
        {
            dragBgLoader.y = Mathf.Clamp(y, 0, dropBgGroup.height - dragBgLoader.height);
        }
        else
        {
            dragBgLoader.y = Mathf.Clamp(y, dropBgGroup.height - dragBgLoader.height, 0);
        }
    }

    /// <summary>
    /// Scales both sides by the same factor and clamps them between the fitted size and maxMulti
    /// times that size, so the photo cannot shrink below the cover size. It then clamps the
    /// position again for the new size.
    /// </summary>
    void ChangeBgScale(float scale)
    {
        int maxMulti = Mathf.Max(Mathf.CeilToInt(dropBgGroup.width / dragBgLoader.width),
            Mathf.CeilToInt(dropBgGroup.height / dragBgLoader.height));
        // While the photo is at least its fitted cover size, both ceilings are 1, so the cap comes
        // out as 10.
        maxMulti = maxMulti > 10 ? maxMulti : 10;
        //等比缩放
        var width = dragBgLoader.width * scale;
        var height = dragBgLoader.height * scale;
        dragBgLoader.width = Mathf.Clamp(width, mPreferredBgWidth, maxMulti * mPreferredBgWidth);
        dragBgLoader.height = Mathf.Clamp(height, mPreferredBgHeight, maxMulti * mPreferredBgHeight);
        CheckBgPos(dragBgLoader.x, dragBgLoader.y);
    }
}
