/*
 * Runs the background picker page of the recorder. InitPage posts a material-list request, and
 * OnCheckData hands the reply to LoadFirstTex, which tries random entries until one is shown.
 * ShowPage then runs LoadAllTex, which builds the bgList thumbnails and reuses the first texture.
 * List position 0 is the album button, and position k shows bgList[k - 1] and data[k - 1].
 * Animated entries are AssetBundles of sprites that Update cycles on both the GLoader and the
 * VirtualVideo mesh. Downloads are cached by file name under persistentDataPath/GifCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AvatarProject;
using FairyGUI;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;
using Object = System.Object;

public class VirtualBgPage : BasePage
{
    private GLoader virtualBg;
    private BgTexInfo[] bgList;
    private VtBgData[] data;
    private BgTexInfo initBgTex;
    /// <summary>
    /// Current list position, 1-based into data and bgList; -1 means nothing is picked yet or the
    /// album button was used.
    /// </summary>
    private int bgIndex = -1;
    /// <summary>
    /// Next frame in cacheGifTex to show; SetGifData resets it to 0.
    /// </summary>
    private int gifIndex = -1;
    private VirtualVideo virtualVideo;
    private Transform bgTrans;
    /// <summary>
    /// Id of the entry LoadFirstTex displayed as an image or colour, so LoadAllTex reuses initBgTex
    /// instead of building it again.
    /// </summary>
    private int initBgID;
    /// <summary>
    /// Animation frames, one per sprite in oldBundle; they are valid only while that bundle stays
    /// loaded.
    /// </summary>
    private NTexture[] cacheGifTex;
    private VtBgRetult virtualBgRetult;
    private float lastTime;
    /// <summary>
    /// Seconds between animation frames: 0.125 gives 8 frames per second.
    /// </summary>
    private float deltaTime = 0.125f;
    private bool isPlayGif;
    /// <summary>
    /// Cached shader property ID, so the per-frame SetTexture call skips the name lookup.
    /// </summary>
    private int id = Shader.PropertyToID("_MainTex");
    /// <summary>
    /// Path of the newest bundle request; a finished download is shown only if its path still
    /// equals this.
    /// </summary>
    private string mCurrentGifPath;
    /// <summary>
    /// Name of the last clicked item; a repeat click on it is ignored, and any non-empty value
    /// stops RandomSelectBg.
    /// </summary>
    private string oldClickBtn = "";

    /// <summary>
    /// Cache files are keyed only by the URL's file name, so two URLs ending in the same name share
    /// one entry.
    /// </summary>
    string cachePath = Application.persistentDataPath + "/GifCache/";
    
    /// <summary>
    /// Paths with a bundle download in progress, so the same path is not requested twice at once.
    /// </summary>
    List<string> mLoadingTasks = new List<string>();
    
    /// <summary>
    /// Bundle requests in progress; a new bundle request aborts all of them.
    /// </summary>
    private List<UnityWebRequest> requestList = new List<UnityWebRequest>();
    public override void InitPage(VirtualRecorderCommonPage page, GameObject avatar = null)
    {
        base.InitPage(page, avatar);

        // An empty array rather than null lets ShowPage size the list (just the album button)
        // before the server reply arrives.
        bgList = new BgTexInfo[0];
        virtualBg = page.curComponent.GetChild("Bg").asLoader;
  
        //获取背景图数据
        CheckServerData();

        virtualVideo = new VirtualVideo(page.curComponent);
        bgTrans = virtualBg.displayObject.gameObject.transform;
        
        // A click anywhere in the list while page index 2 is selected rolls a random background;
        // RandomSelectBg does nothing once an item has been clicked.
        m_commonPage.contentList.onClick.Add(context =>
        {
            if (m_commonPage.IsSelectPage(2))
            {
                RandomSelectBg();
            }
        });

        if (!Directory.Exists(cachePath))
        {
            Directory.CreateDirectory(cachePath);
        }
    
    }

    public override void Update()
    {
        if (isPlayGif)
        {
            // Throttles playback: with 12 frames the loop repeats every 1.5 s.
            if (Time.time - lastTime < deltaTime) return;
            lastTime = Time.time;
            if (gifIndex >= 0)
            {
                virtualBg.texture = cacheGifTex[gifIndex];
                // The recording mesh gets the same frame, so the recorded background follows the
                // on-screen one.
                virtualVideo.recBGMeshRender.material.SetTexture(id, (cacheGifTex[gifIndex].nativeTexture as Texture2D));
                gifIndex += 1;
                // Wraps to the first frame to loop the animation.
                if (gifIndex >= cacheGifTex.Length)
                {
                    gifIndex = 0;
                }
            }
        }
    }

    public override void Clear()
    {
        // Unloads the current bundle and stops playback before the rest of the state is reset.
        ClearGif();
        base.Clear();

        Coroutines.Stop(LoadAllTex());

        // Empty rather than null, so code that reads data.Length keeps working; LoadAllTex loops
        // zero times over it.
        data = new VtBgData[0];
        // InitPage must run again before ShowPage, because ShowPage reads bgList.Length.
        bgList = null;
        bgIndex = -1;

        AvatarManager.Manager<FantasticShowManager>().bgID = 0;
        virtualVideo.Clear();
        oldClickBtn = "";
        virtualBgRetult = null;
    }

    public override void ShowPage()
    {
        m_commonPage.contentList.columnCount = 4;
        // One extra item for the album button at position 0, which is also why bgIndex can be used
        // directly as the selected position.
        m_commonPage.SetRenderList(RenderBgPage, BgProvider, ItemOnClick, bgList.Length + 1);
        m_commonPage.contentList.selectedIndex = bgIndex;
        
        // LoadAllTex returns at once once bgList is filled, so thumbnails are built once per
        // InitPage.
        Coroutines.Run(LoadAllTex());
        
        m_commonPage.OnPullUpAction = null;
    }

    private void ItemOnClick(EventContext context)
    {
        GButton btn = (GButton) context.data;
        // Clicking the item that is already applied does nothing.
        if (oldClickBtn == btn.name) return;
        if (btn.name == "add")
        {
            AddAlbumTex(); //打开相册
            // After the album button nothing in the list counts as selected.
            bgIndex = -1;
            return;
        }

        // Items other than the album button are named with their list position by RenderBgPage.
        int index = int.Parse(btn.name);
        ChangeBg(index);
        bgIndex = index;

        // The list maps position k to bgList[k - 1], and so to data[k - 1].
        AvatarManager.Manager<FantasticShowManager>().bgID = data[bgIndex - 1].id;

        oldClickBtn = btn.name;
    }

    private void RenderBgPage(int index, GObject item)
    {
        GButton btn = item.asButton;
        // The virtual list reuses item objects, so every call sets both the icon and the name.
        if (index == 0) //added btn
        {
            btn.GetChild("item").asCom.GetChild("icon").asLoader.url = "ui://ge46zoejjhk1w22";
            btn.name = "add";

            return;
        }

        BgTexInfo info = bgList[index - 1];
        btn.GetChild("item").asCom.GetChild("icon").asLoader.texture = info.texture;
        // The position is stored as the name so that ItemOnClick can parse it back.
        btn.name = index.ToString();
    }


    /// <summary>
    /// Scales landscape textures so the image, fitted to the loader width, fills the loader height,
    /// and offsets the transform to match. For a 750x1334 loader and a 1920x1080 texture: 1080 *
    /// (750 / 1920) = 421.875, ratio = 1334 / 421.875 ≈ 3.162, position ≈ (-810.7, 1442.1).
    /// Portrait and square textures get the identity transform.
    /// </summary>
    private void AdjustBg(NTexture bgNtex)
    {
        if (bgNtex.width > bgNtex.height)
        {
            float ratio = virtualBg.height / (bgNtex.height * (virtualBg.width / bgNtex.width));
            bgTrans.localPosition = new Vector3(-virtualBg.width / 4 * ((ratio - 1) * 2), virtualBg.height / 4 * ((ratio - 1) * 2), 0);
            bgTrans.localScale = Vector3.one * ratio;
        }
        else
        {
            bgTrans.localPosition = Vector3.zero;
            bgTrans.localScale = Vector3.one;
        }
    }

    private string BgProvider(int index)
    {
        // Every item, the album button included, uses the same button resource.
        return "ui://VirtualRecorderPackage/BGBtn";
    }

    private bool isShowBg()
    {
        // True while the page controller selects index 2, the index this class treats as its own
        // page.
        return m_commonPage.IsSelectPage(2);
    }

    void CheckServerData()
    {
        // Asks for the first page of up to 300 BG materials for module 2; the reply goes to
        // OnCheckData.
        Dictionary<string, string> values = new Dictionary<string, string>();
        values["moduleId"] = "2";
        values["type"] = "BG";
        values["page"] = "1";
        values["limit"] = "300";
        HttpClient.instance.ReqPostHttp("/material/list/v1", values, OnCheckData);
    }

    private void OnCheckData(string content)
    {
        // The reply is kept so that RandomSelectBg can run LoadFirstTex on it again.
        virtualBgRetult = JsonMapper.ToObject<VtBgRetult>(content);

        Coroutines.Run(LoadFirstTex(virtualBgRetult));
    }

    private void RandomSelectBg()
    {
        if (oldClickBtn != "" ) return;
        int length = data.Length;
        // Unity's integer Range excludes the maximum, so this picks from 1 to data.Length - 1.
        int rand = UnityEngine.Random.Range(1, length);
        // Uses a loaded thumbnail when one exists at that position. For example, with 10 entries
        // and 4 thumbnails, a roll of 3 shows bgList[2], while a roll of 7 clears the selection
        // and runs LoadFirstTex.
        if (rand < bgList.Length) //当前编辑器存在背景数据
        {
            bgIndex = rand;
            ChangeBg(rand);
        }
        else
        {
            bgIndex = -1;
            ClearGif();
            Coroutines.Run(LoadFirstTex(virtualBgRetult));
        }
    }

    private void ChangeBgByInfo(BgTexInfo bgTexInfo)
    {
        // Stops and unloads any running animation before the new background is applied.
        ClearGif();
        // For an animated entry this texture is its thumbnail, which stays on screen until the
        // bundle's frames arrive.
        virtualBg.texture = bgTexInfo.texture;
        AdjustBg(bgTexInfo.texture);
        
        if (!string.IsNullOrEmpty(bgTexInfo.gifPath) && !bgTexInfo.gifPath.Equals(""))
            Coroutines.Run(LoadBgGifAb(bgTexInfo.gifPath));
        else
            virtualVideo.SetBg(bgTexInfo.texture.nativeTexture as Texture2D);
    }

    private void ChangeBg(int index)
    {
        // index is a 1-based list position.
        var bgTexInfo = bgList[index - 1];
        ChangeBgByInfo(bgTexInfo);
    }

    private IEnumerator LoadFirstTex(VtBgRetult vtBgRetult)
    {
        if (vtBgRetult.data == null)
        {
            yield break;
        }

        data = vtBgRetult.data;

        int recheckCount = 3;

        BgTexInfo tex = null;
        Texture2D tempTX = null;
        // Makes up to three attempts; a failed image download leaves bgIndex at -1, so another
        // random entry is tried.
        while (bgIndex == -1 && recheckCount > 0)
        {
            // Range(1, data.Length + 1) gives 1 to data.Length, which matches the 1-based list
            // positions.
            int randIndex = UnityEngine.Random.Range(1, data.Length + 1);
            VtBgData bgData = data[randIndex - 1];

            if (bgData.dataType == 1) //image
            {
                yield return GetTexture2D(bgData.value, mTex =>
                {
                    if (mTex != null)
                    {
                        tex = new BgTexInfo(1, new NTexture(mTex));
                        tempTX = mTex;
                    }
                });
            }
            else if (bgData.dataType == 2) //color
            {
                Texture2D t = CreatTextureByColor(bgData.value);
                tex = new BgTexInfo(2, new NTexture(t));
                tempTX = t;
            }
            else //gif
            {
                // An animated entry sets bgIndex as soon as its download succeeds, but it leaves
                // tex and tempTX unset, so initBgTex is not set either.
                yield return Coroutines.Run(LoadBgGifAb(bgData.value, isSuccess =>
                {
                    if (isSuccess)
                    {
                        bgIndex = randIndex;
                    }
                }));
            }

            // Only image and colour entries reach this point; they become initBgTex, which
            // LoadAllTex reuses.
            if (tex != null)
            {
                initBgTex = tex;

                bgIndex = randIndex;

                initBgID = bgData.id;
                if (virtualBg != null)
                {
                    virtualBg.texture = tex.texture;
                }
                AdjustBg(tex.texture);
            }

            recheckCount--;
        }

        // tempTX is still null when no image or colour entry was loaded.
        virtualVideo.SetBg(tempTX);
        // bgIndex can still be -1 after three failed attempts, so the id is stored only for a
        // valid position.
        if (data != null && bgIndex >= 1 && bgIndex <= data.Length)
        {
            AvatarManager.Manager<FantasticShowManager>().bgID = data[bgIndex - 1].id;
        }
    }

    /// <summary>
    /// 服务器和背景图加载完成后设置数据
    /// </summary>
    private IEnumerator LoadAllTex()
    {
        // Returns if the thumbnails are already built or the server data has not arrived yet; only
        // a later ShowPage starts it again.
        if (bgList.Length != 0) yield break;
        if (this.data == null) yield break;
        
        List<BgTexInfo> texList = new List<BgTexInfo>();
        // Limits how often the list selection is reapplied while the list is still growing.
        int selectCount = 3;

        for (int i = 0; i < data.Length; i++)
        {
            VtBgData bgData = data[i];
            // The entry LoadFirstTex already showed is reused instead of being loaded a second
            // time.
            if (bgData.id == initBgID)
                texList.Add(initBgTex);
            else
            {
                if (bgData.dataType == 1)//image
                {
                    yield return GetTexture2D(bgData.value, tex =>
                    {
                        if (tex == null)
                        {
                            // A failed download leaves texList one shorter, which moves every
                            // later position back by one. If the failed entry comes before the
                            // selection, bgIndex follows: 5 (data[4]) becomes 4, and data[4].id is
                            // stored again.
                            if (i < bgIndex)
                            {
                                bgIndex -= 1;
                                AvatarManager.Manager<FantasticShowManager>().bgID = data[bgIndex].id;
                            }

                            return;
                        }
                        BgTexInfo bgTexInfo = new BgTexInfo(1, new NTexture(tex));
                        texList.Add(bgTexInfo);
                    });
                }
                else if (bgData.dataType == 2)//color
                {
                    Texture2D tex = CreatTextureByColor(bgData.value);
                    BgTexInfo bgTexInfo = new BgTexInfo(2, new NTexture(tex));
                    texList.Add(bgTexInfo);
                }
                else //gifres
                {
                    // For animated entries only the icon is downloaded here. The bundle path in
                    // value is kept in the type-3 info for ChangeBgByInfo.
                    yield return GetTexture2D(bgData.icon, tex =>
                    {
                        if (tex == null)
                        {
                            if (i < bgIndex)
                            {
                                bgIndex -= 1;
                                AvatarManager.Manager<FantasticShowManager>().bgID = data[bgIndex].id;
                            }

                            return;
                        }

                        BgTexInfo bgTexInfo = new BgTexInfo(3, bgData.value, new NTexture(tex));
                        texList.Add(bgTexInfo);
                    });
                }
            }
            // While the page is visible the list grows one thumbnail at a time instead of waiting
            // for every download.
            if (isShowBg())
            {
                bgList = texList.ToArray();
                m_commonPage.contentList.numItems = bgList.Length + 1;
                if (bgIndex <= bgList.Length && selectCount > 0)
                {
                    m_commonPage.contentList.selectedIndex = bgIndex;
                    selectCount--;
                }
            }
            
            // Waits one frame before the next entry.
            yield return 0;
        }

        // Publishes the final list; ToArray copies it, so texList can then be cleared.
        bgList = texList.ToArray();
        if (isShowBg())
        {
            m_commonPage.contentList.numItems = bgList.Length + 1;
            m_commonPage.contentList.selectedIndex = bgIndex;
        }
        texList.Clear();
    }

    private Texture2D CreatTextureByColor(string colorStr, int width = 200, int height = 200)
    {
        // value holds '-'-separated colour strings, which are passed unchanged to the gradient
        // builder (200x200 by default).
        string[] strColors = colorStr.Split('-');
        Texture2D t = AvatarTexture.CreateTextureGradientNoLimitT2B(width, height, strColors);
        return t;
    }

    private IEnumerator LoadBgGifAb(string path, Action<bool> complete = null)
    {
        string gifName = System.IO.Path.GetFileName(path);
        string cacheAbName = cachePath + gifName;
        // A cached bundle is read from the local file instead of the network.
        if (File.Exists(cacheAbName))
        {
            path = "file:///" + cacheAbName;
        }
        
        // Set before the abort loop, so the newest request decides which bundle is shown.
        mCurrentGifPath = path;
        
        //中断其他下载，只下载最新的那一张
        for (int i = requestList.Count-1; i >= 0; i--)
        {
            requestList[i].Abort();
            requestList.RemoveAt(i);
        }
        
        // A path that is already downloading is not requested again.
        if (mLoadingTasks.Contains(path))
            yield break;
        
        UnityWebRequest uwr = UnityWebRequest.Get(path);
        uwr.timeout = 5;

        requestList.Add(uwr);
        
        mLoadingTasks.Add(path);
        
        yield return uwr.SendWebRequest();

        if (uwr == null)
        {
            mLoadingTasks.Remove(path);
            
            complete?.Invoke(false);
            yield break;
        }

        if (uwr.error != null)
        {
            DebugHelper.LogError("load ab error -------" + uwr.error);
            mLoadingTasks.Remove(path);
            
            complete?.Invoke(false);
            yield break;
        }

        // Success is reported before the bundle is loaded; LoadFirstTex uses this to set bgIndex.
        complete?.Invoke(true);
      
        var bundle = AssetBundle.LoadFromMemory(uwr.downloadHandler.data);
        // Cache files are written only once, so a bundle loaded from the cache is not written
        // back.
        if (!File.Exists(cacheAbName))
        {
            File.WriteAllBytes(cacheAbName, uwr.downloadHandler.data);
        }

        //区分当前和以前的任务下载
        if (path == mCurrentGifPath)
        {
            ClearGif();
            oldBundle = bundle;
            SetGifData(bundle);
        }
        else
        {
            bundle.Unload(true);
        }

        mLoadingTasks.Remove(path);
    }

    /// <summary>
    /// Bundle of the animation that is playing; it stays loaded while its sprites are in use as
    /// frames.
    /// </summary>
    private AssetBundle oldBundle = null;

    private void SetGifData(AssetBundle bundle)
    {
        // Each sprite becomes one frame, in the order LoadAllAssets returns them.
        var sprites = bundle.LoadAllAssets<Sprite>();
        List<NTexture> cacheList = new List<NTexture>();
        for (var i = 0; i < sprites.Length; i++)
        {
            cacheList.Add(new NTexture(sprites[i]));
        }

        cacheGifTex = cacheList.ToArray();
        gifIndex = 0;
        cacheList.Clear();
        cacheList = null;

        // Playback starts from frame 0 on the next Update tick that passes the delay check.
        isPlayGif = true;
        // The bundle stays loaded; ClearGif unloads it together with the sprites that the
        // NTextures use.
    }

    private void ClearGif()
    {
        if (oldBundle != null)
        {
            // Unload(true) also destroys the sprites, so the frame array is dropped and playback
            // stopped along with it.
            oldBundle.Unload(true);
        }

        isPlayGif = false;
        cacheGifTex = null;
        oldBundle = null;
        mCurrentGifPath = null;
    }

    public void StartRecord(float scaleParam = 1.0f)
    {
        virtualVideo.StartRecord(scaleParam);
    }

    public void StopRecord()
    {
        virtualVideo.StopRecord();
    }

    public void SetCamTex(RenderTexture renderTexture)
    {
        virtualVideo.SetCamTex(renderTexture);
    }

    public void StopGif()
    {
    }

    public void ResumeGif()
    {
    }

    public void SetRecordCamPos(Vector3 pos)
    {
        // Forwards the position to VirtualVideo.SetBackCamPos.
        virtualVideo.SetBackCamPos(pos);
    }

    private void AddAlbumTex()
    {
        Debug.LogWarning("打开本地相册");

        RefreshImageCallback back = new RefreshImageCallback();
        // OnReceivePic receives the path of the picture that was chosen.
        back.onRefreshImage += OnReceivePic;
        CallNative.Instance.selectImage(back, true,true,false);
    }

    private void OnReceivePic(string path)
    {
        // An empty path is ignored.
        if (string.IsNullOrEmpty(path))
            return;

        // .gif files are ignored here; every other picture is uploaded and shown locally at once.
        if (!path.EndsWith(".gif"))
        {
            Debug.Log("选择本地背景：" + path);
            uploadSer(path);
            
            //临时方法 （清除视频的背景后再重新设置）
            ClearGif();

            // The local file is read straight from disk and is not copied into the cache.
            Coroutines.Run(GetTexture2DWithoutCashe(path, tex =>
            {
                if (tex == null) return;
                virtualBg.texture = new NTexture(tex);
                virtualVideo.SetBg(tex);
            }));
        }
    }

    private IEnumerator GetTexture2D(string path, Action<Texture2D> complete)
    {
        string imgName = System.IO.Path.GetFileName(path);
        string cacheTexName = cachePath + imgName;
        // The cache lookup uses only the file name of the URL.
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
                // Callers take null as failure and skip the entry.
                complete?.Invoke(null);
            }
            else
            {
                Texture2D texture2D = DownloadHandlerTexture.GetContent(uwr);
                
                // The callback runs before the cache file is written, so a failed write cannot
                // stop the texture from being used.
                complete?.Invoke(texture2D);
                
                //缓存纹理
                if (!File.Exists(cacheTexName))
                {
                    File.WriteAllBytes(cacheTexName, uwr.downloadHandler.data);
                }
            }
        }
    }

    private IEnumerator GetTexture2DWithoutCashe(string path, Action<Texture2D> complete)
    {
        // new Uri turns a plain local path into a file URI.
        using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(new Uri(path)))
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
                Texture2D texture2D = DownloadHandlerTexture.GetContent(uwr);
                
                complete?.Invoke(texture2D);
            }
        }
    }
    
    private void uploadSer(string _localPath)
    {
        // The MD5 of the file content is used as its name, so the same picture uploads under the
        // same name.
        string name = MD5Code.GetMD5HashFromFile(_localPath);

        AvatarManager.Manager<OssManager>().PushFileAsync(OssManager.EFileType.image, "JalvoTia_BG",
            name, _localPath, (bool _isSucc, string _url) =>
            {
                if (_isSucc)
                {
                    Dictionary<string, string> values = new Dictionary<string, string>();
                    values["value"] = _url;
                    values["name"] = name;
                    // Second step: registers the uploaded URL as a BG material. The returned data
                    // is the new material id.
                    HttpClient.instance.ReqPostHttp("/material/bg/add", values, (string _json) =>
                    {
                        
                        DebugHelper.Log(_json);
                        JsonData jd = JsonMapper.ToObject(_json);
                        string code = jd["code"].ToString();
                        if(code == "200")
                        {
                            Dictionary<string, string> cv = new Dictionary<string, string>();
                            cv["bgcolor"] = "12AC34";
                            cv["bgVal"] = _url;
                            cv["bg"] = jd["data"].ToString();

                            // Third step: saves the new id and URL to the user's dress. Only if
                            // this succeeds does the id become the current bgID.
                            HttpClient.instance.ReqPostHttp("/user/dress/edit", cv, (string cv_json) =>
                            {
                                DebugHelper.Log(cv_json);
                                JsonData cv_jd = JsonMapper.ToObject(cv_json);
                                string cv_code = cv_jd["code"].ToString();

                                if (cv_code == "200")
                                {
                                    
                                    Tips.Ins.Show("背景图上传成功");
                                    AvatarManager.Manager<FantasticShowManager>().bgID = long.Parse(jd["data"].ToString());

                                }
                                else
                                {
                                    Tips.Ins.Show("本地背景上传个人装扮服务器失败！");
                                }
                            });
                        }
                        else
                        {
                            Tips.Ins.Show("本地背景上传资源管理服务器失败！");
                        }

                    } );
                }
                else
                {
                    Tips.Ins.Show("本地背景上传Oss失败！");
                    DebugHelper.LogError("[VirtualBgPage.uploadOss]本地音频上传失败");
                }
            });
    }
}

/// <summary>
/// Reply of the material list request, mapped by LitJson through its field names.
/// </summary>
[Serializable]
public class VtBgRetult
{
    public int code;
    public VtBgData[] data;
    public string message;
    public bool more;
}

/// <summary>
/// dataType 1 means value is an image URL, 2 means value is a colour string, and any other value
/// means an animated bundle URL with its thumbnail URL in icon.
/// </summary>
[Serializable]
public class VtBgData
{
    public int dataType;
    public int def;
    public string icon;
    public int id;
    public string name;
    public int order;
    public int status;
    public int style;
    public string type;
    public string value;
}
