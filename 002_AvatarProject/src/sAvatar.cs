/*
 * Holds the per-user avatar record and the request that carries it through the build. sAvatar is a
 * class, so the pipeline and the shared dictionary work on the same object. sGetAvatar pairs that
 * record with the callback invoked when the build finishes.
 */
using System;
using AvatarProject;
using UnityEngine;

public class sGetAvatar
{
    public Action<sAvatar> callback;
    public sAvatar savatar;

    /// <summary>
    /// Clears only the callback; the record stays referenced.
    /// </summary>
    internal void Clear()
    {
        callback = null;
    }
}

public class sAvatar
{
    /// <summary>
    /// Null placement values mean the model's current value is kept when the avatar is placed.
    /// </summary>
    public Vector3? localPos;

    public Vector3? localScale;

    public Vector3? localEuler;

    public Transform parent;

    public GameObject go;

    public string uid;

    public bool isExpression;

    public bool isLocalPlayer
    {
        get
        {
            // With no user info loaded, every avatar counts as the local player.
            if (MonoSingleton<AvatarManager>.instance.UserInfo == null)
                return true;
            return uid == MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
        }
    }

    /// <summary>
    /// Set true on registration. If it is false when texturing completes, the avatar is removed.
    /// </summary>
    public bool IsUsing { get; set; }

    public string dressData;

    public string tex;

    public UserInfoMat material;

    public PersonInfoS2CData personInfoS2CData;

    public ChangeContext context;

    public byte[] mFaceData;
    
    public EAvatarType mAavatarType;

    /// <summary>
    /// Resets strings to "" rather than null. Context and avatar type are left unchanged.
    /// </summary>
    internal void Clear()
    {
        localEuler = null;
        localPos = null;
        localScale = null;
        go = null;
        dressData = "";
        IsUsing = false;
        parent=null;
        go=null;
        uid="";
        isExpression=false;
        dressData="";
        tex="";
        material=null;
        personInfoS2CData=null;
        mFaceData=null;
    }
}
