// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm: requests go to AVATAR_SERVER_URL (path and query kept); file:// and plain paths read the local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebExchange exchange;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();

        public string url { get; private set; }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form)
            : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }

        WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {

            this.url = url;
            string ct = null;
            var hs = headers == null ? null : new Dictionary<string, string>(headers);
            if (hs != null && hs.TryGetValue("Content-Type", out ct)) hs.Remove("Content-Type");
            if (postData != null && ct == null) ct = "application/x-www-form-urlencoded";
            exchange = AvatarServerRoute.Start(url, postData != null ? "POST" : "GET", postData, ct, hs, 0, cancel.Token);
        }

        public override bool keepWaiting { get { return !isDone; } }

        public bool isDone { get { return exchange.Done; } }

        public string error
        {
            get
            {
                if (!isDone) return null;
                if (exchange.NetworkError && !AvatarServerRoute.IsRemote(url)) return "Couldn't open file " + url;
                return exchange.Error;
            }
        }

        public byte[] bytes { get { return isDone ? exchange.Body : null; } }

        public string text
        {
            get
            {
                byte[] d = bytes;
                if (d == null) return null;
                int start = d.Length >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(d, start, d.Length - start);
            }
        }

        /// <summary>A new texture decoded from the answer each time, as Unity's.</summary>
        public Texture2D texture { get { return DownloadHandlerTexture.TextureFromBytes(bytes); } }

        AssetBundle bundle;
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isDone && exchange.Error == null && bytes != null) bundle = AssetBundle.LoadFromMemory(bytes);
                return bundle;
            }
        }

        public AudioClip GetAudioClip() { return AudioClip.FromFileBytes(Path.GetFileNameWithoutExtension(url), bytes); }
        /// <summary>
        /// Returns the same clip as GetAudioClip, unlike Unity, where this variant keeps the audio
        /// compressed in memory.
        /// </summary>
        public AudioClip GetAudioClipCompressed() { return GetAudioClip(); }

        public void Dispose()
        {
            if (!isDone) cancel.Cancel();
        }
    }

    /// <summary>Form fields; url-encoded, or multipart when binary data is added.</summary>
    public class WWWForm
    {
        readonly List<string> names = new List<string>();
        readonly List<byte[]> values = new List<byte[]>();
        readonly List<string> fileNames = new List<string>();
        readonly List<string> types = new List<string>();
        readonly string boundary = "----AvatarFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
        bool multipart;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            names.Add(fieldName);
            values.Add(e.GetBytes(value ?? ""));
            fileNames.Add(null);
            types.Add("text/plain; charset=\"" + e.WebName + "\"");
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            multipart = true;
            names.Add(fieldName);
            values.Add(contents ?? new byte[0]);
            fileNames.Add(fileName ?? fieldName + ".dat");
            types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var h = new Dictionary<string, string>();
                h["Content-Type"] = multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                if (!multipart)
                {
                    for (int i = 0; i < names.Count; i++)
                    {
                        if (i > 0) ms.WriteByte((byte)'&');
                        Write(ms, Uri.EscapeDataString(names[i]) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(values[i])));
                    }
                    return ms.ToArray();
                }
                for (int i = 0; i < names.Count; i++)
                {
                    Write(ms, "--" + boundary + "\r\n");
                    string disp = "Content-Disposition: form-data; name=\"" + names[i] + "\"";
                    if (fileNames[i] != null) disp += "; filename=\"" + fileNames[i] + "\"";
                    Write(ms, disp + "\r\n");
                    Write(ms, "Content-Type: " + types[i] + "\r\n\r\n");
                    ms.Write(values[i], 0, values[i].Length);
                    Write(ms, "\r\n");
                }
                Write(ms, "--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }

        static void Write(Stream s, string t)
        {
            byte[] b = Encoding.UTF8.GetBytes(t);
            s.Write(b, 0, b.Length);
        }
    }
}
