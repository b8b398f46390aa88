/*
 * Builds expression-driven app avatars on the base pipeline and caches each user's head, neck and
 * spine bones once the model is ready. A ProxyContext carries blend-shape and rotation flags and
 * is initialised or released by the face-recognition switch. A DrivenManager is created in Init,
 * updated in Update and disposed in Reset. Before Init, the null-conditional calls skip it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AvatarProject;
using System.Collections.Concurrent;

public class DrivenAvatar : BaseAvatar
{
    /// <summary>
    /// Bone caches keyed by user ID. They are filled in GetExpAvatar's callback and emptied per
    /// user in RemoveOneExp.
    /// </summary>
    private Dictionary<string, Transform> mExpAvatarHeads = new Dictionary<string, Transform>();
    private Dictionary<string, Transform> mExpAvatarBodys = new Dictionary<string, Transform>();
    private Dictionary<string, Transform> mExpAvatarNecks = new Dictionary<string, Transform>();

    public Dictionary<string, Transform> ExpAvatarHeads
    {
        get { return mExpAvatarHeads; }
    }

    public Dictionary<string, Transform> ExpAvatarBodys
    {
        get { return mExpAvatarBodys; }
    }

    public Dictionary<string, Transform> ExpAvatarNecks
    {
        get { return mExpAvatarNecks; }
    }

    public DrivenAvatar(Dictionary<string, sAvatar> avatars) : base(avatars)
    {

    }

    private bool mIsExpression;
    private bool bFaceRecgnizeOn;

    public bool FaceRecgnizeOn
    {
        get { return bFaceRecgnizeOn; }
        // Turning recognition on forces the blend-shape flag and initialises the proxy. Turning it
        // off releases the proxy.
        set
        {
            bFaceRecgnizeOn = value;
            if (bFaceRecgnizeOn)
            {
                mProxyContext.IsAvatarExpBS = true;
                mProxyContext?.InitProxy();
            }
            else
            {
                mProxyContext?.UnInitProxy();
            }
        }
    }

    private ProxyContext mProxyContext = new ProxyContext();

    public ProxyContext MProxyContext
    {
        get { return mProxyContext; }
    }

    public DrivenManager DrivenMgr { get; private set; }

    public override void Init()
    {
        base.Init();
        DrivenMgr = new DrivenManager();
    }


    public override void Update()
    {
        base.Update();
        DrivenMgr?.Update();
    }

    public override void Reset()
    {
        base.Reset();

        RemoveExpPrefab();
        DrivenMgr?.Dispose();
    }

    /// <summary>
    /// Removes one user's mesh, avatar and cached bones. Missing keys are ignored by
    /// Dictionary.Remove.
    /// </summary>
    private void RemoveOneExp(string userID)
    {
        mAvatarCreater.AvatarMeshController.RemoveMesh(userID);
        mAvatarCreater.RemoveAvatar(userID, EExpAvatarType.None);
        mExpAvatarBodys.Remove(userID);
        mExpAvatarNecks.Remove(userID);
        mExpAvatarHeads.Remove(userID);
    }

    public void GetExpAvatar(EExpAvatarType aType, string userID, Action<sAvatar> callback, Vector3? localPos = null,
        Vector3? localScale = null, Vector3? localEuler = null,
        Transform parent = null)
    {
        // OnlyBS sets only the blend-shape flag, OnlyRotation only the rotation flag,
        // RotationAndBS both. Any other type, such as None, clears both.
        mProxyContext.IsAvatarExpBS = aType == EExpAvatarType.OnlyBS || aType == EExpAvatarType.RotationAndBS;
        mProxyContext.IsAvatarExpRotation = aType == EExpAvatarType.OnlyRotation || aType == EExpAvatarType.RotationAndBS;
        // Passes isExpression = true, so the model is placed at local z = -1 during the build.
        GetInitedAvatar(userID, savatar =>
        {
            // The bones are looked up by name each time the avatar is built, replacing earlier
            // cache entries for the user.
            mExpAvatarHeads[userID] = savatar.go.transform.FindChildWithName("Bip001_Head");
            mExpAvatarNecks[userID] = savatar.go.transform.FindChildWithName("Bip001 Neck");
            mExpAvatarBodys[userID] = savatar.go.transform.FindChildWithName("Bip001_Spine");
            callback?.Invoke(savatar);
        }, localPos, localScale, localEuler, parent, true,EAvatarType.APP_AVATAR);
    }

    /// <summary>
    /// The proxy is released first on every call, even when only one user is removed.
    /// </summary>
    public void RemoveExpPrefab(string userID = "")
    {
        mProxyContext.UnInitProxy();
        if (string.IsNullOrEmpty(userID))
        {
            // Iterates over a copy of the keys so the dictionary may change while entries are
            // removed.
            foreach (var key in new List<string>(mAvatars.Keys))
            {
                RemoveOneExp(key);
            }

            mAvatars.Clear();
        }
        else
        {
            RemoveOneExp(userID);
        }
    }
}
