// Stand-in for the project's NativeGallery plugin (gallery and camera pickers of the Android host): hands back the file the caller names in PickedPaths.
using System;
using System.Collections.Generic;

/// <summary>One picked media item.</summary>
public class AlbumResBean
{
    public string imagePath;
    public string videoPath;
    public float videoRoration;
    public int cameraType;
}

public static class NativeGallery
{
    public enum EOpenType
    {
        None = 0,
        CaptureModel = 1,
        Both = 2,
    }

    /// <summary>
    /// What the next pick hands back: image files set by the host or a test. Empty means the user cancelled.
    /// </summary>
    public static readonly List<string> PickedPaths = new List<string>();

    static AlbumResBean[] Picked(int maxCount)
    {
        var list = new List<AlbumResBean>();
        foreach (string p in PickedPaths)
        {
            if (maxCount > 0 && list.Count >= maxCount) break;
            list.Add(new AlbumResBean { imagePath = p });
        }
        return list.ToArray();
    }

    /// <summary>Photo picker without the camera entry.</summary>
    public static void GetImagesStopPhoto(Action<AlbumResBean[]> callback, int maxCount, Action onCancel, bool multiSelect)
    {
        AlbumResBean[] picked = Picked(maxCount);
        if (picked.Length == 0)
        {
            if (onCancel != null) onCancel();
            return;
        }
        if (callback != null) callback(picked);
    }

    public static void GetImageFromGallery(Action<string> callback, string mimeType = null, string filename = null, bool readWrite = false)
    {
        AlbumResBean[] picked = Picked(1);
        if (callback != null) callback(picked.Length > 0 ? picked[0].imagePath : null);
    }

    public static void GetImagesFromGallery(Action<int> openCamera, Action<AlbumResBean[]> callback, int maxCount, Action onCancel, bool multiSelect)
    {
        GetImagesStopPhoto(callback, maxCount, onCancel, multiSelect);
    }

    public static void GetVideosAndImageFromGallery(Action<int> openCamera, Action<AlbumResBean[]> callback, int maxCount, Action onCancel, bool multiSelect)
    {
        GetImagesStopPhoto(callback, maxCount, onCancel, multiSelect);
    }

    /// <summary>The host's camera page: no camera here, so it closes at once.</summary>
    public static void OpenCamera(Action<int> toRecorder, Action<AlbumResBean[]> callback, Action onClose, EOpenType openType, bool multiSelect)
    {
        if (onClose != null) onClose();
    }
}
