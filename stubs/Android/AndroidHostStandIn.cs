// Stand-in for the Android host app (Java side of "Unity as a library"): a static registry of what the code registers and the calls it makes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>One call the code made into a Java class or object of the host.</summary>
    public class AndroidHostCall
    {
        public string ClassName;
        public string Method;
        public object[] Args;
        public bool IsStatic;
        public override string ToString() { return ClassName + "." + Method + "(" + string.Join(", ", Args ?? new object[0]) + ")"; }
    }

    /// <summary>
    /// The host's side: keeps every AndroidJavaProxy the code made, every proxy it passed to the host, every call,
    /// and answers calls with plain values. host/ and tests read it (Calls, Proxies, UnityInterface) and may set
    /// UserInfo, the granted permissions, or an answer for a method.
    /// </summary>
    public static class AndroidHostStandIn
    {
        private static readonly object sLock = new object();

        private static readonly string[] DefaultPermissions =
        {
            "android.permission.CAMERA", "android.permission.RECORD_AUDIO", "android.permission.ACCESS_FINE_LOCATION"
        };

        /// <summary>Every call the code made, in order.</summary>
        public static readonly List<AndroidHostCall> Calls = new List<AndroidHostCall>();

        /// <summary>Every AndroidJavaProxy the code created (callbacks), in order.</summary>
        public static readonly List<AndroidJavaProxy> Proxies = new List<AndroidJavaProxy>();

        /// <summary>The proxies handed to the host as call arguments, by Java interface name (last one wins).</summary>
        public static readonly Dictionary<string, AndroidJavaProxy> Registered = new Dictionary<string, AndroidJavaProxy>();

        /// <summary>Answers set by host/ or tests: key "Class.method" or just "method".</summary>
        public static readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();

        /// <summary>Permissions the user has granted (UnityEngine.Android.Permission reads this); the host app has
        /// asked for camera, microphone and location before Unity starts, so they begin granted. Lock it to change it.</summary>
        public static readonly HashSet<string> GrantedPermissions = new HashSet<string>(DefaultPermissions);


        /// <summary>Whether a permission request is granted; on by default, as a user who agrees.</summary>
        public static bool GrantOnRequest = true;

        /// <summary>The user info JSON the host gives back from registeCallback, selfInfo and refreshUserInfo: the one it
        /// last sent (selfInfoChanged, mzSelfInfoChanged).</summary>
        public static string UserInfo = string.Empty;

        /// <summary>Result the recharge view hands to its callback: -1, cancelled (purchases answer unpaid).</summary>
        public const int RechargeResult = -1;

        /// <summary>The UnityInterface proxy registered with registeCallback (AndroidMessageListener).</summary>
        public static AndroidJavaProxy UnityInterface
        {
            get
            {
                lock (sLock)
                {
                    AndroidJavaProxy p;
                    Registered.TryGetValue("com.belvilia.unitylib.UnityInterface", out p);
                    return p;
                }
            }
        }

        /// <summary>Hands a message to the registered UnityInterface proxy as the Android app would.</summary>
        public static object SendToUnity(string method, params object[] args)
        {
            var p = UnityInterface;
            if (p == null)
                throw new InvalidOperationException("no UnityInterface proxy registered");
            if ((method == "selfInfoChanged" || method == "mzSelfInfoChanged") && args.Length > 0)
                UserInfo = args[0] as string;
            return p.Invoke(method, args);
        }

        /// <summary>Finds the proxy registered for a Java interface name, or null.</summary>
        public static AndroidJavaProxy FindProxy(string javaInterface)
        {
            lock (sLock)
            {
                AndroidJavaProxy p;
                Registered.TryGetValue(javaInterface, out p);
                return p;
            }
        }

        /// <summary>Calls with this method name, in order.</summary>
        public static List<AndroidHostCall> CallsTo(string method)
        {
            lock (sLock)
                return Calls.FindAll(c => c.Method == method);
        }

        public static void Reset()
        {
            lock (sLock)
            {
                Calls.Clear();
                Proxies.Clear();
                Registered.Clear();
                Answers.Clear();
                lock (GrantedPermissions)
                {
                    GrantedPermissions.Clear();
                    GrantedPermissions.UnionWith(DefaultPermissions);
                }
                GrantOnRequest = true;
                UserInfo = string.Empty;
            }
        }

        internal static void AddProxy(AndroidJavaProxy proxy)
        {
            lock (sLock)
                Proxies.Add(proxy);
        }

        internal static object Call(string className, string method, object[] args, bool isStatic, Type returnType)
        {
            args = args ?? new object[0];
            lock (sLock)
            {
                Calls.Add(new AndroidHostCall { ClassName = className, Method = method, Args = args, IsStatic = isStatic });
                foreach (var a in args)
                {
                    var proxy = a as AndroidJavaProxy;
                    if (proxy != null && proxy.javaInterface != null)
                        Registered[proxy.javaInterface] = proxy;
                }
            }

            Func<object[], object> answer;
            if (Answers.TryGetValue(className + "." + method, out answer) || Answers.TryGetValue(method, out answer))
                return Convert(answer(args), returnType);

            if (HostMediaRecorder.Handles(className))
            {
                HostMediaRecorder.Call(method, args);
                return Plain(returnType);
            }

            switch (method)
            {
                case "registeCallback":
                case "selfInfo":
                    return UserInfo;
                case "refreshUserInfo":
                    // the Android app sends its user info back, as selfInfoChanged
                    SendToUnity("selfInfoChanged", UserInfo);
                    return null;
                case "requestPermission":
                    {
                        string permission = args.Length > 0 ? args[0] as string : null;
                        bool granted = GrantOnRequest;
                        if (granted && permission != null)
                            lock (GrantedPermissions) GrantedPermissions.Add(permission);
                        var cb = args.Length > 1 ? args[1] as AndroidJavaProxy : null;
                        // "0" granted, "1" refused (the codes NativeTool.requestMicroPermission names).
                        if (cb != null)
                            cb.Invoke("onPermissionResult", new object[] { granted ? "0" : "1" });
                        return null;
                    }
                case "showRechargeView":
                    {
                        var cb = args.Length > 1 ? args[1] as AndroidJavaProxy : null;
                        if (cb != null)
                            cb.Invoke("onResult", new object[] { RechargeResult });
                        return null;
                    }
                case "selectImage":
                    {
                        // the gallery: the picture a person picked is the file AVATAR_GALLERY_IMAGE names; none, cancelled
                        var cb = args.Length > 0 ? args[0] as AndroidJavaProxy : null;
                        string picked = Environment.GetEnvironmentVariable("AVATAR_GALLERY_IMAGE");
                        if (cb != null && string.IsNullOrEmpty(picked))
                            cb.Invoke("onCancelled", new object[0]);
                        else if (cb != null)
                            cb.Invoke("selected", new object[] { picked });
                        return null;
                    }
                case "getNativeContext":
                    return new AndroidJavaObject("android.content.Context");
                case "currentActivity":
                    return new AndroidJavaObject("android.app.Activity");
                case "getApplicationInfo":
                    return new AndroidJavaObject("android.content.pm.ApplicationInfo");
                case "nativeLibraryDir":
                    return AppContext.BaseDirectory;
            }
            return Plain(returnType);
        }

        private static object Convert(object value, Type t)
        {
            if (t == null || t == typeof(void))
                return null;
            if (value == null)
                return Plain(t);
            if (t.IsInstanceOfType(value))
                return value;
            return System.Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static object Plain(Type t)
        {
            if (t == null || t == typeof(void))
                return null;
            if (t == typeof(string))
                return string.Empty;
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            return null;
        }
    }
}
