/*
 * Loads a dependency table for asset bundles and answers lookups on it. Init reads the text asset
 * named depend plus the type from the bundle at the given path. Each line holds a bundle key, a
 * colon and semicolon-separated dependencies, and Init fills two maps from them: key to
 * dependencies and type, and short name to key. Init can be called for several types; entries
 * accumulate, and the first entry for a key or short name wins. isReLoading, set by Init, tells
 * GetAllAssetBundles to rebuild its cached key list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class LocalAssetBundleManifest
{
    private struct SABStruct
    {
        public string[] depend;
        public string abType;
    }

    private System.Collections.Generic.Dictionary<string, SABStruct> m_dict = new System.Collections.Generic.Dictionary<string, SABStruct>();
    private System.Collections.Generic.Dictionary<string, string> m_abNameDict = new System.Collections.Generic.Dictionary<string, string>();

    public bool isLoaded { get; private set; } = false;

    public bool isReLoading { get; private set; } = false;

    /// <summary>
    /// 获取依赖项
    /// </summary>
    /// <param name="abName"></param>
    /// <returns></returns>
    public string[] GetAllDependencies(string abName)
    {
        SABStruct mDependencies;

        // Unknown names give null, and so does a key whose line had no colon.
        if (null != m_dict && m_dict.TryGetValue(abName, out mDependencies))
        {
            return mDependencies.depend;
        }

        return null;
    }

    /// <summary>
    /// 获取AB包名，AB包名可能会被重命，需要提供正常的名字
    /// </summary>
    /// <param name="ab"></param>
    /// <returns></returns>
    public string GetAbName(string ab)
    {
        string abName = "";
        // On a miss, TryGetValue resets abName to null, so callers get null rather than an empty
        // string.
        m_abNameDict.TryGetValue(ab, out abName);
        return abName;
    }

    private string[] m_allAb;

    /// <summary>
    /// 获取全部的AB路径
    /// </summary>
    /// <returns></returns>
    public string[] GetAllAssetBundles()
    {
        // The list is rebuilt after each Init and otherwise returned from the cache; its order
        // follows the dictionary's enumeration.
        if (m_allAb == null || isReLoading)
        {
            isReLoading = false; //重置为false
            int size = m_dict.Count;
            m_allAb = new string[size];
            int index = 0;
            var it = m_dict.GetEnumerator();
            while (it.MoveNext())
            {
                m_allAb[index] = it.Current.Key;
                ++index;
            }
        }

        return m_allAb;
    }

    public string GetAbType(string abName)
    {
        if (m_dict.ContainsKey(abName))
        {
            return m_dict[abName].abType;
        }

        return "App"; //有些植物名字查不到，因此返回默认RES AB
    }

    /// <summary>
    /// 初始化资源依赖表
    /// </summary>
    /// <param name="maniPath"></param>
    /// <param name="abType"></param>
    public void Init(string maniPath, string abType)
    {
        // A bundle that fails to load leaves isLoaded false and the maps unchanged.
        var mAB = AssetBundle.LoadFromFile(maniPath);
        if (mAB == null)
        {
            isLoaded = false;
            return;
        }

        isReLoading = true; //标记为正在加载中
        var textAsset = mAB.LoadAsset<TextAsset>($"depend{abType}");
        if (textAsset == null)
        {
            isLoaded = false;
            mAB.Unload(true);
            return;
        }

        var bytes = textAsset.bytes;
        if (null != bytes)
        {
            using (MemoryStream steam = new MemoryStream(bytes))
            {
                using (StreamReader reader = new StreamReader(steam))
                {
                    string pointStr = "_AB".ToLower();
                    while (!reader.EndOfStream)
                    {
                        // Text after a second colon is dropped, and an empty line yields an empty
                        // key, which is skipped.
                        var mStrArr = reader.ReadLine().Split(':');
                        string keyStr = null;
                        string[] valueStr = null;
                        if (mStrArr.Length > 0)
                        {
                            keyStr = mStrArr[0];
                        }

                        if (mStrArr.Length > 1)
                        {
                            valueStr = mStrArr[1].Split(';');
                        }

                        if (!string.IsNullOrEmpty(keyStr))
                        {
                            if (!m_dict.ContainsKey(keyStr)) //以前依赖表的bundle可能会重名，依赖项里可以不保存这个重复的ab
                            {
                                SABStruct mDepend = new SABStruct();
                                mDepend.depend = valueStr;
                                mDepend.abType = abType;
                                m_dict.Add(keyStr, mDepend);
                            }

                            //保存映射关系
                            //去掉后缀并切割出文件名
                            int pos = keyStr.LastIndexOf('/');
                            // The "_ab" suffix match is case-sensitive, so "x/Foo_AB" keeps its
                            // whole name after the slash; a key with no slash starts at index 0.
                            int last = keyStr.LastIndexOf(pointStr);
                            if (-1 == last || last + pointStr.Length != keyStr.Length)
                            {
                                last = keyStr.Length;
                            }

                            // Takes the text after the last '/' and before a trailing "_ab", e.g.
                            // "x/foo_ab" gives "foo".
                            string abName = keyStr.Substring(pos + 1, last - pos - 1);

                            if (!m_abNameDict.ContainsKey(abName))
                            {
                                m_abNameDict.Add(abName, keyStr);
                            }
                        }
                    }

                    isLoaded = true;
                }
            }
        }

        if (mAB != null)
        {
            // Unload(true) also unloads the assets loaded from the bundle, after the table has
            // been read.
            mAB.Unload(true);
        }
    }
}
