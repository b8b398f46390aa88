/// 下载管理器，下载ab包
/// 以工程为单位，每个工程有自己的版本管理文件
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Runs one download at a time from a priority-ordered waiting list. Finished and failed requests
/// are kept in tables keyed by the URL with the download root prefixed. Nothing advances unless
/// Update is called repeatedly, for example once per frame.
/// </summary>
public class DownloadManager : IManager
{

    class WWWRequest
    {
        /// <summary>
        /// Incremented by each CreatWWW, so it counts attempts, including the first.
        /// </summary>
        public int triedTimes = 0;
        /// <summary>
        /// Maximum number of requests Update keeps in processingRequest at once.
        /// </summary>
        public const int downloadThreadsCount = 1;
        public string requestString = "";
        public string url = "";
        /// <summary>
        /// With the value 2, a request gets three attempts: after attempts 1 and 2 the check 0&lt;2
        /// and 1&lt;2 retries, and after attempt 3 the check 2&lt;2 fails.
        /// </summary>
        public int downloadRetryTime = 2;
        public int priority = 0;
        public string version = "";
        public Action<WWW, string, string> downLoadCompletedHandler;
        public WWW www;
        public void ReturnForMatedURL(ref string formatedUrl)
        {
            // Appends a timestamp query to each attempt, so retries and repeat downloads use a
            // different URL and are not served a cached response.
            formatedUrl = formatedUrl + "?a=";
            formatedUrl += CommonTools.GetTimeStamp(System.DateTime.Now);
        }

        public void CreatWWW()
        {
            string formatedUrl = url;
            ReturnForMatedURL(ref formatedUrl);
            triedTimes++;
            www = new WWW(formatedUrl);
        }

    }

    /// <summary>
    /// Scratch lists rebuilt on each Update, so the dictionaries are not changed while being
    /// enumerated.
    /// </summary>
    private List<string> newFinisheds = new List<string>();
    private List<string> newFaileds = new List<string>();
    ///正在下载的请求
    private Dictionary<string, WWWRequest> processingRequest = new Dictionary<string, WWWRequest>();
    ///下载成功的请求
    private Dictionary<string, WWWRequest> succeedRequest = new Dictionary<string, WWWRequest>();
    ///下载失败的请求
    private Dictionary<string, WWWRequest> failedRequest = new Dictionary<string, WWWRequest>();
    ///等待下载的请求
    private List<WWWRequest> waitingRequests = new List<WWWRequest>();
    ///资源初始化结束之前，会暂时保存在这里
    private List<WWWRequest> requestedBeforeInit = new List<WWWRequest>();


    ///工程ab路径
    public string ProjectRootABUrl = "";

    /// 工程Web资源路径
    public string ProjectRootWebResourceUrl = "";


    /// <summary>
    /// Takes the relative path and prefixes the root itself, so a URL that already has the prefix
    /// does not match.
    /// </summary>
    public string GetError(string url)
    {
        url = formatUrl(url);
        if (failedRequest.ContainsKey(url))
        {
            return failedRequest[url].www.error;
        }
        else
        {
            return null;
        }
    }

    public WWW GetWWW(string url)
    {
        url = formatUrl(url);
        if (succeedRequest.ContainsKey(url))
        {
            return succeedRequest[url].www;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Coroutine that yields each frame until the URL is neither waiting nor processing; it
    /// attaches no handler, so results must be read through GetWWW or GetError.
    /// </summary>
    public IEnumerator WaitDownload(string url, int priority)
    {
        WWWRequest request = new WWWRequest();
        request.requestString = url;
        request.url = formatUrl(url);
        request.priority = priority;
        download(request);
        while (isDownloadingWWW(request.url))
        {
            yield return null;
        }
    }


    /// <summary>
    /// Public copy of the cache-busting suffix used by WWWRequest.
    /// </summary>
    public void ReturnForMatedURL(ref string formatedUrl) //让URL每次都更新
    {
        formatedUrl = formatedUrl + "?a=";
        formatedUrl += CommonTools.GetTimeStamp(System.DateTime.Now);
    }

    /// <summary>
    /// If the URL is already waiting or processing, the handler is attached to that request and
    /// this call's priority and version are ignored. Removing the handler before adding it keeps it
    /// from being registered twice. A URL already in the succeeded table is not downloaded again,
    /// and the new handler is not invoked.
    /// </summary>
    public void StartDownload(string url, int priority,
                              Action<WWW, string, string>
                                     downLoadCompletedHandler,
                                string version = "", bool isFormatUrl = true)
    {
        // Pass isFormatUrl false for absolute URLs such as the version file.
        string formatUrlstr = isFormatUrl ? formatUrl(url) : url;
        WWWRequest request = FindDownloadTask(formatUrlstr);
        if (request != null)
        {

            request.downLoadCompletedHandler -= downLoadCompletedHandler;
            request.downLoadCompletedHandler += downLoadCompletedHandler;
            return;
        }

        request = new WWWRequest();
        request.requestString = url;
        request.url = formatUrlstr;
        request.priority = priority;
        request.version = version;
        request.downLoadCompletedHandler = downLoadCompletedHandler;

        download(request);
    }

    /// <summary>
    /// Uses the URL exactly as given, without the download root, and does not merge its handler
    /// into an existing request for the same URL.
    /// </summary>
    public void StartWebResourceDownload(string url, int priority, Action<WWW, string, string> downLoadCompletedHandler, string version = "")
    {
        WWWRequest request = new WWWRequest();
        request.requestString = url;
        request.url = url;
        request.priority = priority;
        request.version = version;
        request.downLoadCompletedHandler = downLoadCompletedHandler;
        if (!(isDownloadingWWW(request.url) || succeedRequest.ContainsKey(request.url)))
        {

            if (request.priority == -1)
            {
                request.priority = 0;
            }
            addRequestToWaitingList(request);
        }

    }


    /// <summary>
    /// Removes the URL from the waiting list and disposes any running download without invoking its
    /// handler; succeeded and failed entries stay.
    /// </summary>
    public void StopDownload(string url)
    {
        url = formatUrl(url);
        waitingRequests.RemoveAll(x => x.url.Equals(url));
        if (processingRequest.ContainsKey(url))
        {
            processingRequest[url].www.Dispose();
            processingRequest.Remove(url);
        }
    }

    /// <summary>
    /// Frees every trace of a URL, including cached results, so GetWWW and GetError return null
    /// afterwards.
    /// </summary>
    public void DisposeWWW(string url)
    {
        // StopDownload formats the URL itself.
        StopDownload(url);
        url = formatUrl(url);
        if (succeedRequest.ContainsKey(url))
        {
            succeedRequest[url].www.Dispose();
            succeedRequest.Remove(url);
        }
        if (failedRequest.ContainsKey(url))
        {
            failedRequest[url].www.Dispose();
            failedRequest.Remove(url);
        }
    }

    /// <summary>
    /// Drops all pending and running work, while the succeeded and failed tables are kept.
    /// </summary>
    public void StopAll()
    {
        requestedBeforeInit.Clear();
        waitingRequests.Clear();
        foreach (var request in processingRequest.Values)
        {

            request.www.Dispose();
        }
        processingRequest.Clear();
    }



    public void Update()
    {
        newFaileds.Clear();
        newFinisheds.Clear();
        foreach (var request in processingRequest.Values)
        {
            if (request.www.error != null)
            {
                // Retries in place: the request stays in processingRequest with a fresh WWW until
                // its attempts run out.
                if (request.triedTimes - 1 < request.downloadRetryTime)
                {
                    request.CreatWWW();
                }
                else
                {
                    newFaileds.Add(request.url);
                    DebugHelper.LogError(string.Format("Download {0} failed for {1} times.\nError: {2}", request.url, request.triedTimes, request.www.error));
                }
            }
            else if (request.www.isDone)
            {
                newFinisheds.Add(request.url);

            }

        }

        // The handler runs before the request leaves processingRequest and while its WWW is still
        // usable.
        foreach (string c in newFinisheds)
        {
            if (!succeedRequest.ContainsKey(c))
            {
                succeedRequest.Add(c, processingRequest[c]);

                var request = processingRequest[c];
                request.downLoadCompletedHandler?.Invoke(request.www, request.requestString, request.version);

                // For everything except version files, any asset bundle on the WWW is unloaded
                // with false after the handler. Objects the handler already loaded stay, but the
                // bundle itself is released.
                if (c.IndexOf("version.txt") == -1)
                {
                    if (request != null && request.www != null)
                    {
                        AssetBundle bundle = request.www.assetBundle;
                        if (bundle != null)
                        {
                            bundle.Unload(false);
                        }
                    }
                }
                processingRequest.Remove(c);

            }
        }
        newFinisheds.Clear();

        foreach (string c in newFaileds)
        {
            if (!failedRequest.ContainsKey(c))
            {
                failedRequest.Add(c, processingRequest[c]);
            }

            var request = processingRequest[c];
            request.downLoadCompletedHandler?.Invoke(request.www, request.requestString, request.version);
            processingRequest.Remove(c);
        }

        // create new requests
        int i = 0;
        // Fills free slots from the front of the waiting list, which is the highest priority.
        while (processingRequest.Count < WWWRequest.downloadThreadsCount && i < waitingRequests.Count)
        {
            WWWRequest req = waitingRequests[i++];
            waitingRequests.Remove(req);
            req.CreatWWW();
            processingRequest.Add(req.url, req);
        }

    }

    /// <summary>
    /// A priority of -1 is mapped to 0, the lowest normal value.
    /// </summary>
    void download(WWWRequest request)
    {
        if (!(isDownloadingWWW(request.url) || succeedRequest.ContainsKey(request.url)))
        {

            if (request.priority == -1)
            {
                request.priority = 0;
            }
            addRequestToWaitingList(request);
        }

    }

    bool isInWaitingList(string url)
    {

        foreach (var request in waitingRequests)
        {
            if (request.url == url)
            {
                return true;
            }

        }
        return false;
    }

    private void addRequestToWaitingList(WWWRequest request)
    {
        if (succeedRequest.ContainsKey(request.url) || isInWaitingList(request.url))
        {
            return;
        }

        // Inserts before the first request with a lower priority, so higher priorities go first
        // and equal priorities keep arrival order. Example: for the priorities [5,0,0], a new 3
        // lands at index 1, giving [5,3,0,0], while a new 0 goes to the end.
        int index = waitingRequests.FindIndex(x => x.priority < request.priority);
        index = index == -1 ? waitingRequests.Count : index;
        waitingRequests.Insert(index, request);
    }

    /// <summary>
    /// Searches only waiting and processing requests; finished and failed URLs return null.
    /// </summary>
    private WWWRequest FindDownloadTask(string url)
    {
        foreach (var request in waitingRequests)
        {
            if (request.url == url)
            {
                return request;
            }
        }

        foreach (var request in processingRequest)
        {
            if (request.Key == url)
            {
                return request.Value;
            }
        }
        return null;
    }

    //等待请求的请求或者已经请求的请求
    bool isDownloadingWWW(string url)
    {
        foreach (var request in waitingRequests)
        {
            if (request.url == url)
            {
                return true;
            }

        }

        return processingRequest.ContainsKey(url);
    }



    /// 判断请求是否已经在请求list里
    bool isInBeforeInitList(string url)
    {

        foreach (var request in requestedBeforeInit)
        {
            if (request.url == url)
            {
                return true;
            }
        }
        return false;
    }

    /// 替换路径里的一些内容，作为下载路径
    public string formatUrl(string urlstr)
    {
        // Example: after ReSetDownloadRootURL("root/"), "App/x.bytes" becomes
        // "root/NewAssetBundle/Android/App/x.bytes".
        return string.Format("{0}{1}", DownloadRootUrl, urlstr);
    }

    bool isBundleUrl(string url)
    {
        return string.Compare(Path.GetExtension(url), ".ab") == 0;
    }

    public bool HasWaitingRequests(string url)
    {
        // Matches the unformatted request string, while HasProcessingRequest matches the formatted
        // key.
        return waitingRequests.FindIndex(0, waitingRequests.Count, x => x.requestString.Equals(url)) >= 0;
    }

    public bool HasProcessingRequest(string url)
    {
        return processingRequest.ContainsKey(url);
    }

    //---------------static
    public static string OssRootURL = "";
    public static string DownloadRootUrl = "";

    private static DownloadManager instance = null;
    static string manualUrl = "";


    public static void SetManualUrl(string url)
    {
        // Refuses to change the URL once an instance has been stored.
        if (instance != null)
        {
            DebugHelper.LogError("Cannot use SetManualUrl after accessed DownloadManager.Instance. Make sure call SetManualUrl before access to DownloadManager.Instance.");
            return;
        }
        manualUrl = url;
    }
    public static void ReSetDownloadRootURL(string ossRootURL)
    {
        DownloadManager.OssRootURL = ossRootURL;
        // The platform segment is the enum name, "Android".
        DownloadRootUrl = string.Format("{0}NewAssetBundle/{1}/", ossRootURL,RuntimePlatform.Android+"");
    }

    public void Init()
    {
        // On mobile, files go under persistentDataPath; elsewhere they go to a folder beside the
        // application's data folder.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            ProjectRootABUrl = string.Format("{0}/AssetBundles/", Application.persistentDataPath);
            ProjectRootWebResourceUrl = string.Format("{0}/WebResource/", Application.persistentDataPath);
        }
        else
        {
            ProjectRootABUrl = string.Format("{0}/../AssetBundles/", Application.dataPath);
            ProjectRootWebResourceUrl = string.Format("{0}/../", Application.dataPath);
        }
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

    public void LatedUpdate()
    {
    }


}
