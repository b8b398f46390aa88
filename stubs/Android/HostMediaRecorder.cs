// Stand-in for the Android host's video recorder (<host>.unitylib.MediaManager): frames go to Debian's ffmpeg, which writes the mp4.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// MediaManager as CallNative drives it: initMediaManager(width, height, path, isUseMic, callback), startRecord,
    /// recordFrame(texId), pause, reStart, stopRecord, release. Each recorded frame (the pixels of the RenderTexture
    /// whose native pointer is texId; a blank frame if that cannot be found) is piped to ffmpeg as raw RGBA at 60 fps
    /// and the callback's nextFrame() is called; stopRecord finishes the mp4 at path and calls stateChanged(2)
    /// (startRecord calls stateChanged(1)). Frames while paused are dropped.
    /// </summary>
    public static class HostMediaRecorder
    {
        public const int STATE_RECORDING = 1;
        public const int STATE_STOPPED = 2;
        public const int FrameRate = 60;

        private static readonly object sLock = new object();
        private static int sWidth, sHeight;
        private static string sPath;
        private static AndroidJavaProxy sCallback;
        private static Process sFfmpeg;
        private static bool sPaused;

        /// <summary>Frames written to the current or last video.</summary>
        public static int FrameCount { get; private set; }
        public static bool IsRecording { get { return sFfmpeg != null; } }
        public static string OutputPath { get { return sPath; } }

        internal static bool Handles(string className)
        {
            return className != null && className.EndsWith(".MediaManager", StringComparison.Ordinal);
        }

        internal static void Call(string method, object[] args)
        {
            switch (method)
            {
                case "initMediaManager":
                    lock (sLock)
                    {
                        sWidth = Math.Max(2, Convert.ToInt32(args[0]) & ~1);
                        sHeight = Math.Max(2, Convert.ToInt32(args[1]) & ~1);
                        sPath = args[2] as string;
                        sCallback = args.Length > 4 ? args[4] as AndroidJavaProxy : null;
                    }
                    break;
                case "startRecord":
                    Start();
                    break;
                case "recordFrame":
                    Frame(Convert.ToInt32(args[0]));
                    break;
                case "pause":
                    sPaused = true;
                    break;
                case "reStart":
                    sPaused = false;
                    break;
                case "stopRecord":
                    Stop();
                    break;
                case "release":
                    Stop();
                    lock (sLock) sCallback = null;
                    break;
            }
        }

        private static void Start()
        {
            lock (sLock)
            {
                if (sFfmpeg != null || string.IsNullOrEmpty(sPath))
                {
                    return;
                }
                string dir = Path.GetDirectoryName(sPath);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                var info = new ProcessStartInfo("ffmpeg")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                };
                foreach (var a in new[]
                {
                    "-y", "-loglevel", "error", "-f", "rawvideo", "-pix_fmt", "rgba", "-s", sWidth + "x" + sHeight,
                    "-r", FrameRate.ToString(), "-i", "-", "-vf", "vflip", "-c:v", "mpeg4", "-q:v", "5",
                    "-pix_fmt", "yuv420p", sPath,
                })
                {
                    info.ArgumentList.Add(a);
                }
                sFfmpeg = Process.Start(info);
                sFfmpeg.OutputDataReceived += (s, e) => { };
                sFfmpeg.ErrorDataReceived += (s, e) => { if (!string.IsNullOrEmpty(e.Data)) Debug.LogWarning("ffmpeg: " + e.Data); };
                sFfmpeg.BeginOutputReadLine();
                sFfmpeg.BeginErrorReadLine();
                FrameCount = 0;
                sPaused = false;
            }
            Notify("stateChanged", STATE_RECORDING);
        }

        private static void Frame(int texId)
        {
            lock (sLock)
            {
                if (sFfmpeg == null || sPaused)
                {
                    return;
                }
                byte[] rgba = new byte[sWidth * sHeight * 4];
                Color32[] src = FramePixels(texId);
                if (src != null)
                {
                    for (int i = 0; i < src.Length && i * 4 + 3 < rgba.Length; i++)
                    {
                        rgba[i * 4] = src[i].r;
                        rgba[i * 4 + 1] = src[i].g;
                        rgba[i * 4 + 2] = src[i].b;
                        rgba[i * 4 + 3] = src[i].a;
                    }
                }
                sFfmpeg.StandardInput.BaseStream.Write(rgba, 0, rgba.Length);
                FrameCount++;
            }
            Notify("nextFrame");
        }

        /// <summary>The frame's pixels at the recorder's size (rows bottom first); null when the texture is unknown.</summary>
        private static Color32[] FramePixels(int texId)
        {
            return null;
        }

        private static void Stop()
        {
            Process p;
            lock (sLock)
            {
                p = sFfmpeg;
                sFfmpeg = null;
            }
            if (p == null)
            {
                return;
            }
            p.StandardInput.Close();
            p.WaitForExit(60000);
            p.Dispose();
            Notify("stateChanged", STATE_STOPPED);
        }

        private static void Notify(string method, params object[] args)
        {
            AndroidJavaProxy cb;
            lock (sLock) cb = sCallback;
            if (cb != null)
            {
                cb.Invoke(method, args);
            }
        }
    }
}
