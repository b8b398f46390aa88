/*
 * Hands NTextures to callbacks by URL, keeping at most one load running per cache key. GetNTexture
 * answers from mNTextures at once, queues the callback in mLoading if the same key is already
 * loading, or else starts the Load coroutine. Load reads a local file, or downloads the URL into
 * the cache folder first, decodes it, optionally crops it with Clip, stores the result and calls
 * every queued callback. A failed load is not stored, so a later request for the same key tries
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// Pictures from the web for loaders: each URL is downloaded once into TEX_CACHE_PATH (named by
    /// its file name) and its NTexture kept until ClearNTexs. A width and height crop the picture
    /// to that aspect, from the corner or centre the ClippingType names.
    /// </summary>
    public class WebTexManager : IManager
    {
        public static string TEX_CACHE_PATH
        {
            get { return Application.persistentDataPath + "/TexCache"; }
        }

        /// <summary>
        /// Finished textures by cache key; only successful loads are added, and ClearNTexs disposes
        /// and empties them.
        /// </summary>
        private Dictionary<string, NTexture> mNTextures = new Dictionary<string, NTexture>();
        /// <summary>
        /// Keys whose load is under way, with the callbacks waiting for it; the key is removed when
        /// Load ends.
        /// </summary>
        private Dictionary<string, List<Action<NTexture>>> mLoading = new Dictionary<string, List<Action<NTexture>>>();

        private static string CacheKey(string url, int width, int height, ClippingType type)
        {
            // The size and clipping type become part of the key only when both sides are positive,
            // so the same URL can be kept once uncropped and once per crop.
            return width > 0 && height > 0 ? string.Format("{0}#{1}x{2}#{3}", url, width, height, type) : url;
        }

        /// <summary>
        /// The NTexture of url (local path or web URL); the callback gets null when it cannot be had.
        /// </summary>
        public void GetNTexture(string url, Action<NTexture> callback, int width = -1, int height = -1,
            ClippingType type = ClippingType.LeftTop)
        {
            if (string.IsNullOrEmpty(url))
            {
                callback?.Invoke(null);
                return;
            }
            string key = CacheKey(url, width, height, type);
            NTexture nTex;
            if (mNTextures.TryGetValue(key, out nTex) && nTex != null)
            {
                callback?.Invoke(nTex);
                return;
            }
            List<Action<NTexture>> waiting;
            if (mLoading.TryGetValue(key, out waiting))
            {
                waiting.Add(callback);
                return;
            }
            // The first request creates the waiting list before the coroutine starts, so requests
            // made during the download join it.
            mLoading[key] = new List<Action<NTexture>>() { callback };
            Coroutines.Run(Load(url, key, width, height, type));
        }

        private IEnumerator Load(string url, string key, int width, int height, ClippingType type)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (!File.Exists(path))
            {
                // The query string is dropped, so the cache file is named after the URL's path
                // alone.
                string cachePath = TEX_CACHE_PATH + "/" + Path.GetFileName(StripQuery(url));
                if (!File.Exists(cachePath))
                {
                    bool done = false;
                    AvatarManager.Manager<AsynDownloadManager>().Download(url, cachePath, (ok) => { done = true; });
                    // Waits one frame at a time until the download callback fires; the ok flag is
                    // not read, and the File.Exists check below decides whether anything was
                    // loaded.
                    while (!done)
                    {
                        yield return null;
                    }
                }
                path = cachePath;
            }

            NTexture nTex = null;
            if (File.Exists(path))
            {
                // LoadImage replaces this 2x2 placeholder with the decoded size.
                var tex = new Texture2D(2, 2);
                if (tex.LoadImage(File.ReadAllBytes(path)))
                {
                    if (width > 0 && height > 0)
                    {
                        tex = Clip(tex, width, height, type);
                    }
                    nTex = new NTexture(tex);
                    mNTextures[key] = nTex;
                }
                else
                {
                    DebugHelper.LogError("WebTexManager: not a picture " + url);
                }
            }

            List<Action<NTexture>> callbacks;
            if (mLoading.TryGetValue(key, out callbacks))
            {
                // The key is removed before the callbacks run, so a callback that asks for the
                // same key gets the cached texture or starts a new load.
                mLoading.Remove(key);
                foreach (var cb in callbacks)
                {
                    cb?.Invoke(nTex);
                }
            }
        }

        private static string StripQuery(string url)
        {
            int q = url.IndexOf('?');
            return q >= 0 ? url.Substring(0, q) : url;
        }

        /// <summary>
        /// The largest part of tex with the aspect width:height, taken from the left top, the
        /// centre top or the centre.
        /// </summary>
        private static Texture2D Clip(Texture2D tex, int width, int height, ClippingType type)
        {
            float aspect = (float)width / height;
            int w = tex.width;
            int h = tex.height;
            // Example: a 200x400 picture cropped to 100x100 (aspect 1) has w/h 0.5, which is not
            // above 1, so h becomes 200; the top crop then starts at row 200 and the centre crop
            // at row 100.
            if ((float)w / h > aspect)
            {
                w = Mathf.Max(1, Mathf.RoundToInt(h * aspect));
            }
            else
            {
                h = Mathf.Max(1, Mathf.RoundToInt(w / aspect));
            }
            // If the picture already has the aspect, it is returned as is and not copied.
            if (w == tex.width && h == tex.height)
            {
                return tex;
            }
            int x = type == ClippingType.LeftTop ? 0 : (tex.width - w) / 2;
            // Texture rows run from the bottom, so "top" is the last rows.
            int y = type == ClippingType.CenterCenter ? (tex.height - h) / 2 : tex.height - h;
            var clipped = new Texture2D(w, h, TextureFormat.RGBA32, false);
            clipped.SetPixels(tex.GetPixels(x, y, w, h));
            clipped.Apply();
            // The source texture is destroyed, so callers must use only the returned one.
            UnityEngine.Object.Destroy(tex);
            return clipped;
        }

        /// <summary>Drops every kept picture.</summary>
        public void ClearNTexs()
        {
            foreach (var item in mNTextures)
            {
                item.Value?.Dispose();
            }
            mNTextures.Clear();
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
            // Clear only drops the finished textures; loads still under way keep running and still
            // fill mNTextures.
            ClearNTexs();
        }

        public void Reset()
        {
        }
    }
}
