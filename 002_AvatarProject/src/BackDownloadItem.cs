/*
 * Downloads one file by coroutine to a local path and then invokes an optional callback. Start
 * launches the download. Nothing is fetched if a file already exists at mLocalPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class BackDownloadItem
{
    private SERVERMATTYPE mType;
    private string mLocalPath;
    private string mUrl;
    private Action mDownloadCallBack;

    public BackDownloadItem(SERVERMATTYPE type, string url,Action action=null)
    {
        mType = type;
        mUrl = url;
        mDownloadCallBack = action;
    }

    private void SetPath()
    {
        switch (mType)
        {
            case SERVERMATTYPE.SHIRT:
                break;
            case SERVERMATTYPE.PANTS:
                break;
            case SERVERMATTYPE.SUIT:
                break;
            case SERVERMATTYPE.HEADWEAR:
                break;
            case SERVERMATTYPE.SHOES:
                break;
            case SERVERMATTYPE.SOCKS:
                break;
        }
    }

    public void Start()
    {
        Coroutines.Run(StartDownload(mUrl, mDownloadCallBack));
    }

    private IEnumerator StartDownload(string url, Action action)
    {

        // An existing file ends the coroutine without calling the callback.
        if (File.Exists(mLocalPath))
            yield break;
        byte[] bytes;
        // The using block disposes the request once its bytes have been read out.
        using (var request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();
            bytes = request.downloadHandler.data;
        }
        // The folder is everything before the last '/', e.g. "a/b/c.png" gives "a/b", so the path
        // must use forward slashes.
        string folder = mLocalPath.Substring(0, mLocalPath.LastIndexOf("/"));
        if (!File.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }
        CFileManager.WriteFile(mLocalPath, bytes);
        // Runs only after the bytes are written.
        action?.Invoke();
    }

}
