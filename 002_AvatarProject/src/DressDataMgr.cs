/*
 * Keeps one shared cache of instantiated clothing objects and their skinned mesh renderers, keyed
 * by a user id followed by a part name (uid "1001" and part "shirt" give "1001shirt"), together
 * with the dress and action configs loaded from asset bundles. Init clears the caches, starts the
 * async config loads, subscribes to account changes and builds the dress model, which in turn
 * loads the default shirt and pants. DressDic and DressSkinnedMeshDic are kept in step: every add,
 * replace or remove touches both under the same key. The wardrobe lookups at the end read DressSO,
 * so they depend on the dress config load having finished.
 */
using AvatarProject;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DressDataMgr
{
    /// <summary>
    /// Created lazily by Instance on first access; no thread synchronization is done.
    /// </summary>
    private static DressDataMgr instance;
    /// <summary>
    /// Created lazily by the DressModel getter. Dispose sets it to null, so the next DressModel
    /// access builds a fresh model from the current user info.
    /// </summary>
    private DressDataModel mDressModel;

    /// <summary>
    /// Used both as a part name and, with an empty uid, as the full cache key for the default
    /// shirt.
    /// </summary>
    public const string SHIFT = "shirt";
    public const string PANTS = "pants";

    /// <summary>
    /// These two names are the asset names passed to LoadAsset; UnLoadDressData unloads their
    /// lower-cased forms as bundle names.
    /// </summary>
    public const string AllDressSO = "AllDressSO";//人型图标配置文件
    public const string AllActionSO = "AllActionSO_04";//动作配置文件
    public static DressDataMgr Instance
    {
        get
        {
            if (instance == null)
                instance = new DressDataMgr();
            return instance;
        }
    }
    public DressDataModel DressModel
    {
        get
        {
            if (mDressModel == null)
                mDressModel = new DressDataModel();
            return mDressModel;
        }
    }
    public AllDressSO DressSO { get; private set; }//衣服配置
    public AllActionSO ActionSO { get; private set; }//动作配置
    public GameObject DefaultShirt { get; private set; }
    public GameObject DefaultPants { get; private set; }
    //所有衣服对象用于替换使用，使用一个map<string,GameObject>存储，key值为uid+partName
    private Dictionary<string, GameObject> DressDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Holds, per cache key, the renderers found under the cached object, including inactive
    /// children, so callers can reach them without searching the hierarchy again.
    /// </summary>
    public Dictionary<string, SkinnedMeshRenderer[]> DressSkinnedMeshDic
    {
        get
        {
            return mDressSkinnedMeshDic;
        }
        private set
        {
            mDressSkinnedMeshDic = value;
        }
    }

    private Dictionary<string, SkinnedMeshRenderer[]> mDressSkinnedMeshDic = new Dictionary<string, SkinnedMeshRenderer[]>();

    /// <summary>
    /// 拼接key值，存储衣服gameobject
    /// </summary>
    /// <param name="part"></param>
    /// <param name="uid"></param>
    /// <param name="temp"></param>
    public void AddDressDicItem(string part, string uid, GameObject temp, bool isRemoveLastOne = true)
    {
        // Builds the key with the same uid-then-part order as every other lookup here; the
        // renderers are collected before the dictionaries are touched.
        string key = string.Format("{0}{1}", uid, part);
        var meshs = temp.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        if (DressDic.ContainsKey(key))
        {
            // RemoveDressDicItem destroys the old object and drops both entries, and the indexer
            // assignments below then re-add the key. With isRemoveLastOne false, or an empty uid
            // (RemoveDressDicItem returns early on it), the old object is only overwritten in the
            // map and not destroyed.
            if (isRemoveLastOne)
            {
                RemoveDressDicItem(part, uid);
            }
            DressDic[key] = temp;
            DressSkinnedMeshDic[key] = meshs;
            return;
        }
        DressDic.Add(key, temp);
        DressSkinnedMeshDic.Add(key, meshs);
    }

    /// <summary>
    /// 根据uid和partName获得对应的gameobject
    /// </summary>
    /// <param name="part"></param>
    /// <param name="uid"></param>
    /// <returns></returns>
    public GameObject GetDressItem(string part, string uid)
    {
        // Returns null when nothing is cached for this uid and part, including the case where the
        // part was never loaded.
        string key = string.Format("{0}{1}", uid, part);
        if (DressDic.ContainsKey(key))
        {
            return DressDic[key];
        }
        return null;
    }

    public SkinnedMeshRenderer[] GetDressSkinnedMesh(string part, string uid)
    {
        // Reads the renderer array stored by AddDressDicItem for this key, or null if none.
        string key = string.Format("{0}{1}", uid, part);
        if (DressSkinnedMeshDic.ContainsKey(key))
        {
            return DressSkinnedMeshDic[key];
        }
        return null;
    }
    /// <summary>
    /// 删除该角色的衣服实例，在切换角色的时候需要触发
    /// </summary>
    public void RemoveAllDress(string uid)
    {
        // An empty uid would match every key, so it is rejected here. For the same reason, the
        // defaults cached under an empty uid are never removed by this method.
        if (string.IsNullOrEmpty(uid))
        {
            return;
        }
        List<string> removeList = new List<string>();
        foreach (var item in DressDic)
        {
            // Matches keys made of this uid followed by a known part name, so every part cached
            // under this uid is removed. The keys are collected first because DressDic can't be
            // changed while it is being enumerated.
            if (item.Key.StartsWith(uid, StringComparison.Ordinal) && GetTypeIndex(item.Key.Substring(uid.Length)) != -1)
            {
                removeList.Add(item.Key);
                CommonTools.DestoryObject(item.Value);
                DressSkinnedMeshDic.Remove(item.Key);
            }
        }
        foreach (var item in removeList)
        {
            DressDic.Remove(item);
        }
        removeList.Clear();
    }

    public void RemoveDressDic(string part, string uid)
    {
        // Removes the cached object only when the model currently has a value for this part.
        if (!string.IsNullOrEmpty(DressModel.GetCurDressName(part)))
        {
            RemoveDressDicItem(part, uid);
        }
    }

    public  void RemoveDressDicItem(string part, string uid)
    {
        // Returns early on an empty uid, so the default shirt and pants (cached with uid "") are
        // never destroyed through this path.
        if(string.IsNullOrEmpty(uid))
        {
            return;
        }
        string key = string.Format("{0}{1}", uid, part);
        if (!DressDic.ContainsKey(key))
        {
            return;
        }
        CommonTools.DestoryObject(DressDic[key]);
        DressDic.Remove(key);
        DressSkinnedMeshDic.Remove(key);
    }


    /// <summary>
    /// Because the defaults are cached with uid "", their keys equal SHIFT and PANTS, which is what
    /// the ContainsKey checks below test.
    /// </summary>
    public void LoadDefaultPart() {

        if (DressDic == null) { return; }
        if (false == DressDic.ContainsKey(SHIFT))
        {
            string defaultName = DressModel.GetDefaultName(0);
            string abName;
            // The asset name is the default name up to its first underscore. For example,
            // "SX0012Z_000" loads "SX0012Z", and a name with no underscore is used whole.
            if (defaultName.IndexOf("_") != -1)
            {
                abName = defaultName.Substring(0, defaultName.IndexOf("_"));
            }
            else
            {
                abName = defaultName;
            }

            AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(abName, (shirt, loadedName) =>
            {
                //缓存默认的上衣，在数据为空时显示
                DefaultShirt = GameObject.Instantiate(shirt);
                AddDressDicItem(SHIFT, "", DefaultShirt,false);
                // Each callback raises the loaded-over event only if the other part is already
                // cached, so when both loads run, the one that finishes second raises it.
                if (DressDic.ContainsKey(PANTS))
                {
                    EventManager.instance.Raise(eSimpleEventID.AvatarDress_LoadedOver);
                }
                // The default is cached hidden, so it is only shown when something activates it.
                DefaultShirt.CustomSetActive(false);
            }, ELoadType.Async, false, "App", EResMode.ENoIns);
        }
        if (false == DressDic.ContainsKey(PANTS))
        {
            string defaultName = DressModel.GetDefaultName(1);
            string abName;
            if (defaultName.IndexOf("_") != -1)
            {
                abName = defaultName.Substring(0, defaultName.IndexOf("_"));
            }
            else
            {
                abName = defaultName;
            }

            // Mirrors the shirt branch using default index 1.
            AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(abName, (pants, loadedName) =>
            {
                //缓存默认的裤子，在数据为空时显示
                DefaultPants = GameObject.Instantiate(pants);
                AddDressDicItem(PANTS, "", DefaultPants, false);
                if (DressDic.ContainsKey(SHIFT))
                {
                    EventManager.instance.Raise(eSimpleEventID.AvatarDress_LoadedOver);
                }
                DefaultPants.CustomSetActive(false);
            }, ELoadType.Async, false, "App", EResMode.ENoIns);
        }
    }

    /// <summary>
    /// Set by InitDressDataModel, true when the model holds a non-empty "suit" value.
    /// </summary>
    public bool IsSuit { get; set; }

    /// <summary>
    /// The caches are cleared without destroying their objects. RemoveListener before AddListener
    /// keeps repeated Init calls from registering the handler twice.
    /// </summary>
    public void Init()
    {
        DressDic.Clear();
        DressSkinnedMeshDic.Clear();
       
        LoadDressData();
        EventManager.instance.RemoveListener(eSimpleEventID.UserInfo_AccountChange, AccountChangeHandler);
        EventManager.instance.AddListener(eSimpleEventID.UserInfo_AccountChange, AccountChangeHandler);
        InitDressDataModel();
    }

    public void LoadDressData()
    {
        // Each config is requested only when it is not already held. UnLoadDressData nulls both so
        // that a later call loads them again.
        if (DressSO == null)
        {
            AvatarManager.Manager<ResourcesManager>().LoadAsset<AllDressSO>(AllDressSO, OnLoadDressConf, ELoadType.Async, false, "App", EResMode.ENoIns);
        }
        if (ActionSO == null)
        {
            AvatarManager.Manager<ResourcesManager>().LoadAsset<AllActionSO>(AllActionSO, OnLoadActionConf, ELoadType.Async, false, "App", EResMode.ENoIns);
        }
    }

    public void UnLoadDressData()
    {
        AvatarManager.Manager<ResourcesManager>().UnloadBundle(AllDressSO.ToLower(), false);
        AvatarManager.Manager<ResourcesManager>().UnloadBundle(AllActionSO.ToLower(), false);
        DressSO = null;
        ActionSO = null;
    }

    /// <summary>
    /// Dispose destroys all cached objects and drops the model. InitDressDataModel then rebuilds
    /// the model from the new account's user info and reloads the defaults before the current
    /// user's avatar context is reset.
    /// </summary>
    private void AccountChangeHandler(AvatarEvent e)
    {
        //要清除当前的数据在重新进行初始化
        DebugHelper.Log("DressDataMgr AccountChangeHandler");
        Dispose();
        InitDressDataModel();
        //重置当前的数据
        var currentContext = AvatarManager.Manager<AvatarCreater>().GetContext(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString());
        if(currentContext != null)
        {
            currentContext.ExcuteDefault(null);
        }
    }

    /// <summary>
    /// Destroys every cached object, including the defaults, and clears both dictionaries and the
    /// model's data.
    /// </summary>
    public void Dispose()
    {
        if(DressDic!=null)
        {
            var enumerator = DressDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                CommonTools.DestoryObject(enumerator.Current.Value);
            }
            DressDic.Clear();
            DressSkinnedMeshDic.Clear();

            if ((mDressModel != null))
            {
                mDressModel.ClearData();
            }
            mDressModel = null;
        }
    }

    /// <summary>
    /// Reading DressModel here creates the model if it was disposed, so this also serves as the
    /// rebuild step after Dispose.
    /// </summary>
    public void InitDressDataModel()
    {
        if (string.IsNullOrEmpty(DressModel.GetCurDressName("suit")))
        {
            IsSuit = false;
        }
        else
        {
            IsSuit = true;
        }
		LoadDefaultPart();
    }

    [LuaInterface.NoToLua]
    public void EmbeedInNativeInitData()
    {
        //外嵌模式初始化数据
        InitDressDataModel();
        DebugHelper.Log("Init Data Model After Get userinfo");
        // Adds 3 to the startup counter, alongside the 1 added by each config load.
        NativeMsgManager.Instance.InitUnityCount.IncreaseRaiseTime(3);
    }

    private void OnLoadDressConf(UnityEngine.Object arg1,string arg2)
    {
        DressSO = arg1 as AllDressSO;
        DebugHelper.Log("加载Dress Config成功");
        // Each of the two config loads adds one to InitUnityCount (with the 3 of
        // EmbeedInNativeInitData, 5 opens the app).
        AvatarProject.NativeMsgManager.Instance.InitUnityCount.IncreaseRaiseTime(1);
    }

    private void OnLoadActionConf(UnityEngine.Object arg1, string arg2)
    {
        // Only action type 0 is reordered, ascending by OrderInUI; the sorted copy replaces the
        // array inside the loaded config object.
        ActionSO = arg1 as AllActionSO;
        //动作按照OrderInUI排序
        List<ActionConfig> actionOrderList = new List<ActionConfig>(ActionSO.ActionTypes[0].Actions);
        actionOrderList.Sort((ActionConfig x, ActionConfig y) => { return x.OrderInUI.CompareTo(y.OrderInUI); });
        ActionSO.ActionTypes[0].Actions = actionOrderList.ToArray();

        DebugHelper.Log("加载Action Config 成功");
        AvatarProject.NativeMsgManager.Instance.InitUnityCount.IncreaseRaiseTime(1);
    }

    public int GetActionCount(int actionIndex)
    {
        // Requires ActionSO to be loaded and actionIndex to be within ActionTypes.
        return ActionSO.ActionTypes[actionIndex].Actions.Length;
    }

    //获得动作配置文件
    public ActionConfig GetActionConfig(string name)
    {
        // The name is upper-cased before an exact comparison, so only FBXName values stored in
        // upper case can match. Only action type 0 is searched, and the result is null when
        // nothing matches.
        name = name.ToUpper();
        ActionTypeConfig actionTypes = ActionSO.ActionTypes[0];
        for (int i = 0; i < actionTypes.Actions.Length; i++)
        {
            if (actionTypes.Actions[i].FBXName.Equals(name))
            {
                return actionTypes.Actions[i];
            }
        }
        return null;
    }

    #region 衣柜面板

    public string GetDefaultPart(int index)
    {
        return DressModel.GetDefaultName(index);
    }
    /// <summary>
    /// 数据的编号匹配类型索引
    /// </summary>
    /// <param name="part"></param>
    /// <returns></returns>
    public int GetTypeIndex(string part)
    {
        // Same lookup as DressDataModel.GetTypeIndex, read through DressModel, which may create
        // the model. RemoveAllDress uses it to check that a key's suffix is a real part name.
        for (int i = 0; i < DressModel.parts.Length; i++)
        {
            if (DressModel.parts[i].Equals(part))
            {
                return i;
            }
        }
        return -1;
    }

    public bool HaveDress(int dressIndex, string name)
    {
        bool have = false;
        // Before the dress config is loaded, every name counts as owned, so validation done at
        // that point keeps the stored values.
        if (DressSO == null || DressSO.DressTypes[dressIndex] == null)
        {
            return true;
        }

        foreach (var item in DressSO.DressTypes[dressIndex].Dresses)
        {
            if (item.IconName.Equals(name))
            {
                have = true;
                break;
            }
        }


        return have;
    }

    /// <summary>
    /// 衣柜
    /// 根据当前IconName判断对应的模型的名字
    /// </summary>
    /// <param name="dress"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public string GetPrefabName(int dress, string name)
    {
        // Falls back to returning the icon name itself when no dress of this type has it.
        for (int i = 0; i < DressSO.DressTypes[dress].Dresses.Length; i++)
        {
            if (DressSO.DressTypes[dress].Dresses[i].IconName.Equals(name))
            {
                return DressSO.DressTypes[dress].Dresses[i].PrefabName;
            }
        }
        return name;
    }

    /// <summary>
    /// 根据IconName 获得DressType
    /// </summary>
    /// <param name="iconName"></param>
    /// <returns></returns>
    public DressType GetDressTypeByName(string iconName)
    {
        // DressType.Count serves as the not-found value, both when the config is missing and when
        // no dress in any type has this icon name.
        if (DressSO == null)
        {
            DebugHelper.LogError("DressSO is null!");
            return DressType.Count;
        }
        for (int i = 0; i < DressSO.DressTypes.Length; i++)
        {
            DressTypeConfig dressConfig = DressSO.DressTypes[i];
            for (int k = 0; k < dressConfig.Dresses.Length; k++)
            {
                if (dressConfig.Dresses[k].IconName.Equals(iconName))
                {
                    return dressConfig.DressType;
                }
            }
        }
        return DressType.Count;
    }


    #endregion

}
