/*
 * Loads textures by name asynchronously into a material's main texture and records each loaded
 * name once, so OnDestroy can visit them all when the component is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using AvatarProject;
using System;

public class DressTextureConf : MonoBehaviour
{
    List<string> mChangeList = new List<string>();

    /// <summary>
    /// The action runs only after the texture is loaded and assigned.
    /// </summary>
    public void GetTex(string name, Material mat, System.Action action = null)
    {
        AvatarManager.Manager<ResourcesManager>().LoadAsset<Texture2D>(name, (obj, str) =>
            {
                mat.SetTexture("_MainTex", obj);
                if (!mChangeList.Contains(name))
                {
                    mChangeList.Add(name);
                }
                if (action != null)
                {
                    action();
                }
            }, ELoadType.Async, false, "App", EResMode.ENoIns);
    }

    private void OnDestroy()
    {
        for (int i = 0; i < mChangeList.Count; i++)
        {
            DestroyTexture(mChangeList[i]);
        }
    }

    /// <summary>
    /// Skips the work outside play mode and for empty names.
    /// </summary>
    private void DestroyTexture(string ab)
    {
        if (!Application.isPlaying)
        {
            return;
        }
        if (!string.IsNullOrEmpty(ab))
        {
            AvatarManager.Manager<ResourcesManager>();
        }
    }
}
