/*
 * Runs asynchronous asset-bundle loads as operations that a coroutine can yield.
 * AssetBundleManager calls Update on each pending operation every frame until it returns false,
 * and a coroutine yielding the operation resumes once IsDone turns true. The all-assets operation
 * waits until the manager reports its bundle, then starts LoadAllAssetsAsync on it.
 */
using System.Collections;
using UnityEngine;

public abstract class AssetBundleLoadOperation : IEnumerator
{
    public abstract bool Update();

    public abstract bool IsDone();

    #region  IEnumerator

    /// <summary>
    /// A coroutine keeps waiting while this returns true. Update is not called here, so progress
    /// depends on the manager polling the operation.
    /// </summary>
    public bool MoveNext()
    {
        return !IsDone();
    }

    public void Reset()
    {
    }

    /// <summary>
    /// Yielding null makes Unity resume the coroutine on the next frame.
    /// </summary>
    public object Current
    {
        get { return null; }
    }

    #endregion
}

/// <summary>
/// AssetBundles 不能加载资源，只能用来返回一个 AssetBundle 对象或者一个 Unity Object，
/// 尽管也可以调用 System.IO.File.Read 来读取文件内容。
/// 所以这里是用来读取一个 Unity Object
/// </summary>
public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
    public abstract T GetAsset<T>() where T : UnityEngine.Object;
}

public class AssetBundleLoadAllAssetOperation : AssetBundleLoadOperation
{
    protected string _assetBundleName;

    //加载的错误信息
    protected string _downloadingError;

    protected AssetBundleRequest _request;

    public AssetBundleLoadAllAssetOperation(string bundleName)
    {
        _assetBundleName = bundleName;
    }

    //通过条件判断当前操作是否已经完成
    public override bool IsDone()
    {
        //错误信息不为 null 或者 异步请求完成则说明操作完成了
        return ((_request == null && _downloadingError != null) || (_request != null && _request.isDone));
    }

    public override bool Update()
    {
        // Returning false once the request exists lets the manager drop this operation from its
        // poll list.
        if (_request != null)
            return false;

        // The error is overwritten on every poll. It is null while the bundle or its dependencies
        // are still pending.
        LoadedAssetBundle bundle = AvatarManager.Manager<AssetBundleManager>().GetLoadedAssetBundle(_assetBundleName, out _downloadingError);
        if (bundle != null)
        {
            //通过是否错误为 null 且 bundle 不为 null 说明可以正确的接收到 bundle 则创建异步请求
            _request = bundle.AssetBundleItem.LoadAllAssetsAsync();
            return false;
        }
        return true;
    }

    public UnityEngine.Object[] GetAsset()
    {
        if (_request != null && _request.isDone)
            return _request.allAssets;
        else
            return null;
    }
}
