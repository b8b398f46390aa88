/*
 * Reads one GPS fix from Unity's location service and, if asked, turns it into an address through
 * a reverse-geocoding web API. GetGPSInfo starts a coroutine that waits up to about twenty seconds
 * for the service, formats longitude and latitude, and then stops the service. GetLocationInfo
 * chains that call into reverseGeocode. It passes the coordinate text and the service's
 * "regeocode" JSON to its caller, or two nulls when no fix was obtained.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
/// <summary>
/// 2018-04-10
/// 定位相关接口
/// </summary>
public class Location_Info : MonoSingleton<Location_Info>
{
    public const string GaoDe_Url = "https://restapi.amap.com/v3/geocode/regeo?parameters";
    public const string GaoDe_Key = "YOUR_AMAP_API_KEY";
    /// <summary>
    /// gps格式 “经度,维度”
    /// </summary>
    /// <param name="_callback"></param>
    public void GetGPSInfo(Action<string> _callback)
    {
        StartCoroutine(getGPS(_callback));
    }

    System.Collections.IEnumerator getGPS(Action<string> _callback)
    {
        // Only a tip is shown here, and the start is still tried.
        if (!Input.location.isEnabledByUser)
        {
            Tips.Ins.Show("请开启GPS服务!", 1);
        }
        // Both arguments are in metres: the wanted accuracy and the update distance.
        Input.location.Start(10,10);
        int maxWait = 20;
        // The status is polled once a second, so maxWait counts seconds; if it reaches 0, the fix
        // counts as failed.
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }
        if (maxWait > 0 && Input.location.status == LocationServiceStatus.Running)
        {
            // Longitude comes first, with six decimals; for example, longitude 1.5 and latitude
            // 2.25 give "1.500000,2.250000".
            string _gps = string.Format("{0:F6},{1:F6}", Input.location.lastData.longitude, Input.location.lastData.latitude);
            _callback(_gps);
        }
        else
        {
            DebugHelper.LogWarning("定位失败");
            _callback(null);
        }

        // The service is stopped whether or not a fix was obtained.
        Input.location.Stop();
    }

    public void GetLocationInfo(Action<string,string> _callback)
    {
        GetGPSInfo((_gps) =>
        {
            if (string.IsNullOrEmpty(_gps))
            {
                _callback(null,null);
                return;
            }
            reverseGeocode(_gps, (_location) =>
            {
                    _callback(_gps, _location);
            });
        });
    }

    void reverseGeocode(string _gps, Action<string> _callback)
    {
        Dictionary<string, string> _dic = new Dictionary<string, string>();
        _dic.Add("key", GaoDe_Key);
        _dic.Add("location", _gps);
        _dic.Add("extensions", "all");
        HttpClient.instance.HttpPostData(GaoDe_Url,_dic, (json) =>{
            JsonData _location = null;
            try
            {
                _location = JsonMapper.ToObject(json);
            }
            catch { }
            if (_location != null)
            {
                // A status of "1" means success; in that case the "regeocode" object is passed on
                // as raw JSON text.
                if (_location["status"].ToString().Equals("1"))
                {
                    _callback(_location["regeocode"].ToJson());
                }
                else
                {
                    _callback(null);
                    DebugHelper.LogError(_location["info"].ToString());
                }

            }
        });
    }
}
