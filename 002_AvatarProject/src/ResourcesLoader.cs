using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 管理所有已加载资源
/// </summary>
public class ResourcesLoader
{
	/// <summary>
	/// 加载过的资源， 字典
	/// </summary>
	/// <value>The loaded assets dict.</value>
	public Dictionary<String, AssetInfo> LoadedAssetsDict
	{
		get { return mLoadedAssetsDict; }
	}

	private Dictionary<String, AssetInfo> mLoadedAssetsDict = new Dictionary<string, AssetInfo>();

	/*---------Resource资源的加载--------*/
	/// <summary>
	/// 使用前先判空
	/// </summary>
	/// <returns>The load.</returns>
	/// <param name="path">Path.</param>
	public UnityEngine.Object Load(string path)
	{
		AssetInfo assetRef = null;
		// A cache hit adds a reference just as a first load does, so every Load needs a matching
		// release.
		if (TryGetAssetInfo(path, out assetRef))
		{
			//已加载过，不用再加载
			assetRef.Retain();
			return assetRef.Asset;
		}
		UnityEngine.Object asset = null;
		//与AssetBundle加载不同的地方
		asset = Resources.Load(path);
		if (asset == null)
		{
			DebugHelper.LogError("ResourcesLoad 资源找不到，请检查。 path =" + path);
			return null;
		}
		// Returns null when CreateAssetInfo rejects the asset, so callers must check the result.
		return CreateAssetInfo(path, asset).Asset;
	}
	/// <summary>
	/// 异步加载资源
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="callback">Callback.</param>
	public void StartLoadAsync(string path, System.Action<UnityEngine.Object> callback)
	{
		AssetInfo assetRef = null;
		if (TryGetAssetInfo(path, out assetRef))
		{
			assetRef.Retain();
			//已经加载的资源，直接返回
			if (callback != null)
			{
				callback(assetRef.Asset);
			}
			return;
		}
		// A second request for the same path before the first finishes starts another load;
		// CreateAssetInfo then adds a reference to the entry that is already there.
		Coroutines.Run(LoadAsync(path, callback));
	}

	/// <summary>
	/// 异步加载资源协程
	/// </summary>
	/// <returns>The async.</returns>
	/// <param name="path">Path.</param>
	/// <param name="callback">Callback.</param>
	private IEnumerator LoadAsync(string path, System.Action<UnityEngine.Object> callback)
	{
		ResourceRequest req = Resources.LoadAsync(path);
		while (!req.isDone)
		{
			yield return null;
		}
		if (req.asset == null)
		{
			if (callback != null)
			{
				callback(null);
			}
		}
		else
		{
			AssetInfo assetInfo = CreateAssetInfo(path,req.asset);
			if (callback != null)
			{
				callback(assetInfo.Asset);
			}
		}
	}

	/// <summary>
	/// 一般加载方法也放在这里了--用泛型,先判空在使用
	/// </summary>
	/// <returns>The load.</returns>
	/// <param name="path">Path.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public T Load<T>(string path) where T : UnityEngine.Object
	{
		return Load(path) as T;
	}

	/// <summary>
	/// 尝试根据资源对象获取资源加载信息
	/// </summary>
	/// <param name="obj"></param>
	/// <returns></returns>
	public AssetInfo TryGetAssetInfo(UnityEngine.Object obj)
	{
		if (obj == null) return null;
		var iterator = mLoadedAssetsDict.GetEnumerator();
		AssetInfo info = null;
		AssetInfo result = null;
		while (iterator.MoveNext())
		{
			info = iterator.Current.Value;
			// Matches by name alone, so the first entry whose asset has that name wins, whichever
			// path it came from.
			if (info.Asset.name.Equals(obj.name))
			{
				result = info;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// 尝试根据资源路径名进行检索是否缓存切换资源【Resource资源只有一级目录，所以一个路径只会对应到一个资源】
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="assetRef">Asset reference.</param>
	public bool TryGetAssetInfo(string path, out AssetInfo assetRef)
	{
		if (string.IsNullOrEmpty(path))
		{
			assetRef = null;
			return false;
		}
		return this.mLoadedAssetsDict.TryGetValue(path, out assetRef);
	}

	/// <summary>
	/// 将资源添加一个路径，同时创建该资源的加载信息
	/// </summary>
	/// <param name="assetPath">Path.</param>
	/// <param name="asset">Asset.</param>
	private AssetInfo CreateAssetInfo(string assetPath, UnityEngine.Object asset)
	{
		if (asset == null)
		{
			DebugHelper.LogWarning("load asset failed:" + assetPath);
			return null;
		}
		AssetInfo assetRef;
		// A path that is already registered keeps its first asset and only gains a reference.
		if (TryGetAssetInfo(assetPath, out assetRef))
		{
			assetRef.Retain();
			return assetRef;
		}
		assetRef = new AssetInfo(assetPath, asset);
		this.mLoadedAssetsDict.Add(assetPath, assetRef);
		//引用记录器加入当前信息
		assetRef.Retain();
		return assetRef;
	}

	/*---------Resource资源的加载结束--------*/
}
