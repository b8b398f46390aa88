// Stand-in for UnityEngine (engine core): Application (paths under AVATAR_DATA_DIR, Android), PlayerPrefs, SystemInfo,
// Screen, Display, Input, Touch, TouchScreenKeyboard and the device enums. Devices are plain: no touches, no location.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    [Flags]
    public enum UserAuthorization
    {
        WebCam = 1,
        Microphone = 2,
    }

    public static class Application
    {
        static readonly HashSet<UserAuthorization> s_Granted = new HashSet<UserAuthorization>();

        // The working folder: $AVATAR_DATA_DIR, else ./avatar-data.
        internal static string DataRoot
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("AVATAR_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "avatar-data");
                return Path.GetFullPath(dir);
            }
        }

        static string Sub(string name)
        {
            string p = Path.Combine(DataRoot, name);
            Directory.CreateDirectory(p);
            return p.Replace('\\', '/');
        }

        public static string persistentDataPath => Sub("persistent");
        public static string temporaryCachePath => Sub("cache");
        public static string dataPath => Sub("data");
        // the app's shipped, read-only StreamingAssets: the Resources folder's StreamingAssets
        public static string streamingAssetsPath => Resources.Root == null ? Sub("StreamingAssets") : Path.Combine(Resources.Root, "StreamingAssets");

        /// <summary>
        /// Fixed at Android, where Unity reports the platform the player actually runs on;
        /// isEditor, isPlaying and internetReachability below are likewise constants here.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only a stored value in this stub: setting it does not itself change the frame rate,
        /// unlike Unity, where it caps how fast frames are rendered.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        // The user grants what the app asks for.
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            s_Granted.Add(mode);
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }

        /// <summary>
        /// Grants are kept by exact enum value, so after requesting WebCam | Microphone together,
        /// asking for WebCam alone gives false here, whereas Unity reports each granted flag.
        /// </summary>
        public static bool HasUserAuthorization(UserAuthorization mode) => s_Granted.Contains(mode);

        public static void Quit()
        {
            if (PlayerLoopStandIn.QuitRequested) return;
            PlayerLoopStandIn.QuitRequested = true;
            PlayerLoopStandIn.ApplicationQuit();
        }
    }

    // Kept as JSON in <data dir>/PlayerPrefs.json; each change is written at once.
    public static class PlayerPrefs
    {
        static JsonObject s_Prefs;
        static string s_File;

        static JsonObject Prefs
        {
            get
            {
                string file = Path.Combine(Application.DataRoot, "PlayerPrefs.json");
                if (s_Prefs == null || s_File != file)
                {
                    s_File = file;
                    s_Prefs = null;
                    try { if (File.Exists(file)) s_Prefs = JsonNode.Parse(File.ReadAllText(file)) as JsonObject; }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + file + ": " + e.Message); }
                    s_Prefs ??= new JsonObject();
                }
                return s_Prefs;
            }
        }

        static void Set(string key, JsonNode value) { Prefs[key] = value; Save(); }

        public static void SetInt(string key, int value) => Set(key, new JsonObject { ["int"] = value });
        public static void SetFloat(string key, float value) => Set(key, new JsonObject { ["float"] = value });
        public static void SetString(string key, string value) => Set(key, new JsonObject { ["string"] = value ?? "" });

        static bool TryGet<T>(string key, string kind, out T value)
        {
            value = default;
            if (Prefs[key] is JsonObject o && o[kind] is JsonValue v) { value = v.GetValue<T>(); return true; }
            return false;
        }

        public static int GetInt(string key, int defaultValue) => TryGet(key, "int", out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue) => TryGet(key, "float", out float v) ? v : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => TryGet(key, "string", out string v) ? v : defaultValue;

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key)) Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(s_File ?? Path.Combine(Application.DataRoot, "x")));
            var prefs = Prefs;
            File.WriteAllText(s_File, prefs.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "StandIn Android Device";
        public static bool graphicsUVStartsAtTop => false;
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    // A portrait phone screen.
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, while Unity reports the real screen or window size, which
        /// can change with rotation.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static ScreenOrientation orientation => ScreenOrientation.Portrait;
    }

    public class Display
    {
        public static Display main { get; } = new Display();
        public int systemWidth => Screen.width;
        public int systemHeight => Screen.height;
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public enum LocationServiceStatus
    {
        Stopped = 0,
        Initializing = 1,
        Running = 2,
        Failed = 3,
    }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    // No location hardware: the user has it switched off.
    public class LocationService
    {
        public bool isEnabledByUser => false;
        public LocationServiceStatus status { get; private set; } = LocationServiceStatus.Stopped;
        public LocationInfo lastData => default;
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { status = LocationServiceStatus.Failed; }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    // The soft keyboard: open while a text input has focus (FairyGUI's input opens and closes it), covering the
    // bottom two fifths of the screen as a phone's does.
    public static class TouchScreenKeyboard
    {
        public static bool visible { get; internal set; }
        public static Rect area => visible ? new Rect(0f, Screen.height * 0.6f, Screen.width, Screen.height * 0.4f) : new Rect(0f, 0f, 0f, 0f);
    }

    // No touches, mouse still; tests may feed touches through Input.SetTouchesForTest.
    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static DeviceOrientation deviceOrientation => DeviceOrientation.Portrait;
        public static LocationService location { get; } = new LocationService();

        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => s_Touches[index];
        /// <summary>
        /// Always false here, whereas Unity reports whether that button was released during the
        /// frame.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => false;

        /// <summary>Stand-in only: the touches the next frames see.</summary>
        public static void SetTouchesForTest(params Touch[] t) { s_Touches = t ?? new Touch[0]; }
    }
}
