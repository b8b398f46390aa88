using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AvatarProject;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Music for the recorder: a URL is downloaded once into the audio cache folder and loaded from
/// there; a local path is loaded as it is. Loaded clips are kept until ClearAudioCache.
/// </summary>
public class WebAudioManager : IManager
{
    public static string AUDIO_CACHE_PATH
    {
        get { return Application.persistentDataPath + "/AudioCache"; }
    }

    private Dictionary<string, AudioClip> mClips = new Dictionary<string, AudioClip>();

    private static bool IsRemote(string url)
    {
        return url.StartsWith("http://") || url.StartsWith("https://");
    }

    /// <summary>
    /// Where the audio of url is kept on disk: the file itself for a local path, else its cache
    /// file (named by the MD5 of the URL, with its extension).
    /// </summary>
    public string GetLocalPath(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return url;
        }
        if (!IsRemote(url))
        {
            return url.StartsWith("file://") ? url.Substring("file://".Length) : url;
        }
        string path = url;
        int query = path.IndexOf('?');
        if (query >= 0)
        {
            path = path.Substring(0, query);
        }
        return AUDIO_CACHE_PATH + "/" + MD5Code.GetMD5HashFromData(System.Text.Encoding.UTF8.GetBytes(url)) + Path.GetExtension(path);
    }

    /// <summary>
    /// The clip of url (downloaded to the cache first when remote); null when it cannot be had.
    /// </summary>
    public void GetAudioClip(string url, Action<AudioClip> callback)
    {
        if (string.IsNullOrEmpty(url))
        {
            callback?.Invoke(null);
            return;
        }
        AudioClip clip;
        if (mClips.TryGetValue(url, out clip) && clip != null)
        {
            callback?.Invoke(clip);
            return;
        }
        Coroutines.Run(LoadClip(url, callback));
    }

    private IEnumerator LoadClip(string url, Action<AudioClip> callback)
    {
        string localPath = GetLocalPath(url);
        if (IsRemote(url) && !File.Exists(localPath))
        {
            bool done = false;
            bool success = false;
            AvatarManager.Manager<AsynDownloadManager>().Download(url, localPath, (ok) =>
            {
                success = ok;
                done = true;
            });
            while (!done)
            {
                yield return null;
            }
            if (!success)
            {
                callback?.Invoke(null);
                yield break;
            }
        }
        if (!File.Exists(localPath))
        {
            DebugHelper.LogError("WebAudioManager: no audio at " + localPath);
            callback?.Invoke(null);
            yield break;
        }
        var www = new WWW("file://" + localPath);
        yield return www;
        AudioClip clip = string.IsNullOrEmpty(www.error) ? www.GetAudioClip() : null;
        if (clip != null)
        {
            mClips[url] = clip;
        }
        callback?.Invoke(clip);
    }

    /// <summary>Drops the loaded clips and the downloaded files.</summary>
    public void ClearAudioCache()
    {
        mClips.Clear();
        if (Directory.Exists(AUDIO_CACHE_PATH))
        {
            foreach (var file in Directory.GetFiles(AUDIO_CACHE_PATH))
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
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
        mClips.Clear();
    }

    public void Reset()
    {
    }
}
