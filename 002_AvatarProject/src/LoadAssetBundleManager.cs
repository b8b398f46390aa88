/*
 * Finds and loads assets from versioned AssetBundles, reading the local bundle folder when the
 * file is there and the download server otherwise. A name is resolved by lowercasing it, appending
 * the project version and searching the AssetBundleManager manifest. LoadAsset loads one asset at
 * once. LoadAssetAsyn waits for the manifest, downloads if needed, then hands each matching asset
 * to a callback from GetAssetNameFromTable. LoadAssetListAsyn gathers those per-asset callbacks
 * into one typed list, and failures reach callbacks with ERROR in place of a bundle name.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System.IO;
using AvatarProject;

public class LoadAssetBundleManager : IManager
{
    /// <summary>
    /// Bundle names from the manifest, read on the first lookup after the manifest exists and
    /// reused after that.
    /// </summary>
    private string[] mTotalABs;

    private const int mRetryManifestTotalTime = 5;

    private string GetStreamingAssetsPath()
    {
        return Application.streamingAssetsPath;
    }

    public const string ERROR = "error";

    /// <summary>
    /// With withVersion and isManifestTxt both true, "AssetBundles", the project version and
    /// ".manifest" are joined with no separator.
    /// </summary>
    public static string GetPlatformManifestName(bool withVersion = true, bool isManifestTxt = false)
    {
        if(withVersion)
            return string.Format("AssetBundles{0}{1}", CFileManager.GetProjectVersion(), isManifestTxt ? ".manifest" : "");
        else
            return string.Format("AssetBundles{0}", isManifestTxt ? ".manifest" : "");
    }

    /// <summary>
    /// "Hair" becomes "hair_" plus the project version, which GetABName then searches for in the
    /// manifest.
    /// </summary>
    public string ReturnRealName(string fileName)
    {
        //统一转小写
        fileName = fileName.ToLower();

        fileName = string.Format("{0}_{1}", fileName, CFileManager.GetProjectVersion());

        return GetABName(fileName);
    }

    /// <summary>
    /// Returns the first manifest bundle whose name contains ab anywhere, not only an exact match.
    /// Returns an empty string when the manifest is not loaded yet or no name contains ab.
    /// </summary>
    private string GetABName(string ab)
    {
        AssetBundleManifest totalManifest = AvatarManager.Manager<AssetBundleManager>().AssetBundleManifest;

        if (totalManifest != null)
        {
            if (mTotalABs == null)
            {
                mTotalABs = totalManifest.GetAllAssetBundles();
            }

            for (int i = 0; i < mTotalABs.Length; i++)
            {
                if (mTotalABs[i].IndexOf(ab) != -1)
                {
                    return mTotalABs[i];
                }
            }
        }
        return "";
    }

    /// <summary>
    /// Loads at once when the bundle file is local, and otherwise starts a coroutine that downloads
    /// it and calls action later. Only the first asset of type T is delivered, and action is not
    /// called when the bundle holds none.
    /// </summary>
    public void LoadAsset<T>(string assetBundleName, Action<T> action) where T : UnityEngine.Object
    {
        if (string.IsNullOrEmpty(assetBundleName))
        {
            return;
        }
        assetBundleName = ReturnRealName(assetBundleName);
        var localAssetBundleFile = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, assetBundleName);
        if (!File.Exists(localAssetBundleFile))
        {
            Coroutines.Run(DownLoadAssetBundle(assetBundleName, action));
            return;
        }

        AssetBundle assetBundle = AssetBundle.LoadFromFile(localAssetBundleFile);
        var objs = assetBundle.LoadAllAssets();
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] is T)
            {
                action(objs[i] as T);
                break;
            }
        }
        // Unload(false) releases the bundle but keeps the assets already loaded from it, so the
        // object given to action stays usable.
        assetBundle.Unload(false);
    }

    IEnumerator DownLoadAssetBundle<T>(string assetBundleName, Action<T> action) where T : UnityEngine.Object
    {
        string path = string.Format("{0}{1}", DownloadManager.DownloadRootUrl, assetBundleName);
        var request = UnityWebRequestAssetBundle.GetAssetBundle(path);
        yield return request.SendWebRequest();
        var ab = DownloadHandlerAssetBundle.GetContent(request);

        var objs = ab.LoadAllAssets();
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] is T)
            {
                action(objs[i] as T);
                break;
            }
        }
        ab.Unload(false);
    }

    private void OnTimerToRetryLoadManifest<T>(int seq, object arg) where T : UnityEngine.Object
    {
        var e = arg as SLoadManifest;
        // Retries pass the stored isList, so a list request that waited for the manifest
        // stays a list request, and the request's own retry count.
        LoadAssetAsyn<T>(e.assetBundleName, e.downLoadCompletedHandler, e.isList, e.retry);             
    }

    /// <summary>
    /// Assets gathered so far for each bundle during LoadAssetListAsyn, filled by Callback.
    /// </summary>
    private Dictionary<string, List<UnityEngine.Object>> loadedAssets = new Dictionary<string, List<UnityEngine.Object>>();

    /// <summary>
    /// Empties any collection already held for abName, then requests every asset of type T, with
    /// Callback adapting each single delivery into the list.
    /// </summary>
    public void LoadAssetListAsyn<T>(string abName, Action<List<T>, string> downLoadCompletedHandler) where T : UnityEngine.Object
    {
        if (loadedAssets.ContainsKey(abName))
            loadedAssets[abName] = new List<UnityEngine.Object>();
        else
            loadedAssets.Add(abName, new List<UnityEngine.Object>());

        this.LoadAssetAsyn<T>(abName, (obj, url, len) => Callback<T>(abName, downLoadCompletedHandler, obj, url, len), true);
    }

    public void LoadAssetAsyn<T>(string abName, Action<UnityEngine.Object, string, int> downLoadCompletedHandler, bool isList = false, int retry = 0) where T : UnityEngine.Object
    {
        if (string.IsNullOrEmpty(abName))
        {
            return;
        }

        // Resolved before the manifest check; while the manifest is missing, only abName is stored
        // for the retry, so the name is resolved again once the manifest exists.
        var assetBundleName = ReturnRealName(abName);

        if(AvatarManager.Manager<AssetBundleManager>().AssetBundleManifest == null)
        {
            // At most 5 retries for each request; after that its handler gets ERROR.
            if(retry < mRetryManifestTotalTime)
            {
                SLoadManifest e = new SLoadManifest();
                e.retry = retry + 1;
                e.assetBundleName = abName;
                e.downLoadCompletedHandler = downLoadCompletedHandler;
                e.isList = isList;
                // Each retry is scheduled five frames later. Attempts carrying retry 0 to 4
                // schedule another one, and the attempt carrying 5 reports ERROR.
                AvatarManager.Manager<TimerManager>().AddFramer(5, 1, OnTimerToRetryLoadManifest<T>, e);
            }
            else
            {
                downLoadCompletedHandler(null, LoadAssetBundleManager.ERROR, -1);
            }
            return;
        }

        var localAssetBundleFile = string.Format("{0}{1}", AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, assetBundleName);

        // A missing bundle is fetched through DownloadManager and written to disk by
        // RenameAndWriteFile, and only then loaded from the table. A download error goes straight
        // to the handler with ERROR and length -1.
        if (!File.Exists(localAssetBundleFile))
        {
            Action<WWW, string, string> act = (www, loadedURL, version) =>
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    AvatarManager.Manager<AssetBundleManager>().RenameAndWriteFile(www, loadedURL, false);
                    Coroutines.Run(GetAssetNameFromTable<T>(assetBundleName, downLoadCompletedHandler, isList));
                }
                else
                {
                    downLoadCompletedHandler(null, LoadAssetBundleManager.ERROR, -1);
                }
            };

            AvatarManager.Manager<DownloadManager>().StartDownload(assetBundleName, -1, act);
        }
        else
        {
            Coroutines.Run(GetAssetNameFromTable<T>(assetBundleName, downLoadCompletedHandler, isList));
        }
    }

    /// <summary>
    /// Adds each delivered asset and, once the count reaches len, passes a typed copy of the list
    /// to the handler. With three matching textures the handler is called once, after the third
    /// delivery, while an ERROR delivery passes null at once.
    /// </summary>
    void Callback<T>(string abName, Action<List<T>, string> downLoadCompletedHandler, UnityEngine.Object obj, string url, int len) where T : UnityEngine.Object
    {
        if(url !=ERROR)
        {
            loadedAssets[abName].Add(obj as T);

            if (loadedAssets[abName].Count >= len)
            {
                List<T> list = new List<T>();
                for (int i = 0; i < loadedAssets[abName].Count; i++)
                {
                    var a = loadedAssets[abName][i] as T;
                    list.Add(a);
                }
                downLoadCompletedHandler(list, url);
            }
        }
        else
        {
            downLoadCompletedHandler(null, url);
        }
    }

    public IEnumerator GetAssetNameFromTable<T>(string assetBundleName, Action<UnityEngine.Object, string, int> downLoadCompletedHandler, bool isList = false) where T : UnityEngine.Object
    {
        AssetBundleLoadAllAssetOperation request = AvatarManager.Manager<AssetBundleManager>().LoadAllAssetAsync(assetBundleName);
        if (request == null)
        {
            AvatarManager.Manager<AssetBundleManager>().RemoveInvalidOperation(request);
            yield break;
        }      
        yield return Coroutines.Run(request);
        UnityEngine.Object[] objs = request.GetAsset();
        bool bDestroyManger = false;
        if (objs != null)
        {
            T t = null;
            int len = 0;
            // The first pass counts the assets of type T, so each delivery tells a list consumer
            // how many to expect.
            for (int i = 0; i < objs.Length; i++)
            {
                if(objs[i] is T)
                    len++;
            }
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i] is T)
                {
                    t = objs[i] as T;
                    // 用传进来的类型加次判断
                    if (downLoadCompletedHandler != null)
                    {
                        downLoadCompletedHandler(objs[i], assetBundleName, len);
                    }
                    // Single-asset requests stop after the first match; list requests deliver
                    // every match.
                    if (!isList)
                    {
                        break;
                    }
                }
            }
            // 如果bundle中没有请求的类型，直接中断
            if (t == null)
            {
                // The handler has received nothing here; the load operation is handed to
                // RemoveInvalidOperation before the coroutine ends.
                AvatarManager.Manager<AssetBundleManager>().RemoveInvalidOperation(request);
                yield break;
            }
        }
        if (bDestroyManger)
        {
            AvatarManager.Manager<AssetBundleManager>().RemoveInvalidOperation(request);
        }
    }

    #region 生命周期
    public void Init()
    {

    }

    public void Start(SceneParam param)
    {

    }

    public void Update()
    {

    }

    public void LatedUpdate()
    {

    }

    public void Clear()
    {

    }

    public void Reset()
    {
    }
    #endregion
}

/// <summary>
/// Carries one pending LoadAssetAsyn call across frames while the manifest is missing: the
/// unresolved name, the handler, the list flag and the number of retries used so far.
/// </summary>
public class SLoadManifest
{
    public string assetBundleName;
    public Action<UnityEngine.Object, string, int> downLoadCompletedHandler;
    public bool isList;
    public int retry;
}
