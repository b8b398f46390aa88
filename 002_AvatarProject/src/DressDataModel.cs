/*
 * Holds the current user's outfit as a list of part-name/model-name entries and builds it from the
 * user's material data, a dress JSON string or a local file. The parts, defaultDress and unDress
 * arrays are parallel, with 11 entries each and indexed by casting a DressType to int, so
 * SetDressData and AvatarToData map type i to parts[i]. Edits go through SetDressData and are
 * pushed out by raising a save event. Reading through the DressData property rebuilds the data
 * from user info whenever it has been cleared.
 */
using AvatarProject;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public class DressDataModel
{
    /// <summary>
    /// Holds the raw JSON last taken from user info, the local file or SetDressJson, and is what
    /// the old upload path posts.
    /// </summary>
    public string DRESS_JSONDATA { get; private set; }
    private DressData dressData;

    //服饰部件名字
    public readonly string[] parts = new string[] { "shirt", "pants", "suit", "headwear", "hair", "shoes", "socks", "glasses", "eye","bgcolor","baldric" };
    //默认的服饰
    private string[] defaultDress = new string[] { "SX0012Z_000", "KX0010Z_000", "", "", "F001G", "", "", "", "", "", ""};
    //卸掉服饰使用的值
    public string[] unDress = new string[] { "", "", "", "headwear0", "F000G", "shoes0", "socks0", "Glasses0", "", "", "baldric0" };

    //本地数据存储路径
    private readonly string DRESS_DATAPATH = Application.persistentDataPath + "/newDress.json";

    /// <summary>
    /// The getter rebuilds from the current user's info after ClearData has set the field to null.
    /// </summary>
    public DressData DressData
    {
        get
        {
            if (dressData == null)
            {
                Init();
            }
            return dressData;
        }
        set
        {
            dressData = value;
        }
    }

    public DressDataModel()
    {
        Init();
    }

    /// <summary>
    /// Passing the current user's uid makes SetDressPartData take the material and dress string
    /// from that user's info.
    /// </summary>
    private void Init()
    {
        SetDressPartData(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(), MonoSingleton<AvatarManager>.instance.UserInfo.material, MonoSingleton<AvatarManager>.instance.UserInfo.dress);
    }


    /// <summary>
    /// Missing trailing entries are padded with defaults. For example, with 9 entries the loop runs
    /// twice and sets types 9 and 10 to defaultDress[9] and defaultDress[10].
    /// </summary>
    private void ValidateDressData()
    {
        DressDataEntry[] tempData = GetDressPartData();
        if(tempData.Length < parts.Length)
        {
            for(int i = 0;i<parts.Length - tempData.Length;i++)
            {
                SetDressData((DressType)(tempData.Length + i), defaultDress[(tempData.Length + i)]);
            }
        }
        // When neither shirt nor pants is set, a suit is kept only if the dress config lists it
        // under type 2. Otherwise the default shirt and pants are restored and uploaded.
        if (string.IsNullOrEmpty(GetCurDressName(DressDataMgr.SHIFT)) && string.IsNullOrEmpty(GetCurDressName(DressDataMgr.PANTS)))
        {
            string sc = GetCurDressName("suit");
            if (string.IsNullOrEmpty(sc) || !DressDataMgr.Instance.HaveDress(2, sc))
            {
                SetDressData(DressType.Shirt, defaultDress[0]);
                SetDressData(DressType.Pants, defaultDress[1]);
                SendDataToServer();
            }
        }
        else {
            bool needUpdate = false;
            if (string.IsNullOrEmpty(GetCurDressName(DressDataMgr.SHIFT)) || !DressDataMgr.Instance.HaveDress(0, GetCurDressName(DressDataMgr.SHIFT)))
            {
                SetDressData(DressType.Shirt, defaultDress[0]);
                needUpdate = true;
            }
            // A pants value equal to the bare "KX0010Z" is also replaced by the default, which
            // carries the "_000" suffix.
            if (string.IsNullOrEmpty(GetCurDressName(DressDataMgr.PANTS)) || !DressDataMgr.Instance.HaveDress(1, GetCurDressName(DressDataMgr.PANTS))|| string.Equals(GetCurDressName(DressDataMgr.PANTS),"KX0010Z"))
            {
                SetDressData(DressType.Pants, defaultDress[1]);
                needUpdate = true;
            }
            if(needUpdate)
            {
                SendDataToServer();
            }
        }
    }

    public void SendDataToServer()
    {
        SendDataToServerNew();
    }

    public void SendDataToServerNew(Action<string> _callback = null) {
        // Does nothing when there is no data. Otherwise it only raises a Dress save event and
        // leaves the upload to whoever handles it.
        if (null == dressData || dressData.dressDatas == null) { return; }
        PF_SaveDataToSvrEvent evt = new PF_SaveDataToSvrEvent();
        evt.type = EUploadDataType.Dress;
        EventManager.instance.Raise(evt);
    }

    public void SendDataToServerOld(Action<string> _callback = null)
    {
        //Avatar框架内请求
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("dress", DRESS_JSONDATA);
        if (null == _callback)
        {
            // With no callback given, a successful post refreshes the user info on the native
            // side.
            _callback = (str) => { CallNative.Instance.RefreshUserInfo(); };
        }
        HttpClient.instance.ReqPostHttp("/user/dress/edit", dic, _callback);
    }



    /// <summary>
    /// 获得model当前穿戴的部件编号
    /// </summary>
    /// <param name="partIndex"></param>
    /// <param name="userInfo"></param>
    /// <returns></returns>
    public string CurPartName(int partIndex, UserInfoMat userInfo)
    {
        // Reads the part directly from the given material by casting the index to DressType.
        return userInfo.GetVal((DressType)partIndex);
    }

    private DressData LoadFromFile()
    {
        // The material data wins when present and non-empty, unless the login flag is set.
        // Otherwise the user's dress JSON is used, then the local file, and null is returned if
        // the file is empty.
        if (MonoSingleton<AvatarManager>.instance.UserInfo.material == null || MonoSingleton<AvatarManager>.instance.UserInfo.material.IsEmpty() || NativeMsgManager.Instance.LoginFromMZ)
        {
            if (!string.IsNullOrEmpty(MonoSingleton<AvatarManager>.instance.UserInfo.dress))
            {

                DRESS_JSONDATA = MonoSingleton<AvatarManager>.instance.UserInfo.dress;
                return JsonMapper.ToObject<DressData>(DRESS_JSONDATA);
            }
            else
            {
                using (StreamReader sr = new StreamReader(DRESS_DATAPATH))
                {
                    DRESS_JSONDATA = sr.ReadToEnd();
                    if (DRESS_JSONDATA.Length > 0)
                    {
                        return JsonMapper.ToObject<DressData>(DRESS_JSONDATA);
                    }
                }
            }
        }
        else
        {
            return AvatarToData(MonoSingleton<AvatarManager>.instance.UserInfo.material);
        }
        return null;
    }

    /// <summary>
    /// 根据类型设置dressdata中数据
    /// </summary>
    /// <param name="type"></param>
    /// <param name="number"></param>
    public void SetDressData(DressType type, string number)
    {
        // Expects dressData to be non-null. When it has no entries yet, a one-entry array holding
        // just this part is created.
        if (dressData.dressDatas == null)
        {
            DressDataEntry[] newEntrys = new DressDataEntry[1];
            DressDataEntry newEntry = new DressDataEntry();
            newEntry.partName = parts[(int)type];
            newEntry.specificModel = number;
            newEntrys[0] = newEntry;
            dressData.dressDatas = newEntrys;
            return;
        }
        var entryList = new List<DressDataEntry>();
        entryList = dressData.dressDatas.ToList();
        // Every entry whose partName matches is updated, so duplicates all get the new value; a
        // new entry is appended only when none matched.
        bool hasNew = true;
        for (int i = 0; i < entryList.Count; i++)
        {
            if (entryList[i].partName == parts[(int)type])
            {
                entryList[i].specificModel = number;
                hasNew = false;
            }
        }
        if (hasNew)
        {
            var item = new DressDataEntry();
            item.partName = parts[(int)type];
            item.specificModel = number;
            entryList.Add(item);
        }
        dressData.dressDatas = entryList.ToArray();
    }

    /// <summary>
    /// 获得当前的所有服装状态
    /// </summary>
    /// <returns></returns>
    public DressDataEntry[] GetDressPartData()
    {
        // Returns null both when there is no data and when the data has no entries.
        if (dressData != null)
        {
            return dressData.dressDatas;
        }
        return null;
    }

    /// <summary>
    /// 初始化服装状态，没有的需要置为null
    /// material和dress任选其一传值
    /// </summary>
    /// <param name="material"></param>
    public void SetDressPartData(string uid, UserInfoMat material = null, string dress = null, bool isDressJsonData = false)
    {
        // For the current user, the material is always taken from user info, and the dress
        // argument is used only if it is not null. isDressJsonData skips this so a caller's JSON
        // is not overridden.
        if (uid.Equals(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString()) && false == isDressJsonData)
        {
            material = MonoSingleton<AvatarManager>.instance.UserInfo.material;
            dress = dress == null ? MonoSingleton<AvatarManager>.instance.UserInfo.dress : dress;
        }
        // A non-empty material takes priority over any dress JSON. An empty dress keeps the
        // existing data or starts an empty one.
        if (material != null && false == material.IsEmpty())
        {
            dressData = AvatarToData(material);
        }
        else if (string.IsNullOrEmpty(dress))
        {
            //使用最基本的数据
            if (dressData == null)
            {
                dressData = new DressData();
            }
        }
        else
        {
            if (dressData == null)
            {
                dressData = new DressData();
            }
            // The parsed JSON replaces whatever dressData held.
            dressData = JsonMapper.ToObject<DressData>(dress);
        }
    }

    /// <summary>
    /// 获得当前的装备名字
    /// </summary>
    /// <param name="partName"></param>
    /// <returns></returns>
    public string GetCurDressName(string partName)
    {
        // Returns "" for a missing part as well as for missing data; when a part appears twice,
        // the first entry wins.
        if (dressData == null || dressData.dressDatas == null)
        {
            return "";
        }
        for (int i = 0; i < dressData.dressDatas.Length; i++)
        {
            if (dressData.dressDatas[i].partName.Equals(partName))
            {
                return dressData.dressDatas[i].specificModel;
            }
        }
        return "";
    }

    public string GetDefaultName(int index)
    {
        return defaultDress[index];
    }

    public int GetTypeIndex(string part)
    {
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i].Equals(part))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 获得默认服装数量
    /// </summary>
    /// <returns></returns>
    public int GetDefaultCount()
    {
        // With the defaults shown, this returns 3 (shirt, pants and hair).
        int count = 0;
        for (int i = 0; i < defaultDress.Length; i++)
        {
            if (!string.IsNullOrEmpty(defaultDress[i]))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 设置为默认服装
    /// </summary>
    public void SetDressRevert()
    {
        // Every part is written, so parts whose default is "" are set to empty, and the result is
        // uploaded.
        for (int i = 0; i < defaultDress.Length; i++)
        {
            SetDressData((DressType)i, defaultDress[i]);
        }
        SendDataToServer();
    }

    /// <summary>
    /// 设置换装数据 并保存为用户数据
    /// </summary>
    /// <param name="jsonData"></param>
    public void SetDressJson(string jsonData)
    {
        // Replaces the model's data and also stores the JSON per uid in AvatarCreater for later
        // avatar builds.
        DRESS_JSONDATA = jsonData;
        dressData = JsonMapper.ToObject<DressData>(DRESS_JSONDATA);
        //本地存储 在保存个Avatar生成时使用
        AvatarManager.Manager<AvatarCreater>().SetLocalDressData(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(), DRESS_JSONDATA);
    }
    
    //把UserInfoMat中的数据转成DressData数据
    public DressData AvatarToData(UserInfoMat avatar)
    {
        // Produces exactly one entry per part in parts order, which is the layout that
        // IsDifferent's direct indexing relies on.
        DressData data = new DressData();
        data.dressDatas = new DressDataEntry[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            data.dressDatas[i] = new DressDataEntry();
            data.dressDatas[i].partName = parts[i];
            data.dressDatas[i].specificModel = avatar.GetVal((DressType)i);
        }
        return data;
    }

    /// <summary>
    /// Indexes dressDatas by position, so it matches the right part only when entries are in parts
    /// order, as AvatarToData builds them.
    /// </summary>
    public bool IsDifferent(int index, string name)
    {
        return !string.Equals(dressData.dressDatas[index].specificModel, name);
    }
    /// <summary>
    /// 清除数据
    /// </summary>
    public void ClearData()
    {
        // Afterwards, GetCurDressName returns "" and the DressData getter rebuilds from user info.
        if (null != dressData)
        {
            dressData.dressDatas = null;
        }
        dressData = null;
    }
}
