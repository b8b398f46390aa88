/*
 * Downloads a URL into a file on disk through a coroutine, merging requests that name the same
 * target path. Download registers the callback in mDownloading under the file path; only the first
 * request for a path starts DoDownload, and later ones just wait in the list. DoDownload writes
 * the body beside the target, swaps it in, then removes the entry and reports success or failure
 * to every waiting callback. The IManager members do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Networking;

/// <summary>
/// Downloads files to disk in the background. Several requests for one target file share one
/// download; each gets the result.
/// </summary>
public class AsynDownloadManager : IManager
{
    /// <summary>
    /// Keyed by target path, not URL, so a second request with a different URL for a busy path gets
    /// the first download's result.
    /// </summary>
    private Dictionary<string, List<Action<bool>>> mDownloading = new Dictionary<string, List<Action<bool>>>();

    public void Download(string url, string filePath, Action<bool> callback)
    {
        // Bad arguments fail at once, without creating an entry.
        if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(filePath))
        {
            callback?.Invoke(false);
            return;
        }
        List<Action<bool>> callbacks;
        if (mDownloading.TryGetValue(filePath, out callbacks))
        {
            callbacks.Add(callback);
            return;
        }
        mDownloading[filePath] = new List<Action<bool>>() { callback };
        Coroutines.Run(DoDownload(url, filePath));
    }

    private IEnumerator DoDownload(string url, string filePath)
    {
        bool success = false;
        using (var request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                DebugHelper.LogError(string.Format("AsynDownloadManager: {0} failed: {1}", url, request.error));
            }
            else
            {
                try
                {
                    // Written to a temporary file first so a reader never sees half a file.
                    string tmp = filePath + ".tmp";
                    CFileManager.WriteFile(tmp, request.downloadHandler.data);
                    // File.Move throws when the destination exists, so the old file is deleted
                    // first.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    File.Move(tmp, filePath);
                    success = true;
                }
                catch (Exception e)
                {
                    DebugHelper.LogError("AsynDownloadManager: cannot write " + filePath + ": " + e.Message);
                }
            }
        }
        // The entry is removed before the callbacks run, so a callback that asks for the same path
        // again starts a fresh download.
        List<Action<bool>> callbacks;
        if (mDownloading.TryGetValue(filePath, out callbacks))
        {
            mDownloading.Remove(filePath);
            foreach (var cb in callbacks)
            {
                cb?.Invoke(success);
            }
        }
    }

    public void Init()
    {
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
