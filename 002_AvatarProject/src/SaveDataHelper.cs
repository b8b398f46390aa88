/*
 * Stores named values either in Unity's PlayerPrefs or as one text file per name under a Save
 * folder in Application.persistentDataPath, chosen per call by ESaveType. Ints and floats are
 * written to files as text, and JSON goes through LitJson. String and JSON values can also pass
 * through Encrypt and Decrypt, which use DES and Base64 text. A value must be read back with the
 * same storage type and encrypt flag it was written with, since neither is recorded. The folder
 * path is resolved once and cached.
 */
using AvatarProject;
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class SaveDataHelper
{
    /// <summary>
    /// Save folder path; empty until the first GetSavePath call fills it.
    /// </summary>
    private static string mDirectory;

    /// <summary>
    /// Encoded as UTF-16, each four-character constant gives the 8 bytes DES takes for key and IV,
    /// so their length must stay the same; changing their text leaves earlier encrypted values
    /// unreadable.
    /// </summary>
    private const string ENCRYPT_KEY = "KEY1";
    private const string ENCRYPT_IV = "IV01";

    public static bool HasKey(string name, ESaveType type = ESaveType.PlayerPrefs)
    {
        if (type == ESaveType.PlayerPrefs)
        {
            return PlayerPrefs.HasKey(name);
        }
        // File storage checks for a file named after the key; GetSavePath also creates the folder
        // when needed.
        return System.IO.File.Exists(GetSavePath(name));
    }

    public static void RemoveKey(string name, ESaveType type = ESaveType.PlayerPrefs)
    {
        if (type == ESaveType.PlayerPrefs)
        {
            PlayerPrefs.DeleteKey(name);
        }
        else
        {
            string path = GetSavePath(name);
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }
    }

    /// <summary> 保存json数据，T类型必须有一个无参的构造函数 </summary>
    public static void SetJson<T>(string name, T obj, ESaveType type = ESaveType.PlayerPrefs, bool encrypt = false)
    {
        // A null object writes nothing, so any earlier value under this name is kept.
        if (obj == null) return;
        if (type == ESaveType.PlayerPrefs)
        {
            string value = LitJson.JsonMapper.ToJson(obj);
            PlayerPrefs.SetString(name, encrypt ? Encrypt(value) : value);
        }
        else
        {
            FileWrite(name, LitJson.JsonMapper.ToJson(obj), encrypt);
        }
    }

    public static void SetJson(string name, object obj, ESaveType type = ESaveType.PlayerPrefs, bool encrypt = false)
    {
        if (obj == null) return;
        if (type == ESaveType.PlayerPrefs)
        {
            string value = LitJson.JsonMapper.ToJson(obj);
            PlayerPrefs.SetString(name, encrypt ? Encrypt(value) : value);
        }
        else
        {
            FileWrite(name, LitJson.JsonMapper.ToJson(obj), encrypt);
        }
    }

    /// <summary> 获取json数据 </summary>
    public static string GetJson(string name, ESaveType type = ESaveType.PlayerPrefs, bool decrypt = false)
    {
        if (type == ESaveType.PlayerPrefs)
        {
            string value = PlayerPrefs.GetString(name);
            // A stored string is parsed and re-serialized, so callers get LitJson's re-formatting
            // of it, and a missing key gives an empty string. The file branch returns the stored
            // text without this round trip.
            return (string.IsNullOrEmpty(value) ? value : LitJson.JsonMapper.ToObject(decrypt ? Decrypt(value) : value).ToJson());
        }
        else
        {
            return FileRead(name, decrypt);
        }
    }

    public static T GetJson<T>(string name, ESaveType type = ESaveType.PlayerPrefs, bool decrypt = false)
    {
        if (type == ESaveType.PlayerPrefs)
        {
            string value = PlayerPrefs.GetString(name);
            // An empty or missing value gives default(T) instead of parsing.
            return (string.IsNullOrEmpty(value) ? default(T) : LitJson.JsonMapper.ToObject<T>(decrypt ? Decrypt(value) : value));
        }
        else
        {
            // Unlike the PlayerPrefs branch, there is no empty check; a missing file passes an
            // empty string straight to the parser.
            return LitJson.JsonMapper.ToObject<T>(FileRead(name, decrypt));
        }
    }

    /// <summary> 存储int类型数据 </summary>
    public static int GetInt(string name, int defaultValue = 0, ESaveType type = ESaveType.PlayerPrefs)
    {
        if (type == ESaveType.PlayerPrefs)
        {
            return PlayerPrefs.GetInt(name, defaultValue);
        }
        string value = FileRead(name);
        // SetInt stores the value as decimal text. An empty or missing file gives defaultValue,
        // but any other text that is not a valid int makes int.Parse throw.
        return (string.IsNullOrEmpty(value)) ? defaultValue : int.Parse(value);
    }

    public static void SetInt(string name, int value, ESaveType type = ESaveType.PlayerPrefs)
    {
        if (type == ESaveType.PlayerPrefs)
        {
            PlayerPrefs.SetInt(name, value);
        }
        else
        {
            FileWrite(name, value.ToString());
        }
    }
    /// <summary> 存储float类型数据 </summary>
    public static float GetFloat(string name, float defaultValue = 0, ESaveType type = ESaveType.PlayerPrefs)
    {
        if (type == ESaveType.PlayerPrefs)
        {
            return PlayerPrefs.GetFloat(name, defaultValue);
        }
        string value = FileRead(name);
        // float.Parse here and ToString in SetFloat both use the current culture, so a file reads
        // back as written only under the same culture settings.
        return (string.IsNullOrEmpty(value)) ? defaultValue : float.Parse(value);
    }

    public static void SetFloat(string name, float value, ESaveType type = ESaveType.PlayerPrefs)
    {
        if (type == ESaveType.PlayerPrefs)
        {
            PlayerPrefs.SetFloat(name, value);
        }
        else
        {
            FileWrite(name, value.ToString());
        }
    }

    /// <summary> 存储字符串 </summary>
    public static string GetString(string name, string defaultValue = "", ESaveType type = ESaveType.PlayerPrefs, bool decrypt = false)
    {
        string value = defaultValue;
        if (type == ESaveType.PlayerPrefs)
        {
            value = PlayerPrefs.GetString(name, defaultValue);
            // Decryption runs only when the key exists; otherwise defaultValue comes back as
            // given, not decrypted.
            return (decrypt && PlayerPrefs.HasKey(name)) ? Decrypt(value) : value;
        }
        value = FileRead(name, decrypt);
        // An empty file gives defaultValue, the same as a missing one.
        return (string.IsNullOrEmpty(value) ? defaultValue : value);
    }

    public static void SetString(string name, string value, ESaveType type = ESaveType.PlayerPrefs, bool encrypt = false)
    {
        if (type == ESaveType.PlayerPrefs)
        {
            PlayerPrefs.SetString(name, encrypt ? Encrypt(value) : value);
        }
        else
        {
            FileWrite(name, value, encrypt);
        }
    }

    /// <summary> 本地文件读写 </summary>
    private static void FileWrite(string key, string value, bool encrypt = false)
    {
        // CreateText replaces any existing file, so only the newest value is kept; Close flushes
        // the text to disk.
        System.IO.StreamWriter sw = System.IO.File.CreateText(GetSavePath(key));
        if (encrypt)
        {
            sw.Write(Encrypt(value));
        }
        else
        {
            sw.Write(value);
        }
        sw.Close();
    }

    private static string FileRead(string key, bool decrypt = false)
    {
        string value = string.Empty;
        // A missing file yields an empty string, which the getters treat as absent.
        if (System.IO.File.Exists(GetSavePath(key)))
        {
            System.IO.StreamReader sr = System.IO.File.OpenText(GetSavePath(key));
            if (decrypt)
            {
                value = Decrypt(sr.ReadToEnd());
            }
            else
            {
                value = sr.ReadToEnd();
            }
            sr.Close();
        }
        return value;
    }

    private static string GetSavePath(string key)
    {
        // The folder is built and created once per run; later calls reuse mDirectory.
        if (string.IsNullOrEmpty(mDirectory))
        {
            //非cdn镜像资源包:使用persistentDataPath
            mDirectory = System.IO.Path.Combine(Application.persistentDataPath, "Save");
            if (!System.IO.Directory.Exists(mDirectory))
            {
                System.IO.Directory.CreateDirectory(mDirectory);
            }
        }
        // The key is used directly as the file name, so it must be valid as one on the platform.
        return mDirectory + "/" + key;
    }

    public static string Encrypt(string str)
    {
        // Null or empty input is returned unchanged without encrypting.
        if (string.IsNullOrEmpty(str)) return str;

        DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
        byte[] key = Encoding.Unicode.GetBytes(ENCRYPT_KEY);
        byte[] iv = Encoding.Unicode.GetBytes(ENCRYPT_IV);
        // The text is encoded as UTF-16 and Decrypt decodes with the same encoding; the ciphertext
        // is Base64 so it can be stored as a string.
        byte[] data = Encoding.Unicode.GetBytes(str);
        var ms = new System.IO.MemoryStream();
        var cs = new CryptoStream(ms, cryptoProvider.CreateEncryptor(key, iv), CryptoStreamMode.Write);
        cs.Write(data, 0, data.Length);
        // FlushFinalBlock writes the padded last block; without it the output would be cut short.
        cs.FlushFinalBlock();
        return Convert.ToBase64String(ms.ToArray());
    }

    public static string Decrypt(string str)
    {
        // Strings shorter than two characters are returned unchanged; longer input must be Base64
        // text from Encrypt, or FromBase64String throws.
        if (string.IsNullOrEmpty(str) || str.Length < 2) return str;

        DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
        byte[] key = Encoding.Unicode.GetBytes(ENCRYPT_KEY);
        byte[] iv = Encoding.Unicode.GetBytes(ENCRYPT_IV);
        byte[] data = Convert.FromBase64String(str);
        var ms = new System.IO.MemoryStream();
        var cs = new CryptoStream(ms, cryptoProvider.CreateDecryptor(key, iv), CryptoStreamMode.Write);
        cs.Write(data, 0, data.Length);
        cs.FlushFinalBlock();
        return Encoding.Unicode.GetString(ms.ToArray());
    }
}
