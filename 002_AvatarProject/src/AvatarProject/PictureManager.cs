/*
 * Plays animated GIFs and sets still images on FairyGUI loaders. A GIF request registers a GifData
 * entry for the loader in mGifDatas and downloads the file into WebTexManager's cache folder when
 * it is missing. It then queues the URL for loadGif, a single coroutine that reads the cached
 * bytes and decodes them with UniGif into a frame list stored per URL in m_gifTextureList. Update
 * swaps each playing entry's texture to the next frame of that shared list, m_gifData maps a URL
 * to one entry for Play, Stop, Pause and Resume, and Clear drops the scene's entries and caches.
 */
using FairyGUI;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using AvatarProject;

namespace AvatarProject
{
public class PictureManager : IManager
{
    /// <summary>
    /// Decoded frames per URL. Every entry with the same URL reads from the same list, and each
    /// keeps its own frame index.
    /// </summary>
    private Dictionary<string, List<UniGif.GifTexture>> m_gifTextureList = new Dictionary<string, List<UniGif.GifTexture>>();
    /// <summary>
    /// One entry per URL for Play, Stop, Pause and Resume; a later registration of the same URL
    /// replaces the earlier one.
    /// </summary>
    private Dictionary<string, GifData> m_gifData = new Dictionary<string, GifData>();

    private TextureWrapMode m_wrapMode = TextureWrapMode.Clamp;
    private FilterMode m_filterMode;
    private Queue<IEnumerator> mTaskQueue = new Queue<IEnumerator>();
    /// <summary>
    /// Entries animated by Update. SetPictureFromUrl reuses the entry of its loader, while
    /// LoadGifFromUrlCoroutine always adds a new one.
    /// </summary>
    private List<GifData> mGifDatas = new List<GifData>();
    /// <summary>
    /// Entries found invalid during Update's loop. They are removed after the loop so the index
    /// walk over mGifDatas is not disturbed.
    /// </summary>
    private List<GifData> remove_temp = new List<GifData>();

    /// <summary>
    /// URLs waiting for loadGif. Each URL passes through twice: once to read its bytes and once to
    /// decode them.
    /// </summary>
    private Queue<string> loadQueue = new Queue<string>();
    /// <summary>
    /// URLs queued or in progress, so each URL is queued once. A URL leaves this list after its
    /// decode attempt or after a failed read.
    /// </summary>
    private List<string> loadings = new List<string>();
    /// <summary>
    /// URLs whose download is in flight, so concurrent requests for the same file start one
    /// download.
    /// </summary>
    private List<string> downLoadings = new List<string>();
    /// <summary>
    /// Raw file bytes, keyed by URL in loadGif and by path in LoadGifFirstFrame. They are kept
    /// until Clear, so repeat decodes skip the file read.
    /// </summary>
    private Dictionary<string, byte[]> gifDatas = new Dictionary<string, byte[]>();




    /// <summary>
    /// True while loadGif runs; new work is then only enqueued, because the running coroutine loops
    /// until the queue is empty.
    /// </summary>
    private bool isLoading = false;
    /// <summary>
    /// Time.time of the last frame step, used by Update's throttle.
    /// </summary>
    private float lastTime = 0;

    /// <summary>
    /// 清除gif动图
    /// </summary>
    /// <param name="gLoader"></param>
    public void RemovePicture(GLoader gLoader) 
    {
       // Only the first entry for the loader is removed. The loader's texture is emptied so the
       // last frame does not stay on screen.
       GifData data = mGifDatas.Find(gd => gd.gLoader == gLoader);
        if (data != null) 
        {
            data.gLoader.texture = null;
            mGifDatas.Remove(data);
        }
    }


    /// <summary>
    /// With isGif and a URL, the URL's extension is rewritten to .gif and the loader is registered for
    /// frame playback. Otherwise any GIF entry for the loader is dropped and a still texture is
    /// fetched through WebTexManager, which empties the loader when there is no URL.
    /// </summary>
    public void SetPictureFromUrl(string url, GLoader gLoader, bool autoPlay = true, bool isGif = true, int width = -1, int height = -1, ClippingType type = ClippingType.LeftTop)
    {
        if (isGif && !string.IsNullOrEmpty(url))
        {
            string noUseEx = Path.GetExtension(url);
            // Only the last extension is changed; a URL with none gets ".gif" appended.
            if (!noUseEx.Contains(".gif"))
            {
                url = Path.ChangeExtension(url, ".gif");
            }
            // One entry per loader: a loader switched to another URL reuses its entry and keeps
            // its frame index.
            GifData data = mGifDatas.Find(gd => gd.gLoader == gLoader);
            if (data == null)
            {
                data = new GifData(gLoader);
                mGifDatas.Add(data);               
            }
            data.isPlay = autoPlay;
            // The texture is kept when the stored URL already contains the new one, so asking
            // again for the same GIF does not blank the loader while it reloads.
            if (!data.url.Contains(url))
            {
                data.gLoader.texture = null;
            }

            data.url = url;
            data.nowState = GifData.State.Playing;
            // No frames are decoded yet for this URL, so the file is fetched if needed and then
            // queued.
            if (!m_gifTextureList.ContainsKey(data.url))
            {
                // The cache file is named after the last URL segment, so different URLs ending in
                // the same file name share one cached file.
                string filePath = WebTexManager.TEX_CACHE_PATH + "/" + Path.GetFileName(url);
                if (!File.Exists(filePath))
                {
                    if (!downLoadings.Contains(data.url))
                    {
                        downLoadings.Add(url);
                        // The callback runs later, so it checks loadings again before queueing.
                        // After a failed download, the URL is only dropped from downLoadings and
                        // the loader stays blank.
                        AvatarManager.Manager<AsynDownloadManager>().Download(url, filePath, (isSucc) => {
                            downLoadings.Remove(url);
                            if (isSucc)
                            {
                                if (!loadings.Contains(data.url))
                                {
                                    loadings.Add(data.url);
                                    loadQueue.Enqueue(data.url);
                                    if (!isLoading)
                                    {

                                        Coroutines.Run(this.loadGif());
                                    }
                                }
                            }
                        });
                    }
                }
                else
                {
                    if (!loadings.Contains(data.url))
                    {
                        loadings.Add(data.url);
                        loadQueue.Enqueue(data.url);
                        if (!isLoading)
                        {

                            Coroutines.Run(this.loadGif());
                        }
                    }
                }
            
            }
            else 
            {
                // Frames are already decoded, so the first frame shows at once and Update
                // continues from the entry's current index.
                data.gLoader.texture = m_gifTextureList[data.url][0].m_ntexture;
            }
            return;            
        }

        // Still images: any GIF entry is dropped so Update stops overwriting this loader's
        // texture.
        RemovePicture(gLoader);
        AvatarManager.Manager<WebTexManager>().GetNTexture(url, (_nTex) =>
        {
            gLoader.texture = _nTex;
        }, width: width, height: height, type: type);
        
    }

    public void Update()
    {
        if (mGifDatas.Count == 0 && remove_temp.Count == 0) 
        {
            return;
        }
        // Frames advance at most once per 0.125 s, that is 8 frames per second, whatever delay
        // each GIF frame carries; at a low frame rate a step can take longer.
        if (Time.time - lastTime < 0.125f) 
        {
            return;
        }
        lastTime = Time.time;
        for (int i = 0; i < mGifDatas.Count; i++)
        {
            GifData gData = mGifDatas[i];
            // An entry whose loader is hidden or whose image transform is gone is marked for
            // removal. The pass stops there, so entries after it wait for the next step.
            if (gData == null || !gData.gLoader.visible || gData.gLoader == null || gData.gLoader.image.cachedTransform == null)
            {
                DebugHelper.Log("移除gif");
                remove_temp.Add(gData);
                break;

            }
            if (gData.isPlay && (gData.nowState == GifData.State.Playing))
            {
                // Playing entries whose frames are still loading are skipped; they start once
                // loadGif stores the list.
                if (!m_gifTextureList.ContainsKey(gData.url)) continue;
                var texList = m_gifTextureList[gData.url];

                // With 10 frames, index 9 steps to 10, which wraps to 0.
                gData.gifTextureIndex++;
                if (gData.gifTextureIndex >= texList.Count)
                    gData.gifTextureIndex = 0;

                gData.gLoader.texture = texList[gData.gifTextureIndex].m_ntexture;

                // The optional mesh copy gets the same frame through its material's _MainTex.
                if (gData.gLoaderCopy != null) 
                {
                    gData.gLoaderCopy.material.SetTexture("_MainTex", texList[gData.gifTextureIndex].m_ntexture.nativeTexture as Texture2D);
                }
            }
        }
        for (int i = 0; i < remove_temp.Count; i++) 
        {
            mGifDatas.Remove(remove_temp[i]);
        }
        remove_temp.Clear();
    }

    /// <summary>
    /// Works through loadQueue until it is empty, one item per frame. On the first pass for a URL
    /// it reads the cached file with a 5 s timeout, stores the bytes in gifDatas and queues the URL
    /// again, skipping the removal from loadings. The second pass decodes the stored bytes into
    /// m_gifTextureList. A failed read is logged and the URL leaves loadings, so a later request
    /// can queue it again.
    /// </summary>
    IEnumerator loadGif() 
    {
        isLoading = true;


        while (loadQueue.Count > 0) 
        {
            string url = loadQueue.Dequeue();
            string filePath = WebTexManager.TEX_CACHE_PATH + "/" + Path.GetFileName(url);

            if (filePath.IndexOf("file://") != 0) 
            {
                filePath = "file://" + filePath;
            }
            if (gifDatas.ContainsKey(url))
            {
                byte[] resGet = gifDatas[url];
                GifData gData = mGifDatas.Find(gd => gd.url == url);
                // The decode flag is the isPlay value of the first entry using this URL, or true
                // when no entry does. A failed decode is only logged, leaving the URL without
                // frames.
                yield return UniGif.GetTextureListCoroutine(resGet, (gifTexList, loopCount, width, height) =>
                {
                    if (gifTexList != null)
                    {
                        m_gifTextureList[url] = gifTexList;
                    }
                    else
                    {
                        DebugHelper.LogError("Gif texture get error.");
                    }
                }, m_filterMode, m_wrapMode, false, (gData == null) ? true : gData.isPlay);
            }

            else
            {
                using (UnityWebRequest uwr = UnityWebRequest.Get(filePath))
                {
                    uwr.downloadHandler = new DownloadHandlerBuffer();
                    uwr.timeout = 5;
                    yield return uwr.SendWebRequest();

                    if (uwr.isNetworkError || uwr.isHttpError)
                    {
                        DebugHelper.LogError(uwr.error + uwr.uri);
                    }
                    else
                    {
                        byte[] res = uwr.downloadHandler.data;
                        // Kept, and queued again so the next pass decodes it from gifDatas.
                        gifDatas[url] = res;
                        loadQueue.Enqueue(url);
                        continue;
                    }
                }
            }
            loadings.Remove(url);
            // Waits one frame between items.
            yield return 0;
        }        
        // Cleared only once the queue is empty, so the next enqueue starts a new coroutine.
        isLoading = false;
    }

    /// <summary>
    /// Get the gif file from streaming assets.
    /// </summary>
    /// <param name="url">File path</param>
    /// <param name="gifData">Gif data</param>
    /// <param name="autoPlay">Auto play flag</param>
    /// <returns></returns>
    public IEnumerator SetGifFromUrlCoroutine(string url, GifData gifData, bool autoPlay = true)
    {
        DebugHelper.Log("SetGifFromUrlCoroutine");
        if (string.IsNullOrEmpty(url))
        {
            DebugHelper.Log("URL is nothing.");
            yield break;
        }

        // A second call while the same GifData is loading returns at once.
        if (gifData.nowState == GifData.State.Loading)
        {
            DebugHelper.LogWarning("Already loading.");
            yield break;
        }

        gifData.nowState = GifData.State.Loading;

        string path;

        if (url.StartsWith("http"))
        {
            DebugHelper.Log("url is start with http");
            path = url;
        }
        else
        {
            path = "file:///" + Application.streamingAssetsPath;
            path = System.IO.Path.Combine(path, url);
        }
        // The entry is registered before the request so Play and Pause can find it; a load error
        // resets its state to None.
        m_gifData[url] = gifData;

        using (WWW www = new WWW(path))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                DebugHelper.LogError("File load error.\n" + www.error + "\n" + www.url);
                gifData.nowState = GifData.State.None;
                yield break;
            }
            gifData.nowState = GifData.State.Loading;
            m_gifData[url] = gifData;
            yield return UniGif.GetTextureListCoroutine(www.bytes, (gifTexList, loopCount, width, height) =>
            {
                if (gifTexList != null)
                {
                    m_gifTextureList[url] = gifTexList;
                    // On success the first frame is shown and the state becomes Playing. This
                    // entry is not added to mGifDatas, so Update animates it only when another
                    // call registers it there.
                    gifData.gLoader.texture = gifTexList[0].m_ntexture;
                    gifData.nowState = GifData.State.Playing;
                }
                else
                {
                    DebugHelper.LogError("Gif texture get error.");
                    gifData.nowState = GifData.State.None;
                    m_gifData[url] = gifData;
                }
            }, m_filterMode, m_wrapMode, false, true);
        }
    }

    /// <summary>
    /// Get the Image (jpg/PNG) from source image url.
    /// </summary>
    /// <param name="url">Image url</param>
    /// <param name="gLoader">GLoader component</param>
    /// <returns></returns>
    public IEnumerator SetImgFromUrlCoroutine(string url, GLoader gLoader)
    {
        DebugHelper.Log("SetImgFromUrlCoroutine");

        if (string.IsNullOrEmpty(url))
        {
            DebugHelper.Log("URL is nothing.");
            yield break;
        }

        string path;
        if (url.StartsWith("http"))
        {
            DebugHelper.Log("url is start with http");
            path = url;
        }
        else
        {
            DebugHelper.Log("url:" + url);
            path = string.Format("file://{0}", url);
            DebugHelper.Log("path: " + path);
        }

        using (WWW www = new WWW(path))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                DebugHelper.LogError("File load error.\n" + www.error);
                yield break;
            }
            DebugHelper.Log("texture ");
            Texture2D tex = www.texture;
            gLoader.texture = new NTexture(www.texture);
        }
    }

    /// <summary>
    /// 使用已下载过的图片资源，实现图片的“异步加载”
    /// </summary>
    /// <param name="url"></param>
    /// <param name="gLoader"></param>
    public void LoadGifFromUrlCoroutine(string url, GLoader gLoader, MeshRenderer glCopy,bool Play = false)
    {
        // The extension is always forced to .gif, so ".../a.png" becomes ".../a.gif". The changed
        // URL is the key for every cache.
        url = Path.ChangeExtension(url, ".gif");

        // Unlike SetPictureFromUrl, each call adds a new entry, which also replaces any m_gifData
        // entry for the URL.
        GifData data = new GifData(gLoader);
        mGifDatas.Add(data);
        m_gifData[url] = data;
        data.isPlay = true;
        data.url = url;
        data.gLoaderCopy = glCopy;
        // Without Play the entry is Ready: Update skips it and the loader stays blank until
        // Play(url) shows the first frame.
        if (Play)
        {
            data.nowState = GifData.State.Playing;
        }
        else
        {
            data.nowState = GifData.State.Ready;
        }

        // Uses the same download-then-queue path as SetPictureFromUrl. When frames are already
        // decoded nothing more is needed, since Update picks the entry up on its next step.
        if (!m_gifTextureList.ContainsKey(data.url))
        {
            string filePath = WebTexManager.TEX_CACHE_PATH + "/" + Path.GetFileName(data.url);

            if (!File.Exists(filePath))
            {
                if (!downLoadings.Contains(data.url))
                {
                    downLoadings.Add(url);
                    AvatarManager.Manager<AsynDownloadManager>().Download(url, filePath, (isSucc) => {
                        downLoadings.Remove(url);
                        if (isSucc)
                        {
                            if (!loadings.Contains(data.url))
                            {
                                loadings.Add(data.url);
                                loadQueue.Enqueue(data.url);
                                if (!isLoading)
                                {

                                    Coroutines.Run(this.loadGif());
                                }
                            }
                        }
                    });
                }
            }
            else
            {
                if (!loadings.Contains(data.url))
                {
                    loadings.Add(data.url);
                    loadQueue.Enqueue(data.url);
                    if (!isLoading)
                    {

                        Coroutines.Run(this.loadGif());
                    }
                }
            }
               
        }

    }


    /// <summary>
    /// 使用CG，加载GIF图片，取第1帧
    /// </summary>
    /// <param name="gifPath"></param>
    /// <param name="complete"></param>
    /// <returns></returns>
    public IEnumerator LoadGifFirstFrame(string gifPath,Action<Texture2D> complete)
    {
        // Bytes already read for this path are decoded from memory without a new request.
        if (gifDatas.ContainsKey(gifPath))
        {
            byte[] resGet = gifDatas[gifPath];
            yield return UniGif.GetTextureListCoroutine(resGet, (gifTexList, loopCount, width, height) =>
            {
                if (gifTexList != null)
                {
                    var texture2D = (gifTexList[0].m_ntexture.nativeTexture as Texture2D);
                    complete?.Invoke(texture2D);
                }
                else
                {
                    DebugHelper.LogError("Gif texture get error.");
                    complete?.Invoke(null);
                }
            }, m_filterMode, m_wrapMode, false, false);
            yield break;
        }

        using (UnityWebRequest uwr = UnityWebRequest.Get(gifPath))
        {
            uwr.downloadHandler = new DownloadHandlerBuffer();
            uwr.timeout = 5;
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                DebugHelper.LogError(uwr.error + uwr.uri);
                complete?.Invoke(null);
            }
            else
            {
                byte[] res = uwr.downloadHandler.data;
                // The bytes are kept under this path for later calls. Every frame is decoded,
                // though only the first is returned.
                gifDatas.Add(gifPath, res);
                yield return UniGif.GetTextureListCoroutine(res, (gifTexList, loopCount, width, height) =>
                {
                    if (gifTexList != null)
                    {
                        var texture2D = (gifTexList[0].m_ntexture.nativeTexture as Texture2D);
                        complete?.Invoke(texture2D);
                    }
                    else
                    {
                        DebugHelper.LogError("Gif texture get error.");
                        complete?.Invoke(null);
                    }
                }, m_filterMode, m_wrapMode, false, false);
            }
        }
        


    }

    /// <summary>
    /// 同步获取图片资源
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public NTexture SyncGetGifByPath(string url)
    {
        NTexture nt = null;
        List<UniGif.GifTexture> gTextures = new List<UniGif.GifTexture>();
        // Returns null when the URL has no decoded frames. Otherwise each call returns a new
        // NTexture around the first frame's Texture2D.
        if (m_gifTextureList.TryGetValue(url,out gTextures))
        {
            nt = new NTexture(gTextures[0].m_texture2d);
        }
        return nt;
    }


    /// <summary>
    /// Play the gif.
    /// </summary>
    /// <param name="url">Gif url</param>
    /// <returns></returns>
    public bool Play(string url)
    {
        if (!m_gifData.ContainsKey(url))
            return false;

        if (!m_gifTextureList.ContainsKey(url))
            return false;

        // Only a Ready entry starts, such as one left by LoadGifFromUrlCoroutine without Play or
        // by Stop.
        if (m_gifData[url].nowState != GifData.State.Ready)
        {
            DebugHelper.LogWarning("State is not READY.");
            return false;
        }

        if (m_gifData[url].gLoader == null || m_gifTextureList[url] == null || m_gifTextureList[url].Count <= 0)
        {
            DebugHelper.LogError("gLoader or GIF Texture is nothing.");
            return false;
        }

        // Restarts at frame 0 with the loop count reset. delayTime is set from the first frame's
        // delay, while Update keeps stepping at its fixed 0.125 s interval.
        m_gifData[url].nowState = GifData.State.Playing;
        m_gifData[url].gLoader.texture = m_gifTextureList[url][0].m_ntexture;
        m_gifData[url].delayTime = Time.time + m_gifTextureList[url][0].m_delaySec;
        m_gifData[url].gifTextureIndex = 0;
        m_gifData[url].nowLoopCount = 0;
        return true;
    }

    /// <summary>
    /// Stop the gif.
    /// </summary>
    /// <param name="url">Gif url</param>
    public void Stop(string url)
    {
        // The URL must already be in m_gifData, as in Resume; an unknown URL throws
        // KeyNotFoundException here.
        if (m_gifData[url].nowState != GifData.State.Playing && m_gifData[url].nowState != GifData.State.Pause)
        {
            DebugHelper.LogWarning("State is not Playing and Pause.");
            return;
        }

        // Ready freezes the current frame, and Play restarts from frame 0.
        m_gifData[url].nowState = GifData.State.Ready;
    }

    /// <summary>
    /// Pause the gif.
    /// </summary>
    /// <param name="url">Gif url</param>
    public void Pause(string url)
    {
        if (!m_gifData.ContainsKey(url))
            return;

        if (m_gifData[url].nowState != GifData.State.Playing)
        {
            DebugHelper.LogWarning("State is not Playing.");
            return;
        }

        // Update skips paused entries, holding the current frame, and Resume continues from the
        // same index.
        m_gifData[url].nowState = GifData.State.Pause;
    }

    /// <summary>
    /// Resume playback of the gif.
    /// </summary>
    /// <param name="url">Gif url</param>
    public void Resume(string url)
    {
        if (m_gifData[url].nowState != GifData.State.Pause)
        {
            DebugHelper.LogWarning("State is not Pause.");
            return;
        }
        m_gifData[url].nowState = GifData.State.Playing;
    }

    public void Init()
    {

    }

    public void Start(SceneParam param)
    {

    }



    public void LatedUpdate()
    {

    }

    /// <summary>
    /// 清理场景相关数据
    /// </summary>
    public void Clear()
    {
        // m_gifData and downLoadings are not cleared. Play can still find entries registered
        // earlier, and downloads in flight still queue their URLs when they finish.
        mGifDatas.Clear();
        m_gifTextureList.Clear();
        loadQueue.Clear();
        loadings.Clear();
        gifDatas.Clear();
    }

    public void Reset()
    {

    }
}
}
