using System;
using AvatarProject;
using UnityEngine;

/// <summary>
/// Readies avatar building: the models in the pool get their animator controller (art, from the
/// App bundle "AvatarAnimator": body idle, body pose, face idle, face pose), DressDataMgr loads the
/// dress configs and default clothes (it raises AvatarDress_LoadedOver when those are in), then
/// AvatarDress_RegisterComplete is raised, after which AvatarCreater.GetAvatar builds.
/// </summary>
public class AvatarRegister
{
    public const string AvatarAnimatorName = "AvatarAnimator";

    public void RegieelroLor(Action callback = null)
    {
        Register(MonoSingleton<ObjectPoolManager>.instance.AvatarModel, callback);
    }

    public void RegisterGameAvatar(Action callback = null)
    {
        Register(MonoSingleton<ObjectPoolManager>.instance.GameAvatarModel, callback);
    }

    private void Register(GameObject model, Action callback)
    {
        if (model == null)
            return;
        var animator = model.GetComponent<Animator>();
        if (animator != null && animator.runtimeAnimatorController == null)
        {
            AvatarManager.Manager<ResourcesManager>().LoadAsset<RuntimeAnimatorController>(AvatarAnimatorName,
                (controller, name) =>
                {
                    animator.runtimeAnimatorController = controller;
                    Complete(callback);
                }, ELoadType.Async, false, "App", EResMode.ENoIns);
            return;
        }
        Complete(callback);
    }

    private void Complete(Action callback)
    {
        DressDataMgr.Instance.Init();
        EventManager.instance.Raise(eSimpleEventID.AvatarDress_RegisterComplete);
        callback?.Invoke();
    }
}
