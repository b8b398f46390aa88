/*
 * Holds one loaded asset with two kinds of usage tracking: a plain reference count moved by Retain
 * and Release, and a list of owner objects, which InstantiateAsset fills with each clone it makes.
 * IsUnused requires the count to be at or below zero and the owner list to be empty, and only then
 * does Unload call ForceUnload. ForceUnload clears the owners and frees the asset through
 * Resources.UnloadAsset unless it came from an AssetBundle or is a GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 单个asset加载的信息
/// </summary>
public class AssetInfo
{
	/// <summary>
	/// 路径
	/// </summary>
	public string Path;
	/// <summary>
	/// 是否自动释放
	/// </summary>
	public bool IsAutoUnload;
	/// <summary>
	/// 是否为 AssetBundle 
	/// </summary>
	public bool IsLoadByAssetBundle;
	/// <summary>
	/// 当前加锁数量
	/// </summary>
	[SerializeField]
	public int RefCount { get; private set; }

	/// <summary>
	/// 加载完成 Object
	/// </summary>
	private UnityEngine.Object Obj;

	/// <summary>
	/// 默认缓存4个
	/// </summary>
	private List<UnityEngine.Object> mReferenceList = new List<UnityEngine.Object>(4);

	/// <summary>
	/// 获取asset资源
	/// </summary>
	public UnityEngine.Object Asset
	{
		get { return this.Obj; }
	}


	/// <summary>
	/// Holds the Time.time of the last instantiation; it is 0 after construction and after
	/// ForceUnload.
	/// </summary>
	public float LastUsedTime
	{
		get;
		private set;
	}
	public AssetInfo(string path, UnityEngine.Object asset)
	{
		this.Obj = asset;
		this.Path = path;
		this.RefCount = 0;
		this.LastUsedTime = 0;
		this.IsAutoUnload = true;
	}

	/// <summary>
	/// 设置引用计数增加
	/// </summary>
	public void Retain()
	{
		RefCount++;
	}

	/// <summary>
	/// 设置引用计数减少
	/// </summary>
	public void Release()
	{
		RefCount--;
	}

	public void RetainOwner(UnityEngine.Object owner)
	{
		if (owner == null)
		{
			DebugHelper.LogError(string.Format("RetainOwner() 引用对象不能为空 !!! 不能为资源:{0}添加引用!", Asset.name));
			return;
		}
		// Owners are compared with Equals, so each one is stored only once.
		for (int i = 0; i < mReferenceList.Count; i++)
		{
			if (owner.Equals(mReferenceList[i]))
			{
				return;
			}
		}
		mReferenceList.Add(owner);
	}
	public void ReleaseOwner(UnityEngine.Object owner)
	{
		if (owner == null)
		{
			DebugHelper.LogError(string.Format("RetainOwner() 引用对象不能为空 !!! 不能为资源:{0}删除引用!", Asset.name));
			return;
		}
		// Walks backwards so RemoveAt does not shift entries that are still to be checked.
		for (int i = mReferenceList.Count - 1; i >= 0; i--)
		{
			if (owner.Equals(mReferenceList[i]))
			{
				mReferenceList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// 释放加载的资源
	/// </summary>
	public void Unload()
	{

		if (!IsUnused)
		{
			//还有被其它资源引用中...
			return;
		}
		ForceUnload();
	}

	/// <summary>
	/// 强制卸载资源
	/// </summary>
	public void ForceUnload()
	{
		// RefCount is left as it is; only the owners and the timestamp are reset.
		LastUsedTime = 0;
		mReferenceList.Clear();
		//不销毁Prefab和GameObject
		if (!this.IsLoadByAssetBundle && this.Obj != null && !(this.Obj is GameObject))
		{
			Resources.UnloadAsset(this.Obj);
		}
	}

	/// <summary>
	/// 是否可以释放无用资源
	/// </summary>
	public bool IsUnused
	{
		get { return this.RefCount <= 0 && mReferenceList.Count == 0; }
	}


	/// <summary>
	/// 实例化游戏对象
	/// </summary>
	/// <param name="position"></param>
	/// <param name="rotation"></param>
	/// <returns></returns>
	public GameObject InstantiateAsset(Vector3 position, Quaternion rotation)
	{
		return InstantiateAsset<GameObject>(position, rotation);
	}

	public GameObject InstantiateAsset()
	{
		return InstantiateAsset<GameObject>();
	}

	public T InstantiateAsset<T>() where T : UnityEngine.Object
	{
		if (this.Obj != null)
		{
			// If the asset is not a T, the as cast passes null to Instantiate.
			T result = UnityEngine.Object.Instantiate<T>((this.Obj as T));
			UpdateLastUsedTime();

			//当前对象被记为引用者
			RetainOwner(result);
			return result;
		}
		DebugHelper.Log(string.Format("InstantiateAsset Asset:{0}失败!", Path));
		return default(T);
	}

	public T InstantiateAsset<T>(Vector3 position, Quaternion rotation) where T : UnityEngine.Object
	{
		if (this.Obj != null)
		{
			T result = UnityEngine.Object.Instantiate<T>((this.Obj as T), position, rotation);
			UpdateLastUsedTime();
			//当前对象被记为引用者
			RetainOwner(result);
			return result;
		}
		DebugHelper.Log(string.Format("InstantiateAsset Asset:{0}失败!", Path));
		return default(T);
	}

	public void UpdateLastUsedTime()
	{
		LastUsedTime = Time.time;
	}
}
