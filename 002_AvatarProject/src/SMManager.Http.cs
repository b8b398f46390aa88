using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

/// <summary>
/// SMManager's HTTP half: the ShanMeng API is asked synchronously (the request methods return the
/// parsed answer).
/// </summary>
public partial class SMManager
{
    /// <summary>
    /// GETs url with the parameters as its query and waits for the answer; "" when it fails.
    /// </summary>
    private string GetHttp(string url, Dictionary<string, string> parameters)
    {
        var sb = new StringBuilder(url);
        bool first = !url.Contains("?");
        foreach (var item in parameters)
        {
            sb.Append(first ? '?' : '&');
            first = false;
            sb.Append(UnityWebRequest.EscapeURL(item.Key)).Append('=').Append(UnityWebRequest.EscapeURL(item.Value ?? ""));
        }
        using (var request = UnityWebRequest.Get(sb.ToString()))
        {
            request.timeout = 10;
            request.SendWebRequest();
            // The transfer runs off the main thread, so waiting here does not stop it.
            while (!request.isDone)
            {
                System.Threading.Thread.Sleep(5);
            }
            if (request.isNetworkError || request.isHttpError)
            {
                DebugHelper.LogError("SMManager GetHttp " + url + " failed: " + request.error);
                return "";
            }
            return request.downloadHandler.text;
        }
    }
}
