using System.IO;
using UnityEngine;

/// <summary>
/// File helpers over System.IO: writes create the folder, reads and deletes of a missing file do
/// nothing; and the project (asset bundle) version recorded on this device.
/// </summary>
public static class CFileManager
{
    private const string ProjectVersionKey = "ProjectVersion";

    public static bool IsFileExist(string path)
    {
        return !string.IsNullOrEmpty(path) && File.Exists(path);
    }

    /// <summary>The file's bytes, or null when it does not exist.</summary>
    public static byte[] ReadFile(string path)
    {
        if (!IsFileExist(path))
        {
            return null;
        }
        return File.ReadAllBytes(path);
    }

    public static void WriteFile(string path, byte[] data)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllBytes(path, data ?? new byte[0]);
    }

    public static void DeleteFile(string path)
    {
        if (IsFileExist(path))
        {
            File.Delete(path);
        }
    }

    public static void CopyFile(string from, string to)
    {
        if (!IsFileExist(from))
        {
            return;
        }
        string dir = Path.GetDirectoryName(to);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.Copy(from, to, true);
    }

    /// <summary>The bundle version whose files this device holds ("" before the first refresh).</summary>
    public static string GetProjectVersion()
    {
        return PlayerPrefs.GetString(ProjectVersionKey, "");
    }

    /// <summary>
    /// Records the server's current bundle version (AvatarManager.ServerABVersion) as the
    /// device's, or the client's built-in version when the server's is not known yet.
    /// </summary>
    public static void RefreshProjectVersion()
    {
        string version = "";
        if (AvatarManager.HasInstance())
        {
            version = AvatarManager.instance.ServerABVersion;
            if (string.IsNullOrEmpty(version))
            {
                version = AvatarManager.instance.ClientABVersion;
            }
        }
        PlayerPrefs.SetString(ProjectVersionKey, version ?? "");
        PlayerPrefs.Save();
    }
}
