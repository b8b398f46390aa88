/*
 * Tracks paging per material type for the material list endpoint and posts each request. The reply
 * is parsed here and handed to BackDataMgr, which caches it and raises BackDataEvent. BackDataMgr
 * reads and resets the two dictionaries directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class BackDataNetMgr
{
    public MODULETYPE CurModuleType { get; private set; }
    public SERVERMATTYPE CurDressType { get; private set; }
    /// <summary>
    /// Per type, whether the server reported more pages; false stops further requests for that
    /// type.
    /// </summary>
    public Dictionary<SERVERMATTYPE, bool> matMoreDic;
    /// <summary>
    /// Per type, the page number last sent to the server.
    /// </summary>
    public Dictionary<SERVERMATTYPE, int> matPageDic;

    public BackDataNetMgr()
    {
        CurModuleType = MODULETYPE.NONE;
        CurDressType = SERVERMATTYPE.NONE;
        matMoreDic = new Dictionary<SERVERMATTYPE, bool>();
        matPageDic = new Dictionary<SERVERMATTYPE, int>();
    }

    /// <summary>
    /// 获取装扮背景列表数据
    /// </summary>
    /// <param name="moduleType"></param>
    /// <param name="page"></param>
    /// <param name="limit"></param>
    public void GetMaterialList(MODULETYPE moduleType, SERVERMATTYPE dressType, int page = 0, int limit = 50)
    {
        // The first call for a type registers page 1, and each later call made while more is true
        // advances the page: 1, then 2, then 3. Once more is false, the call returns without a
        // request.
        if (matMoreDic.ContainsKey(dressType))
        {
            if (matMoreDic[dressType])
            {
                matPageDic[dressType]++;
            }
            else
            {
                return;
            }
        }
        else
        {
            matMoreDic.Add(dressType, true);
            matPageDic.Add(dressType, 1);
        }
        Dictionary<string, string> mParams = new Dictionary<string, string>();
        // moduleId is sent as the enum's integer value and type as its name, e.g.
        // SERVERMATTYPE.HAT becomes "HAT".
        mParams.Add("moduleId", ((int)moduleType).ToString());
        mParams.Add("type", dressType.ToString());
        mParams.Add("page", matPageDic[dressType].ToString());
        mParams.Add("limit", limit.ToString());
        HttpClient.instance.ReqPostHttp("/material/list/v1", mParams, MaterialListRes);
    }

    /// <summary>
    /// dataType = BACKDATA的json字符串
    /// </summary>
    /// <param name="json"></param>
    private void MaterialListRes(string json)
    {
        DebugHelper.Log(json);
        BackRES data = JsonUtility.FromJson<BackRES>(json);
        if (data.code == 200)
        {
            // An empty or missing list returns early, leaving the more flag unchanged and raising
            // no event.
            if (data.data == null || data.data.Count <= 0)
            {
                return;
            }
            SERVERMATTYPE type = AvatarManager.Manager<BackDataMgr>().GetMatType(data.data);
            // The flag is set for the type of the first returned item, which is not necessarily
            // the type that was requested.
            matMoreDic[type] = data.more;

            AvatarManager.Manager<BackDataMgr>().AddBackData(data.data);
        }
    }
}
