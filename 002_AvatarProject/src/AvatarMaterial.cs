using System;
using System.Collections;
using AvatarProject;
using UnityEngine;

/// <summary>
/// AvatarCreater's material side of an avatar: the makeup textures and colours (through
/// AvatarTextureManager), the body material's shading value and the dress mask, and freeing the
/// materials of a released avatar.
/// </summary>
public class AvatarMaterial
{
    public const string RampThresholdName = "_RampThreshold";
    public const string DressMaskMapName = "_DressMaskMap";
    public const float DefaultRampThreshold = 0.672f;

    /// <summary>
    /// The dress mask of the last avatar set up (the mask that hides skin under the clothes).
    /// </summary>
    public Texture2D DressMaskTex { get; set; }

    /// <summary>
    /// Sets the toon shading threshold on every material of the avatar's body mesh, and keeps
    /// the body's dress mask.
    /// </summary>
    public void ChangeProperty(GameObject avatar, float rampThreshold = DefaultRampThreshold)
    {
        var renderer = GetBodyRenderer(avatar);
        if (renderer == null)
            return;
        foreach (var mat in renderer.materials)
        {
            if (mat == null)
                continue;
            mat.SetFloat(RampThresholdName, rampThreshold);
            if (mat.HasProperty(DressMaskMapName) && mat.GetTexture(DressMaskMapName) is Texture2D mask)
                DressMaskTex = mask;
        }
    }

    /// <summary>
    /// The local player's body material takes the shadow colour of the chosen skin.
    /// </summary>
    public void ChangeSpecialTextureColor(Material mat)
    {
        if (mat == null)
            return;
        var manager = AvatarTextureManager.instance;
        mat.SetColor(AvatarTexture.GetColorID(EMenuType.faceshadow), manager[EMenuType.faceshadow].Color);
    }

    public void RemoveAvatarMat(Material woolen, Material cotton)
    {
        if (woolen != null)
            CommonTools.DestoryObject(woolen, false);
        if (cotton != null)
            CommonTools.DestoryObject(cotton, false);
    }

    /// <summary>
    /// Frees the two materials a frame later, once the renderer has its new ones.
    /// </summary>
    public IEnumerator YieldRemoveAvatarMat(Material bodyMaterial, Material faceMaterial)
    {
        yield return null;
        RemoveAvatarMat(bodyMaterial, faceMaterial);
    }

    /// <summary>
    /// Puts a user's makeup on the avatar, then calls callback. The local user's comes from its
    /// saved "tex" (the defaults when there is none) and stays in AvatarTextureManager; another
    /// user's comes from data.tex.
    /// </summary>
    public void SetAvatarTexture(GameObject go, string uid, S2CCommonData data = null, Action callback = null,
        EAvatarType avatarType = EAvatarType.APP_AVATAR)
    {
        if (go == null)
        {
            callback?.Invoke();
            return;
        }
        var manager = MonoSingleton<AvatarTextureManager>.instance;
        var user = MonoSingleton<AvatarManager>.instance.UserInfo;
        bool isLocal = user == null || uid == user.uid.ToString();
        if (isLocal)
        {
            manager.Avatar = go;
            if (user == null || string.IsNullOrEmpty(user.tex))
            {
                manager.GetDefaultTexture();
                manager.SetDefaultColor(go);
                manager.ForceReady();
                callback?.Invoke();
                return;
            }
            manager.FromJson();
            manager.SetAvatarTextures(callback, go, true);
            return;
        }

        TextureInfoDataList list = null;
        if (data != null && !string.IsNullOrEmpty(data.tex))
        {
            try
            {
                list = JsonUtility.FromJson<TextureInfoDataList>(data.tex);
            }
            catch (Exception e)
            {
                DebugHelper.LogWarning("SetAvatarTexture: bad tex of " + uid + ": " + e.Message);
            }
        }
        if (list == null)
        {
            callback?.Invoke();
            return;
        }
        manager.SetAvatarTextures(uid, avatarType, go, list, callback);
    }

    private static SkinnedMeshRenderer GetBodyRenderer(GameObject avatar)
    {
        if (avatar == null)
            return null;
        var body = avatar.transform.Find(AvatarTexture.AvatarBodyMeshName);
        return body == null ? null : body.GetComponent<SkinnedMeshRenderer>();
    }
}
