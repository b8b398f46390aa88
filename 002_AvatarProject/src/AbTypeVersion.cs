/*
 * Tracks per-type asset bundle versions parsed from version text and drives the startup sequence
 * that fetches dependency manifests. TryToGetABAllAbTypeVersion first fills the old table from the
 * saved version.txt. It then asks ProjectVersionHandler to refresh the remote version file, which
 * fills the new table. If the App version changed, or its manifest file for the new version is
 * missing, that manifest is downloaded and written before SetABManifest runs; otherwise
 * SetABManifest runs at once. SetABManifest registers the App and Atlas manifests and passes the
 * stored callback to the avatar creator. All state is static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;


public class AbTypeVersion
{

    public const string AB_End_String = "_AB";
    /// <summary>
    /// Types whose manifest is loaded or still being fetched; a type is removed again only when its
    /// download fails.
    /// </summary>
    private static List<string> mDoneManifests = new List<string>();
    //保存本地manifest信息
    public static LocalAssetBundleManifest LocalAbManifest = new LocalAssetBundleManifest();
    /// <summary>
    /// Versions parsed from the freshly downloaded version text; GetProjectVersion and
    /// GetAbTypeVersion read from here by default.
    /// </summary>
    private static Dictionary<string, string> mNewAllAbTypeVersion = new Dictionary<string, string>();
    /// <summary>
    /// Versions parsed from the version.txt saved on the previous run, used to detect an App
    /// version change.
    /// </summary>
    private static Dictionary<string, string> mOldAllAbTypeVersion = new Dictionary<string, string>();
    // The caller's completion callback, handed on to SetABManifest once the manifests are in.
    private static Action mVersionCallback;
    /// <summary>
    /// A type is recorded before its download finishes. A repeat call therefore reports true at
    /// once, even while the first download is still running. A type whose download failed is
    /// dropped again, so the next call fetches it again.
    /// </summary>
    public static void SetDoneManifest(string abtype,Action<bool> _callBack = null)
    { 
        if (!mDoneManifests.Contains(abtype))
        {
            mDoneManifests.Add(abtype);
            // Example: with a new Atlas version of 1.2, the name is
            // "Atlas/assets/dependatlas.bytes_1.2"; with no entry it ends in "_0.0.1".
            string name = GetLocalManifestName(true,abtype+"");
            string localUrl = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, name);
            // Because the version is part of the file name, a new version gives a new name, so the
            // download runs once per version.
            if (!CFileManager.IsFileExist(localUrl))
            {
                AvatarManager.Manager<DownloadManager>().StartDownload(name, -1, (www, loadurl, v) =>
                {
                    if (www.isDone && string.IsNullOrEmpty(www.error))
                    {
                        // The file is written under ProjectRootABUrl at the same relative name, so
                        // localUrl now points at the file just written.
                        RenameAndWriteFile(www, loadurl, false);
                        LocalAbManifest.Init(localUrl,abtype);
                        _callBack?.Invoke(true);
                    }
                    else
                    {
                        // Dropping the type lets a later call try the download again.
                        mDoneManifests.Remove(abtype);
                        _callBack?.Invoke(false);
                    }
                });
            }
            else
            {
                LocalAbManifest.Init(localUrl,abtype);
                _callBack?.Invoke(true);
            }

        }
        else
        {
            _callBack?.Invoke(true);
        }
    }
    /// <summary>
    /// Returns the live list, so callers see later additions and removals.
    /// </summary>
    public static List<string> GetDoneManifest()
    {
        return mDoneManifests;
    }

    /// <summary>
    /// Parses lines of the form "path/Type=Version". Example: "res/App=1.2.0" gives a slash index
    /// of 3 and an equals index of 7, so the type is Substring(4, 3) = "App" and the version is
    /// "1.2.0". Lines with no "=", or with an empty type or version, are skipped. Entries are never
    /// cleared, so a type missing from a later text keeps its earlier value.
    /// </summary>
    public static void SetAllAbTypeVersion(string content, bool isNewVersion = true)
    {
        string[] contentList = content.Split('\n');
        if (contentList == null)
        {
            return;
        }
        for (int i = 0; i < contentList.Length; i++)
        {
          
            string abType = "";
            string abVersion = "";
            string abAssetName = contentList[i];
            if (!string.IsNullOrEmpty(abAssetName))
            {
                int minusIndex = abAssetName.LastIndexOf("/");
                int equalIndex = abAssetName.IndexOf("=");
                if (equalIndex != -1)
                {
                    if (minusIndex != -1)
                    {
                        abType = abAssetName.Substring(minusIndex + 1, equalIndex - minusIndex - 1);
                    }
                    else
                    {
                        abType = abAssetName.Substring(0, equalIndex);
                    }
                    abVersion = abAssetName.Substring(equalIndex + 1);
                    if (!string.IsNullOrEmpty(abType) && !string.IsNullOrEmpty(abVersion))
                    {
                        Dictionary<string, string> curDic = isNewVersion ? mNewAllAbTypeVersion : mOldAllAbTypeVersion;
                        if (curDic.ContainsKey(abType))
                        {
                            // A later line for the same type overwrites an earlier one.
                            curDic[abType] = abVersion;
                        }
                        else
                        {
                            curDic.Add(abType, abVersion);
                        }
                    }
                }
                
            }
            
        }
    }

    /// <summary>
    /// Reads only the new table and returns an empty string when the type is absent, unlike
    /// GetProjectVersion, which falls back to "0.0.1".
    /// </summary>
    public static string GetAbTypeVersion(string abType)
    {
        if (mNewAllAbTypeVersion.ContainsKey(abType))
        {
            return mNewAllAbTypeVersion[abType];
        }
        else
        {
            return string.Empty;
        }
    }

    public static void TryToGetABAllAbTypeVersion(Action callback = null)
    {
        // Kept statically until a manifest step finishes; a second call before then replaces it.
        mVersionCallback = callback;
        string projectOldVersionFile = string.Format("{0}/version.txt", Application.persistentDataPath);
        if (CFileManager.IsFileExist(projectOldVersionFile))
        {
            SetAllAbTypeVersion(ProjectVersionHandler.GetVersionContent(), false);
        }

        // The completion runs even when the version download failed, in which case the new table
        // may lack App and its version falls back to "0.0.1".
        ProjectVersionHandler.RefreshProjectVersion(GetProjectVersionFileComplete);
    }

    private static void GetProjectVersionFileComplete()
    {
        string projectRootUrl = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, GetLocalManifestName());
        //判断App AB包是否存在
        bool isAppExist = false;
        if (File.Exists(projectRootUrl))
        {
            isAppExist = true;
        }
        string oldAppVersion = GetProjectVersion("App", false);  //老的
        string newAppVersion = GetProjectVersion("App", true);   //新的
        // Example: an old version of 1.0 and a new version of 1.1 trigger a download, as does a
        // missing local file when both versions match.
        if (!oldAppVersion.Equals(newAppVersion) || !isAppExist) // 根据 AB 包版本判断
        {
            string name = GetLocalManifestName();
            // The name is relative and gets the download root prefixed; newAppVersion is handed
            // back to the handler as its version argument.
            AvatarManager.Manager<DownloadManager>().StartDownload(name, -1, downLoadMainABCompletedHandler, newAppVersion, true);
        }
        else
        {
            DebugHelper.Log(">>>>>>>>>>>>>>>>>>>Set AB Manifest");

            SetABManifest(mVersionCallback);
        }
    }

    /// <summary>
    /// Neither SetDoneManifest call waits for its manifest, so avatar registration starts while
    /// those downloads may still be running.
    /// </summary>
    private static void SetABManifest(Action callback = null)
    {
        SetDoneManifest("App");
        SetDoneManifest("Atlas");

        DebugHelper.Log("Start Download Avatar Prefab");

        AvatarManager.Manager<AvatarCreater>().RegieelroLor(EAvatarType.APP_AVATAR, callback);

    }

    static void downLoadMainABCompletedHandler(WWW www, string loadedURL, string version)//local Url
    {
        downLoadManifestHandler(www, loadedURL, version);
    }

    /// <summary>
    /// On failure this logs and returns without calling SetABManifest, so the stored callback is
    /// not invoked.
    /// </summary>
    private static void downLoadManifestHandler(WWW www, string loadedURL, string version, bool isManifestTxt = false)
    {
        if (www == null || !string.IsNullOrEmpty(www.error))
        {
            DebugHelper.LogError("load manifest fail!");
            return;
        }
        RenameAndWriteManifestFile(www, loadedURL, isManifestTxt);
        string projectRootUrl = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, GetLocalManifestName());
        SetABManifest(mVersionCallback);
    }

    /// <summary>
    /// Deletes the manifest named for the old App version before writing the new one, so older App
    /// manifests do not pile up. The target directory is everything before the last "/" of the
    /// local path and is created when missing.
    /// </summary>
    public static void RenameAndWriteManifestFile(WWW www, string loadedURL, bool isManifestTxt)
    {
        string projectOldManifestUrl = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, GetLocalManifestName(false));
        string localUrl = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, loadedURL);
        if (File.Exists(projectOldManifestUrl))
        {
            CFileManager.DeleteFile(projectOldManifestUrl);
        }
        string directoryPath = localUrl.Substring(0, localUrl.LastIndexOf("/"));
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }

        CFileManager.WriteFile(localUrl, www.bytes);
    }

    /// <summary>
    /// Unlike RenameAndWriteManifestFile, this keeps any older file and overwrites only the target.
    /// </summary>
    public static void RenameAndWriteFile(WWW www, string loadedURL, bool isManifestTxt)
    {
        string localUrl = Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, loadedURL);
        if (!File.Exists(localUrl))
        {
            string directoryPath = localUrl.Substring(0, localUrl.LastIndexOf("/"));
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
        }
        CFileManager.WriteFile(localUrl, www.bytes);
    }

    public static string GetLocalManifestName(bool isNewVersion = true, string abType = "App")
    {
        // Format is "Type/assets/depend<lowercased type>.bytes_<version>", for example
        // "App/assets/dependapp.bytes_0.0.1".
        return string.Format("{0}/assets/depend{1}.bytes_{2}", abType, abType.ToLower(), GetProjectVersion(abType, isNewVersion));
    }

    /// <summary>
    /// 获取工程版本号
    /// </summary>
    /// <returns></returns>
    public static string GetProjectVersion(string abType = "App", bool isNewVersion = true)
    {
        string version = string.Empty;
        Dictionary<string, string> curDic = isNewVersion ? mNewAllAbTypeVersion : mOldAllAbTypeVersion;
        // A type absent from the chosen table reports "0.0.1", so an empty old table compared with
        // a populated new table always counts as changed.
        if (!curDic.TryGetValue(abType, out version))
        {
            version = "0.0.1";
        }
        return version;
    }
}
