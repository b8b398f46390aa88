/*
 * Manages outfit changes for one avatar. It finds the head and eye bones on the actor and builds
 * an additive, a texture, a combine and a mesh helper around the same actor and bones. Each dress
 * entry goes to one of those helpers. DressByEntry sets the number of entries to finish,
 * ExcuteLoaded hands each bundle load to the timer manager, and each load callback applies the
 * asset through a helper and then raises the done count. When the count is reached and
 * broadcasting is allowed, ExcuteDic runs the combine helper's batch and then raises the
 * dress-over event to C# and Lua listeners. Every bundle name that is loaded is recorded so
 * UnloadBundle can drop the matching dress records for this uid.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using LuaInterface;
using AvatarProject;

public class ChangeContext
{
    /// <summary>
    /// Both bone paths are looked up with Transform.Find, which returns null if the path is absent.
    /// The hair transform is also passed as the headwear transform.
    /// </summary>
    public const string HairStr = "Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head/Head_S_N";
    public const string GlassStr = "Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head/eye_S_N";
    /// <summary> Context(改变上下文)具体操作 </summary>
    private ChangeAdditive changeAdditive; /// 附加件操作
    private ChangeTexture changeTexture;   /// 贴图操作
    private ChangeCombine changeCombine;    /// 合并操作
    private ChangeMesh changeMesh;  /// Mesh换装（游戏内使用）
    public ChangeAdditive MChangeAdditive {
        get { return changeAdditive; }
    }
    /// <summary>
    /// DressByEntry resets both counters. curDressCount rises once per finished or skipped entry,
    /// and DressCountEnough compares it with dressCount.
    /// </summary>
    private int dressCount;    /// 总换装数量
    private int curDressCount;  /// 当前换装数量
    /// 换装结束回调(广播者)
    private DressOverEvent dressOverEvent;
    public string uid { get; private set; }
    public bool IsSuit { get; private set; }
    /// <summary>
    /// True only for APP_AVATAR actors tagged "Player". Only then do Excute and ExcuteLoaded reuse
    /// an item already placed on the part instead of loading a bundle.
    /// </summary>
    private bool isActor;   /// 是主角？
    /// <summary>
    /// Set at the end of ExcuteDefault from the event's AvatarObj. It stays null until some entry
    /// has gone through AddCurDressCount.
    /// </summary>
    public GameObject DressOverObj = null;

    private EAvatarType mAvatarType;


    /// <summary>
    /// 换色
    /// </summary>
    public Color HairColor{ get; private set; }

    /// <summary>
    /// Stores the color and forwards it to the additive helper, which owns the hair objects.
    /// </summary>
    public void SetColor(Color color)
    {
        HairColor = color;
        changeAdditive.SetHairColor(HairColor);
    }

    public  void SetFaceColor(Color color)
    {
        changeCombine.SetFaceColor(color);
    }

    /// <summary>
    /// 设置所有颜色值
    /// </summary>
    public void SetAllColor(UserInfoMat materialInfo = null,string tex = null)
    {
        // Sources are tried in order: material info if present and not empty, then the JSON
        // texture list, then the colors currently held by AvatarTextureManager for hair and face.
        if (materialInfo != null && !materialInfo.IsEmpty())
        {
            SetColor(GetColor(materialInfo.hairColor));
            SetFaceColor(GetColor(materialInfo.skinColor));
        }
        else if (!string.IsNullOrEmpty(tex))
        {
            TextureInfoDataList t = UnityEngine.JsonUtility.FromJson<TextureInfoDataList>(tex);
            // Only hair and face entries are used. If the list has several hair entries, the last
            // one decides the hair color.
            for (int i = 0; i < t.textureDatas.Count; i++)
            {
                EMenuType eMenuType = AvatarTextureManager.instance.ConvertEMenuType(t.textureDatas[i].type);
                if (eMenuType == EMenuType.hair)
                {
                    SetColor(GetColor(t.textureDatas[i].color));
                }
                else if (eMenuType == EMenuType.face)
                {
                    SetFaceColor(GetColor(t.textureDatas[i].color));
                }
            }
        }
        else
        {
            SetColor(AvatarTextureManager.instance[EMenuType.hair].Color);
            SetFaceColor(AvatarTextureManager.instance[EMenuType.face].Color);
        }
    }
    /// <summary>
    /// The success flag of TryParseHtmlString is ignored, so a string that fails to parse still
    /// returns a Color rather than an error. For example, "#FF0000" gives opaque red.
    /// </summary>
    Color GetColor(string color)
    {
        UnityEngine.ColorUtility.TryParseHtmlString(color, out Color cColor);
        return cColor;
    }

    /// <summary>
    /// 是否发送更换完成事件
    /// </summary>
    private bool needEvent = true;
    /// <summary>
    /// Once called, needEvent stays false for this context; nothing in this class sets it back. The
    /// dress-over event and the batch run from DressCountEnough are then skipped.
    /// </summary>
    public void ForbidBroadcast() { needEvent = false; }

    /// <summary>
    /// Filled by LoadABHandler with every requested name, including the "_lod1" form for game
    /// avatars. The list may hold duplicates and is emptied only by UnloadBundle.
    /// </summary>
    private List<string> allABNames = new List<string>();

    /// <summary>
    /// Maps each recorded name to its real name, takes the part folder with returnPart, and removes
    /// that part's dress record for this uid. Names with no real name are skipped. The list is
    /// cleared in every case.
    /// </summary>
    public void UnloadBundle(bool isForce=false)
    {
        ResourcesManager RM = AvatarManager.Manager<ResourcesManager>();
        for (int i = 0, m = allABNames.Count; i < m; i++)
        {
            string ab = allABNames[i];
            string abPath = RM.ReturnRealName(ab);
            if (!string.IsNullOrEmpty(abPath))
            {
                string dress = returnPart(abPath);
                if (!string.IsNullOrEmpty(dress))
                {
                    DressDataMgr.Instance.RemoveDressDic(dress, uid);
                }
            }
        }
        allABNames.Clear();
    }

    public void RemoveMatTexture(GameObject go,string texStr)
    {
        if (go == null)
            return;
        // Only the first SkinnedMeshRenderer is examined, because both paths through the loop body
        // end in break. Reading .material gives that renderer's own material instance.
        SkinnedMeshRenderer[] renders = go.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int j = 0; j < renders.Length; j++)
        {
            Material mat = renders[j].material;
            if (!mat.HasProperty(texStr))
            {
                break;
            }
            Texture tex = mat.GetTexture(texStr);
            if (tex != null)
            {
                CommonTools.DestoryObject(tex);
            }
            break;
        }

    }

    /// <summary>
    /// Destroys the first child under two bone joints, one for hair and one for the head. For game
    /// avatars it also returns the merged actor to the pool and unregisters its body materials. It
    /// then destroys the merged mesh and renderer. Finally it removes every dress record for this
    /// uid.
    /// </summary>
    public void Dispose()
    {
        //触手清除
        if (changeAdditive != null)
        {
            var joint = changeAdditive.joints[(int)BoneType.Zs_hair_5];
            if (joint != null && joint.childCount != 0)
            {
                CommonTools.DestoryObject(joint.GetChild(0).gameObject);
            }
        }

        if (changeAdditive != null)
        {
            var joint = changeAdditive.joints[(int)BoneType.Zs_eg_zhantou_5];
            if (joint != null && joint.childCount != 0)
            {
                CommonTools.DestoryObject(joint.GetChild(0).gameObject);
            }
        }

        //合并mesh清除
        if(changeCombine!=null&& changeCombine.Actor!=null&&mAvatarType == EAvatarType.GAME_AVATAR)
        {

            // The renderer is read before the actor goes back to the pool. It is destroyed
            // afterward only if it exists.
            SkinnedMeshRenderer smr = changeCombine.Actor.GetComponent<SkinnedMeshRenderer>();

            MergedTexturePool.Instance.Return(uid, changeCombine.Actor);
            // Requires the actor to have a child named "body"; otherwise Find returns null and
            // .gameObject throws.
            var bodies = changeCombine.Actor.transform.Find("body").gameObject.GetComponents<SkinnedMeshRenderer>();
            foreach(SkinnedMeshRenderer ski in bodies)
            {              
                foreach (Material material in ski.materials)
                    GameBodyTextureCombine.RemoveMat(material);
            }
            GameBodyTextureCombine.RemoveDicMat(uid);      
                      
            if (smr != null)
            {
                Mesh mesh = smr.sharedMesh;
                if (mesh!=null)
                {
                    CommonTools.DestoryObject(mesh);
                }
                CommonTools.DestoryObject(smr);
                RemoveUnUseAsset();
            }
        }

        //换装bundle清除
        DressDataMgr.Instance.RemoveAllDress(uid);
    }
    /// <summary>
    /// The counter is static, so all contexts share it. Every 20th call to RemoveUnUseAsset
    /// triggers Resources.UnloadUnusedAssets: calls 1 to 19 only increment it, and call 20 unloads
    /// and resets it to 0.
    /// </summary>
    private const int TotalUnUseAssetNum = 20;
    private static int UnUseAssetNum = 0;
    private static void RemoveUnUseAsset()
    {
        UnUseAssetNum++;
        if(UnUseAssetNum>= TotalUnUseAssetNum)
        {
            UnUseAssetNum = 0;
            Resources.UnloadUnusedAssets();          
        }
    }

    /// <summary>
    /// The actor must be non-null, since its transform is searched straight away. All four helpers
    /// share the same actor and bones; ChangeTexture and ChangeMesh receive the hair bone as
    /// headwear.
    /// </summary>
    public ChangeContext(GameObject actor,string _uid, EAvatarType eAvatarType = EAvatarType.APP_AVATAR)
    {
        Transform hair = actor.transform.Find(HairStr);
        Transform headwear = hair;
        Transform glass = actor.transform.Find(GlassStr);

        uid = _uid;
        mAvatarType = eAvatarType;
        isActor = (eAvatarType == EAvatarType.APP_AVATAR && actor.CompareTag("Player"));
        changeAdditive = new ChangeAdditive(actor, hair, headwear, glass);
        changeTexture = new ChangeTexture(actor, hair, hair, glass);
        changeCombine = new ChangeCombine(actor, hair, headwear, glass, eAvatarType);
        changeMesh = new ChangeMesh(actor, hair, hair, glass);

        // These links must be in place before any Dress runs. The combine, texture and additive
        // helpers call back into this context, and the texture helper merges through
        // changeCombine.
        changeCombine.SetContext(this);
        changeTexture.SetContext(this);
        changeTexture.SetCombine(changeCombine);
        changeAdditive.SetContext(this);
        HairColor = Color.clear;
        dressOverEvent = new DressOverEvent();
        dressOverEvent.EventID = eSimpleEventID.AvatarDress_Over;         
    }
    /// <summary>
    /// 重设为新人物
    /// </summary>
    public void ResetActor(GameObject actor, EAvatarType eAvatarType = EAvatarType.APP_AVATAR)
    {
        Transform hair = actor.transform.Find(HairStr);
        Transform headwear = hair;
        Transform glass = actor.transform.Find(GlassStr);

        mAvatarType = eAvatarType;

        changeAdditive.ResetActor(actor, hair, headwear, glass);
        changeTexture.ResetActor(actor, hair, headwear, glass);
        changeCombine.ResetActor(actor, hair, headwear, glass);
        changeMesh.ResetActor(actor, hair, headwear, glass);
    }
    /// <summary>
    /// 执行换装数据,穿默认服装
    /// </summary>
    /// <param name="datas">换装数据</param>
    public void ExcuteDefault(DressDataEntry[] datas = null)
    {
        if (datas == null)
        {
            datas = DressDataMgr.Instance.DressModel.GetDressPartData();
        }

        if (datas != null)
        {
            ExcuteUserDress(datas);
        }
        else
        {
            ExcuteDefaultDress();
            datas = DressDataMgr.Instance.DressModel.GetDressPartData();
        }
        DressByEntry(datas);
        DressOverObj = dressOverEvent.AvatarObj;
    }

    /// <summary>
    /// 用户数据换装
    /// </summary>
    private void ExcuteUserDress(DressDataEntry[] datas)
    {
        // Only the first "suit" entry counts: an empty specificModel marks the outfit as not a
        // suit, and any other value, including null, marks it as a suit. With no suit entry,
        // IsSuit keeps its old value.
        for (int i = 0; i < datas.Length; i++)
        {
            if (datas[i].partName.Equals("suit"))
            {
                if (datas[i].specificModel == "")
                {
                    DressDataMgr.Instance.IsSuit = false;
                }
                else
                {
                    DressDataMgr.Instance.IsSuit = true;
                }
                break;
            }
        }
    }

    /// <summary>
    /// 默认换装
    /// </summary>
    private void ExcuteDefaultDress()
    {
        List<DressDataEntry> dressList = new List<DressDataEntry>();
        // Walks part indices 0 to 10 and keeps those that have a default prefab. The model's parts
        // array must hold at least 11 names. The resulting list replaces dressDatas; if the model
        // or its data is null, the list is dropped.
        for (int i = 0; i < 11; i++)
        {
            if (!string.IsNullOrEmpty(DressDataMgr.Instance.GetDefaultPart(i)))
            {
                DressDataEntry _newEntry = new DressDataEntry();
                _newEntry.partName = DressDataMgr.Instance.DressModel.parts[i];
                _newEntry.specificModel = DressDataMgr.Instance.GetDefaultPart(i);
                dressList.Add(_newEntry);
            }
        }
        DressDataModel model = DressDataMgr.Instance.DressModel;
        if (model != null)
        {
            DressData DressData = model.DressData;
            if (DressData != null)
            {
                DressData.dressDatas = dressList.ToArray();
            }
        }
    }

    /// <summary>
    /// 进行换装
    /// </summary>
    void DressToExcuteLoaded(int index, DressDataEntry entrie, bool isTexType, ChangeType SpecChangeType, ChangeType normalChangeType)
    {
        // GetPrefabName maps the entry to a prefab name. If it equals specificModel, the entry is
        // itself a prefab and loads with the special type. Otherwise the prefab is loaded with
        // specificModel as its texture name and texType true. For a shirt, this gives a Combine
        // load or a Texture load on the base prefab.
        string defaultName = DressDataMgr.Instance.GetPrefabName(index, entrie.specificModel);
        if (entrie.specificModel.Equals(defaultName))
        {
            ExcuteLoaded(SpecChangeType, entrie.partName, entrie.specificModel, null, false);
        }
        else
        {
            ExcuteLoaded(normalChangeType, entrie.partName, defaultName, entrie.specificModel, true);
        }
    }

    /// <summary>
    /// 是否需要进行Mesh换装
    /// </summary>
    public bool IsNeedMeshCombine(string partName)
    {
        // The match is exact and case-sensitive on six part names. These parts are merged into the
        // body mesh instead of being attached as additive objects.
        return ("shirt".Equals(partName) || "pants".Equals(partName) || "suit".Equals(partName) || "shoes".Equals(partName) || "socks".Equals(partName) || "baldric".Equals(partName));
    }

    /// <summary>
    /// 根据换装列表进行换装
    /// </summary>
    public void DressByEntry(DressDataEntry[] entries)
    {
        // An entry with nothing to load counts here; one that loads counts once, when its load
        // ends (ExcuteLoaded / AddCurDressCount), so the dress is over once, after every part.
        dressCount = entries.Length;
        curDressCount = 0;
        for (int i = 0; i < dressCount; i++)
        {
            // A combine part with a model goes through DressToExcuteLoaded and is counted when its
            // load ends. A combine part with no model is counted at once.
            if (IsNeedMeshCombine(entries[i].partName))        //需要进行合并的objs
            {
                int index = DressDataMgr.Instance.GetTypeIndex(entries[i].partName);
                if (index != -1)
                {
                    // A part whose type index is -1 is never counted.
                    if (!string.IsNullOrEmpty(entries[i].specificModel))
                    {
                        DressToExcuteLoaded(index, entries[i], true, ChangeType.Combine, ChangeType.Texture);
                    }
                    else
                    {
                        curDressCount++;
                    }
                }
            }
            else if ("hair".Equals(entries[i].partName) || "glasses".Equals(entries[i].partName) || "headwear".Equals(entries[i].partName))
            {
                // An empty hair, glasses or headwear slot is counted here. It can raise the event
                // directly, without running ExcuteDic first.
                if (string.IsNullOrEmpty(entries[i].specificModel))
                {
                    curDressCount++;
                    if (curDressCount >= dressCount && needEvent == true)
                    {
                        RaiseDressOverEvent();
                    }
                }
                else
                {
                    DressToExcuteLoaded((int)changeAdditive.GetDressType(entries[i].partName), entries[i], false, ChangeType.Additive, ChangeType.Additive);
                }
            }
            else if ("eye".Equals(entries[i].partName) || "bgcolor".Equals(entries[i].partName))
            {
                curDressCount++;
            }
            else
            {
                curDressCount++;
            }
        }

        // Covers batches that finish inside the loop. For example, entries [eye, bgcolor] both
        // count at once, leaving 2 of 2, so ExcuteDic runs here with the event as its callback.
        DressCountEnough();
    }

    /// <summary>
    /// A single change outside the counted batch: it never touches curDressCount. Unlike
    /// ExcuteLoaded, it loads at once without the timer, and it is the only path that handles
    /// ChangeType.Mesh.
    /// </summary>
    public void Excute(ChangeType type, string part, string name, string texName = null, bool texType = false)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        //The 'part' is clothes, and the 'name' without  part is a texture, change to texture type;
        if (IsTextureAB(name))
        {
            type = ChangeType.Texture;
        }
        Action<UnityEngine.Object, string> preUpdate = null;
        if (isActor)
        {
            GameObject dressItem = DressDataMgr.Instance.GetDressItem(part, uid);
            if (dressItem != null)
            {
                // The placed item's name is compared with "(Clone)" removed, so "A(Clone)" matches
                // "A". On a match, the existing item is retextured or rebatched and no bundle is
                // loaded.
                if (dressItem.name.Replace("(Clone)", "").Equals(name))//服饰资源存在
                {
                    switch (type)
                    {
                        case ChangeType.Additive:
                            changeAdditive.tex = texName;
                            changeAdditive.SetObjTex(dressItem);
                            break;
                        case ChangeType.Texture:
                            ChangeObjectTexture(texName, part, name);
                            SetDressIsSuit(part);
                            ExcuteDic();
                            break;
                        case ChangeType.Combine:
                            SetDressIsSuit(part);
                            ExcuteDic();
                            break;
                    }
                    return;
                }
            }

        }
        switch (type)
        {
            case ChangeType.Additive:
                preUpdate = (UnityEngine.Object obj, string abName) =>
                {
                    AdditiveLoadBack(obj, abName, texName);
                };
                break;
            case ChangeType.Texture:
                preUpdate = (UnityEngine.Object obj, string abName) =>
                {
                    TextureLoadBack(texName, texType);
                    ChangeTextureHandler(obj, abName);
                };
                break;
            case ChangeType.Combine:
                preUpdate = ChangeCombineHandler;
                break;
            case ChangeType.Mesh:
                preUpdate = changeMesh.Dress;
                break;
            default:
                break;
        }
        // preUpdate stays null for any type outside the four cases.
        LoadABHandler(name, preUpdate);
    }

    /// <summary>
    /// 执行字典批处理
    /// </summary>
    /// <param name="needEvent">换色是否需要广播事件</param>
    /// <param name="action">换色完回调</param>
    public void ExcuteDic(bool needEvent=false, Action action=null)
    {   
        // Excute calls this with the defaults, so the batch runs without an event.
        // DressCountEnough passes needEvent and RaiseDressOverEvent.
        changeCombine.DressDicAllMesh(needEvent,action);
    }

    public void ExcuteMask()
    {
        changeCombine.CompoundMask();
    }

    void AddCurDressCount()
    {
        curDressCount++;
        // Every completion refreshes AvatarObj from the additive helper's actor. This gives the
        // event and DressOverObj a target.
        dressOverEvent.AvatarObj = changeAdditive.Actor;        
        DressCountEnough();
    }

    void DressCountEnough()
    {
        // Because the test is >=, every completion after the count is reached runs the batch and
        // event again.
        if (curDressCount >= dressCount && needEvent == true)
        {
       
            ExcuteDic(needEvent, RaiseDressOverEvent);
        }
    }
    #region 加载AB包回调

    void AdditiveLoadBack(UnityEngine.Object obj, string abName, string texName)
    {
        changeAdditive.tex = texName;
        changeAdditive.Dress(obj, abName);
    }

    void TextureLoadBack(string texName = null, bool texType = false)
    {
        // Only texType reaches the texture helper. It becomes the flag that its next Dress reads
        // when the placed item already matches.
        changeTexture.SetType(texType);
    }

    private void ChangeObjectTexture(string texName, string part, string dressName)
    {
        changeTexture.ChangeDressObjTex(dressName, part);
    }
    #endregion

    void SetDressIsSuit(string part)
    {
        // "suit" sets the suit flag and "shirt" or "pants" clear it. Other parts leave the flag
        // unchanged.
        if (part.Equals("suit"))
        {
            DressDataMgr.Instance.IsSuit = true;
        }
        else if (part.Equals("shirt") || part.Equals("pants"))
        {
            DressDataMgr.Instance.IsSuit = false;
        }
    }

    /// <summary>
    /// The counted form of Excute, used by DressByEntry. An empty name counts at once without
    /// checking the total; the check after DressByEntry's loop covers that case.
    /// </summary>
    void ExcuteLoaded(ChangeType type, string part, string name, string texName = null, bool texType = false)
    {
        if (string.IsNullOrEmpty(name))//部位不穿
        {
            curDressCount++;
            return;
        }
        if (IsTextureAB(name))
        {         
            type = ChangeType.Texture;   
        }
        Action<UnityEngine.Object, string> loadedHandle;
        if (isActor)//是自己
        {
            GameObject dressItem = DressDataMgr.Instance.GetDressItem(part, uid);
            if (dressItem != null)
            {
                // As in Excute, the name is compared with the "(Clone)" suffix removed.
                if (dressItem.name.Replace("(Clone)", "").Equals(name))
                {
                    // A Combine type matches no case here but is still counted. Its merge is left
                    // to the batch that runs when the count is reached.
                    switch (type)
                    {
                        case ChangeType.Texture:
                            ChangeObjectTexture(texName, part, name);
                            break;
                        case ChangeType.Additive:
                            changeAdditive.tex = texName;
                            changeAdditive.SetObjTex(dressItem);
                            break;
                    }
                    AddCurDressCount();
                    return;
                }
            }
        }
        
        switch (type)
        {
            case ChangeType.Additive:
                loadedHandle = (UnityEngine.Object obj, string abName) =>
                {
                    AdditiveLoadBack(obj, abName, texName);
                    AddCurDressCount();
                };
                break;
            case ChangeType.Texture:
                loadedHandle = (UnityEngine.Object obj, string abName) =>
                {
                    TextureLoadBack(texName, texType);
                    changeTexture.DressForAll(obj, abName);
                    AddCurDressCount();
                };
                break;
            case ChangeType.Combine:
                loadedHandle = (UnityEngine.Object obj, string abName) =>
                {
                    string partN = "";
                    changeCombine.DressForAll(obj, abName, ref partN);
                    AddCurDressCount();
                };
                break;
            default:
                // Mesh and any other type get no handler.
                loadedHandle = null;
                break;
        }
        //预防更换一个装备同时导致更换多个装备
        sLoadAbHandler entry = new sLoadAbHandler();
        entry.name = name;
        entry.loadedAB = loadedHandle;
        // The struct carries both the name and the callback through the timer's single object
        // argument; OnTimeOutLoadAB unpacks it and starts the load.
        AvatarManager.Manager<TimerManager>().AddFramer(2, 1,OnTimeOutLoadAB, entry);
    }

    /// <summary>
    /// Exceptions from merging are logged and swallowed, so a failing part does not stop the load
    /// callback chain. Body color is then reapplied to the merged actor.
    /// </summary>
    void ChangeCombineHandler(UnityEngine.Object obj, string abName)
    {
        try
        {
            changeCombine.Dress(obj, abName);
            SetDressBodyColor(changeCombine.Actor);
        }
        catch(Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    void ChangeTextureHandler(UnityEngine.Object obj, string abName)
    {
        changeTexture.Dress(obj, abName);
        SetDressBodyColor(changeTexture.Actor);
    }


    struct sLoadAbHandler
    {
        public string name;

        public Action<UnityEngine.Object, string> loadedAB;
    }

    /// <summary>
    /// The object argument is unboxed back to the struct that ExcuteLoaded queued.
    /// </summary>
    void OnTimeOutLoadAB(int seq, object obj)
    {
        sLoadAbHandler entry = (sLoadAbHandler)obj;
        LoadABHandler(entry.name, entry.loadedAB);
    }

    /// <summary>
    /// 判断给出的AB名是否是一个贴图的AB名
    /// </summary>
    /// <returns><c>true</c>, if texture ab was ised, <c>false</c> otherwise.</returns>
    /// <param name="ab">Ab.</param>
    public bool IsTextureAB(string ab, bool isNeedFullABName = true)
    {
        string fullAbName = ab;
        if (isNeedFullABName)
        {
            fullAbName = AvatarManager.Manager<ResourcesManager>().ReturnRealName(ab);
        }
        if (fullAbName == null)
            return true;
        return fullAbName.IndexOf("texture") == -1 ? false : true;
    }

    /// <summary>
    /// 获取贴图的模型名（如果不是贴图AB，则返回空）
    /// </summary>
    /// <returns>The texture main model.</returns>
    /// <param name="ab">Ab.</param>
    string GetTextureMainModel(string ab)
    {
        // Takes the text before the first underscore, so "abc_01" gives "abc". It returns "" when
        // there is no underscore or the name starts with one.
        string modelName = "";
        int index = ab.IndexOf("_");
        if (index > 0)
        {
            modelName = ab.Substring(0, index);
        }
        return modelName;
    }

    /// <summary>
    /// True means the texture's model must be loaded first: either no item sits on the part, or the
    /// item's name lacks the prefix. An empty prefix is found at index 0, so it returns false
    /// whenever an item exists.
    /// </summary>
    public bool IsSameMainModelAB(string ab, string part, ref string modelName)
    {
        modelName = GetTextureMainModel(ab);
        GameObject dressItem = DressDataMgr.Instance.GetDressItem(part, uid);
        if (dressItem == null)
        {
            return true;
        }
        else
        {
            return dressItem.name.IndexOf(modelName) == -1;
        }
    }
    void LoadABHandler(string ab, Action<UnityEngine.Object, string> loadedAB)
    {
        if (string.IsNullOrEmpty(ab))
        {
            return;
        }

        //正式服不带LOD
        string abName = ab;
        // The real name is resolved from ab before any suffix is added.
        string fullABName = AvatarManager.Manager<ResourcesManager>().ReturnRealName(abName);
        //衣服是第2级lod，贴图不组成
        if (mAvatarType == EAvatarType.GAME_AVATAR)
        {
            if (!IsTextureAB(abName))
            {
                abName = ab + "_lod1";
            }

            if(string.IsNullOrEmpty(fullABName))
            {              
                abName = ab;
            }
        }

        allABNames.Add(abName);
        if (IsTextureAB(abName))
        {
            string modelName = "";
            // The texture branch loads the texture's main model first when the part does not
            // already show it. It merges that model through ChangeCombineHandler and then loads
            // the texture, even if the model came back null.
            if (!string.IsNullOrEmpty(fullABName)
                && IsSameMainModelAB(abName, returnPart(fullABName), ref modelName))
            {
                AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(modelName, (GameObject obj, string abNameTex) =>
                {
                    if (obj != null)
                    {
                        ChangeCombineHandler(obj, abNameTex);
                    }
                    LoadTexture(ab, loadedAB);
                }, ELoadType.Async, false, "App", EResMode.ENoIns);
            }
            else
            {
                LoadTexture(ab, loadedAB);
            }
        }
        else
        {
            AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(ab, loadedAB, ELoadType.Async, false, "App", EResMode.ENoIns);
        }
    }

    void LoadTexture(string ab, Action<UnityEngine.Object, string> loadedAB)
    {
        // A null texture ends the chain, so the caller's callback, including any count step from
        // ExcuteLoaded, never runs. Otherwise the caller's callback runs before the texture
        // helper's Dress.
        AvatarManager.Manager<ResourcesManager>().LoadAsset<Texture2D>(ab, (objTex, abNameTex) =>
        {
            if (objTex == null)
                return;
            loadedAB(objTex, abNameTex);
            ChangeTextureHandler(objTex, abNameTex);
        }, ELoadType.Async, false, "App", EResMode.ENoIns);
    }

    void RaiseDressOverEvent()
    {
        // Without a target avatar, nothing is raised.
        if(dressOverEvent.AvatarObj == null)
        {
            return;
        }
        SetDressBodyColor(dressOverEvent.AvatarObj);
        EventManager.instance.Raise(dressOverEvent);
        //lua监听换装结束事件
        List<LuaFunction> luaDelegates = null;
        // After the C# event, each Lua function registered under LuaEventID.DressOverEvent is
        // called with the same avatar.
        if (EventManager.instance.GetEventHandler(LuaEventID.DressOverEvent, out luaDelegates))
        {
            foreach (LuaFunction action in luaDelegates)
            {
                action.Call(dressOverEvent.AvatarObj);
            }
        }
    }
    /// <summary>
    /// AB路径名字
    /// </summary>
    /// <param name="abName">Ab name.</param>
    /// <param name="isNeedFullABName">If set to <c>true</c> is need full A.</param>
    public string returnPart(string abName,bool isNeedFullABName=false)
    {
        // Takes the second-to-last path segment for models and the fourth-to-last for textures.
        // For example, "root/shirt/m" gives "shirt", and "root/shirt/texture/red/f" also gives
        // "shirt". The path must have at least 2 or 4 segments.
        string[] abs = abName.Split('/');
        int index = 2;
        if(IsTextureAB(abName, isNeedFullABName))
        {
            index = 4;
        }
        return abs[abs.Length - index];
    }
    /// <summary>
    /// 设置body材质颜色
    /// </summary>
    /// <param name="avatar"></param>
    private void SetDressBodyColor(GameObject avatar)
    {
        if (avatar == null)
        {
            return;
        }
        SkinnedMeshRenderer smr = avatar.GetComponent<SkinnedMeshRenderer>();
        if (smr == null)
        {
            return;
        }
        // The materials property returns the renderer's own instances. Only materials whose name
        // contains "Body" get the current face color (when a face entry exists) and a rim strength
        // of 0.
        Material[] mats = smr.materials;
        if (mats == null)
        {
            return;
        }
        for (int i = 0; i < mats.Length; i++)
        {
            Material mat = mats[i];
            if (mat == null)
            {
                continue;
            }
            if (!mat.name.Contains("Body"))
            {
                continue;
            }
            if (AvatarTextureManager.instance[EMenuType.face] != null)
            {
                mat.SetColor(AvatarTexture.GetColorID(EMenuType.face), AvatarTextureManager.instance[EMenuType.face].Color);
            }
            mat.SetFloat("_RimStrength", 0);
        }
    }

    /// <summary>
    /// Mesh is handled only by Excute; ExcuteLoaded gives it no handler.
    /// </summary>
    public enum ChangeType
    {
        Additive,//角色打开界面，附加件的换肤（发饰、眼镜、头饰）
        Texture,//女角色换期间的贴图
        Combine,//服饰合并贴图
        Mesh,//游戏内换装
    }
}
