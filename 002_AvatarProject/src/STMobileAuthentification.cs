/*
 * Makes sure a license activation code exists and passes the native check before other native
 * calls run. getActiveCode sets the file paths once, copies the license out of streaming assets
 * into persistent data if it is not already there, then reads a stored activation code or asks the
 * native side to generate one, and checks it. When a stored code fails the check, the stored file
 * is deleted and a new code is generated and checked once more.
 */
using UnityEngine;
using static STCommon;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

public class STMobileAuthentification
{
    [DllImport ("st_mobile_unity", EntryPoint = "generateActiveCode", CallingConvention = CallingConvention.Cdecl)]
    private static extern string GenerateActiveCodeForAndroid([MarshalAs(UnmanagedType.LPStr)]string licPath);

    [DllImport ("st_mobile_unity", EntryPoint = "checkActiveCode", CallingConvention = CallingConvention.Cdecl)]
    private static extern STCommon.ResultCode CheckActiveCodeForAndroid([MarshalAs(UnmanagedType.LPStr)]string licPath, byte[] buffer, int activeCodeLen);

    [DllImport ("st_mobile_unity", EntryPoint = "activeLicense", CallingConvention = CallingConvention.Cdecl)]
    private static extern STCommon.ResultCode ActiveLicense(byte[] buffer, uint buffer_size);

    [DllImport("st_mobile", EntryPoint = "st_mobile_generate_activecode", CallingConvention = CallingConvention.Cdecl)]
    private static extern STCommon.ResultCode GenerateActiveCode([MarshalAs(UnmanagedType.LPStr)]string licPath, byte[] buffer, ref int len);

    [DllImport("st_mobile", EntryPoint = "st_mobile_check_activecode", CallingConvention = CallingConvention.Cdecl)]
    private static extern STCommon.ResultCode CheckActiveCode([MarshalAs(UnmanagedType.LPStr)]string licPath, byte[] buffer, int activeCodeLen);

    /// <summary>
    /// Filled once by Init and reused afterwards; both files live under persistent data, while the
    /// source license comes from streaming assets.
    /// </summary>
    static string desLicPath, sourceLicPath;
    static string activeCodePath;

    private STMobileAuthentification()
    {
    }

    private static void Init()
    {
        if (string.IsNullOrEmpty(desLicPath))
        {
            desLicPath = Path.Combine(Application.persistentDataPath, "SENSEME.lic");
        }

        if (string.IsNullOrEmpty(sourceLicPath))
        {
           sourceLicPath = Path.Combine(Application.streamingAssetsPath, "senseme", "SENSEME.lic");
        }

        if (string.IsNullOrEmpty(activeCodePath))
        {
            activeCodePath = Path.Combine(Application.persistentDataPath, "activeCode.txt");
        }
    }

    public static ResultCode getActiveCode(string streamingAssetsPath)
    {
        Init();
        ResultCode ret = CheckLic();

        return ret;
    }


    private static ResultCode CheckLic()
    {
        copyLic(desLicPath, sourceLicPath);
        bool isFromExitCode = false;
        byte[] buffer = getActiveCode(desLicPath, out isFromExitCode);
        var result = ResultCode.ST_E_ACTIVE_FAIL;
        result = CheckActiveCodeForAndroid(desLicPath, buffer, buffer.Length);
        if (result != ResultCode.ST_OK)
        {
            // The retry runs only for a code read from the stored file; a newly generated code
            // that fails is just logged, and its result is returned.
            if (isFromExitCode)
            {
                deleteExitActiveCode();
                buffer = getActiveCode(desLicPath, out isFromExitCode);

                result = CheckActiveCodeForAndroid(desLicPath, buffer, buffer.Length);
                if (result != ResultCode.ST_OK)
                {
                    DebugHelper.LogError("sensetime -->recheck失败!----" + result + " file path is " + desLicPath);
                }
            }
            else
            {
                DebugHelper.LogError("sensetime -->check失败!----" + result);
            }
        }
        else
        {
            DebugHelper.Log("sensetime -->check lic success!");
        }
        return result;
    }

    private static void copyLic(string desPath, string sourcePath)
    {
        DebugHelper.Log(string.Format("source lic {0}", sourceLicPath));
        DebugHelper.Log(string.Format("des lic {0}", desPath));
        // The copy happens only while the destination is missing, so once it has been copied, a
        // changed license in streaming assets is not picked up.
        if (!File.Exists(desPath))
        {
            string licContent = "";
            // On Android, streaming assets sit inside the package and cannot be read as plain
            // files, so a request is used and the loop spins until it finishes.
            using (WWW www = new WWW(sourcePath))
            {
                while (!www.isDone)
                {

                }

                licContent = www.text;
            }
            File.WriteAllText(desPath, licContent);
        }
    }

    private static void deleteExitActiveCode()
    {
        if (File.Exists(activeCodePath))
        {
            File.Delete(activeCodePath);
        }
    }

    /// <summary>
    /// Prefers the stored activation code file and falls back to the native generator;
    /// fromExistCode tells CheckLic which of the two was used.
    /// </summary>
    private static byte[] getActiveCode(string desPath, out bool fromExistCode)
    {
        byte[] buffer = null;
        fromExistCode = false;
        if (File.Exists(activeCodePath))
        {
            buffer = File.ReadAllBytes(activeCodePath);
            fromExistCode = true;
            DebugHelper.Log("read from exist active code " + activeCodePath);
        }
        else
        {
            string code = GenerateActiveCodeForAndroid(desPath);

            if (!string.IsNullOrEmpty(code))
            {
                buffer = Encoding.UTF8.GetBytes(code);
            }
        }
        return buffer;
    }
}
