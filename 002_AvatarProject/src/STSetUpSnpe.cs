/*
 * Looks up the Android activity's native library directory through the Java bridge and passes that
 * path to the native st_mobile_set_snpe_library_path export; this only works in an Android player.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class STSetUpSnpe
{
    [DllImport("st_mobile", EntryPoint = "st_mobile_set_snpe_library_path", CallingConvention = CallingConvention.Cdecl)]
    static extern int setSnpePath([MarshalAs(UnmanagedType.LPStr)]string snpeLibRoot);

    public static void SetUp()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            string nativeLibPath = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").
                Call<AndroidJavaObject>("getApplicationInfo").Get<string>("nativeLibraryDir");

           DebugHelper.Log("native lib path :" + nativeLibPath);

            int res = setSnpePath(nativeLibPath);
        }
    }
}
