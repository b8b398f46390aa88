using System;

/// <summary>
/// Readies avatar building: the models in the pool and the dress configs and default clothes
/// (DressDataMgr raises AvatarDress_LoadedOver when those are in), then raises
/// AvatarDress_RegisterComplete, after which AvatarCreater.GetAvatar builds.
/// </summary>
public class AvatarRegister
{
    public void RegieelroLor(Action callback = null)
    {
        if (MonoSingleton<ObjectPoolManager>.instance.AvatarModel == null)
            return;
        DressDataMgr.Instance.Init();
        EventManager.instance.Raise(eSimpleEventID.AvatarDress_RegisterComplete);
        callback?.Invoke();
    }

    public void RegisterGameAvatar(Action callback = null)
    {
        if (MonoSingleton<ObjectPoolManager>.instance.GameAvatarModel == null)
            return;
        DressDataMgr.Instance.Init();
        EventManager.instance.Raise(eSimpleEventID.AvatarDress_RegisterComplete);
        callback?.Invoke();
    }
}
