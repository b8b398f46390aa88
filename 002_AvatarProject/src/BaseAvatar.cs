/*
 * Builds a user's avatar model in stages that share one sAvatar record. GetInitedAvatar registers
 * the record in the shared dictionary and gets face data: a local bone file for the current user,
 * or a person-info request plus an optional face download for anyone else. SetAvatar takes a
 * pooled model, fills the record from the server data and asks the material controller to apply
 * textures. Its completion callback runs SetAvatarPro, which applies dress, colors and placement
 * and then invokes the caller's callback. When the pooled model or the dress data is not ready, a
 * stage boxes its arguments in a small struct and retries itself through TimerManager.AddFramer.
 */
using System;
using AvatarProject;
using UnityEngine;

public class BaseAvatar
{
    /// <summary>
    /// Arguments of a deferred SetAvatar call, boxed as the timer's object argument and unboxed in
    /// TryToSetAvatar.
    /// </summary>
    private struct sSetAvatar
    {
        public string uid;
        public sGetAvatar sgetAvatar;
        public S2CCommonData data;
        public byte[] faceData;
        public EAvatarType avatarType;
    }

    /// <summary>
    /// Arguments of a deferred SetAvatarPro call, unboxed in TryToSetAvatarPro.
    /// </summary>
    private struct sSetAvatarPro
    {
        public string userID;
        public sGetAvatar pams;
        public byte[] faceData;
        public EAvatarType eAvatarType;
    }

    protected AvatarCreater mAvatarCreater;

    /// <summary>
    /// Keyed by user ID. The constructor stores the caller's instance, so entries written here are
    /// seen by every holder of that dictionary, including subclasses.
    /// </summary>
    protected System.Collections.Generic.Dictionary<string, sAvatar> mAvatars;

    public BaseAvatar(System.Collections.Generic.Dictionary<string, sAvatar> avatars)
    {
        mAvatars = avatars;
        mAvatarCreater = AvatarManager.Manager<AvatarCreater>();
    }

    /// <summary>
    /// Returns an active pooled model, or null only when the pool has no prefab for the requested
    /// type.
    /// </summary>
    protected GameObject InstantiateAvatar(string uid = "", EAvatarType avatarType = EAvatarType.APP_AVATAR)
    {
        // An empty uid falls back to the current user's uid.
        if (string.IsNullOrEmpty(uid))
        {
            uid = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
        }

        GameObject obj = null;
        var id = uid;
        if (avatarType == EAvatarType.GAME_AVATAR)
        {
            obj = MonoSingleton<ObjectPoolManager>.instance.GameAvatarModel;
            // Game models are pooled under a separate key: uid "42" becomes "42_Game". This keeps
            // them apart from the same user's app model.
            id += "_Game";
        }
        else
        {
            obj = MonoSingleton<ObjectPoolManager>.instance.AvatarModel;
        }

        if (obj != null)
        {
            var poolGameObject = MonoSingleton<ObjectPoolManager>.instance.Use<GOPoolItem>(obj, id);
            
            //若gameobject为空则更新池子，再获取
            if(!poolGameObject.GameObject)
            {
                MonoSingleton<ObjectPoolManager>.instance.Update();
                poolGameObject = MonoSingleton<ObjectPoolManager>.instance.Use<GOPoolItem>(obj, id);
            }
            poolGameObject.GameObject.CustomSetActive(true);
            return poolGameObject.GameObject;
        }

        DebugHelper.LogWarning($"{uid}----------- avatar gameobject is null");
        return null;
    }

    /// <summary>
    /// Replaces any earlier record for the same user. A later request therefore overwrites the
    /// entry, and SetAvatarPro detects that by comparing models.
    /// </summary>
    private void AddAvatars(string userID, sAvatar savatar)
    {
        if (mAvatars.ContainsKey(userID))
            mAvatars[userID] = savatar;
        else
            mAvatars.Add(userID, savatar);
        savatar.IsUsing = true;
    }

    /// <summary>
    /// Builds a fresh record from the arguments, marks it in use and registers it. sAvatar is a
    /// class, so the returned reference is the dictionary entry, and later changes to it show there
    /// too.
    /// </summary>
    protected sAvatar InitAvatarStruct(string userID, Vector3? localPos = null, Vector3? localScale = null, Vector3? localEuler = null,
        Transform parent = null,
        bool isExpression = false, GameObject go = null, string dressData = null, UserInfoMat material = null, string tex = null,
        PersonInfoS2CData personInfoS2CData = null, byte[] facedata = null,
        EAvatarType avatarType = EAvatarType.APP_AVATAR)
    {
        var savatar = new sAvatar();
        savatar.localPos = localPos;
        savatar.localScale = localScale;
        savatar.localEuler = localEuler;
        savatar.uid = userID;
        savatar.parent = parent;
        savatar.isExpression = isExpression;
        savatar.IsUsing = true;
        savatar.go = go;
        savatar.dressData = dressData;

        savatar.material = material;
        savatar.tex = tex;
        savatar.personInfoS2CData = personInfoS2CData;
        savatar.mFaceData = facedata;

        savatar.mAavatarType = avatarType;

        AddAvatars(userID, savatar);

        return savatar;
    }

    /// <summary>
    /// Starts the build. The callback runs only after the model, textures and dress are applied. On
    /// a failed person-info request it never runs.
    /// </summary>
    public void GetInitedAvatar(string userID, Action<sAvatar> callback, Vector3? localPos = null,
        Vector3? localScale = null, Vector3? localEuler = null, Transform parent = null, bool isExpression = false,
        EAvatarType avatarType = EAvatarType.APP_AVATAR)
    {
        sAvatar savatar = InitAvatarStruct(userID, localPos, localScale, localEuler, parent, isExpression, null, null,
            null, null, null, null, avatarType);
        sGetAvatar pams = new sGetAvatar();
        pams.callback = callback;
        pams.savatar = savatar;

        if (MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString().Equals(userID))
        {
            var bodyData = PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData);

            // The current user needs no server data: data is null, so dress, material and tex stay
            // null in SetAvatar.
            SetAvatar(userID, pams, null, bodyData, avatarType);
        }
        else
        {
            PersonInfoRequest request = new PersonInfoRequest();
            request.uid = userID;
            request.OnSuccess += (data) =>
            {
                string facePath = data.data.face;
                // No face path means the avatar is built without face bytes.
                if (string.IsNullOrEmpty(facePath))
                {
                    SetAvatar(userID, pams, data.data, null, avatarType);
                    return;
                }

                PFDataManager.LoadConfigFromServer(facePath, (file) =>
                {
                    SetAvatar(userID, pams, data.data, file, avatarType);
                }, () =>
                {
                    // A failed face download still builds the avatar, with null face bytes.
                    SetAvatar(userID, pams, data.data, null, avatarType);
                });
            };
            request.OnFailed += (data) =>
            {
                // A failed request drops the avatar through the creator, and no stage runs.
                mAvatarCreater.RemoveAvatar(userID);
                DebugHelper.LogWarning("AvatarCreater Error: {0}", data.message);
            };
            request.Request();
        }
    }

    private void TryToSetAvatar(int seq, object obj)
    {
        // The retry timer is removed before the call so it does not fire again.
        AvatarManager.Manager<TimerManager>().RemoveTimer(TryToSetAvatar);
        sSetAvatar c = (sSetAvatar) obj;
        SetAvatar(c.uid, c.sgetAvatar, c.data, c.faceData, c.avatarType);
    }

    private void SetAvatar(string uid, sGetAvatar sgetAvatar, S2CCommonData data, byte[] faceData,
        EAvatarType avatarType = EAvatarType.APP_AVATAR)
    {
        // Clears any pending TryToSetAvatar timer before this attempt, so only this call's outcome
        // decides whether a new retry is scheduled.
        AvatarManager.Manager<TimerManager>().RemoveTimer(TryToSetAvatar);
        // Runs after textures are applied. It simplifies game models, finishes the build, then
        // removes the avatar if the record was released meanwhile.
        var callback = new Action(() =>
        {
            if (avatarType == EAvatarType.GAME_AVATAR)
                GameAvatarSimplify.Simplify(sgetAvatar.savatar.go, sgetAvatar.savatar.uid);
            
            SetAvatarPro(uid, sgetAvatar, faceData, avatarType);

            if (!sgetAvatar.savatar.IsUsing)
            {
                mAvatarCreater.RemoveAvatar(uid);
            }
        });
        GameObject go = InstantiateAvatar(uid, avatarType);
        // No pooled model yet: the full argument set is stored and this method is retried through
        // the frame timer.
        if (go == null)
        {
            DebugHelper.LogWarning("avatar gameobject is null");
            var tmp = new sSetAvatar();
            tmp.uid = uid;
            tmp.sgetAvatar = sgetAvatar;
            tmp.data = data;
            tmp.faceData = faceData;
            tmp.avatarType = avatarType;
            AvatarManager.Manager<TimerManager>().AddFramer(10, 1, TryToSetAvatar, tmp);
            return;
        }

        mAvatarCreater.mAvatarDataController.AddPitchFaceData(uid, data);

        if (MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString().Equals(uid))
            go.tag = "Player";

        // Expression avatars are moved to local z = -1, keeping their x and y.
        if (sgetAvatar.savatar.isExpression)
        {
            var pos = go.transform.localPosition;
            go.transform.localPosition = new Vector3(pos.x, pos.y, -1);
        }

        sgetAvatar.savatar.go = go;
        // With null data, as for the current user, dress, material and tex become null.
        sgetAvatar.savatar.dressData = data == null ? null : data.dress;
        sgetAvatar.savatar.material = data == null ? null : data.material;
        sgetAvatar.savatar.tex = data == null ? null : data.tex;
        // The "as" cast leaves this null when data is not a PersonInfoS2CData.
        sgetAvatar.savatar.personInfoS2CData = data as PersonInfoS2CData;
        sgetAvatar.savatar.mFaceData = faceData;
        if (avatarType == EAvatarType.APP_AVATAR)
            mAvatarCreater.AvatarBoneController.SetActiveDynamicBone(sgetAvatar.savatar.go);

        // Textures are applied before SetAvatarPro, which runs from the callback above.
        mAvatarCreater.AvatarMaterialController.SetAvatarTexture(go, uid, data, callback, avatarType);
    }

    private void TryToSetAvatarPro(int seq, object obj)
    {
        AvatarManager.Manager<TimerManager>().RemoveTimer(TryToSetAvatarPro);
        sSetAvatarPro pro = (sSetAvatarPro) obj;
        SetAvatarPro(pro.userID, pro.pams, pro.faceData, pro.eAvatarType);
    }

    //传入用户ID 获取单个Avatar
    private void SetAvatarPro(string userID, sGetAvatar pams, byte[] faceData,
        EAvatarType eAvatarType = EAvatarType.APP_AVATAR)
    {
        AvatarManager.Manager<TimerManager>().RemoveTimer(TryToSetAvatarPro);
        // Dress data must be loaded before dress parts can be set. The load is started and this
        // stage is retried with its arguments.
        if (DressDataMgr.Instance.DressSO == null)
        {
            DressDataMgr.Instance.LoadDressData();
            var tmp = new sSetAvatarPro();
            tmp.userID = userID;
            tmp.pams = pams;
            tmp.faceData = faceData;
            tmp.eAvatarType = eAvatarType;
            AvatarManager.Manager<TimerManager>().AddFramer(10, 1, TryToSetAvatarPro, tmp);
            return;
        }


        mAvatarCreater.AvatarAnimationController.SetAnimatorEnabled(pams.savatar.go, true);
        mAvatarCreater.AvatarAnimationController.SetAnimComponentEnabled(pams.savatar.go, true);
        
        sAvatar avatar;
        Transform goTF = pams.savatar.go.transform;
        // The parent is set before the local position, scale and rotation below, so those values
        // are relative to the new parent.
        if (pams.savatar.parent != null)
            goTF.SetParent(pams.savatar.parent);

        // The dictionary's entry owns the context of this pooled model; this request's own entry is
        // used when the entry is gone or holds another model (a newer request not built yet).
        if (!mAvatars.TryGetValue(userID, out avatar) || avatar.go != pams.savatar.go)
            avatar = pams.savatar;

        // The change context is created once per record and reused on later builds of the same
        // record.
        if (avatar.context == null)
        {
            var context = new ChangeContext(avatar.go,userID,eAvatarType);
            avatar.context = context;
        }
        avatar.context.SetAllColor(avatar.material, avatar.tex);

        DressDataMgr.Instance.DressModel.SetDressPartData(avatar.uid, avatar.material, avatar.dressData);
        avatar.context.ExcuteDefault(null);

        // Each placement value is applied only when given; null keeps the model's current value.
        goTF.localPosition = pams.savatar.localPos.HasValue
            ? pams.savatar.localPos.Value
            : goTF.localPosition;
        goTF.localScale = pams.savatar.localScale.HasValue
            ? pams.savatar.localScale.Value
            : goTF.localScale;
        goTF.localEulerAngles = pams.savatar.localEuler.HasValue
            ? pams.savatar.localEuler.Value
            : goTF.localEulerAngles;
        MyDateHandler(userID, eAvatarType);

        mAvatarCreater.AvatarMaterialController.ChangeProperty(pams.savatar.go, 0.672f);

        // The caller's callback runs before the app-only mesh and bone registration below.
        pams.callback?.Invoke(pams.savatar);

        if (eAvatarType == EAvatarType.APP_AVATAR)
        {
            mAvatarCreater.AvatarMeshController.SetSkinnedMeshRenderer(pams.savatar.uid, pams.savatar.go);
            mAvatarCreater.AvatarBoneController.AddBodyBoneList(pams.savatar.go,pams.savatar.uid);
            //释放角色后，骨骼点lookat没有解除，造成报错
            var tmp=goTF.gameObject.GetComponent<AnimComponent>();
            if(tmp)
                tmp.ResetDefaultIdle();
        }
    }

    /// <summary>
    /// Runs only for the current user's app avatar. It reapplies the main avatar property,
    /// refreshes the face-change panel's face data and reinitialises the dress data model.
    /// </summary>
    private void MyDateHandler(string userID, EAvatarType eAvatarType)
    {
        //如果当前操作的是自己的avatar
        if (userID.Equals(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString()) &&
            eAvatarType == EAvatarType.APP_AVATAR)
        {
            PitchFaceManager.ChangeAvatarWithJson(mAvatarCreater.MainAvatarProperty);
            AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().UpdatePF();
            DressDataMgr.Instance.InitDressDataModel();
        }
    }

    /// <summary>
    /// Empty hooks that subclasses override; DrivenAvatar uses all three.
    /// </summary>
    public virtual void Init()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Reset()
    {
    }
}
