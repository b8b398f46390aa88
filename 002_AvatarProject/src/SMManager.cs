/*
 * Wraps a set of search endpoints under SDKConfig.SMUrl. Each request method fills a parameter
 * dictionary with the open ID, a Unix-second timestamp and an MD5 sign, then adds its own
 * arguments. It sends the dictionary through GetHttp and parses the returned text with JsonUtility
 * into a typed response, logging and returning null when parsing throws. The ReqAndInit methods
 * feed parsed hot and search lists into the SMBase cache, and the Get methods read items back from
 * it by range or by id. Init must run before anything touches that cache, since mSMBase is only
 * created there.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// 账号信息类
/// </summary>
[Serializable]
public class OSSConfig
{
    public string StstusCode;
    public string AccessKeyId;
    public string AccessKeySecret;
    public string SecurityToken;
    public string Expiration;
}

/// <summary>
/// Meta
/// </summary>
[Serializable]
public class Meta
{
    public int     status;
    public string  msg;
}

/// <summary>
/// 分页数据集
/// </summary>
[Serializable]
public class Pagination
{
    public int totalCount;
    public int totalPage;
    public int count;
    public int offset;

}

public partial class SMManager : IManager
{
    /// <summary>
    /// Null until Init runs; Clear, the Get methods and the ReqAndInit methods dereference it, so
    /// calling them first throws NullReferenceException.
    /// </summary>
    private SMBase mSMBase;
    
    public void Init()
    {
        // Replaces any earlier cache object, and whatever it held, with a new one.
        mSMBase = new SMBase();
    }
    
    public void LatedUpdate()
    {
    
    }

    public void Reset()
    {
        
    }

    void Start(SceneParam param)
    {

    }

    void IManager.Update()
    {
    }

    public void Clear()
    {
        mSMBase.Clear();
    }


    #region SM  处理

    /// <summary>
    /// 请求搜索
    /// </summary>
    public SMSeekResponse ReqSeek(string keyword, int limit = 100, int offset = 0)
    {
        // The request methods below follow the same build, send and parse steps: openid, timestamp
        // and sign first, then the endpoint's own arguments.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        string url = SDKConfig.SMUrl + "search";
        parameters.Add("openid", SDKConfig.SMOpenID);
        parameters.Add("timestamp", GetTimeStamp());
        // The sign depends only on the open ID, secret and timestamp, so keyword, offset and limit
        // do not change it.
        parameters.Add("sign", GetMD5());
        parameters.Add("keyword", keyword);
        // Offset and limit go out as decimal strings; with the defaults the request carries offset
        // "0" and limit "100".
        parameters.Add("offset", offset.ToString());
        parameters.Add("limit", limit.ToString());

        // The raw response text is kept so it can be logged next to the exception if parsing
        // fails.
        string result = GetHttp(url, parameters);
        try
        {
            // JsonUtility maps JSON keys onto the response type's public fields by name, and keys
            // with no matching field are ignored.
            return JsonUtility.FromJson<SMSeekResponse>(result);
        }
        catch (Exception e)
        {
            // A parse failure is logged with the raw text and turned into null, so each caller has
            // to null-check the result.
            DebugHelper.Log("Json Exception ===" + e + "===Result===" + result);
            return null;
        }
    }


    /// <summary>
    /// 请求热搜
    /// </summary>
    public SMHotResponse ReqHot(int limit = 100, int offset = 0)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        string url = SDKConfig.SMUrl + "hot";
        parameters.Add("openid", SDKConfig.SMOpenID);
        parameters.Add("timestamp", GetTimeStamp());
        parameters.Add("sign", GetMD5());
        parameters.Add("offset", offset.ToString());
        parameters.Add("limit", limit.ToString());

        string result = GetHttp(url, parameters);
        try
        {
            return JsonUtility.FromJson<SMHotResponse>(result);
        }
        catch (Exception e)
        {
            DebugHelper.Log("Json Exception ===" + e + "===Result===" + result);
            return null;
        }
    }

    /// <summary>
    /// 请求联想词
    /// </summary>
    public SMSuggestResponse ReqSuggest(string keyword)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        string url = SDKConfig.SMUrl + "sugg";
        parameters.Add("openid", SDKConfig.SMOpenID);
        parameters.Add("timestamp", GetTimeStamp());
        parameters.Add("sign", GetMD5());
        parameters.Add("keyword", keyword);

        string result = GetHttp(url, parameters);
        try
        {
            return JsonUtility.FromJson<SMSuggestResponse>(result);
        }
        catch (Exception e)
        {
            DebugHelper.Log("Json Exception ===" + e + "===Result===" + result);
            return null;
        }
    }

    /// <summary>
    /// 请求常用标签
    /// </summary>
    public SMCommendTagResponse ReqCommondTag(int limit = 100, int offset = 0)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        string url = SDKConfig.SMUrl + "tags";
        parameters.Add("openid", SDKConfig.SMOpenID);
        parameters.Add("timestamp", GetTimeStamp());
        parameters.Add("sign", GetMD5());
        parameters.Add("offset", offset.ToString());
        parameters.Add("limit", limit.ToString());

        string result = GetHttp(url, parameters);
        try
        {
            return JsonUtility.FromJson<SMCommendTagResponse>(result);
        }
        catch (Exception e)
        {
            DebugHelper.Log("Json Exception ===" + e + "===Result===" + result);
            return null;
        }
    }


    /// <summary>
    /// 请求自动配图
    /// </summary>
    public SMAutoPicResponse ReqAutoPic(string text)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        string url = SDKConfig.SMUrl + "text2img";
        parameters.Add("openid", SDKConfig.SMOpenID);
        parameters.Add("timestamp", GetTimeStamp());
        parameters.Add("sign", GetMD5());
        parameters.Add("text", text);

        string result = GetHttp(url, parameters);
        try
        {
            return JsonUtility.FromJson<SMAutoPicResponse>(result);
        }
        catch (Exception e)
        {
            DebugHelper.Log("Json Exception ===" + e + "===Result===" + result);
            return null;
        }
    }

    /// <summary>
    /// 请求素材集信息
    /// </summary>
    public SMAlbumResponse ReqAlbum( string keyword)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        string url = SDKConfig.SMUrl + "album";
        parameters.Add("openid", SDKConfig.SMOpenID);
        parameters.Add("timestamp", GetTimeStamp());
        parameters.Add("sign", GetMD5());
        parameters.Add("keyword", keyword);

        string result = GetHttp(url, parameters);
        try
        {
            return JsonUtility.FromJson<SMAlbumResponse>(result);
        }
        catch (Exception e)
        {
            DebugHelper.Log("Json Exception ===" + e + "===Result===" + result);
            return null;
        }
    }

    // MD5 = md5（APPID + “#” + APPSECRET + “#” + TimeStamp）
    private string GetMD5()
    {
        // Joins the parts with '#', e.g. ID "a", secret "b" and time 100 give "a#b#100".
        string temp = SDKConfig.SMOpenID + "#" + SDKConfig.SMSecret + "#" + GetTimeStamp();

        var md5 = MD5.Create();
        // The UTF-8 bytes of that string are hashed to a 16-byte MD5 digest.
        byte[] hashdatabytes = md5.ComputeHash(Encoding.UTF8.GetBytes(temp));
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hashdatabytes.Length; i++)
        {
            // "x2" writes each byte as two lowercase hex digits, e.g. 10 becomes "0a", so the sign
            // is always 32 characters long.
            sb.Append(hashdatabytes[i].ToString("x2"));
        }

        return sb.ToString();
    }

    public string GetTimeStamp()
    {
        // Elapsed time is measured from UTC, so the local time zone does not shift the value.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // Convert.ToInt32 rounds to the nearest whole second rather than truncating, e.g. 100.6
        // seconds gives "101".
        int seconds = Convert.ToInt32(ts.TotalSeconds);
        return seconds.ToString();
    }

    #endregion


    #region 数据内存管理

    public void ReqAndInitHotInfo(int limit = 100, int offset = 0)
    {
        SMHotResponse getBackgroundResponse = ReqHot(limit, offset);
        // ReqHot returns null on a parse failure, and the cached hot list is then left as it is.
        if (getBackgroundResponse == null) return;
        mSMBase.InitSMHotItemInfo(getBackgroundResponse.data);
    }

    public void ReqAndInitSeekInfo(string keyword, int limit = 100, int offset = 0)
    {
        SMSeekResponse getBackgroundResponse = ReqSeek(keyword, limit, offset);
        // A null ReqSeek result (parsing failed) empties the search cache, so the previous
        // keyword's results are not shown for this one.
        mSMBase.InitSMSeekInfo(getBackgroundResponse?.data);
    }

    public List<SeekItemData> GetHotInfo(int begin = 0, int len = 20)
    {
        // The range goes to SMBase unchanged; the defaults ask for 20 items starting at 0.
        return mSMBase.GetSMHotItemInfo(begin, len);
    }

    public SeekItemData GetHotInfo(string id)
    {
        return mSMBase.GetSMHotItemInfo(id);
    }

    public List<SeekItemData> GetSMSeekInfo(int begin = 0, int len = 20)
    {
        return mSMBase.GetSMSeekItemInfo(begin, len);
    }

    public SeekItemData GetSMSeekInfo(string id)
    {
        return mSMBase.GetSMSeekItemInfo(id);
    }

    #endregion
}
