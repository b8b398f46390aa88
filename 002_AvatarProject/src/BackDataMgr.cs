/*
 * Keeps a client-side cache of server material lists and downloaded sprites per SERVERMATTYPE, and
 * converts between the server type, dress slot and menu enums. MaterialListReq either raises a
 * BackDataEvent at once, when BackDataNetMgr has recorded that no more pages exist, or asks
 * BackDataNetMgr to fetch the next page. The reply comes back through AddBackData, which appends
 * to the cache and raises the same event. Listeners then read the cached list with GetBackData or
 * GetDataByKey. ClearDic drops one type's list and rewinds its paging counters, so the next
 * request starts again from page 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class BackDataMgr : IManager
{
    /// <summary>
    /// Owns the paging state (matMoreDic, matPageDic) that MaterialListReq and FirstPage read and
    /// ClearDic resets.
    /// </summary>
    private BackDataNetMgr netMgr;
    /// <summary>
    /// Cached materials per type, grown one page at a time by AddBackData; HAT and MASK lists start
    /// with one synthetic entry ahead of the server items.
    /// </summary>
    private Dictionary<SERVERMATTYPE, List<BackData>> allDataDic;
    /// <summary>
    /// Downloaded sprites, grouped by netMgr.CurDressType at request time and looked up by sprite
    /// name so the same image isn't fetched twice.
    /// </summary>
    private Dictionary<SERVERMATTYPE, List<Sprite>> allSpriteDic;

    #region 继承父类的方法
    void IManager.Clear()
    {

    }

    void IManager.LatedUpdate()
    {

    }

    void IManager.Reset()
    {

    }

    void IManager.Update()
    {

    }

    /// <summary>
    /// All three objects are created here, so every other method needs Init to have run first.
    /// </summary>
    void IManager.Init()
    {
        netMgr = new BackDataNetMgr();
        allDataDic = new Dictionary<SERVERMATTYPE, List<BackData>>();
        allSpriteDic = new Dictionary<SERVERMATTYPE, List<Sprite>>();
    }
    #endregion

    /// <summary>
    /// Empties both caches but leaves netMgr's more flags and page numbers as they were; ClearDic
    /// is the per-type reset.
    /// </summary>
    public void Dispose()
    {
        allDataDic.Clear();
        allSpriteDic.Clear();
    }

    /// <summary>
    /// Called with each parsed page from BackDataNetMgr. The type of the whole page is taken from
    /// its first item, so a page is treated as holding a single type.
    /// </summary>
    public void AddBackData(List<BackData> datas)
    {
        // An empty page is logged and dropped without raising an event.
        if (datas.Count <= 0)
        {
            DebugHelper.LogError("没有该类型数据！");
            return;
        }
        // Enum.Parse throws if the first item's type string is not a SERVERMATTYPE name.
        SERVERMATTYPE type = GetMatType(datas);
        //头饰与头发是同一类型
        if (allDataDic.ContainsKey(type))
        {
            // Later pages append to the existing list, keeping server order.
            allDataDic[type].AddRange(datas);
        }
        else if (type == SERVERMATTYPE.HAT)
        {
            // The first HAT page gets a synthetic item with a fixed key at index 0; later pages
            // append after it, so it stays at the front.
            BackData noneData = new BackData();
            noneData.key = "F000G";
            noneData.type = "HAT";
            allDataDic.Add(type, new List<BackData>() { noneData });
            allDataDic[type].AddRange(datas);
        }
        else if (type == SERVERMATTYPE.MASK)
        {
            // As for HAT: the first MASK page is prefixed with one fixed-key entry.
            BackData noneData = new BackData();
            noneData.key = "Glasses0";
            noneData.type = "MASK";
            allDataDic.Add(type, new List<BackData>() { noneData });
            allDataDic[type].AddRange(datas);
        }
        else
            allDataDic.Add(type, datas);
        //触发事件
        BackDataEvent e = new BackDataEvent();
        // Raised for every non-empty page, including the first, so listeners refresh from
        // GetBackData(type).
        e.sERVERMATTYPE = type;
        EventManager.instance.Raise(e);
    }

    public List<BackData> GetBackData(SERVERMATTYPE type)
    {
        // Throws KeyNotFoundException if no page of this type has been added yet, or after
        // ClearDic removed it.
        return allDataDic[type];
    }

    /// <summary>
    /// 获取背景数据
    /// </summary>
    /// <param name="moduleType"></param>
    /// <param name="dressType"></param>
    public void MaterialListReq(MODULETYPE moduleType, SERVERMATTYPE dressType)
    {
        //服务器已无更多数据，直接使用客户端缓存的数据
        if (netMgr.matMoreDic.ContainsKey(dressType) && !netMgr.matMoreDic[dressType])
        {
            // The server reported no further pages, so the cached list is re-announced without a
            // request. A type never requested has no matMoreDic entry and takes the network path
            // instead.
            BackDataEvent e = new BackDataEvent();
            e.sERVERMATTYPE = dressType;
            EventManager.instance.Raise(e);
        }
        else
        {
            //进入请求数据流程
            netMgr.GetMaterialList(moduleType, dressType);
        }
    }

    /// <summary>
    /// 首页显示时，可用该方法判断是否展示 loadingUI 
    /// </summary>
    /// <param name="sERVERMATTYPE"></param>
    /// <returns></returns>
    public bool FirstPage(SERVERMATTYPE sERVERMATTYPE)
    {
        // matPageDic holds the last page sent, so this is true right after the first request for a
        // type, or the first after ClearDic. It throws if the type was never requested.
        return netMgr.matPageDic[sERVERMATTYPE] == 1;
    }

    /// <summary>
    /// 根据标识key，获取到BackData对象
    /// </summary>
    /// <param name="type"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public BackData GetDataByKey(SERVERMATTYPE type,string key)
    {
        // Linear search that returns the first entry with a matching key, or null if none matches.
        // GetBackData throws first if the type has no cached list.
        List<BackData> datas = GetBackData(type);
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].key.Equals(key))
            {
                return datas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// BackData的类型是字符串名称，根据名称解析为SERVERMATTYPE类型
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public SERVERMATTYPE GetMatType(BackData data)
    {
        // Enum.Parse here is case-sensitive and throws ArgumentException for unknown names, e.g.
        // "hat" fails where "HAT" succeeds.
        return (SERVERMATTYPE)Enum.Parse(typeof(SERVERMATTYPE), data.type);
    }

    /// <summary>
    /// 根据后台数据的List<BackData>解析为SERVERMATTYPE
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public SERVERMATTYPE GetMatType(List<BackData> datas)
    {
        // Reads only datas[0], so an empty list throws ArgumentOutOfRangeException; AddBackData
        // checks the count before calling.
        return (SERVERMATTYPE)Enum.Parse(typeof(SERVERMATTYPE), datas[0].type);
    }

    public int GetIdByName(SERVERMATTYPE type,string name)
    {
        // Stays -1 when the type has no cached list or no key matches. Unlike GetDataByKey, this
        // never throws for a missing type.
        int dressId = -1;
        List<BackData> data;
        if (allDataDic.TryGetValue(type, out data))
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].key.Equals(name))
                {
                    dressId = data[i].id;
                    break;
                }
            }
        }
        return dressId;
    }

    /// <summary>
    /// 部位选择类型转SERVERMATTYPE
    /// </summary>
    /// <param name="dressIndex"></param>
    /// <returns></returns>
    public SERVERMATTYPE GetSERVERMATTYPE(int dressIndex)
    {
        // Index 9 has no case, so 9, like any value outside 0-8 and 10, yields NONE.
        switch (dressIndex)
        {
            case 0:
                return SERVERMATTYPE.SHIRT;
            case 1:
                return SERVERMATTYPE.PANTS;
            case 2:
                return SERVERMATTYPE.SUIT;
            case 3:
                return SERVERMATTYPE.HEADWEAR;
            case 4:
                return SERVERMATTYPE.HAIR;
            case 5:
                return SERVERMATTYPE.SHOES;
            case 6:
                return SERVERMATTYPE.SOCKS;
            case 7:
                return SERVERMATTYPE.GLASSES;
            case 8://眼珠
                return SERVERMATTYPE.PUPIL;
            case 10://勋章
                return SERVERMATTYPE.ORNAMENT;
            default:
                return SERVERMATTYPE.NONE;
        }
    }

    /// <summary>
    /// serverMatTyoe转DressType
    /// </summary>
    /// <param name="mType"></param>
    /// <returns></returns>
    public DressType GetDressType(SERVERMATTYPE mType)
    {
        // HAT shares the Hair slot and MASK the Glasses slot, matching the shared-type comment in
        // AddBackData. Any unlisted type, NONE included, falls to BgColor.
        switch (mType)
        {
            case SERVERMATTYPE.SHIRT:
                return DressType.Shirt;
            case SERVERMATTYPE.PANTS:
                return DressType.Pants;
            case SERVERMATTYPE.SUIT:
                return DressType.Suit;
            case SERVERMATTYPE.HEADWEAR:
                return DressType.Headwear;
            case SERVERMATTYPE.HAIR:
                return DressType.Hair;
            case SERVERMATTYPE.SHOES:
                return DressType.Shoes;
            case SERVERMATTYPE.SOCKS:
                return DressType.Socks;
            case SERVERMATTYPE.GLASSES:
                return DressType.Glasses;
            case SERVERMATTYPE.PUPIL:
                return DressType.Eye;
            case SERVERMATTYPE.ORNAMENT:
                return DressType.Baldric;
            case SERVERMATTYPE.HAT:
                return DressType.Hair;
            case SERVERMATTYPE.MASK:
                return DressType.Glasses;
            default:
                return DressType.BgColor;
        }
    }

    public AvatarProject.EMenuType GetMenuType(SERVERMATTYPE mType)
    {
        // Only face-detail types map to a menu; everything else, NONE included, gives bgcolor.
        switch (mType)
        {
            case SERVERMATTYPE.EYELID:
                return AvatarProject.EMenuType.eyelid;
            case SERVERMATTYPE.EYELASH:
                return AvatarProject.EMenuType.eyelash;
            case SERVERMATTYPE.LENTIGO:
                return AvatarProject.EMenuType.lentigo;
            case SERVERMATTYPE.LIPSTICK:
                return AvatarProject.EMenuType.lipstick;
            case SERVERMATTYPE.BLUSH:
                return AvatarProject.EMenuType.blush;
            case SERVERMATTYPE.EYESHADOW:
                return AvatarProject.EMenuType.eyeshadow;
            case SERVERMATTYPE.PUPIL:
                return AvatarProject.EMenuType.pupil;
            case SERVERMATTYPE.BEARD:
                return AvatarProject.EMenuType.beard;
            default:
                return AvatarProject.EMenuType.bgcolor;
        }
    }

    /// <summary>
    /// string转DressType
    /// </summary>
    /// <param name="mType"></param>
    /// <returns></returns>
    public DressType GetDressType(string mType)
    {
        // Same mapping as the enum overload, but the string must parse first, so an unknown name
        // throws instead of reaching the BgColor default.
        switch ((SERVERMATTYPE)Enum.Parse(typeof(SERVERMATTYPE), mType))
        {
            case SERVERMATTYPE.SHIRT:
                return DressType.Shirt;
            case SERVERMATTYPE.PANTS:
                return DressType.Pants;
            case SERVERMATTYPE.SUIT:
                return DressType.Suit;
            case SERVERMATTYPE.HEADWEAR:
                return DressType.Headwear;
            case SERVERMATTYPE.HAIR:
                return DressType.Hair;
            case SERVERMATTYPE.SHOES:
                return DressType.Shoes;
            case SERVERMATTYPE.SOCKS:
                return DressType.Socks;
            case SERVERMATTYPE.GLASSES:
                return DressType.Glasses;
            case SERVERMATTYPE.PUPIL:
                return DressType.Eye;
            case SERVERMATTYPE.ORNAMENT:
                return DressType.Baldric;
            case SERVERMATTYPE.HAT:
                return DressType.Hair;
            case SERVERMATTYPE.MASK:
                return DressType.Glasses;
            default:
                return DressType.BgColor;
        }
    }

    public void ClearDic(SERVERMATTYPE sERVERMATTYPE)
    {
        // Removes the cached list and marks the type as having more pages at page 0, so the next
        // GetMaterialList advances to page 1 and refetches from the start. Types never requested
        // get no entries here, and sprites are not touched.
        if (allDataDic.ContainsKey(sERVERMATTYPE))
        {
            allDataDic.Remove(sERVERMATTYPE);
        }
        if (netMgr.matMoreDic.ContainsKey(sERVERMATTYPE))
        {
            netMgr.matMoreDic[sERVERMATTYPE] = true;
        }
        if (netMgr.matPageDic.ContainsKey(sERVERMATTYPE))
        {
            netMgr.matPageDic[sERVERMATTYPE] = 0;
        }
    }

    /// <summary>
    /// 下载图片后创建Sprite
    /// </summary>
    /// <param name="url"></param>
    /// <param name="name"></param>
    /// <param name="action"></param>
    public void LoadSprite(string url, string name, Action<Sprite> action = null)
    {
        //判断是否存在改key的Dictionary
        if (!allSpriteDic.ContainsKey(netMgr.CurDressType))
        {
            // First request under this type: create the list and go straight to download, skipping
            // the cache scan.
            allSpriteDic.Add(netMgr.CurDressType, new List<Sprite>());
        }
        else
        {
            List<Sprite> sprites = allSpriteDic[netMgr.CurDressType];
            //判断是否已经下载过图片，直接返回Sprite
            for (int i = 0; i < sprites.Count; i++)
            {
                // A hit on sprite name invokes the callback synchronously and skips the network.
                if (sprites[i].name.Equals(name))
                {
                    action?.Invoke(sprites[i]);
                    return;
                }
            }
        }
        // The type is passed in now, so the finished sprite goes into the list chosen at request
        // time.
        Coroutines.Run(DownloadTexture(url, name, netMgr.CurDressType,action));
    }

    public void LoadSprite(Uri uri, Action<Sprite> action = null)
    {
        // This overload neither checks nor fills the sprite cache.
        Coroutines.Run(DownloadTexture(uri, action));
    }

    private IEnumerator DownloadTexture(string url, string name, SERVERMATTYPE type, Action<Sprite> action)
    {
        var request = UnityWebRequestTexture.GetTexture(url);
        yield return request.SendWebRequest();
        // On a network error the coroutine stops here and the callback is never invoked.
        if (request.isNetworkError)
        {
            DebugHelper.LogError("后台请求Texture" + request.error);
            yield break;
        }
        Texture2D texture = DownloadHandlerTexture.GetContent(request);
        // The rect spans the whole texture, e.g. a 256x128 texture gives Rect(0,0,256,128), and
        // Vector2.zero puts the pivot at the bottom-left corner.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        // This name is what LoadSprite compares against on later calls.
        sprite.name = name;
        allSpriteDic[type].Add(sprite);
        action?.Invoke(sprite);
    }

    private IEnumerator DownloadTexture(Uri uri, Action<Sprite> action)
    {
        // AbsoluteUri turns the Uri back into the full escaped string for the request.
        var request = UnityWebRequestTexture.GetTexture(uri.AbsoluteUri);
        yield return request.SendWebRequest();
        if (request.isNetworkError)
        {
            DebugHelper.LogError("后台请求Texture" + request.error);
            yield break;
        }
        Texture2D texture = DownloadHandlerTexture.GetContent(request);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        action?.Invoke(sprite);
    }
}
