/*
 * Tracks one AssetBundle through loading, asset caching and unloading, with a reference count
 * deciding when it may be torn down. The constructor asks the local manifest for every dependency
 * and gets an info object for each from ResourcesManager. LoadAssetBundle opens the file
 * synchronously or starts an async request; OnSelfABLoadComplete then stores the bundle and asks
 * ResourcesManager to load each dependency, reaching AllLoaded once every dependency callback has
 * arrived. Assets come out through LoadAsset, LoadAssetAsync or LoadAllAssetsAsync, are cached by
 * name, and are handed back raw, as one shared clone or as a fresh clone depending on resMode.
 * Each successful fetch retains the bundle, and Unload tears everything down only when the count
 * reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using AvatarProject;

public class AssetBundleInfo
{
	/*** Unity中的AssetBundle */
	private AssetBundle mBundle;

	//资源改包名
	public string BundleName;

    /// <summary>
    /// Passed with BundleName to AssetBundlePathUtils.GetLocalAbPath to build the file path, so it
    /// must be set before LoadAssetBundle runs.
    /// </summary>
    public string abType;

    /// <summary>
    /// Chooses what callers receive: ENoIns gets the cached asset itself, EOnlyOneIns one clone per
    /// asset name shared by all callers, and EMultiIns a new clone on every call, tracked in
    /// mInsLst.
    /// </summary>
    public EResMode resMode;
    /// <summary>
    /// 此包被引用的次数
    /// </summary>
    [SerializeField]
    public int RefCount { get; private set; } 
	/// <summary>
	/// 加载的类型， 同步或异步
	/// </summary>
	public ELoadType LoadType { get; set; }
	/// <summary>
	/// 资源加载的状态
	/// </summary>
	public ELoadState LoadState { get; set; }

	//依赖的包数量
	private int mDepABCount;
	//加载完成的Bundle数量
	private int mLoadedDepABCount;
	//依赖的package包
	private HashSet<AssetBundleInfo> mDepAssetBundleInfoSets;

	/// <summary>
	/// Only assigned in async mode; in that mode OnSelfABLoadComplete must be called with the
	/// finished bundle, because nothing in this class reads the request's result.
	/// </summary>
	private AssetBundleCreateRequest mABRequest; // 防止异步加载AssetBundle的时候被回收，用来保存资源对象

	//当前ab包加载过的所有资源
	private Dictionary<string, UnityEngine.Object> mLoadedAssetDict;

	/// <summary>
	/// Names with a LoadAssetAsync request in flight; a second request for the same name gets null
	/// instead of starting another load.
	/// </summary>
	private HashSet<string> mLoadRequestDict;

	/// <summary>
	/// 目的是为了释放Prefab上使用此AB资源实例出来的GameObject
	/// </summary>
	private HashSet<UnityEngine.Object> mInsLst;
	/// <summary>
	/// 当前ab包的资源只能有一个实例化, 所有物体池对象
	/// </summary>
	private Dictionary<string, UnityEngine.Object> mInsDict;
	/// <summary>
	/// 是否全部资源加载完毕
	/// </summary>
	private bool mIsLoadedAll;

	/// <summary>
	/// Fixed at construction from the dependency set; OnDepABLoadComplete compares the arrived
	/// callbacks against it.
	/// </summary>
	public int DepABCount
	{
		//final的只读属性
		get{ return mDepABCount; }
	}


	/// <summary>
	/// Raised at the end of ForceUnload, after the bundle, clones and caches have been cleared.
	/// </summary>
	public Action<AssetBundleInfo> OnUnloaded;
	/// <summary>
	/// Raised with LoadState already AllLoaded, once the bundle itself and every dependency are in.
	/// </summary>
	public Action<AssetBundleInfo> OnAllLoaded;
    /// <summary>
    /// Raised as soon as the bundle is stored, before any dependency is requested.
    /// </summary>
    public Action<AssetBundleInfo> OnSelfLoaded;

	/// <summary>
	/// The manifest must already be loaded; otherwise SetDepends only logs, the set stays empty,
	/// DepABCount is 0 and the bundle counts as fully loaded with no dependencies.
	/// </summary>
	public AssetBundleInfo(string abName)
	{
		this.BundleName = abName;
		RefCount = 0;
		this.mIsLoadedAll = false;
		//新建对本方法的依赖hashset列表
		mDepAssetBundleInfoSets = new HashSet<AssetBundleInfo>();
		this.SetDepends(mDepAssetBundleInfoSets);   //存储了本方法的资源包里所有依赖的所有资源包信息，包括依赖
		//获取依赖的资源所在的ab包数量
		this.mDepABCount = mDepAssetBundleInfoSets.Count;

		//已加载的资源
		this.mLoadedAssetDict = new Dictionary<string, UnityEngine.Object>();
		this.mLoadRequestDict = new HashSet<string>();
	}

	/// <summary>
	/// 设置依赖
	/// </summary>
	/// <param name="depSet">Dep set.</param>
	private void SetDepends(HashSet<AssetBundleInfo> depSet)
	{
		// Without the manifest no dependencies are recorded.
		if (!AbTypeVersion.LocalAbManifest.isLoaded)
		{
			DebugHelper.LogError("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
			return;
		}
		//获取资源包的所有底层资源，包括间接资源
		string[] allDependencies = AbTypeVersion.LocalAbManifest.GetAllDependencies(this.BundleName);
		// A bundle with no dependencies leaves the set empty.
		if (allDependencies == null || allDependencies.Length == 0)
		{
			return;
		}
		//把自己的所有依赖资源包都放到Hashset中
		for (int i = 0; i < allDependencies.Length; i++)
		{
            //资源中根据依赖关系，建一个资源对象
			AssetBundleInfo item = AvatarManager.Manager<ResourcesManager>().CreateAssetBundleInfo(allDependencies[i]);
			// The set keeps each returned instance once, so DepABCount counts distinct instances,
			// not manifest entries.
			depSet.Add(item);  //可能依赖自己
		}
	}

	/// <summary>
	/// 设置当前AssetBundle被引用的计数
	/// </summary>
	public void Retain()
	{
		// No upper bound; every successful asset fetch and every dependency link adds one.
		this.RefCount++;
	}

	/// <summary>
	/// 减少当前AssetBundle被引用的计数
	/// </summary>
	public void Release()
	{
		// Not clamped, so the count can drop below zero; IsUnused treats that as unused.
		this.RefCount--;
	}

	/// <summary>
	/// 添加一个资源实例，用来Unload的时候删除这些实例
	/// </summary>
	/// <param name="ins">Instantiate对象</param>
	public void AddInsObj(UnityEngine.Object ins)
	{
		// Created on first use, since only EMultiIns clones are added.
		if (mInsLst == null)
		{
			mInsLst = new HashSet<UnityEngine.Object>();
		}
		mInsLst.Add(ins);
	}
    //删掉资源包中的资源实例
	public bool RemoveInsObj(UnityEngine.Object ins)
	{
		// With no list yet this reports true, just as a successful removal does.
		if (mInsLst == null) { return true; }
		return mInsLst.Remove(ins);
	}



	/// <summary>
	/// 获取唯一的资源实例
	/// </summary>
	/// <returns>The only ins object.</returns>
	/// <param name="assetName">Asset name.</param>
	/// <param name="abAsset">Ab asset.</param>
	private UnityEngine.Object GetOnlyInsObj(string assetName, UnityEngine.Object abAsset)
	{
		// Created on first use, since only EOnlyOneIns goes through here.
		if (mInsDict == null)
		{
			mInsDict = new Dictionary<string, UnityEngine.Object>();
		}

		UnityEngine.Object insAsset;
		// The first request for a name instantiates the clone; later calls return that same clone
		// and ignore the abAsset passed in.
		if (mInsDict.TryGetValue(assetName, out insAsset))
		{
			return insAsset;
		}
		else
		{
			insAsset = UnityEngine.Object.Instantiate(abAsset) as UnityEngine.Object;
			mInsDict.Add(assetName, insAsset);
		}
		return insAsset;
	}
	#region 资源加载相关的API

	/// <summary>
	/// 加载自己本地文件，同步、异步AssetBundle是LoadFromFileAsync
	/// 资源加载，同步和异步加载
	/// </summary>
	public void LoadAssetBundle()
	{
		// Resolved here so sync and async modes read the same file.
		string abName = AssetBundlePathUtils.GetLocalAbPath(this.BundleName, this.abType);   //把包名解析成Ab包的本地路径
		if (this.LoadType == ELoadType.Sync)
		{
			//同步加载, 一个AssetBundle加载完成
			this.LoadState = ELoadState.Loading;
			// LoadFromFile blocks and returns null if the file cannot be opened; the completion
			// chain below runs either way, and later asset requests then answer null.
			mBundle = AssetBundle.LoadFromFile(abName);
			OnSelfABLoadComplete(mBundle);
		}
		else
		{
            //异步加载
            this.LoadState = ELoadState.Loading;
			// Only the request is stored; LoadState stays Loading until OnSelfABLoadComplete is
			// called with the result.
			mABRequest = AssetBundle.LoadFromFileAsync(abName);
		}
	}

	/// <summary>
	/// 依赖的AssetBundle加载完成的回调
	/// </summary>
	/// <param name="abinfo">Ab.</param>
    void OnDepABLoadComplete(AssetBundleInfo abinfo)
	{
        // Each dependency that arrives is retained; ForceUnload balances this by releasing every
        // dependency once.
        if(abinfo != null)
        {
            abinfo.Retain();
        }
        
		// Null callbacks still count. With 3 dependencies, AllABLoadedComplete runs on the third
		// callback.
		this.mLoadedDepABCount++;
        //判定依赖的AB是否都加载完毕了
		if (this.mLoadedDepABCount == this.mDepABCount)
		{
			AllABLoadedComplete();
            //资源加载没问题， 开始继续往下加载自己或缓存资源， 
		}
	}

	/// <summary>
	/// 自己本身的AssetBundle加载完成, 开始加载自己的依赖AssetBundle
	/// </summary>
	/// <param name="ab">Ab.</param>
	public void OnSelfABLoadComplete(AssetBundle ab)
	{
		// Order matters: the state becomes Loaded and OnSelfLoaded fires before any dependency is
		// requested.
		this.mBundle = ab;
		this.LoadState = ELoadState.Loaded;
		if (OnSelfLoaded != null)
		{
			OnSelfLoaded(this);
		}
		LoadDependAssetBundle();
	}

	/// <summary>
	/// 自己和依赖的AssetBundle资源都已经加载完毕
	/// </summary>
	private void AllABLoadedComplete()
	{
		this.LoadState = ELoadState.AllLoaded;   //全部加载完毕
		if (OnAllLoaded != null)
		{
			OnAllLoaded(this);
		}
	}

	/// <summary>
	/// 加载依赖的AssetBundle资源
	/// </summary>
	private void LoadDependAssetBundle()
	{
		//如果依赖的AssetBundle的不存在， 直接回调加载完成
		if (DepABCount == 0)
		{
			// With no dependencies, OnAllLoaded fires within the same call that stored the bundle.
			AllABLoadedComplete();
			return;
		}
        IEnumerator<AssetBundleInfo> enumerator = mDepAssetBundleInfoSets.GetEnumerator();

        while (enumerator.MoveNext())
        {
            var abInfo = enumerator.Current;
			string dpAssetPath = abInfo.BundleName;
            //获取依赖的ab资源的语言类型
            string abType = AbTypeVersion.LocalAbManifest.GetAbType(dpAssetPath);
            // Dependencies use this bundle's LoadType but always ENoIns, so their assets are never
            // cloned, and each one reports back through OnDepABLoadComplete.
            AvatarManager.Manager<ResourcesManager>().
            LoadAssetBundle(dpAssetPath, OnDepABLoadComplete, this.LoadType, abType, EResMode.ENoIns);   //加载每个依赖的AssetBundle的资源
        }
	}
	#endregion

    /// <summary>
    /// 加载AB包中某个资源（不加抽象参数）
    /// </summary>
    /// <param name="assetname">Assetname.</param>
    /// <param name="callback">回调函数.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public void LoadAsset<T>(string assetname, Action<T, string> callback) where T : UnityEngine.Object
	{
		//AssetBundle空
		if (this.mBundle == null || string.IsNullOrEmpty(assetname))
		{
			// A missing bundle or an empty name gives the callback null at once, and nothing is
			// retained.
			if (callback != null)
			{
				callback(null, BundleName);
			}
			return;
		}

		// A cache hit still retains, so every successful call must later be matched by one Unload.
		if (this.mLoadedAssetDict.ContainsKey(assetname))
		{
			//已经加载过
			this.Retain();
			if (resMode == EResMode.ENoIns)
			{
				if (callback != null)
				{
					callback(this.mLoadedAssetDict[assetname] as T, BundleName);
				}
			}
			else if (resMode == EResMode.EOnlyOneIns)
			{
				//已加载，但同一个资源只能有一个实例
				T prefab = GetOnlyInsObj(assetname, this.mLoadedAssetDict[assetname]) as T;
				if (callback != null)
				{
					callback(prefab, BundleName);
				}
			}
			else if (resMode == EResMode.EMultiIns)
			{
				//已加载，但同一个资源可以有多个实例
				T prefab = UnityEngine.Object.Instantiate(this.mLoadedAssetDict[assetname]) as T;
				// Clones are tracked so ForceUnload can destroy them.
				this.AddInsObj(prefab);
				if (callback != null)
				{
					callback(prefab, BundleName);
				}
			}
		}
		else
		{
			//未加载
			T asset = this.mBundle.LoadAsset<T>(assetname);
			// LoadAsset<T> returns null if the name is missing or is not a T; such a result is
			// neither cached nor retained.
			if (asset != null)
			{
				this.Retain();
				// Cached by the requested name, whatever T was; a later call with another T casts
				// with as, giving null if the cached object is not that type.
				this.mLoadedAssetDict.Add(assetname, asset);
				if (resMode == EResMode.ENoIns)
				{
					if (callback != null)
					{
						callback(asset, BundleName);
					}
				}
				else if (resMode == EResMode.EOnlyOneIns)
				{
					//已加载，但同一个资源只能有一个实例
					T prefab = GetOnlyInsObj(assetname, asset) as T;
					if (callback != null)
					{
						callback(prefab, BundleName);
					}
				}
				else if (resMode == EResMode.EMultiIns)
				{
					//已加载，但同一个资源可以有多个实例
					T prefab = UnityEngine.Object.Instantiate<T>(asset);
					this.AddInsObj(prefab);
					if (callback != null)
					{
						callback(prefab, BundleName);
					}
				}
			}
			else
			{
				if (callback != null)
				{
					callback(null, BundleName);
				}
			}
		}
    }
    /// <summary>
    /// 异步加载当前包下所有资源（不加抽象参数）
    /// </summary>
    /// <param name="callback">回调函数</param>
    public void LoadAllAssetsAsync(Action<List<UnityEngine.Object>, string> callback)
    {
        // Same as the generic form with UnityEngine.Object, which accepts every asset.
        LoadAllAssetsAsync<UnityEngine.Object>(callback);
    }
    /// <summary>
    /// 异步加载当前包下所有资源
    /// </summary>
    /// <param name="callback">回调函数</param>
    public void LoadAllAssetsAsync<T>(Action<List<T>, string> callback) where T : UnityEngine.Object
    {
        //AssetBundle空
        if (this.mBundle == null)
        {
            if (callback != null)
            {
                callback(null, BundleName);
            }
            return;
        }

        // Once the load-all has finished, callers are answered at once from the cache, which also
        // holds assets cached by single loads; entries that are not a T become null in the list.
        if (mIsLoadedAll)
        {
            List<T> assetList = new List<T>();
            IEnumerator<UnityEngine.Object> iterator = mLoadedAssetDict.Values.GetEnumerator();
            while (iterator.MoveNext())
            {
                assetList.Add(iterator.Current as T);
            }
            // Only a non-empty result retains, but an empty list is still passed to the callback.
            if (assetList != null && assetList.Count > 0)
            {
                this.Retain();
            }
            if (callback != null)
            {
                callback(assetList, BundleName);
            }
        }
        else
        {
            // The callback arrives later, from the coroutine.
            Coroutines.Run(StartLoadAllAssetsAsync<T>(callback));
        }
    }

    IEnumerator StartLoadAllAssetsAsync<T>(Action<List<T>, string> callback) where T : UnityEngine.Object
    {
        LoadState = ELoadState.LoadingAsset;
        AssetBundleRequest AllAssetLoadRequest = mBundle.LoadAllAssetsAsync<T>();
        yield return AllAssetLoadRequest;

        if (AllAssetLoadRequest.isDone)
        {
            mIsLoadedAll = true;
            //加载这个AssetBundle下的所有资源
            UnityEngine.Object[] arrAssets = AllAssetLoadRequest.allAssets;
            List<T> assetList = new List<T>();
            for (int i = 0, maxI = arrAssets.Length; i < maxI; i++)
            {
                UnityEngine.Object obj = arrAssets[i];
                // Keyed by object name, so when two assets share a name the first stays cached,
                // though both appear in the returned list.
                if (!mLoadedAssetDict.ContainsKey(obj.name))
                {
                    mLoadedAssetDict.Add(obj.name, obj);
                }
                assetList.Add(obj as T);
            }
            if (assetList != null && assetList.Count > 0)
            {
                this.Retain();
            }
            if (callback != null)
            {
                callback(assetList, BundleName);
            }
        }

        LoadState = ELoadState.AllLoaded;
		yield break;
    }

    /// <summary>
    /// 异步加载AB包中某个资源（不加抽象参数）
    /// </summary>
    /// <param name="assetname">Assetname.</param>
    /// <param name="callback">回调函数.</param>
    public void LoadAssetAsync(string assetname, Action<UnityEngine.Object, string> callback)
    {
        // Same as the generic form with UnityEngine.Object.
        LoadAssetAsync<UnityEngine.Object>(assetname, callback);
    }
    /// <summary>
    /// 异步加载AB包中某个资源
    /// </summary>
    /// <param name="assetname">Assetname.</param>
    /// <param name="callback">回调函数.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public void LoadAssetAsync<T>(string assetname, Action<T, string> callback) where T : UnityEngine.Object
	{
		// The same early null answer as LoadAsset, with nothing retained.
		if (this.mBundle == null || string.IsNullOrEmpty(assetname))
		{
			if (callback != null)
			{
				callback(null, BundleName);
			}
			return;
		}

		// A cache hit is answered synchronously, as in LoadAsset, including the retain.
		if (mLoadedAssetDict.ContainsKey(assetname))
		{
			//已经加载过, 缓存在mLoadedAssetDict中
			this.Retain();
			if (resMode == EResMode.ENoIns)
			{
				//资源模式：AssetBundle资源常驻（是安卓包里带的）
				if (callback != null)
				{
					callback(mLoadedAssetDict[assetname] as T, BundleName);
				}
			}
			else if (resMode == EResMode.EOnlyOneIns)
			{
				//已加载，但同一个资源只能有一个实例
				T prefab = GetOnlyInsObj(assetname, mLoadedAssetDict[assetname]) as T;
				if (callback != null)
				{
					callback(prefab, BundleName);
				}
			}
			else if (resMode == EResMode.EMultiIns)
			{
				//已加载，但同一个资源可以有多个实例
				T prefab = UnityEngine.Object.Instantiate(mLoadedAssetDict[assetname]) as T;
				this.AddInsObj(prefab);
				if (callback != null)
				{
					callback(prefab, BundleName);
				}
			}
			return;
		}

		// Only the first caller for a pending name gets the asset; any overlapping caller gets
		// null straight away.
		if (this.mLoadRequestDict.Contains(assetname))
		{
			if (callback != null)
			{
				callback(null, BundleName);
			}
		}
		else
		{
			//未加载
			this.mLoadRequestDict.Add(assetname);
			// The name stays pending until the coroutine finishes.
			Coroutines.Run(this.StartLoadAssetAsync(assetname, callback));
		}
	}

	IEnumerator StartLoadAssetAsync<T>(string assetname, Action<T, string> callback) where T : UnityEngine.Object
	{
		//设置资源加载的状态
		LoadState = ELoadState.LoadingAsset;
		AssetBundleRequest req = mBundle.LoadAssetAsync<T>(assetname);
		yield return req;

		if (req.isDone)
		{
			// Cleared before the result is checked, so a failed load can be asked for again.
			if (this.mLoadRequestDict.Contains(assetname))
			{
				this.mLoadRequestDict.Remove(assetname);
			}
			// On failure the state goes back to Loaded, and nothing is retained or cached.
			if (req.asset == null)
			{
				if (callback != null)
				{
					callback(null, BundleName);
				}
				LoadState = ELoadState.Loaded;
				yield break;
			}
			// One retain per successful completion, matching the synchronous paths.
			this.Retain();
			// An entry cached by a synchronous load while this request was waiting is replaced
			// by the same asset.
			mLoadedAssetDict[assetname] = req.asset;
			if (resMode == EResMode.ENoIns)
			{
				//资源模式：AssetBundle资源常驻（是安卓包里带的）
				if (callback != null)
				{
					callback(req.asset as T, BundleName);
				}
			}
			else if (resMode == EResMode.EOnlyOneIns)
			{
				//已加载，但同一个资源只能有一个实例
				T prefab = GetOnlyInsObj(assetname, req.asset) as T;
				if (callback != null)
				{
					callback(prefab, BundleName);
				}
			}
			else if (resMode == EResMode.EMultiIns)
			{
				//已加载，但同一个资源可以有多个实例
				T prefab = UnityEngine.Object.Instantiate(req.asset) as T;
				this.AddInsObj(prefab);
				if (callback != null)
				{
					callback(prefab, BundleName);
				}
			}
		}
		LoadState = ELoadState.Loaded; //设置资源加载的状态
		yield break;
	}

	/// <summary>
	/// 放在AssetBundle管理类的update中，不停调用
	/// </summary>
	/// <returns></returns>
	public bool OnUpdate()
	{
		return true;
	}

	/// <summary>
	/// 是否可以回收
	/// </summary>
	public bool IsUnused
	{
		// Zero or negative counts both count as unused.
		get { return RefCount <= 0; }
	}
	/// <summary>
	/// 释放AssetBundle资源
	/// </summary>
	public bool Unload()
	{
		// One release per call: from a count of 2 it drops to 1 and returns false; from 1 it drops
		// to 0 and ForceUnload runs.
		this.Release();
		if (this.RefCount > 0) { return false; }
		return this.ForceUnload();
	}

	/// <summary>
	/// 强制释放资源
	/// </summary>
	public bool ForceUnload()
	{
		// True only if a bundle object was actually unloaded.
		bool result = false;
		if (this.mBundle != null)
		{
            //释放依赖资源对应的ab包，ab依赖关系，不可循环引用
			this.mBundle.Unload(true);
			result = true;
		}
		this.mBundle = null;

		// Releases each dependency once, matching the Retain in OnDepABLoadComplete.
		IEnumerator<AssetBundleInfo> termAssetBundleInfoSets = mDepAssetBundleInfoSets.GetEnumerator();
		while (termAssetBundleInfoSets.MoveNext())
		{
			termAssetBundleInfoSets.Current.Release();
		}		

		if (mInsLst != null)
		{
			// EMultiIns clones are destroyed along with the bundle.
			IEnumerator<UnityEngine.Object> termInsLst = mInsLst.GetEnumerator();
			while (termInsLst.MoveNext())
			{
				//不来用AB的资源也销毁了
				UnityEngine.Object.Destroy(termInsLst.Current);
			}
			mInsLst.Clear();
		}
		if (mInsDict != null)
		{
			// The shared EOnlyOneIns clones are destroyed too.
			IEnumerator<UnityEngine.Object> termInsLst = mInsDict.Values.GetEnumerator();
			while (termInsLst.MoveNext())
			{
				UnityEngine.Object.Destroy(termInsLst.Current);
			}
			mInsDict.Clear();
		}
		// The state and flags are reset so a fresh load can start from None.
		this.LoadState = ELoadState.None;
		//设置资源加载初始状态
		mIsLoadedAll = false;
		// Dependency links are dropped only after they were released above.
		mDepAssetBundleInfoSets.Clear();
		mLoadRequestDict.Clear();
		mLoadedAssetDict.Clear();
		if (OnUnloaded != null)
		{
			OnUnloaded(this);
		}
		return result;
	}



	public AssetBundle Bundle
	{
		get { return this.mBundle; }
	}

	public AssetBundleCreateRequest GetABRequest()
	{
		return this.mABRequest;
	}
}
