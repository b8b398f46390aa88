/*
 * Extension helpers for Unity asset paths, folder names, the last list element, case-insensitive
 * enum lookup by name, and turning GameObjects on or off. Each method is independent and keeps no
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 通用工具扩展方法
/// </summary>
public static class CommonToolExtension
{
    /// <summary>
    /// 将绝对路径转为基于工程的相对路径
    /// </summary>
    /// <param name="path">绝对路径</param>
    /// <returns>基于工程的相对路径</returns>
    public static string PathToAssetPath(this string path)
    {
        // Expects forward slashes and a path under Application.dataPath. With dataPath
        // "C:/Proj/Assets" and path "C:/Proj/Assets/Art/a.png", the result is "Assets/Art/a.png".
        // Otherwise the whole path follows the "Assets" prefix.
        return "Assets" + path.Replace(Application.dataPath,"").Replace("\\","/");
    }


    /// <summary>
    /// 获取目录路径
    /// </summary>
    public static string GetAssetDirectory(this string path)
    {
        // Cuts at the last '/', so "Assets/Art/a.png" becomes "Assets/Art". With no '/',
        // LastIndexOf gives -1 and Remove throws ArgumentOutOfRangeException.
        return path.Remove(path.LastIndexOf("/"));
    }

    /// <summary>
    /// 获取最后一个节点
    /// </summary>
    /// <returns>最后一个节点</returns>
    public static T LastNode<T>(this List<T> list)
    {
        // Throws ArgumentOutOfRangeException on an empty list.
        return list[list.Count - 1];
    }
     
    /// <summary>
    /// 获取路径的文件夹名称
    /// </summary>
    /// <returns>文件夹名称</returns>
    public static string GetDirectoryName(this string path)
    {            
        string p = Path.GetDirectoryName(path);   
        // "C:\\Proj\\Art\\a.png" yields "C:\\Proj\\Art" and then "Art". With no backslash,
        // LastIndexOf gives -1, so the whole directory string is returned.
        return p.Substring(p.LastIndexOf("\\") + 1);
    }

    /// <summary>
    /// 泛型枚举的反解，沟通外界和程序内的枚举
    /// </summary>
    public static T RevertEnum<T>(this string parm) where T : Enum
    {
        // Compares names case-insensitively, so "scene" matches a member named Scene. With no
        // match the result is default(T), the value 0.
        foreach(T e in Enum.GetValues(typeof(T))) {
            if (e.ToString().ToLower().Equals(parm.ToLower())) {
                return (T)Enum.Parse(typeof(T), e.ToString());
            }
        }
        
        return default(T);
    }

    /// <summary>
    /// 显示
    /// </summary>
    public static void Show(this GameObject obj)
    {
        obj.SetActive(true);
    }

    /// <summary>
    /// 显示
    /// </summary>
    public static void Show(this Transform obj)
    {
        // The Transform overloads act on the owning GameObject.
        obj.gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public static void Hide(this GameObject obj)
    {
        obj.SetActive(false);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public static void Hide(this Transform obj)
    {
        obj.gameObject.SetActive(false);
    }
}
