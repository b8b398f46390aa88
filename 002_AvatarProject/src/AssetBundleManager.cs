/*
 * Loads asset bundles from ProjectRootABUrl on disk and tracks each one as loading, loaded or
 * failed in separate dictionaries; missing dependency files are fetched through DownloadManager.
 * Init compares the server bundle version with the local project version. It then either loads the
 * local main manifest or downloads the main bundle and its .manifest, and loads the manifest once
 * both downloads have been handled. LoadAllAssetAsync starts a bundle load, caches the bundle's
 * dependency list and returns an operation. Update, called every frame, moves finished requests
 * into the loaded set and polls each operation, and dependency loading advances one step per poll
 * until every dependency is settled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary> 已加载的资源包 </summary>
public class LoadedAssetBundle
{
    //是否作为依赖包被引用
    public bool IsDependentBundle;

    public AssetBundle AssetBundleItem;

    public LoadedAssetBundle(AssetBundle assetBundle)
    {
        AssetBundleItem = assetBundle;
    }
}

/// <summary> 资源管理器类（加载资源AB包） </summary>
/// 自动场景资源AB管理器，目前用于加载摆设包数据资源等
public class AssetBundleManager: IManager
{
    //加载资源的日志模型
    public enum ELogMode
    {
        All,
        JustErrors
    };

    //加载资源的日志的类型
    public enum ELogType
    {
        Info = 0,
        Warning,
        Error
    };

    //加载依赖包的状态（未开始、正在下载中、下载完成）
    enum LoadDependenciesStatus
    {
        none,
        downloading,
        done
    }

    //加载资源日志的类型
    private ELogMode _logMode = ELogMode.All;

    //资源下载加载的地址路径
    private string _baseDownloadingURL;

    //主资源包清单
    private AssetBundleManifest mMainManifest;

    //已经加载的资源包
    private Dictionary<string, LoadedAssetBundle> _loadedassetBundles = new Dictionary<string,LoadedAssetBundle>();

    //正在加载的资源包(加载协程，用于单个资源包对象)
    private Dictionary<string, AssetBundleCreateRequest> _loadingAssetBundles = new Dictionary<string,AssetBundleCreateRequest>();

    //加载出错的资源包
    private Dictionary<string, string> _downloadingErrors = new Dictionary<string, string>();

    //进度操作的资源包
    private List<AssetBundleLoadOperation> _inProgressOperations = new List<AssetBundleLoadOperation>();

    /// <summary>已经加载的资源包中的依赖资源包集合（游戏中手动释放除外）</summary>
    /// 释放资源包依赖的其他包（调用次数递减，为0则自动释放）
    private Dictionary<string, string[]> _dependencies = new Dictionary<string, string[]>();

    /// <summary>
    /// Stays null until SetABManifest succeeds. Until then no dependency lists are cached.
    /// </summary>
    public AssetBundleManifest AssetBundleManifest
    {
        get
        {
            return mMainManifest;
        }
    }

    void Log(ELogType logType, string text)
    {
    }

    //根据资源包名加载资源包
 protected void LoadedAssetBundle(string assetBundleName)
    {
        // A false result means a load was just started, so the dependency list is read only on
        // that first request. Bundles already loaded or loading keep whatever list was cached
        // before.
        if (!LoadAssetBundleInternal(assetBundleName))
            GetAssetBundleDependencies(assetBundleName);
    }
    //处理资源下载的操作
    //1.根据资源包的名称先获取已经加载好的资源包 LoadedAssetBundle bundle = null;
    //2.获得后判断 bundle 是否已经处理过了，如果 bundle != null 则直接跳出，done
    //3.根据资源包名称判断是否正在加载当中，如果已经在加载中也直接跳出
    //4.如果上面两个判断都没有通过，则说明该包没有加载过则开始进行加载处理
    //5.注意：由于不知道该资源包是否存在依赖包，所以还有在该资源包的加载过程中需要判断是否需要去加载它所依赖的包
    //6.根据资源包的加载地址去将资源包加载完毕（根据不同文件资源类型加载）
    //7.返回的加载资源包（_loadingAssetBundles）添加当前加载的资源包
    //8.返回 false，此时的资源还正在下载中
    //9.然后弹出 _loadingAssetBundles 进度
    protected bool LoadAssetBundleInternal(string assetBundleName)
    {
        //已经加载过的资源包，直接跳出
        LoadedAssetBundle bundle = null;
        _loadedassetBundles.TryGetValue(assetBundleName, out bundle);
        if (bundle != null)
            return true; //资源包已加载

        //已经正在加载的资源包，直接跳出
        if (_loadingAssetBundles.ContainsKey(assetBundleName))
            return true; //资源还在加载中

        //其他不在加载的资源包统一处理加载
        //资源包的加载地址根据不同运行平台有所不同，避免加载错误，自行注意
        //强制保存点，避免由于资源包异常导致的崩溃处理，这里用 try...catch 来处理了，亲测有效
        AssetBundleCreateRequest mMainRequest = null;
        // The path is built by plain concatenation, not Path.Combine. For example, root "X/" and
        // name "a.ab" give "X/a.ab".
        var path = string.Format("{0}{1}", AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, assetBundleName);
        try
        {
            // If LoadFromFileAsync throws, the name is still registered below with a null request,
            // so later calls do not start it again.
            mMainRequest = AssetBundle.LoadFromFileAsync(path);
        }
        catch (Exception e)
        {
        }
        _loadingAssetBundles.Add(assetBundleName, mMainRequest);
        return false;
    }

    //处理资源下载过程的操作
    //1.在加载指定的资源包前面不知道该资源包的是否存在依赖项，所有这里需要判断资源包的依赖项
    //2.根据 AssetBundleManifest 去寻找是否存在依赖包，如存在依赖包则调用  manifest.GetAllDependencies 获取依赖包集合，这里的集合是依赖包最底层的包
    //3.判断依赖的集合是否为 0，为 0 则说明没有依赖项，此时就可以直接跳出来了
    //4.如果存在依赖项则将依赖的包先缓存起来
    protected void GetAssetBundleDependencies(string assetBundleName)
    {
        // Without a manifest nothing is cached, so GetLoadedAssetBundle returns the bundle as soon
        // as it is loaded.
        if (mMainManifest == null)
        {
            return;
        }
        // GetAllDependencies returns both direct and indirect dependencies of the bundle.
        string[] dependencies = mMainManifest.GetAllDependencies(assetBundleName);
       
        // An empty list is not stored, which lets GetLoadedAssetBundle skip dependency handling
        // for this bundle.
        if (dependencies.Length == 0)
            return;
        //缓存预备加载的依赖包
        _dependencies[assetBundleName] = dependencies;
    }

    //卸载资源依赖包
    protected void UnloadDependencies(string assetBundleName)
    {
        string[] dependencies = null;
        if (!_dependencies.TryGetValue(assetBundleName, out dependencies))
            return;
    }

    //判断是否加载资源 manifest 成功
    private bool isTimeToSetABManifest()
    {
        // The first call returns false and every later call returns true. So the manifest is set
        // only on the second successful download callback, after both the main bundle and its
        // .manifest have been written.
        LoadManifestDataTime += 1;
        if (LoadManifestDataTime < 2)
            return false;
        return true;
    }

    //资源下载完成后统一的回调下载成功的地址 a设置AB包路径 最终是调用下载服务器版本AB包后改写相关（加载本地AB 优化先利用好本地资源）
    private void downLoadManifestHandler(WWW www, string loadedURL, string version, bool isManifestTxt = false)
    {
        // A failed download returns before the counter is touched, so it does not count toward the
        // two.
        if (www == null || !string.IsNullOrEmpty(www.error))
            return;
        RenameAndWriteManifestFile(www, loadedURL, isManifestTxt);
        // For example, version "12" gives ProjectRootABUrl combined with "AssetBundles12", the
        // main bundle that SetABManifest reads.
        var tempPath = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, $"AssetBundles{version}");
        if (isTimeToSetABManifest())
        {
            SetABManifest(tempPath);
        }
    }

    //主资源包下载完成的回调
    private void downLoadMainABCompletedHandler(WWW www, string loadedURL, string version)
    {
        downLoadManifestHandler(www, loadedURL, version);
    }

    //manifest 文件下载完成的回调
    private void downLoadManifestCompletedHandler(WWW www, string loadedURL, string version)
    {
        downLoadManifestHandler(www, loadedURL, version, true);
    }

    //重命名（主 manifest 文件比较特殊需要从外部 copy 出来然后重命名主 manifest） 再重写对应的文件
    public void RenameAndWriteManifestFile(WWW www, string loadedURL, bool isManifestTxt)
    {
        // This is the local platform manifest path. If that file exists it is moved to the
        // downloaded name, and the download bytes then overwrite it.
        string str1 = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl,
            LoadAssetBundleManager.GetPlatformManifestName(true, isManifestTxt));
        string path = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, loadedURL);
        //读取本地需要修改的 manifest 文件，准备重命名
        if (File.Exists(str1))
        {
            File.Move(str1, path);
        }
        else
        {
            //如果主 manifest 不存在，生成主 manifest 的资源包放在不同的文件夹下，数据结构也是相对所以默认是存在的，所以这里加判断是为了防止文件夹不存在
            var pathTemp = path.Substring(0, path.LastIndexOf("/"));
            if (!Directory.Exists(pathTemp))
                Directory.CreateDirectory(pathTemp);
        }
        //最后通过 WWW 对象数据重新写入合并到新的资源包，最终达到重命名的效果
        CFileManager.WriteFile(path, www.bytes);
    }

    /// <summary>
    /// Works like RenameAndWriteManifestFile without the move. It writes the downloaded bytes to
    /// ProjectRootABUrl combined with loadedURL, creating the folder first when the file is absent.
    /// </summary>
    public void RenameAndWriteFile(WWW www, string loadedURL, bool isManifestTxt)
    {
        string path = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, loadedURL);
        //文件不存在时，防止文件夹不存在
        if (!File.Exists(path))
        {
            var pathTemp = path.Substring(0, path.LastIndexOf("/"));
            if (!Directory.Exists(pathTemp))
                Directory.CreateDirectory(pathTemp);
        }
        //最后通过 WWW 对象数据重新写入合并到新的资源包，最终达到重命名的效果

        CFileManager.WriteFile(path, www.bytes);
    }

    public void Update()
    {
        //市场缓存卸载列表
        List<string> keysToRemove = new List<string>();
        //每次加载来获取正在加载的缓存列表进行判断
        foreach (var keyValue in _loadingAssetBundles)
        {
            AssetBundleCreateRequest request = keyValue.Value;
            //如果该资源包不存在，加载失败的处理
            if (request.assetBundle == null)
            {
                if (!keysToRemove.Contains(keyValue.Key))
                    keysToRemove.Add(keyValue.Key);
                if (!_downloadingErrors.ContainsKey(keyValue.Key))
                    _downloadingErrors.Add(keyValue.Key, string.Format("Failed loading bundle {0}", keyValue.Key));
            }
            //指定的资源包正在加载完成状态（这里完成状态并不表示加载成功）
            else if (request.isDone)
            {
                if (!keysToRemove.Contains(keyValue.Key))
                    keysToRemove.Add(keyValue.Key);
                //指定的资源包加载完成发现居然不存在，失败处理
                if (request.assetBundle == null)
                {
                    if (!_downloadingErrors.ContainsKey(keyValue.Key))
                        _downloadingErrors.Add(keyValue.Key, string.Format("{0} is not a valid asset bundle.", keyValue.Key));
                }
                else
                {
                    //缓存没有加载出现问题并在已加载缓存中没有的话（避免持有冲突，直接使用 request.assetBundle 创建一个新的对象进行管理）
                    if (!_downloadingErrors.ContainsKey(keyValue.Key))
                    {
                        if (!_loadedassetBundles.ContainsKey(keyValue.Key))
                        {
                            _loadedassetBundles.Add(keyValue.Key, new LoadedAssetBundle(request.assetBundle));
                        }
                    }
                    else
                    {
                        //如果已工加载缓存存在，创建新对象成功的话把上一次失败加载的缓存卸载掉再新建（可能以前加载失败或者不匹配）
                        _downloadingErrors.Remove(keyValue.Key);
                        if (!_loadedassetBundles.ContainsKey(keyValue.Key))
                            _loadedassetBundles.Add(keyValue.Key, new LoadedAssetBundle(request.assetBundle));
                    }
                }
            }
        }

        //重新获取正在加载的缓存，并把本次的加载过程中新加载的资源做剔除操作（避免重复加载，提高加载的差异性）
        for (int i = 0; i < keysToRemove.Count; i++)
        {
            AssetBundleCreateRequest bundle = _loadingAssetBundles[keysToRemove[i]];
            _loadingAssetBundles.Remove(keysToRemove[i]);
        }

        //根据缓存遍历监听回调进度操作
        for (int i = 0; i < _inProgressOperations.Count;)
        {
            if (!_inProgressOperations[i].Update())
            {
                _inProgressOperations.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }

    /// <summary>
    /// There are four results. A recorded failure gives null plus the error. A bundle not yet
    /// loaded gives null with no error. A bundle with no cached dependencies is returned directly.
    /// Otherwise the result depends on how far dependency loading has advanced.
    /// </summary>
    public LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
    {
        //资源加载若出错则直接跳出
        if (_downloadingErrors.TryGetValue(assetBundleName, out error))
            return null;

        //已加载的资源不为空则表示资源获取成功(bundle 没有引用对象，直接使用即可)
        LoadedAssetBundle bundle = null;
        _loadedassetBundles.TryGetValue(assetBundleName, out bundle);
        if (bundle == null)
            return null;

        //通过资源名称判断资源是否有依赖资源，再取出值进行处理
        string[] dependencies = null;
        if (!_dependencies.TryGetValue(assetBundleName, out dependencies))
            return bundle; //没有依赖项直接处理正常的资源包获取

        //处理依赖包的依赖项
        LoadedAssetBundle ret = LoadDependencies(assetBundleName, dependencies, out error,ref bundle);
        // "null" is the marker LoadDependencies sets when every dependency is settled; until then
        // its result is returned, null while dependencies are still pending.
        if (error == null || error.IndexOf("null") == -1)
        {
            return ret;
        }
        // At this point every dependency is settled, so the bundle is handed out as the requested
        // bundle rather than as a dependency.
        bundle.IsDependentBundle = false;
        return bundle;
    }

    /// <summary>
    /// Returns true when every entry is null or empty. That includes an empty array, because 0
    /// &gt;= 0.
    /// </summary>
    bool isAllNull(string[] strs)
    {
        int nullCount = 0;//遍历计数
        for (int i = 0; i < strs.Length; ++i)
        {
            if (string.IsNullOrEmpty(strs[i]))
            {
                ++nullCount;
            }
        }

        if (nullCount >= strs.Length)//如果为空的个数大于等于数组的长度，则说明是AB包的最后一个
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Advances by at most one unsettled dependency per call. For example, with dependencies
    /// ["a","b"] both loaded, "b" and then "a" are nulled in the cached array, the loop ends and
    /// error becomes "null". If "b" is not loaded, its load or download is started and the call
    /// returns null with a null error, so the caller keeps waiting.
    /// </summary>
    LoadedAssetBundle LoadDependencies(string assetBundleName, string[] dependencies, out string error, ref LoadedAssetBundle bundle)
    {
        //从底层优先加载依赖的第一个包
        for (int i = dependencies.Length - 1; i >= 0; --i)
        {
            string dependencyName = dependencies[i];

            if (!string.IsNullOrEmpty(dependencyName))
            {
                string[] dependencies2 = null;
                _dependencies.TryGetValue(dependencyName, out dependencies2);
                // A dependency's own cached dependencies are handled first. Any error other than
                // "null" means that nested chain is still pending, so its result is passed
                // straight up.
                if (dependencies2 != null && !isAllNull(dependencies2))
                {
                    LoadedAssetBundle ret = LoadDependencies(assetBundleName, dependencies2, out error, ref bundle);
                    if (error != "null")
                        return ret;
                }

                //通过遍历已下加载的源，如果能通过依赖路径包获取到对应的包则说明该包已经加载过了
                LoadedAssetBundle refBundle = null;
                _loadedassetBundles.TryGetValue(dependencyName, out refBundle);
                if (refBundle != null)
                {
                    //已经加载过了则改变它引用计数为 true（每一个依赖包都是一个，需要一级一级的向上层包传递）
                    refBundle.IsDependentBundle = true;
                    error = "DoneDependentBundle";
                }
                else if (!File.Exists(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl + dependencies[i])
                    && !AvatarManager.Manager<DownloadManager>().HasWaitingRequests(dependencies[i]))
                {
                    Action<WWW, string, string> dependencyHandle = (www, loadedURL, version) =>
                    {
                        AvatarManager.Manager<AssetBundleManager>().RenameAndWriteFile(www, loadedURL, false);
                        LoadAssetBundleInternal(loadedURL);
                    };

                    AvatarManager.Manager<DownloadManager>().StartDownload(dependencies[i], -1, dependencyHandle, "");
                    error = "DownLoadingDependentBundle";
                }
                else
                {
                    // The file is on disk or already queued. LoadAssetBundleInternal does nothing
                    // if a load is already running for it.
                    error = "DoneDependentBundle";
                    //需要加的资源不存在
                    LoadAssetBundleInternal(dependencies[i]);
                }

                //如果资源加载过程中有问题则直接返回 bundle 原始数据
                string downloadingError;
                // A failure of the requested bundle itself ends dependency handling and returns
                // that bundle with the error.
                if (_downloadingErrors.TryGetValue(assetBundleName, out downloadingError))
                {
                    error = downloadingError;
                    return bundle;
                }

                //如果有依赖的包并且包已经下载完成则继续开始【 _loadedassetBundles.Add(keyValue.Key,new LoadedAssetBundle(request.assetBundle));】所有依赖资源包加载
                if (refBundle != null)
                {
                    if (error == null)
                    {
                        //包还没有下载完成，则正在加载资源包返回 null（ GetLoadedAssetBundle 处理正在加载资源包时返回空则为正常）
                        return null;
                    }
                    //只有依赖的文件已经下载完成才会去继续循环所以资源包
                    if (error.Equals("DoneDependentBundle"))
                    {
                        // Nulling the entry in the cached array marks this dependency as done for
                        // all later polls.
                        dependencies[i] = null;
                        continue;
                    }

                    if (error.Equals("DownLoadingDependentBundle"))
                    {
                        return null;
                    }
                }
                // Still downloading or loading: null with no error keeps the operation waiting.
                error = null;
                return null;
            }
        }
        //防止所有包加载完毕之后，所有包都没有下载处理过了
        error = "null";
        return null;
    }

    public void TryToGetABManifest()
    {
        string verserStr = MonoSingleton<AvatarManager>.instance.ServerABVersion;
        //本地没有版本号文件时刷新项目版本
        if (!File.Exists($"{Application.persistentDataPath}/version.txt"))
        {
            // Without a local version file, the project version is refreshed before it is
            // compared.
            CFileManager.RefreshProjectVersion();
        }
        string deatmainfestPath = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, LoadAssetBundleManager.GetPlatformManifestName(true));

        string strCurProjectVersion = CFileManager.GetProjectVersion();
        // Any difference triggers a download, not just a newer server version. For example, server
        // "12" against local "11" downloads AssetBundles12 and AssetBundles12.manifest.
        if (verserStr.CompareTo(strCurProjectVersion) != 0 || !File.Exists(deatmainfestPath))
        {
            string fileMainDataName = string.Format("AssetBundles{0}", verserStr);
            // Both downloads share the two-call counter, so the manifest is loaded only when the
            // second of them succeeds.
            AvatarManager.Manager<DownloadManager>().StartDownload(fileMainDataName, -1, downLoadMainABCompletedHandler, verserStr);

            string fileManifestDataName = string.Format("{0}.manifest", fileMainDataName);
            AvatarManager.Manager<DownloadManager>().StartDownload(fileManifestDataName, -1, downLoadManifestCompletedHandler,verserStr);
        }
        else
        {
            // The local version matches and the manifest file exists, so the manifest is loaded at
            // once without downloading.
            SetABManifest(deatmainfestPath);
        }
    }

    public float startUnloadTime = 0;
    public float unloadTime = 0;
    public float startInstanceTime = 0;
    public float instanceTime = 0;
    public float startRequestTime = 0;
    public float requestTime = 0;

    /// <summary>
    /// Counts successful manifest download callbacks for isTimeToSetABManifest. Nothing in this
    /// class resets it.
    /// </summary>
    private int LoadManifestDataTime = 0;
    private void SetABManifest(string realPath)
    {
        AssetBundle ab = null;

        // Loads synchronously. A missing or invalid file returns null and leaves mMainManifest
        // unchanged.
        ab = AssetBundle.LoadFromFile(realPath);

        if (ab == null)
        {
            return;
        }

        //以防万一处理一下
        CFileManager.RefreshProjectVersion();

        // "AssetBundleManifest" is the name Unity gives the manifest asset inside the main bundle.
        mMainManifest = ab.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        //卸载资源只剩依赖项了，可以卸载
        ab.Unload(false);
        ab = null;

        // After the manifest is set, the "shaderad.ab" shader bundle is requested. Its callback
        // ignores the loaded object and calls RegieelroLor for APP_AVATAR.
        AvatarManager.Manager<LoadAssetBundleManager>().LoadAssetAsyn<Shader>("shaderad.ab",
            (UnityEngine.Object obj, string url, int len) =>
            {
                AvatarManager.Manager<AvatarCreater>().RegieelroLor(EAvatarType.APP_AVATAR, null);
            }, false);
    }

    public void Init()
    {
        TryToGetABManifest();
    }

    public AssetBundleLoadAllAssetOperation LoadAllAssetAsync(string assetBundleName)
    {
        AssetBundleLoadAllAssetOperation operation = null;
        // The bundle load must be started and its dependencies cached before the operation first
        // polls GetLoadedAssetBundle.
        LoadedAssetBundle(assetBundleName);
        //强转对象为指定加载类型并添加到相应的集合中
        operation = new AssetBundleLoadAllAssetOperation(assetBundleName);
        // A freshly created operation is not yet in the list, so it is added and polled from the
        // next Update onward.
        if (!_inProgressOperations.Contains(operation))
            _inProgressOperations.Add(operation); //添加到已申请操作对象中

        return operation;
    }

    /// <summary>卸载无效的 Operation</summary>
    /// 一般情况异步加载指定资源后会返回一个加载结果的 operation 对象，此时没有进度可言，需要主动调用一下 RemoveInvalidOperation 来进行清理
    /// 当然如果业务层处理的比较好的话，资源的加载后会进行加载进度的操作，此时系统会自动释放 operation 对象，主动调用 RemoveInvalidOperation 也不会有影响
    public void RemoveInvalidOperation(AssetBundleLoadOperation operation)
    {
        // Does nothing when no operations are pending.
        if (_inProgressOperations == null || _inProgressOperations.Count == 0)
            return;

        _inProgressOperations.Remove(operation);
    }

    public void LatedUpdate()
    {
    }

    public void Start(SceneParam param)
    {
    }

    public void Clear()
    {
    }

    public void Reset()
    {
    }
}
