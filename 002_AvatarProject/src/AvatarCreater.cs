/*
 * Keeps a registry of avatars keyed by user-id string and hands creation, lookup and teardown
 * requests to three helpers (normal, LOD and driven). Init builds all three helpers over the same
 * dictionary instance. Init must run before anything else, because the helpers stay null until it
 * does. GetAvatar holds back creation until the AvatarDress_RegisterComplete event sets
 * isRegisterComplete; RegieelroLor clears that flag and the dress-loaded flag before it asks the
 * register object to register again. The main avatar is the entry whose key equals the current
 * user's uid. It is cached in mMainAvatarProperty and dropped when that entry is removed. Update
 * and Reset pass through to the three helpers in a fixed order.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityObject = UnityEngine.Object;

public class AvatarCreater : IManager
{
    /// <summary>
    /// Maps uid to avatar record. Init passes this same instance to every helper constructor, so
    /// replacing it with a new dictionary would cut the helpers off from this class's view.
    /// </summary>
    Dictionary<string, sAvatar> mAvatars = new Dictionary<string, sAvatar>();
    public AvatarAnimation AvatarAnimationController = new AvatarAnimation();
    public AvatarBone AvatarBoneController = new AvatarBone();
    public AvatarMaterial AvatarMaterialController = new AvatarMaterial();
    public AvatarMesh AvatarMeshController = new AvatarMesh();
    public AvatarDataController mAvatarDataController = new AvatarDataController();
    private AvatarRegister mAvatarRegister;
    private NormalAvatar mNormalAvatar;
    private LodAvatar mLodAvatar;
    private DrivenAvatar mDrivenAvatar;
    /// <summary>
    /// Holds the id returned by the most recent AddFramer retry that GetAvatar scheduled; it stays
    /// -1 until the first retry.
    /// </summary>
    int getAvatarTimer = -1;


    /// <summary>
    /// Backing cache for MainAvatarProperty. It is cleared by DestroyMainAvatar and by RemoveAvatar
    /// when the removed entry is the cached one.
    /// </summary>
    sAvatar mMainAvatarProperty;

    bool mBeingDrivenUpdate;

    /// <summary>
    /// Reads the driven helper's per-uid tables. Any bone type other than Body, Head or Neck
    /// returns null.
    /// </summary>
    public Transform GetAvatarBoneTransform(EBoneTransform boneTransform, string uid)
    {
        switch (boneTransform)
        {
            case EBoneTransform.Body:
                return mDrivenAvatar.ExpAvatarBodys[uid];
            case EBoneTransform.Head:
                return mDrivenAvatar.ExpAvatarHeads[uid];
            case EBoneTransform.Neck:
                return mDrivenAvatar.ExpAvatarNecks[uid];
        }

        return null;
    }

    public bool FaceRecgnizeOn
    {
        get { return mDrivenAvatar.FaceRecgnizeOn; }
        set { mDrivenAvatar.FaceRecgnizeOn = value; }
    }

    public ProxyContext MProxyContext => mDrivenAvatar.MProxyContext;

    public Vector3[] AlignObjPoints => AvatarMeshController.AlignObjPoints;

    /// <summary>
    /// Null when no entry matches the current user or the cached record has no GameObject.
    /// </summary>
    public GameObject MainAvatar => MainAvatarProperty == null ? null : MainAvatarProperty.go;

    /// <summary>
    /// Resolved lazily by matching the current user's uid and then cached, so later changes to the
    /// user or to mAvatars are not seen until DestroyMainAvatar or RemoveAvatar clears the cache.
    /// </summary>
    public sAvatar MainAvatarProperty
    {
        get
        {
            if (mMainAvatarProperty == null)
            {
                foreach (var keyValue in mAvatars)
					{
						// The key is compared with the uid's string form. UserInfo is dereferenced
						// for each entry, so with a null UserInfo the getter throws unless
						// mAvatars is empty.
						if (keyValue.Key.Equals(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString()))
						{
							mMainAvatarProperty = keyValue.Value;
							break;
						}
					}

            }

            return mMainAvatarProperty;
        }
    }

    /// <summary>
    /// Destroys the object only when the cache is already filled. If nothing was cached, only the
    /// RemoveAvatar step below runs.
    /// </summary>
    public void DestroyMainAvatar()
    {
        if (mMainAvatarProperty != null && mMainAvatarProperty.go != null)
        {
            var body = mMainAvatarProperty.go.transform.Find("body").gameObject;
            if (body != null)
            {
                SkinnedMeshRenderer mesh = body.GetComponent<SkinnedMeshRenderer>();
                if (mesh)
                {
                    // The renderer is expected to carry at least two shared materials: slot 1 goes
                    // in as the first argument and slot 0 as the second.
                    Material[] materials = mesh.sharedMaterials;

                    Material woolen = materials[1];
                    Material cotton = materials[0];
                    AvatarMaterialController.RemoveAvatarMat(woolen, cotton);
                }
            }


            CommonTools.DestoryObject(mMainAvatarProperty.go);
            // go is nulled on the record before the cache is dropped, so when RemoveAvatar then
            // reads the same entry it no longer points at the destroyed object.
            mMainAvatarProperty.go = null;
            mMainAvatarProperty = null;
        }

        // Removing by the user's uid also unloads that entry's context bundle and deletes the
        // dictionary entry.
        if (MonoSingleton<AvatarManager>.instance.UserInfo != null)
        {
            string av = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
            RemoveAvatar(av);
        }


        // Runs last, so assets released by the material removal and the bundle unload above can be
        // freed.
        Resources.UnloadUnusedAssets();
    }



	public void RequestConfig()
	{
		mAvatarDataController.RequestConfig();
	}

	public void SetLocalDressData(string userId,string dressJson)
	{
		// Unknown user ids are ignored without error.
		if(mAvatars.ContainsKey(userId))
		{
			mAvatars[userId].dressData=dressJson;
		}
	}

	public AvatarProject.PersonInfoS2CData GetUserInfo(string userId)
	{
		if(mAvatars.ContainsKey(userId))
		{
			return mAvatars[userId].personInfoS2CData;
		}
		return null;
	}

	/// <summary>
	/// With the default None type, the entry is deleted from mAvatars. Any other type goes to the
	/// driven helper and leaves mAvatars untouched.
	/// </summary>
	public void RemoveAvatar(string uid, EExpAvatarType avatarType = EExpAvatarType.None)
    {
        if (avatarType == EExpAvatarType.None)
        {
            if (mAvatars.ContainsKey(uid))
            {
                 if (mAvatars.ContainsKey(uid) )
                {
                    // The GameObject is destroyed here only when the record has a context;
                    // otherwise the reference is simply dropped below.
                    if(mAvatars[uid].context != null)
                    {
                        // 卸载context 
                        mAvatars[uid].context.UnloadBundle(true);
                        // 销毁模型
                        CommonTools.DestoryObject(mAvatars[uid].go);
                    }
                }
                mAvatars[uid].go = null;
                // Reference comparison; clearing the cache makes MainAvatarProperty resolve again
                // on next read.
                if (mAvatars[uid] == mMainAvatarProperty)
                    mMainAvatarProperty = null;
                mAvatars.Remove(uid);
            }
        }
        else
        {
            mDrivenAvatar.RemoveExpPrefab(uid);
        }
    }

    /// <summary>
    /// 开启或关闭通过动捕输入的驱动
    /// </summary>
    /// <param name="isStart">true:开启驱动 false:关闭驱动</param>
    /// <param name="uid"></param>
    /// <param name="avatar">默认MainAvatar</param>
    /// <param name="type"></param>
    public void StartOrStopDriven(bool isStart, string uid, GameObject avatar = null, Vector2? depthValue = null,
        DrivenType type = DrivenType.None | DrivenType.Head | DrivenType.Neck | DrivenType.Body)
    {
        // Falls back to MainAvatar, which can itself be null when no main avatar is resolved.
        if (avatar == null)
            avatar = MainAvatar;

        if (isStart)
        {
            // A missing depth value is sent as Vector2.zero.
            mDrivenAvatar.DrivenMgr.Start(uid, avatar, depthValue ?? Vector2.zero, type);
        }
        else
        {
            mDrivenAvatar.DrivenMgr.Stop(uid);
        }
    }

    public bool BeingDrivenUpdate
    {
        get { return mBeingDrivenUpdate; }
        set
        {
            mBeingDrivenUpdate = value;
            // Pushes the value to the drive manager on every set, even when it has not changed.
            mDrivenAvatar.DrivenMgr.StartOrStopDriven(mBeingDrivenUpdate);
        }
    }

    public void SetAvatarFace(GameObject go, bool isNeedLocalData = false)
    {
        // Only objects registered in mAvatars can be changed; any other object returns early.
        sAvatar sa = GetAvatarByGameObject(go);

        if (sa == null)
            return;

        if (sa.isLocalPlayer)
        {
            // When FaceChangeScene has a face manager and local data is not requested, bones are
            // rebuilt from the live builder. Otherwise the record's JSON is applied.
            AvatarProject.PitchFaceManager mPFM =
                AvatarManager.Manager<AvatarProject.SceneManager>().GetPanel<AvatarProject.FaceChangeScene>().MPFMgr;
            if (mPFM != null && !isNeedLocalData)
            {
                // 捏脸界面
                mPFM.MAvatarFaceBuilder.ChangeAvatarBone();
            }
            else
            {
                // 个人中心界面
                AvatarProject.PitchFaceManager.ChangeAvatarWithJson(sa);
            }
        }
        else
        {
            AvatarProject.PitchFaceManager.ChangeAvatarWithJson(sa);
        }
    }


    /// <summary>
    /// A linear scan with the same outcome as a key lookup. Returns null for an unknown uid or for
    /// an entry without a context.
    /// </summary>
    public ChangeContext GetContext(string uid)
    {
        foreach (var keyValue in mAvatars)
        {
            if (keyValue.Key.Equals(uid))
            {
                return keyValue.Value.context;
            }
        }

        return null;
    }

    public void ClearContext(string uid)
    {
        foreach (var keyValue in mAvatars)
        {
            if (keyValue.Key.Equals(uid))
            {
                if (keyValue.Value.context != null)
                {
                    // Disposes the context and also clears the field, so GetContext returns null
                    // afterwards.
                    keyValue.Value.context.Dispose();
                    keyValue.Value.context = null;
                }
            }
        }


    }

    /// <summary>
    /// Unlike the uid overload, this keeps the disposed context in av.context after Dispose.
    /// </summary>
    public void ClearContext(GameObject go)
    {
        var av = GetAvatarByGameObject(go);

        if (av != null)
        {
            if (av.context != null)
            {
                av.context.Dispose();
            }
        }
    }

    public void RegieelroLor(EAvatarType avatarType,Action callback = null)
	{
        //预防捏脸那边注册失败造成Dialog界面获取头像失败无法显示的问题
        isAvatarDefaultDressComplete = false;
        isRegisterComplete = false;

        // Avatar types other than these two reset the flags without starting any registration.
        switch (avatarType)
		{
			case EAvatarType.APP_AVATAR:
				mAvatarRegister.RegieelroLor(callback);
				break;
			case EAvatarType.GAME_AVATAR:
				mAvatarRegister.RegisterGameAvatar(callback);
				break;
		}
	}

	/// <summary>
	/// Until registration completes, this retries itself through a one-shot frame timer, so each
	/// pending request keeps its own retry.
	/// </summary>
	public void GetAvatar(EAvatarType avatarType,Action<sAvatar> callback = null, string userId = "", Vector3? localPos = null,
        Vector3? localScale = null, Vector3? localEuler = null, Transform parent = null, EExpAvatarType expAvatarType = EExpAvatarType.None)
    {
        if (!isRegisterComplete)
        {
            // The closure captures every argument, so the retried call is identical to the
            // original.
            getAvatarTimer = AvatarManager.Manager<TimerManager>().AddFramer(3, 1, (int seq) =>
            {
                GetAvatar(avatarType, callback, userId, localPos, localScale, localEuler, parent, expAvatarType);
            });
            return;
        }
        // An empty or null userId means the current user.
        string tempUserId = string.IsNullOrEmpty(userId) ? MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString() : userId;
        // Any expression-avatar type other than None takes priority over avatarType.
        if(expAvatarType != EExpAvatarType.None)
        {
            mDrivenAvatar.GetExpAvatar(expAvatarType, tempUserId, callback, localPos, localScale, localEuler, parent);
}
        else
        {
            // Avatar types other than these two create nothing, and the callback is never invoked.
            switch (avatarType)
            {
                case EAvatarType.APP_AVATAR:
                    mNormalAvatar.GetInitedAvatar(tempUserId, callback, localPos, localScale, localEuler, parent);
                    break;
                case EAvatarType.GAME_AVATAR:
                    mLodAvatar.GetGameAvatar(tempUserId, callback, localPos, localScale, localEuler, parent);
                    break;
            }
        }
    }


    public GameObject TempAvatar(ref GameObject go, ref AnimComponent anim, Vector3? localPos = null,
        Vector3? localScale = null, Vector3? localEuler = null, Transform parent = null)
    {
        // The ref parameters let NormalAvatar assign new objects into the caller's variables.
        return mNormalAvatar.GetAvatar(ref go, ref anim, localPos, localScale, localEuler, parent);
    }

    /// <summary>
    /// Prefers AvatarModel and falls back to GameAvatarModel. If both are null, it returns without
    /// invoking the callback. The new instance is not added to mAvatars.
    /// </summary>
    public void CreateAvatarNoInited(Action<GameObject> callback)
    {
        var prefab = MonoSingleton<ObjectPoolManager>.instance.AvatarModel;
        if (prefab == null)
        {
            prefab = MonoSingleton<ObjectPoolManager>.instance.GameAvatarModel;
        }
        
        if(prefab == null) return;
        
        GameObject go = UnityObject.Instantiate(prefab);

        AvatarMaterialController.ChangeProperty(go);
            
        callback?.Invoke(go);
    }

    public void Init()
    {
        mAvatarRegister = new AvatarRegister();
        // The helpers are constructed with the shared dictionary before any of their Init methods
        // run.
        mNormalAvatar = new NormalAvatar(mAvatars);
        mLodAvatar = new LodAvatar(mAvatars);
        mDrivenAvatar = new DrivenAvatar(mAvatars);

        mNormalAvatar.Init();
        mLodAvatar.Init();
        mDrivenAvatar.Init();

        // Removing before adding keeps a repeated Init from subscribing the handler twice.
        EventManager.instance.RemoveListener(eSimpleEventID.AvatarDress_RegisterComplete, OnAvatarDress_RegisterComplete);
        EventManager.instance.AddListener(eSimpleEventID.AvatarDress_RegisterComplete, OnAvatarDress_RegisterComplete);
        EventManager.instance.RemoveListener(eSimpleEventID.AvatarDress_LoadedOver, OnAvatarDress_LoadedOver);
        EventManager.instance.AddListener(eSimpleEventID.AvatarDress_LoadedOver, OnAvatarDress_LoadedOver);
    }

    /// <summary>
    /// Set only by the register-complete event and cleared by RegieelroLor. It gates GetAvatar.
    /// </summary>
    bool isRegisterComplete;
    bool isAvatarDefaultDressComplete;
    private void OnAvatarDress_RegisterComplete(AvatarEvent evt)
    {
        isRegisterComplete = true;
    }

    private void OnAvatarDress_LoadedOver(AvatarEvent evt)
    {
        isAvatarDefaultDressComplete = true;
    }
    public bool IsDressLoadedOver
    {
        // True only after both the register event and the dress-loaded event have arrived since
        // the last RegieelroLor.
        get { return isRegisterComplete && isAvatarDefaultDressComplete; }
    }
    public void Start(SceneParam param)
    {
    }

    public void Update()
    {
        mNormalAvatar.Update();
        mLodAvatar.Update();
        mDrivenAvatar.Update();
    }

    public void LatedUpdate()
    {
    }

    public void Clear()
    {

    }

    public void Reset()
    {
        mNormalAvatar.Reset();
        mLodAvatar.Reset();
        mDrivenAvatar.Reset();
    }

    /// <summary>
    /// Returns the first record whose go equals the argument under Unity's == operator, so a null
    /// or destroyed object can match a record whose go was cleared.
    /// </summary>
    sAvatar GetAvatarByGameObject(GameObject go)
    {
        foreach (var item in mAvatars)
        {
            sAvatar it = item.Value;
            if (it.go == go)
            {
                return it;
            }
        }

        return null;
    }
}
