using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AvatarProject;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The app's HTTP client. Paths are joined to HttpURL.HTTPROOT; every API call carries the
/// signed-in user's uid and token (form fields and headers). Callbacks run on the main thread
/// with the response text, or null when the request failed.
/// </summary>
public class HttpClient : MonoSingleton<HttpClient>
{
    private string mToken = "";
    private string mUid = "";

    /// <summary>
    /// Takes the token of the user now signed in (AvatarManager.UserInfo) for later requests.
    /// </summary>
    public void RefreshToken()
    {
        var userInfo = AvatarManager.HasInstance() ? AvatarManager.instance.UserInfo : null;
        if (userInfo == null)
        {
            mToken = "";
            mUid = "";
            return;
        }
        mToken = userInfo.token ?? "";
        mUid = userInfo.uid.ToString();
    }

    private void EnsureToken()
    {
        if (string.IsNullOrEmpty(mToken))
        {
            RefreshToken();
        }
    }

    private static string ApiUrl(string path)
    {
        if (path.StartsWith("http://") || path.StartsWith("https://"))
        {
            return path;
        }
        return HttpURL.HTTPROOT + path;
    }

    private void SetAuthHeaders(UnityWebRequest request)
    {
        if (!string.IsNullOrEmpty(mToken))
        {
            request.SetRequestHeader("token", mToken);
        }
        if (!string.IsNullOrEmpty(mUid))
        {
            request.SetRequestHeader("uid", mUid);
        }
    }

    /// <summary>POSTs the fields (and the user's uid and token) as a form to the API path.</summary>
    public void ReqPostHttp(string path, Dictionary<string, string> formFields, Action<string> callback)
    {
        EnsureToken();
        var form = new WWWForm();
        if (formFields != null)
        {
            foreach (var item in formFields)
            {
                form.AddField(item.Key, item.Value ?? "");
            }
        }
        if (!string.IsNullOrEmpty(mUid) && (formFields == null || !formFields.ContainsKey("uid")))
        {
            form.AddField("uid", mUid);
        }
        if (!string.IsNullOrEmpty(mToken) && (formFields == null || !formFields.ContainsKey("token")))
        {
            form.AddField("token", mToken);
        }
        StartCoroutine(Send(UnityWebRequest.Post(ApiUrl(path), form), callback));
    }

    /// <summary>POSTs a form the caller built (the user's uid and token are added) to the API path.</summary>
    public void ReqPostHttp(string path, WWWForm form, Action<string> callback)
    {
        EnsureToken();
        if (form == null)
        {
            form = new WWWForm();
        }
        if (!string.IsNullOrEmpty(mUid))
        {
            form.AddField("uid", mUid);
        }
        if (!string.IsNullOrEmpty(mToken))
        {
            form.AddField("token", mToken);
        }
        StartCoroutine(Send(UnityWebRequest.Post(ApiUrl(path), form), callback));
    }

    /// <summary>GETs the API path with the fields (and the user's uid and token) as its query.</summary>
    public void ReqGetHttp(string path, Dictionary<string, string> query, Action<string> callback)
    {
        EnsureToken();
        var fields = new Dictionary<string, string>();
        if (query != null)
        {
            foreach (var item in query)
            {
                fields[item.Key] = item.Value;
            }
        }
        if (!string.IsNullOrEmpty(mUid) && !fields.ContainsKey("uid"))
        {
            fields["uid"] = mUid;
        }
        if (!string.IsNullOrEmpty(mToken) && !fields.ContainsKey("token"))
        {
            fields["token"] = mToken;
        }
        StartCoroutine(Send(UnityWebRequest.Get(ApiUrl(path) + BuildQuery(fields)), callback));
    }

    /// <summary>POSTs the fields as a form to a full URL of another service (no user fields).</summary>
    public void HttpPostData(string url, Dictionary<string, string> formFields, Action<string> callback)
    {
        var form = new WWWForm();
        if (formFields != null)
        {
            foreach (var item in formFields)
            {
                form.AddField(item.Key, item.Value ?? "");
            }
        }
        StartCoroutine(Send(UnityWebRequest.Post(url, form), callback, false));
    }

    /// <summary>
    /// A picture as a Texture2D: read from disk when url is a local file, else downloaded. Null
    /// when it cannot be had.
    /// </summary>
    public void DownloadTexture2D(string url, Action<Texture2D> callback)
    {
        if (string.IsNullOrEmpty(url))
        {
            callback?.Invoke(null);
            return;
        }
        string localPath = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
        if (File.Exists(localPath))
        {
            callback?.Invoke(LoadTexture(File.ReadAllBytes(localPath)));
            return;
        }
        StartCoroutine(DownloadBytes(url, (bytes) => callback?.Invoke(bytes == null ? null : LoadTexture(bytes))));
    }

    private static Texture2D LoadTexture(byte[] bytes)
    {
        var tex = new Texture2D(2, 2);
        if (!tex.LoadImage(bytes))
        {
            return null;
        }
        return tex;
    }

    private static string BuildQuery(Dictionary<string, string> fields)
    {
        if (fields == null || fields.Count == 0)
        {
            return "";
        }
        var sb = new StringBuilder("?");
        foreach (var item in fields)
        {
            if (sb.Length > 1)
            {
                sb.Append('&');
            }
            sb.Append(UnityWebRequest.EscapeURL(item.Key)).Append('=').Append(UnityWebRequest.EscapeURL(item.Value ?? ""));
        }
        return sb.ToString();
    }

    private IEnumerator Send(UnityWebRequest request, Action<string> callback, bool withAuth = true)
    {
        if (withAuth)
        {
            SetAuthHeaders(request);
        }
        using (request)
        {
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                DebugHelper.LogError(string.Format("Http {0} {1} failed: {2}", request.method, request.url, request.error));
                callback?.Invoke(null);
            }
            else
            {
                callback?.Invoke(request.downloadHandler.text);
            }
        }
    }

    /// <summary>Downloads a file's bytes; null when it fails.</summary>
    public IEnumerator DownloadBytes(string url, Action<byte[]> callback)
    {
        using (var request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                DebugHelper.LogError(string.Format("Download {0} failed: {1}", url, request.error));
                callback?.Invoke(null);
            }
            else
            {
                callback?.Invoke(request.downloadHandler.data);
            }
        }
    }
}
