/*
 * Resolves video URLs to cached local files under the project's web resource folder, in one
 * subfolder per user id. GetVideoURL returns the local path when the file exists. Otherwise it
 * starts a background download through DownloadManager and returns the remote URL, so a later call
 * finds the local copy.
 */
using System;
using System.IO;
using UnityEngine;

public class VideoPlayerHandle
{
    public static string GetVideoName(string url)
    {
        // Takes the text after the last '/', e.g. "a/b/clip.mp4" gives "clip.mp4"; with no '/',
        // the index is -1 and the whole string is kept. An empty result, from a trailing '/',
        // retries with '\'.
        string tmp = url.Substring(url.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1);
        if (string.IsNullOrEmpty(tmp))
        {
            tmp = url.Substring(url.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase) + 1);
        }
        return tmp;
    }

    /// <summary>
    /// Cap on cached files: DownLoadVideo skips the download when more than this many exist.
    /// </summary>
    private static int totalNum = 100;
    public static string ProjectVideoPath
    {
        get
        {
            if (AvatarManager.Manager<DownloadManager>() != null)
            {
                return Path.Combine(AvatarManager.Manager<DownloadManager>().ProjectRootWebResourceUrl, "Video");
            }
            else
            {
                return string.Empty;
            }
        }
    }


    public static string GetVideoURL(string url)
    {
        string videoName = GetVideoName(url);
        string path = Path.Combine(ProjectVideoPath, MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(), videoName);
        if (!File.Exists(path))
        {
            DownLoadVideo(url);
            return url;
        }
        return path;
    }

    private static void DownLoadVideo(string url)
    {
        if (Directory.Exists(ProjectVideoPath))
        {
            DirectoryInfo dirInfo = new DirectoryInfo(ProjectVideoPath);
            FileInfo[] fileInfo = dirInfo.GetFiles("*", SearchOption.AllDirectories);
            // Counts files in all subfolders, so 101 files across every user's folder blocks new
            // downloads while 100 still allows one.
            if (fileInfo.Length > totalNum)
            {
                return;
            }
        }

        Action<WWW, string, string> DownloadSuccessed = delegate (WWW www, string loadedURL, string version) {
            string videoName = GetVideoName(loadedURL);
            // The uid is read when the download finishes, not when it was started.
            string tmp = Path.Combine(ProjectVideoPath, MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(), videoName);
            if (!File.Exists(tmp))
            {
                // The parent folder is the part before the last '/', created if missing before the
                // write.
                string tmpPath = tmp.Substring(0, tmp.LastIndexOf("/"));
                if (!Directory.Exists(tmpPath))
                {
                    Directory.CreateDirectory(tmpPath);
                }
            }

            CFileManager.WriteFile(tmp, www.bytes);
        };

        AvatarManager.Manager<DownloadManager>().StartWebResourceDownload(url, -1, DownloadSuccessed, "");
    }
}
