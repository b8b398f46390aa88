// Stand-in for UnityEngine.Android.Permission (Android runtime permissions): grants are kept by AndroidHostStandIn.
namespace UnityEngine.Android
{
    public struct Permission
    {
        public const string Camera = "android.permission.CAMERA";
        public const string Microphone = "android.permission.RECORD_AUDIO";
        public const string FineLocation = "android.permission.ACCESS_FINE_LOCATION";

        public static bool HasUserAuthorizedPermission(string permission)
        {
            lock (AndroidHostStandIn.GrantedPermissions)
                return AndroidHostStandIn.GrantedPermissions.Contains(permission);
        }

        public static void RequestUserPermission(string permission)
        {
            AndroidHostStandIn.Call("android.app.Activity", "requestPermissions", new object[] { permission }, false, typeof(void));
            // Unity shows a system dialog and answers later; this stub grants at once whenever
            // GrantOnRequest is set.
            if (AndroidHostStandIn.GrantOnRequest)
                lock (AndroidHostStandIn.GrantedPermissions)
                    AndroidHostStandIn.GrantedPermissions.Add(permission);
        }
    }
}
