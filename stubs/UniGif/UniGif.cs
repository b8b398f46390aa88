// Stand-in for UniGif (project-modified: GifTexture.m_ntexture): decodes GIF frames with StbImageSharp into Texture2D/NTexture.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FairyGUI;
using StbImageSharp;
using UnityEngine;

/// <summary>
/// Decodes GIF bytes with StbImageSharp into one bottom-up Texture2D per frame, each paired with an
/// NTexture and its delay, and passes the list to the callback after one yield.
/// </summary>
public static class UniGif
{
    public class GifTexture
    {
        public Texture2D m_texture2d;
        public NTexture m_ntexture;
        public float m_delaySec;

        public GifTexture(Texture2D texture2d, float delaySec)
        {
            m_texture2d = texture2d;
            m_ntexture = new NTexture(texture2d);
            m_delaySec = delaySec;
        }
    }

    /// <summary>
    /// Decodes every frame of the GIF bytes and calls back with the frames (null when the bytes are not a GIF),
    /// the loop count (0: forever), and the canvas width and height.
    /// </summary>
    public static IEnumerator GetTextureListCoroutine(byte[] bytes, Action<List<GifTexture>, int, int, int> callback,
        FilterMode filterMode = FilterMode.Bilinear, TextureWrapMode wrapMode = TextureWrapMode.Clamp,
        bool debugLog = false, bool isPlay = true)
    {
        List<GifTexture> list = null;
        int width = 0, height = 0;
        try
        {
            list = Decode(bytes, filterMode, wrapMode, out width, out height);
        }
        catch (Exception e)
        {
            if (debugLog)
            {
                Debug.LogError("UniGif decode error: " + e.Message);
            }
            list = null;
        }
        yield return null;
        if (callback != null)
        {
            // The loop count passed here is always 0 (loop forever), whereas UniGif reads it from
            // the GIF's own loop setting.
            callback(list, 0, width, height);
        }
    }

    static List<GifTexture> Decode(byte[] bytes, FilterMode filterMode, TextureWrapMode wrapMode, out int width, out int height)
    {
        width = 0;
        height = 0;
        if (bytes == null || bytes.Length < 6 || bytes[0] != 'G' || bytes[1] != 'I' || bytes[2] != 'F')
        {
            return null;
        }
        var list = new List<GifTexture>();
        using (var stream = new MemoryStream(bytes))
        {
            foreach (AnimatedFrameResult frame in ImageResult.AnimatedGifFramesFromStream(stream, ColorComponents.RedGreenBlueAlpha))
            {
                width = frame.Width;
                height = frame.Height;
                // GIF rows run top-down; texture rows run bottom-up.
                var pixels = new Color32[width * height];
                byte[] d = frame.Data;
                for (int y = 0; y < height; y++)
                {
                    int src = (height - 1 - y) * width * 4;
                    int dst = y * width;
                    for (int x = 0; x < width; x++)
                    {
                        int s = src + x * 4;
                        pixels[dst + x] = new Color32(d[s], d[s + 1], d[s + 2], d[s + 3]);
                    }
                }
                var tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
                tex.filterMode = filterMode;
                tex.wrapMode = wrapMode;
                tex.SetPixels32(pixels);
                tex.Apply();
                float delay = frame.DelayInMs > 0 ? frame.DelayInMs / 1000f : 0.1f;
                list.Add(new GifTexture(tex, delay));
            }
        }
        return list.Count > 0 ? list : null;
    }
}
