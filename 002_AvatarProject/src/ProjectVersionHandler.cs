/*
 * Keeps the local version.txt under persistentDataPath in step with the remote one.
 * RefreshProjectVersion downloads the remote file by its absolute URL. On success,
 * WriteProjectVersion parses it into AbTypeVersion's new table and overwrites the local copy, so
 * the next run reads it as the old version. The callback runs whether the download succeeded or
 * not.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class ProjectVersionHandler
{

    /// <summary>
    /// Gets the version content.
    /// </summary>
    /// <returns>The version content.</returns>
    public static string GetVersionContent()
    {

        string projectOldVersionFile = string.Format("{0}/version.txt", Application.persistentDataPath);

        byte[] content = null;
        if (Application.isEditor)
        {
            content = CFileManager.ReadFile(string.Format("{0}/version.txt", Application.persistentDataPath));
        }
        else if (File.Exists(projectOldVersionFile))
        {
            content = CFileManager.ReadFile(projectOldVersionFile);
        }
        // A missing file gives an empty string, which the parser treats as no entries.
        if (content == null)
        {
            return "";
        }

        string contentStr = Encoding.UTF8.GetString(content);
        return contentStr;

    }

 
    public static void RefreshProjectVersion(Action callBack = null)
    {
        // The timestamp query keeps a cached copy from being returned; isFormatUrl is false, so no
        // root prefix is added.
        string versionUrl = string.Format("{0}/version.txt?a={1}", DownloadManager.OssRootURL , CommonTools.GetTimeStamp(DateTime.Now));
        AvatarManager.Manager<DownloadManager>().StartDownload(versionUrl, -1, (www, loadedURL, version) =>
        {
            if (string.IsNullOrEmpty(www.error))
                WriteProjectVersion(Encoding.UTF8.GetString(www.bytes));
            if (callBack != null)
                callBack();
        }, "", false);
    }

    public static void WriteProjectVersion(string contentStr)
    {
        // The text is parsed before it is saved, so the in-memory table is updated even if the
        // write fails.
        AbTypeVersion.SetAllAbTypeVersion(contentStr);
        string writePath = "";
        if (Application.isEditor)
        {
            writePath = string.Format("{0}/version.txt", Application.persistentDataPath);
        }
        else
        {
            writePath = string.Format("{0}/version.txt", Application.persistentDataPath);
        }
        CFileManager.WriteFile(writePath, Encoding.UTF8.GetBytes(contentStr));
    }
}
