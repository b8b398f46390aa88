using System;
using System.IO;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Plays one moment video at a time into a loader. The state (which video, playing or paused) is
/// kept here; the picture itself is the engine's business.
/// </summary>
public class VideoPlayerManager : IManager
{
    public string CurrentUrl { get; private set; }
    public GLoader CurrentLoader { get; private set; }
    public bool IsPlaying { get; private set; }
    public bool IsPaused { get; private set; }
    public int VideoRotate { get; private set; }
    public int CameraType { get; private set; }

    /// <summary>
    /// Plays url in loader (size is the video's, screenSize the screen's); onError gets a reason
    /// when there is nothing to play.
    /// </summary>
    public void PlayVideo(GLoader loader, GObject cover, string url, Vector2Int size, Action<string> onError,
        int videoRotate, int camType, Vector2 screenSize)
    {
        if (string.IsNullOrEmpty(url))
        {
            onError?.Invoke("no video url");
            return;
        }
        bool remote = url.StartsWith("http://") || url.StartsWith("https://");
        if (!remote && !File.Exists(url.StartsWith("file://") ? url.Substring("file://".Length) : url))
        {
            onError?.Invoke("no video file " + url);
            return;
        }
        if (CurrentUrl != url || CurrentLoader != loader)
        {
            StopVideo();
        }
        CurrentUrl = url;
        CurrentLoader = loader;
        VideoRotate = videoRotate;
        CameraType = camType;
        if (cover != null)
        {
            cover.visible = false;
        }
        IsPlaying = true;
        IsPaused = false;
    }

    public void PauseVideo()
    {
        if (IsPlaying)
        {
            IsPaused = true;
        }
    }

    public void StopVideo()
    {
        IsPlaying = false;
        IsPaused = false;
        CurrentUrl = null;
        CurrentLoader = null;
    }

    /// <summary>
    /// Plays the video of the first list item that is inside the list's view and has one; the
    /// item that played before (handleItem, an index into items) goes back to its still.
    /// </summary>
    public void AutoPlayVideoHandle(ref int handleItem, GObject[] items)
    {
        if (items == null)
        {
            return;
        }
        int found = -1;
        for (int i = 0; i < items.Length; i++)
        {
            var context = items[i] == null ? null : items[i].data as VideoAutoPlayContext;
            if (context == null || context.item_data == null || string.IsNullOrEmpty(context.item_data.video))
            {
                continue;
            }
            if (IsInView(items[i]))
            {
                found = i;
                break;
            }
        }
        if (found == handleItem)
        {
            return;
        }
        if (handleItem >= 0 && handleItem < items.Length)
        {
            var old = items[handleItem] == null ? null : items[handleItem].data as VideoAutoPlayContext;
            old?.ResetVideoImg();
        }
        StopVideo();
        handleItem = found;
        if (found >= 0)
        {
            var context = (VideoAutoPlayContext)items[found].data;
            context.PlayVideo(context.item_data.video);
        }
    }

    private static bool IsInView(GObject item)
    {
        var parent = item.parent;
        if (parent == null || parent.scrollPane == null)
        {
            return true;
        }
        float top = parent.scrollPane.posY;
        float bottom = top + parent.height;
        return item.y >= top && item.y + item.height <= bottom;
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
        StopVideo();
    }

    public void Reset()
    {
        StopVideo();
    }
}
