/*
 * Builds an avatar immediately on a given or newly instantiated model, with no server request. It
 * uses local bone bytes and registers the record under user key "-1". It applies the avatar
 * property, animation, placement, eyebrow texture and either default or user textures, then sets
 * up a change context. Finally it removes headwear, hair and glasses dress entries for that key.
 */
using AvatarProject;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NormalAvatar : BaseAvatar
{
    public NormalAvatar(Dictionary<string, sAvatar> avatars) : base(avatars)
    {
    }

    /// <summary>
    /// The go and anim ref arguments return the created model and its AnimComponent to the caller.
    /// A non-null go is reused instead of instantiated.
    /// </summary>
    public GameObject GetAvatar(ref GameObject go, ref AnimComponent anim, Vector3? localPos = null,
        Vector3? localScale = null, Vector3? localEuler = null, Transform parent = null)
    {
        if (go == null)
        {
            go = GameObject.Instantiate(MonoSingleton<ObjectPoolManager>.instance.AvatarObj) as GameObject;
        }

        anim = go.GetComponent<AnimComponent>();

        // Registers under key "-1", replacing any earlier record with that key in the shared
        // dictionary.
        var savatar = InitAvatarStruct("-1", null, null, null, null, false, go, null, null, null, null,
            PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData));
        mAvatarCreater.AvatarMaterialController.ChangeProperty(go, 0.672f);
        
        PitchFaceManager.ChangeAvatarWithJson(savatar);
        mAvatarCreater.AvatarAnimationController.SetAnimatorEnabled(go, true);
        mAvatarCreater.AvatarAnimationController.SetAnimComponentEnabled(go, true);
        Transform ins = go.transform;
        // Placement is applied before reparenting. SetParent(parent) keeps the world pose, so
        // these local values are relative to the previous parent.
        ins.localPosition = localPos.HasValue ? localPos.Value : ins.localPosition;
        ins.localScale = localScale.HasValue ? localScale.Value : ins.localScale;
        ins.localEulerAngles = localEuler.HasValue ? localEuler.Value : ins.localEulerAngles;
        if (parent != null)
            ins.SetParent(parent);

        Texture2D eyebrowsTex = AvatarTexture.GetTexture(go, EMenuType.eyebrow, false, false);
        AvatarTexture.ChangeTexture(go, EMenuType.eyebrow, eyebrowsTex);

        // Without a user texture string, default textures and colors are used. Otherwise user
        // textures are set with no callback and the texture manager is forced ready.
        if (string.IsNullOrEmpty(MonoSingleton<AvatarManager>.instance.UserInfo.tex))
        {
            MonoSingleton<AvatarTextureManager>.instance.GetDefaultTexture();
            MonoSingleton<AvatarTextureManager>.instance.SetDefaultColor(go);
        }
        else
        {
            MonoSingleton<AvatarTextureManager>.instance.SetAvatarTextures((Action)null, go, false);
            MonoSingleton<AvatarTextureManager>.instance.ForceReady();
        }
        
        ContextHandle(savatar);
        DressDataMgr.Instance.RemoveDressDic("headwear", savatar.uid);
        DressDataMgr.Instance.RemoveDressDic("hair", savatar.uid);
        DressDataMgr.Instance.RemoveDressDic("glasses", savatar.uid);
        return go;
    }

    /// <summary>
    /// Reuses the creator's context for this uid and points it at the new model, or creates a new
    /// one. It then applies hair and face colors from the texture manager. The context is stored on
    /// the record, which is also the dictionary entry.
    /// </summary>
    private void ContextHandle(sAvatar savatar)
    {
        ChangeContext context = mAvatarCreater.GetContext(savatar.uid);

        if (context == null)
        {
            context = new ChangeContext(savatar.go,savatar.uid,EAvatarType.APP_AVATAR);
        }
        else
        {
            context.ResetActor(savatar.go,EAvatarType.APP_AVATAR);
           
        }
        context.SetColor(MonoSingleton<AvatarTextureManager>.instance[EMenuType.hair].Color);
        context.SetFaceColor(MonoSingleton<AvatarTextureManager>.instance[EMenuType.face].Color);
        context.ExcuteDefault(null);
        savatar.context = context;
    }
}
