using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Uploads files to the object store. InitUnityPati fetches the upload credentials (OSSConfig)
/// from SDKConfig.OssConfigUrl; PushFileAsync PUTs a local file under
/// "&lt;folder&gt;/&lt;name&gt;" and calls back on the main thread with its public URL.
/// </summary>
public class OssManager : IManager
{
    public enum EFileType
    {
        normal,
        image,
        audio,
        video,
    }

    private OSSConfig mConfig;

    public void Init()
    {
    }

    /// <summary>
    /// Fetches the upload credentials; uploads started before they arrive wait for them.
    /// </summary>
    public void InitUnityPati()
    {
        // Results land in mConfig; a later fetch replaces an earlier one.
        Coroutines.Run(FetchConfig());
    }

    private IEnumerator FetchConfig()
    {
        using (var request = UnityWebRequest.Get(SDKConfig.OssConfigUrl))
        {
            yield return request.SendWebRequest();
            // On failure mConfig keeps its previous value, null at first, and uploads go without
            // credential headers.
            if (request.isNetworkError || request.isHttpError)
            {
                DebugHelper.LogError("OssManager: credentials request failed: " + request.error);
                yield break;
            }
            try
            {
                // A parse failure also leaves mConfig unchanged.
                mConfig = JsonUtility.FromJson<OSSConfig>(request.downloadHandler.text);
            }
            catch (Exception e)
            {
                DebugHelper.LogError("OssManager: bad credentials " + e.Message);
            }
        }
    }

    public static string GetObjectKey(string folder, string name)
    {
        // Example: ("avatar", "a.png") gives "avatar/a.png"; an empty folder gives "a.png".
        return string.IsNullOrEmpty(folder) ? name : string.Format("{0}/{1}", folder, name);
    }

    /// <summary>
    /// Uploads the file at localPath; callback(true, url) on success, callback(false, null) when
    /// the file is missing or the upload fails.
    /// </summary>
    public void PushFileAsync(EFileType type, string folder, string name, string localPath, Action<bool, string> callback)
    {
        Coroutines.Run(Push(type, folder, name, localPath, callback));
    }

    private IEnumerator Push(EFileType type, string folder, string name, string localPath, Action<bool, string> callback)
    {
        // Checked before any credentials fetch, so a missing file fails at once.
        if (string.IsNullOrEmpty(localPath) || !File.Exists(localPath))
        {
            DebugHelper.LogError("OssManager: no file to upload " + localPath);
            callback?.Invoke(false, null);
            yield break;
        }
        if (mConfig == null)
        {
            // Each upload started while mConfig is null runs its own fetch and waits for it.
            yield return FetchConfig();
        }
        string url = SDKConfig.OssBucketUrl + GetObjectKey(folder, name);
        // The whole file is read into memory for one PUT.
        byte[] bytes = File.ReadAllBytes(localPath);
        using (var request = UnityWebRequest.Put(url, bytes))
        {
            if (mConfig != null)
            {
                // Missing fields are sent as empty headers rather than left out.
                request.SetRequestHeader("x-oss-access-key-id", mConfig.AccessKeyId ?? "");
                request.SetRequestHeader("x-oss-security-token", mConfig.SecurityToken ?? "");
            }
            request.SetRequestHeader("Content-Type", GetContentType(type, name));
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                DebugHelper.LogError(string.Format("OssManager: upload {0} failed: {1}", url, request.error));
                callback?.Invoke(false, null);
            }
            else
            {
                // The store answers with the object's public address; without one it is the PUT address.
                callback?.Invoke(true, GetUrlFromAnswer(request.downloadHandler == null ? null : request.downloadHandler.text) ?? url);
            }
        }
    }

    private static string GetUrlFromAnswer(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        try
        {
            var jd = LitJson.JsonMapper.ToObject(text);
            // Only {"data":{"url":...}} is recognised; any other answer gives null and the caller
            // falls back to the PUT address.
            if (jd.IsObject && jd.ContainsKey("data") && jd["data"] != null && jd["data"].IsObject && jd["data"].ContainsKey("url"))
            {
                return jd["data"]["url"].ToString();
            }
        }
        catch (Exception)
        {
        }
        return null;
    }

    private static string GetContentType(EFileType type, string name)
    {
        // A null name has no extension and falls through to the default.
        string ext = Path.GetExtension(name ?? "").ToLowerInvariant();
        switch (ext)
        {
            case ".png": return "image/png";
            case ".jpg":
            case ".jpeg": return "image/jpeg";
            case ".gif": return "image/gif";
            case ".mp4": return "video/mp4";
            case ".mp3": return "audio/mpeg";
            case ".wav": return "audio/wav";
        }
        // Unknown extension: images are labelled image/png (e.g. "a.webp"), everything else
        // application/octet-stream.
        return type == EFileType.image ? "image/png" : "application/octet-stream";
    }

    public void Update()
    {
    }

    public void LatedUpdate()
    {
    }

    public void Clear()
    {
    }

    public void Reset()
    {
    }
}
