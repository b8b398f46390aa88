using UnityEngine;

/// <summary>
/// A MonoBehaviour with one instance. The instance is the first one that wakes up; asking for it
/// before any exists creates it on a new GameObject that is kept across scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T mInstance;

    public static T instance
    {
        get { return GetInstance(); }
    }

    public static T GetInstance()
    {
        if (mInstance == null)
        {
            var go = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(go);
            // AddComponent runs Awake, which sets mInstance.
            var com = go.AddComponent<T>();
            if (mInstance == null)
            {
                mInstance = com;
            }
        }
        return mInstance;
    }

    public static bool HasInstance()
    {
        return mInstance != null;
    }

    public static void DestroyInstance()
    {
        if (mInstance != null)
        {
            Destroy(mInstance.gameObject);
        }
        mInstance = null;
    }

    public static void ClearDestroy()
    {
        DestroyInstance();
    }

    public void DestroySelf()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
        Destroy(gameObject);
    }

    protected virtual void Awake()
    {
        if (mInstance == null)
        {
            mInstance = (T)this;
        }
    }

    protected virtual void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }
}
