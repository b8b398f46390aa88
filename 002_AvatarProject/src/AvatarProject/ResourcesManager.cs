/*
 * Loads asset bundles by name, downloading a bundle file first when it is missing locally, and
 * hands bundles or their assets to callers through callbacks. ResourcesManager forwards its calls
 * to one AssetBundleModule, which keeps three maps keyed by real bundle name: requests still
 * loading, bundles loaded, and bundles queued for unloading. Each Update first advances up to ten
 * requests, whose loaded callback moves them into the loaded map. It then force-unloads up to ten
 * queued bundles that have finished loading, and their unload callback removes them from every
 * map. Names are resolved through the local manifest, so loading waits and retries until that
 * manifest is loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using AvatarProject;

namespace AvatarProject
{
	/// <summary>
	/// AB资源模块 警告：不要提前释放资源
	/// </summary>
	public class AssetBundleModule
	{
		/// <summary>
		/// 已加载资源列表
		/// </summary>
		private Dictionary<string, AssetBundleInfo> mABLoadedtDict = new Dictionary<string, AssetBundleInfo>();
		/// <summary>
		/// 加载请求列表
		/// </summary>
		private Dictionary<string, AssetBundleInfo> mABRequestDict = new Dictionary<string, AssetBundleInfo>();
		/// <summary>
		/// 处于卸载队列的文件
		/// </summary>
		private Dictionary<string, AssetBundleInfo> mABUnloadDict = new Dictionary<string, AssetBundleInfo>();
		/// <summary>
		/// Both update passes fill this shared scratch list first and act on it afterwards, so no
		/// dictionary is being enumerated while the handlers run; the callbacks registered in
		/// CreateAssetBundleInfo remove entries from these maps.
		/// </summary>
		private List<AssetBundleInfo> tempLst = new List<AssetBundleInfo>();

		/// <summary>
		/// A/B帧加载请求数量限制，避免在读表场景下同时进行太多请求
		/// </summary>
		int MaxLoadCount = 10;

		/// <summary>
		/// A/B帧卸载请求数量限制，避免在读表场景下同时进行太多请求
		/// </summary>
		int MaxUnloadCount = 10;

		/// <summary>
		/// Counts manifest retries across requests and is reset once the manifest is loaded;
		/// after five scheduled retries a missing manifest makes later loads call their handler
		/// with null.
		/// </summary>
		int mRetryManifestTime = 0;
		const int mRetryManifestTotalTime = 5;

		/// <summary>
		/// Loads are advanced before unloads. A bundle that is both requested and queued is
		/// therefore only taken by the unload pass once its state is Loaded or AllLoaded.
		/// </summary>
		public void OnUpdate()
        {
			OnUpdateLoad();
			OnUpdateUnload();
		}

		/// <summary>
		/// A request stays in the map until its loaded callback removes it, so the same first ten
		/// entries in enumeration order keep being polled each frame. With 25 requests, the other
		/// 15 wait until some of those finish.
		/// </summary>
		void OnUpdateLoad()
		{
			if (mABRequestDict.Count == 0)
				return;
			
			tempLst.Clear();
			var itor = mABRequestDict.GetEnumerator();
			while (itor.MoveNext())
			{
				tempLst.Add(itor.Current.Value);
				
				if (tempLst.Count >= MaxLoadCount)
					break;
			}
			for(int i=0; i<tempLst.Count; i++)
			{
				DoLoadHandle(tempLst[i]);
			}
		}

		/// <summary>
		/// The Loading check runs right after a Waiting entry is started, so a request that is
		/// already done completes in the same frame rather than the next one.
		/// </summary>
		void DoLoadHandle(AssetBundleInfo abi)
		{
			var infoData = abi;
			if (infoData.LoadState == ELoadState.Waiting)
			{
				infoData.LoadAssetBundle();
			}

			if (infoData.LoadState == ELoadState.Loading)
			{
				var ab = infoData.GetABRequest();
				if (ab != null && ab.isDone)
				{
					infoData.OnSelfABLoadComplete(ab.assetBundle);
				}
			}
		}

		/// <summary>
		/// Only entries that have finished loading are taken, and the limit counts only those
		/// taken. Entries that are still loading are skipped but stay queued for a later frame.
		/// </summary>
		void OnUpdateUnload()
		{
			if (mABUnloadDict.Count == 0)
				return;
			
			tempLst.Clear();
			var itor = mABUnloadDict.GetEnumerator();
			while (itor.MoveNext())
			{
				AssetBundleInfo refData = itor.Current.Value;
				if (refData.LoadState == ELoadState.Loaded || refData.LoadState == ELoadState.AllLoaded)
				{
					tempLst.Add(itor.Current.Value);
				}
				if (tempLst.Count >= MaxUnloadCount)
					break;
			}
			for(int i=0; i<tempLst.Count; i++)
			{
				DoUnloadHandle(tempLst[i]);
			}
		}

		/// <summary>
		/// ForceUnload does not consult the reference count. The entry leaves the maps through the
		/// OnUnloaded callback wired in CreateAssetBundleInfo.
		/// </summary>
		void DoUnloadHandle(AssetBundleInfo abi)
		{
			if (abi != null)
			{
                abi.ForceUnload();
			}
		}

		public void init()
		{

		}

		/// <summary>
		/// 加载一个资源 加载完成后调用
		/// </summary>
		public void LoadAsset<T>(string abName, System.Action<T, string> completehandler, ELoadType loadType = 
			                         ELoadType.Async, bool isList = false, string abType = "App", EResMode resMode = EResMode.ENoIns) where T : UnityEngine.Object
		{
			// If the bundle fails, the handler is called once with null and "error". With isList
			// false it is called once with the first asset, and with isList true once per asset,
			// so three assets give three calls. An empty result gives one call with null.
			LoadAssetBundle(abName, delegate (AssetBundleInfo abi) {//先加载资源包
				if (abi != null)
				{
					//把这个资源包结果下的资源都加载出来
					abi.LoadAllAssetsAsync<T>(delegate (List<T> allAssets, string name) {
						if (allAssets == null || allAssets.Count == 0)
						{
							if (completehandler != null)
								completehandler(null, name);
							return;
						}
						for (int i = 0; i < allAssets.Count; i++)
						{
							if (completehandler != null)
								completehandler(allAssets[i], name);
							if (!isList)
								break;
						}
					});
				}
				else
				{
					if (completehandler != null)
						completehandler(null, "error");
				}

			}, loadType, abType, resMode);
		}

        /// <summary>
        /// Unlike the single-asset overloads, this hands the whole list to the handler in one call.
        /// A failed bundle gives a null list and "error".
        /// </summary>
        public void LoadAllAsset<T>(string abName, System.Action<List<T>, string> completehandler, ELoadType loadType = 
			                            ELoadType.Async, string abType = "App", EResMode resMode = EResMode.ENoIns) where T : UnityEngine.Object
        {
            LoadAssetBundle(abName, delegate (AssetBundleInfo abi) {//先加载资源包
                if (abi != null)
                {
                    abi.LoadAllAssetsAsync(completehandler);
                }
                else
                {
                    if (completehandler != null)
						completehandler(null, "error");
                }

            }, loadType, abType, resMode);
        }

		//load单个asset
		public void LoadAsset(string abName, string assetName, System.Action<UnityEngine.Object, string> completehandler, 
			                  ELoadType loadType = ELoadType.Async, string abType = "App", EResMode resMode = EResMode.ENoIns)
		{
			// Same as the generic overload with T fixed to UnityEngine.Object.
			LoadAsset<UnityEngine.Object>(abName, assetName, completehandler, loadType, abType, resMode);
		}

		/// <summary>
		/// 加载一个资源
		/// </summary>
		public void LoadAsset<T>(string abName, string assetName, System.Action<T, string> completehandler, ELoadType loadType = 
			                         ELoadType.Async, string abType = "App", EResMode resMode = EResMode.ENoIns) where T : UnityEngine.Object
		{
			LoadAssetBundle(abName, delegate (AssetBundleInfo abi) {//先加载资源包
				if (abi != null)
				{
					// Async uses the bundle's asynchronous asset load; any other load type reads
					// the asset synchronously from the already loaded bundle.
					if (loadType == ELoadType.Async)
						abi.LoadAssetAsync(assetName, completehandler);
					else
						abi.LoadAsset(assetName, completehandler);
				}
				else
				{
					if (completehandler != null)
						completehandler(null, "error");
				}
			}, loadType, abType, resMode);
		}

		/// <summary>
		/// 获取一个资源对象 (使用完后要调用 DestroyAssetInstance 销毁)
		/// </summary>
		public T GetAssetInstance<T>(string abName, UnityEngine.Object asset) where T : UnityEngine.Object
		{
			// The name is lowercased and resolved through the manifest, so it is empty while the
			// manifest is not loaded.
			string finalName = AvatarManager.Manager<ResourcesManager>().ReturnRealName(abName);
			if (string.IsNullOrEmpty(finalName) || asset == null)
			{
				DebugHelper.LogError("param error");
				return null;
			}

			// The bundle must already be in the loaded map; a bundle that is still requested is
			// rejected here.
			if (!mABLoadedtDict.ContainsKey(finalName))
			{
				DebugHelper.LogError("assetbundle not loaded, Instantiate error: abName" + abName);
				return null;
			}

			AssetBundleInfo refData = mABLoadedtDict[finalName];
			if (refData != null)
			{
				// Each instance retains the bundle once and is recorded on it.
				// DestroyAssetInstance performs the matching release and removal.
				refData.Retain();
				T t = GameObject.Instantiate(asset) as T;
				refData.AddInsObj(t);
				return t;
			}

			return null;
		}

		public void DestroyAssetInstance(string abName, UnityEngine.Object asset)
		{
			string finalName = AvatarManager.Manager<ResourcesManager>().ReturnRealName(abName);
			if (string.IsNullOrEmpty(finalName) || asset == null)
			{
				DebugHelper.LogError("param error");
				return;
			}

			// When the bundle is no longer in the loaded map, the method returns early and the
			// object is left alive.
			if (!mABLoadedtDict.ContainsKey(finalName))
			{
				DebugHelper.LogError("assetbundle not loaded, Destroy error: abName" + abName);
				return;
			}

			AssetBundleInfo refData = mABLoadedtDict[finalName];
			if (refData != null)
			{
				// This releases the count, drops the tracked instance and destroys the object.
				refData.Release();
				refData.RemoveInsObj(asset);
				UnityEngine.Object.Destroy(asset);
			}
		}

		/// <summary>
		/// 加载资源包
		/// </summary>
		public void LoadAssetBundle(string abName, System.Action<AssetBundleInfo> completehandler, ELoadType 
			                            loadType = ELoadType.Async, string abType = "App", EResMode resMode = EResMode.ENoIns)
		{
			if (string.IsNullOrEmpty(abName))
			{
				DebugHelper.LogError(string.Format("LoadAssetBundle abName is IsNullOrEmpty"));

				completehandler.Invoke(null);
				return;
			}

			// A name that already contains ".ab" and this type's project version is taken as a
			// real bundle name. Any other name is lowercased and looked up in the manifest.
			string assetBundleName = "";
			if (abName.Contains(".ab") && abName.Contains(AbTypeVersion.GetProjectVersion(abType, true)))
			{
				assetBundleName = abName;
			}
			else
			{
				assetBundleName = AvatarManager.Manager<ResourcesManager>().ReturnRealName(abName);
			}

			// While the manifest is not loaded, this returns and the handler is only called later
			// through a retry. Once the retries run out, the handler is called with null.
			if (!CheckManifestAndRetryLoad(abName, completehandler, loadType, abType))
			{
				return;
			}

			// This check comes after the manifest check because an unloaded manifest also yields
			// an empty name. A retry passes the original abName, so the name is resolved again.
			if (string.IsNullOrEmpty(assetBundleName))
			{
				completehandler.Invoke(null);
				return;
			}

			// Dropping the name from the unload queue cancels a pending force-unload, so a bundle
			// requested again right after release is found in the loaded map instead of being
			// unloaded.
			if (mABUnloadDict.ContainsKey(assetBundleName))        //刚释放又加载的资源依然缓存在mABUnloadDict中
			{
				mABUnloadDict.Remove(assetBundleName);
			}

			// When the file is missing, it is downloaded from "{abType}/{name}", written under the
			// project root, and only then loaded. A download error calls the handler with null.
			if (!File.Exists(AssetBundlePathUtils.GetLocalAbPath(assetBundleName, abType)))
			{
				Action<WWW, string, string> handle = (www, loadedURL, version) =>
					{
						if (string.IsNullOrEmpty(www.error))
						{
							RenameAndWriteFile(www, loadedURL);
							StartABLoader(assetBundleName, completehandler, loadType, abType, resMode);
						}
						else
						{
							completehandler.Invoke(null);
						}
					};
				string url = string.Format("{0}/{1}", abType, assetBundleName);
                AvatarManager.Manager<DownloadManager>().StartDownload(url,-1,handle, "",true);
			}
			else
			{
				StartABLoader(assetBundleName, completehandler, loadType, abType, resMode);
			}
		}

		/// <summary>
		/// There are three cases. A loaded bundle calls the handler at once, inside this call, even
		/// for Async. A bundle already in flight gets the handler appended, and the latest caller's
		/// load type, type and mode overwrite the earlier ones. Anything else gets a new Waiting
		/// request.
		/// </summary>
		private void StartABLoader(string abName, System.Action<AssetBundleInfo> completehandler, ELoadType 
			                           loadType = ELoadType.Async, string abType = "App", EResMode resMode = EResMode.ENoIns)
		{
			//优先从已加载列表中取
			if (mABLoadedtDict.ContainsKey(abName))
			{
				completehandler.Invoke(mABLoadedtDict[abName]);
				return;
			}

			//已经在加载就加到回调里去
			AssetBundleInfo data = null;
			if (mABRequestDict.TryGetValue(abName, out data))
			{
				data.LoadType = loadType;
				data.OnAllLoaded += completehandler;
				data.abType = abType;
				data.resMode = resMode;
				if (loadType == ELoadType.Sync)
				{
					DebugHelper.Log(string.Format("请求同步加载一个正在异步加载的资源 : {0}", data.BundleName));
					// Resetting an in-flight request to Waiting makes the next DoLoadHandle start
					// it again with the Sync load type.
					data.LoadState = ELoadState.Waiting;
				}
			}
			else
			{
				data = CreateAssetBundleInfo(abName);
				data.LoadType = loadType;
				data.OnAllLoaded = completehandler;
				data.abType = abType;
				data.resMode = resMode;
				mABRequestDict.Add(abName, data);
			}
		}

		/// <summary>
		/// Wires the module's loaded and unloaded callbacks into the new info; these callbacks are
		/// what move it between the maps.
		/// </summary>
		public AssetBundleInfo CreateAssetBundleInfo(string abname)
		{
			return new AssetBundleInfo(abname)
				{
					BundleName = abname,
					LoadState = ELoadState.Waiting,
					OnUnloaded = OnABUnloadedCallback,
					OnSelfLoaded = OnABLoadedCallback,
				};
		}

		/// <summary>
		/// 获取一个已加载的assetbundle
		/// </summary>
		public AssetBundleInfo GetLoadedAssetBundle(string abName)
		{
			// Looks up the key as given, without manifest resolution, and returns null when the
			// bundle is not loaded.
			AssetBundleInfo refData;
			mABLoadedtDict.TryGetValue(abName, out refData);
			return refData;
		}

		/// <summary>
		/// 只卸载没有使用的，并在项目中丢失的
		/// </summary>
		public void UnloadUnusedBundle()
		{
			// Only queues unused bundles for a forced unload; the unload itself happens in a later
			// OnUpdateUnload. The loaded map is not modified here, so enumerating it while queuing
			// is allowed.
			var itor = mABLoadedtDict.GetEnumerator ();
			while (itor.MoveNext ()) {
				AssetBundleInfo refdata = itor.Current.Value;
				if (refdata.IsUnused) {
					UnloadBundleByBundleName (refdata.BundleName, true);
				}
			}
		}

		/// <summary>
		/// 卸载全部已加载的资源包
		/// </summary>
		public void UnloadAll()
		{
			// Queues every loaded bundle with force. Requests that are still loading are not
			// included.
			var itor = mABLoadedtDict.GetEnumerator();
			while (itor.MoveNext())
			{
				AssetBundleInfo refdata = itor.Current.Value;
				UnloadBundleByBundleName(refdata.BundleName, true);
			}
		}

		/// <summary>
		/// 卸载使用单个asset的ab
		/// </summary>
		public void UnloadBundle(string abname, bool isForce)
		{
			if (string.IsNullOrEmpty(abname))
				return;

			// This resolves through the manifest, so while the manifest is not loaded the name is
			// empty and nothing is unloaded.
			string realAbName = AvatarManager.Manager<ResourcesManager>().ReturnRealName(abname);

			UnloadBundleByBundleName (realAbName, isForce);
		}

		/// <summary>
		/// 卸载使用此asset的ab
		/// </summary>
		/// <param name="bundleName">BundleName.</param>
		/// <param name="isForce">If set to <c>true</c> is force.</param>
		public void UnloadBundleByBundleName(string bundleName, bool isForce)
		{

			if (string.IsNullOrEmpty (bundleName))
				return;
			
			AssetBundleInfo refData = null;

			// The request map is checked first, so a bundle still loading can be queued; it is
			// unloaded only after it reaches a loaded state.
			if (mABRequestDict.ContainsKey (bundleName)) {
				refData = mABRequestDict [bundleName];
			} else if (mABLoadedtDict.ContainsKey (bundleName)) {
				refData = mABLoadedtDict [bundleName];
			}

			if (refData == null)
				return;

			// A forced call queues the bundle without touching its count. A normal call releases
			// once and queues only when the bundle becomes unused. The ContainsKey checks keep a
			// bundle from being queued twice.
			if (isForce) {
				if (!mABUnloadDict.ContainsKey(bundleName))
				{
					mABUnloadDict.Add(bundleName, refData);
				}
			} else {
				refData.Release ();
				if (!mABUnloadDict.ContainsKey(bundleName) && refData.IsUnused)
				{
					mABUnloadDict.Add (bundleName, refData);
				}
			}
		}

		public void RemoveUnknownAssetBundles()
		{
			// Entries whose Bundle is null are gathered first and removed afterwards, because
			// removing from a dictionary while enumerating it throws. They leave all three maps
			// without going through the unload callback.
			var itor = mABLoadedtDict.GetEnumerator();
            List<string> destroyLst = new List<string>();
			while (itor.MoveNext())
			{
				AssetBundleInfo refdata = itor.Current.Value;
				if (refdata != null && refdata.Bundle == null)
				{
                    destroyLst.Add(refdata.BundleName);
                    UnityEngine.Object.Destroy(refdata.Bundle);
                }
			}

            foreach(var bundleName in destroyLst)
            {
                if (mABRequestDict.ContainsKey(bundleName))
                    mABRequestDict.Remove(bundleName);

                if (mABLoadedtDict.ContainsKey(bundleName))
                    mABLoadedtDict.Remove(bundleName);

                if (mABUnloadDict.ContainsKey(bundleName))
                    mABUnloadDict.Remove(bundleName);
            }
		}
			
		private void RenameAndWriteFile(WWW www,string loadedURL)
		{
			var createVersionFolderPath = AvatarManager.Manager<DownloadManager>().ProjectRootABUrl;
			string fileFullPath = Path.Combine(createVersionFolderPath, loadedURL);
			if (!CFileManager.IsFileExist(fileFullPath))
			{
				// The folder is taken as everything before the last "/" of the full path, and it
				// is created only when the file is absent.
				string folderPath = fileFullPath.Substring(0, fileFullPath.LastIndexOf("/"));
				if (!Directory.Exists(folderPath))
					Directory.CreateDirectory(folderPath);
			}

			CFileManager.WriteFile(fileFullPath, www.bytes);
		}

		/// <summary>
		/// Returns true only when the manifest is loaded and no manifest download for this type is
		/// waiting or in progress, and it resets the shared retry counter in that case. Otherwise
		/// it schedules or refuses a retry and returns false.
		/// </summary>
		public bool CheckManifestAndRetryLoad(string abName, System.Action<AssetBundleInfo> completehandler, ELoadType loadType, string abType = "app")
		{
			// isLoaded comes with the first manifest (App); a name of a type whose own manifest is still
			// downloading (Atlas) waits for it too, for as long as that download runs.
			var downloads = AvatarManager.Manager<DownloadManager>();
			string manifestName = AbTypeVersion.GetLocalManifestName(true, abType);
			bool manifestComing = downloads.HasWaitingRequests(manifestName) || downloads.HasProcessingRequest(downloads.formatUrl(manifestName));
			if (!AbTypeVersion.LocalAbManifest.isLoaded || manifestComing)
			{
				// The counter is shared by all requests. If five bundles are asked for while the
				// manifest is missing, they use up the five retries, and a sixth request gets null
				// at once. While a manifest download is pending, retries are unlimited and the
				// counter keeps growing.
				if (mRetryManifestTime < mRetryManifestTotalTime || manifestComing)
				{
					mRetryManifestTime++;
					ReloadManifest rlm = new ReloadManifest();
					rlm.assetBundleName = abName;
					rlm.downLoadCompletedHandler = completehandler;
					rlm.loadType = loadType;
					rlm.abType = abType;
					AvatarManager.Manager<TimerManager>().AddFramer(5, 1,
						new CTimer.OnTimeUpArgHandler(OnTimerToRetryLoadManifest), rlm);
				}
				else
				{
					completehandler.Invoke(null);
				}
				return false;
			}
			mRetryManifestTime = 0;
			return true;
		}

		private void OnTimerToRetryLoadManifest(int seq, object arg)
		{
			// Replays LoadAssetBundle from the start, so name resolution, the manifest check and
			// the file check all run again.
			var rlm = arg as ReloadManifest;
			LoadAssetBundle(rlm.assetBundleName, rlm.downLoadCompletedHandler, rlm.loadType, rlm.abType);
		}

		#region AB

		/// <summary>
		/// ab资源加载完成回调
		/// </summary>
		private void OnABLoadedCallback(AssetBundleInfo abi)
		{
            // Moves the bundle from the request map to the loaded map. A completion for a name
            // that is not requested is only logged, and that bundle never enters the loaded map.
            string bundleName = abi.BundleName;

			if (mABRequestDict.ContainsKey(bundleName))
			{
				mABRequestDict.Remove(bundleName);
                mABLoadedtDict.Add(bundleName, abi);
            }
			else
			{
				DebugHelper.LogError(string.Format("收到不在加载任务请求队列里的AB:{0}加载完成回调!", bundleName));
			}
		}

		/// <summary>
		/// abbundle卸载完成回调
		/// </summary>
		private void OnABUnloadedCallback(AssetBundleInfo abi)
		{
            // Clears the name from every map, so a later request for it starts a fresh load.
            if (abi == null)
                return;

            string abname = abi.BundleName;

			if (mABRequestDict.ContainsKey(abname))
			{
				mABRequestDict.Remove(abname);
			}

			if (mABLoadedtDict.ContainsKey(abname))
			{
				mABLoadedtDict.Remove(abname);
			}

			if (mABUnloadDict.ContainsKey(abname))
			{
				mABUnloadDict.Remove(abname);
			}
		}

		#endregion
	}

	/// <summary>
	/// Holds the arguments that a retry replays. resMode is not among them, so the replayed
	/// LoadAssetBundle gets its default value.
	/// </summary>
	public class ReloadManifest
	{
		public string assetBundleName;
		public System.Action<AssetBundleInfo> downLoadCompletedHandler;
		public ELoadType loadType;
		public string abType;
	}

	/// <summary>
	/// 资源管理器
	/// </summary>
	public class ResourcesManager : IManager
	{
		/// <summary>
		/// Matches the literal "error" that the module passes to handlers when a bundle fails.
		/// </summary>
		public const string ERROR = "error";

		/// <summary>
		/// Created once in Init; every forwarding method assumes Init has already run.
		/// </summary>
		private AssetBundleModule mABManager;
		private float mElapsedTime;
		private bool mEnableAutoUnload = true;

		public void Init()
		{
			// A repeated Init keeps the existing module, and with it every loaded and queued
			// bundle.
			AbTypeVersion.TryToGetABAllAbTypeVersion(null);
			if (mABManager == null)
			{
				mABManager = new AssetBundleModule();
				mABManager.init();
			}
			mEnableAutoUnload = true;
			mElapsedTime = 0f;
		}

		public void LoadAsset<T>(string abName, System.Action<T, string> completehandler, ELoadType loadType = 
			                         ELoadType.Async, bool isList = false, string abType = "App", EResMode resMode = EResMode.ENoIns) where T : UnityEngine.Object
		{
			mABManager.LoadAsset<T>(abName, completehandler, loadType, isList, abType, resMode);
		}

		/// <summary>
		/// Unlike the other loaders, this one defaults to the "Atlas" type.
		/// </summary>
		public void LoadAllAsset<T>(string abName, System.Action<List<T>, string> completehandler, ELoadType loadType = 
			                            ELoadType.Async, string abType = "Atlas", EResMode resMode = EResMode.ENoIns) where T : UnityEngine.Object
		{
			mABManager.LoadAllAsset<T>(abName, completehandler, loadType, abType, resMode);
		}

		public void LoadAsset(string abName, string assetName, System.Action<UnityEngine.Object, string> completehandler, 
			                  ELoadType loadType = ELoadType.Async, string abType = "App", EResMode resMode = EResMode.ENoIns)
		{
			mABManager.LoadAsset(abName, assetName, completehandler, loadType, abType, resMode);
		}

		public void LoadAsset<T>(string abName, string assetName, System.Action<T, string> completehandler, ELoadType loadType = 
			                         ELoadType.Async, string abType = "App", EResMode resMode = EResMode.ENoIns) where T : UnityEngine.Object
		{
			mABManager.LoadAsset<T>(abName, assetName, completehandler, loadType, abType, resMode);
		}

		public T GetAssetInstance<T>(string abName, UnityEngine.Object asset) where T : UnityEngine.Object
		{
			return mABManager.GetAssetInstance<T>(abName, asset);
		}

		public void DestroyAssetInstance(string abName, UnityEngine.Object asset)
		{
			mABManager.DestroyAssetInstance(abName, asset);
		}

		public void LoadAssetBundle(string abName, System.Action<AssetBundleInfo> completehandler, ELoadType 
			                            loadType = ELoadType.Async, string abType = "App", EResMode resMode = EResMode.ENoIns)
		{
			mABManager.LoadAssetBundle(abName, completehandler, loadType, abType, resMode);
		}

		public AssetBundleInfo GetLoadedAssetBundle(string abName)
		{
			return mABManager.GetLoadedAssetBundle(abName);
		}

		public void UnloadUnusedBundle()
		{
			mABManager.UnloadUnusedBundle();
		}

		public void UnloadBundle(string key, bool isForce = false)
		{
			mABManager.UnloadBundle(key, isForce);
		}

		public void UnloadAllBundle()
		{
			mABManager.UnloadAll();
		}

		/// <summary>
		/// Reloads the dress data, clears the main avatar and its bundles, and then calls
		/// RegieelroLor for the app avatar type.
		/// </summary>
		public void LeaveGameHandle()
		{
			DressDataMgr.Instance.UnLoadDressData();
			DressDataMgr.Instance.LoadDressData();
			RemoveUnknownAssetBundles();
			AvatarManager.Manager<AvatarCreater>().RegieelroLor(EAvatarType.APP_AVATAR, null);
		}

		public void RemoveUnknownAssetBundles()
		{
			// The main avatar is destroyed before the bundle entries and object pools are cleared.
			// The texture bundles are then only queued, and they unload in a later Update.
			AvatarManager.Manager<AvatarCreater>().DestroyMainAvatar();
			mABManager.RemoveUnknownAssetBundles();
			MonoSingleton<ObjectPoolManager>.instance.CleanAll();
			RemoveMainAvatarTextureAB();
		}

		private void RemoveMainAvatarTextureAB()
		{
			DebugHelper.Log("RemoveMainAvatarTextureAB");
			TextureInfoDataList dataList = MonoSingleton<AvatarTextureManager>.instance.GetJsonList();
			// For each texture entry, the menu type is looked up and that slot's current texture
			// bundle is force-queued for unloading; a slot with no texture name is skipped.
			if (dataList != null && dataList.textureDatas != null && dataList.textureDatas.Count > 0)
			{
				for (int i = 0; i < dataList.textureDatas.Count; i++)
				{
					EMenuType menuType = MonoSingleton<AvatarTextureManager>.instance.ConvertEMenuType(dataList.textureDatas[i].type);
					AvatarTextureInfo textureInfo = MonoSingleton<AvatarTextureManager>.instance[menuType];
					if (textureInfo != null && !string.IsNullOrEmpty(textureInfo.TextureName))
					{
						UnloadBundle(textureInfo.TextureName, true);
					}
				}
			}
		}

		public AssetBundleInfo CreateAssetBundleInfo(string abname)
		{
			return mABManager.CreateAssetBundleInfo(abname);
		}

		public void SetEnableAutoUnload(bool isEnable)
		{
			mEnableAutoUnload = isEnable;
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

		/// <summary>
		/// This is the only per-frame driver; without it no request advances and no queued bundle
		/// unloads.
		/// </summary>
		public void Update()
		{
			mABManager.OnUpdate();
		}

		/// <summary>
		/// Lowercases the name and looks it up in the manifest, so "Hair_01" is looked up as
		/// "hair_01". A null or empty name, or a manifest that is not loaded, gives "".
		/// </summary>
		public string ReturnRealName(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
				return "";

			return PrivateReturnName(fileName.ToLower());
		}

		private string PrivateReturnName(string fileName)
		{
			fileName = fileName.ToLower();
			return GetABName(fileName);
		}

		/// <summary>
		/// Returns the manifest's name for the key, or "" while the manifest is missing or not yet
		/// loaded.
		/// </summary>
		private string GetABName(string ab)
		{
			LocalAssetBundleManifest manifest = AbTypeVersion.LocalAbManifest;
			if (manifest != null && manifest.isLoaded)
			{
				return manifest.GetAbName(ab);
			}
			return "";
		}
	}
}
