/*
 * Provides callback-style loaders for avatar sprites, textures, colour data and face data, built
 * on the shared ResourcesManager and AvatarTextureManager. Sprite arrays are the only results
 * cached here, keyed by the requested name; every other load goes through ResourcesManager each
 * time. Dispose walks that cache, unloads one bundle per cached name, empties the cache and then
 * asks Unity to release unused assets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace AvatarProject
{
    public class AssetBundleLoader
    {
        /// <summary>
        /// Cache of loaded sprite arrays keyed by bundle name. LoadTextures is the only method that
        /// adds to it; Dispose unloads and clears it.
        /// </summary>
        private Dictionary<string, object> assets = new Dictionary<string, object>();
        

        public void LoadColorInfos(string type, Action<Color[]> OnSuccess)
        {
            Color[] colors = null;
            // Colours come synchronously from AvatarTextureManager, so OnSuccess runs before this
            // method returns.
            colors = AvatarTextureManager.instance.GetColors(type);
            if (OnSuccess != null)
            {
                OnSuccess(colors);
            }
        }

        public void LoadTextures(string name, Action<Sprite[]> callBack)
        {
            // A cache hit returns the stored array itself, so every caller asking for the same
            // name shares one array.
            if (assets.ContainsKey(name))
            {
                callBack?.Invoke(assets[name] as Sprite[]);
                return;
            }
            AvatarManager.Manager<ResourcesManager>().LoadAllAsset<Sprite>(name, (List<Sprite> list, string str) =>
            {
                // A null list means the load failed. Nothing is cached, so a later call for the
                // same name tries the load again.
                if (list == null) {
                    callBack?.Invoke(null);
                    return;
                }
                // This is checked again inside the callback because two calls for one name can
                // both miss the cache before either load finishes. Without it, the second Add
                // would throw on the duplicate key.
                if (assets.ContainsKey(name))
                {
                    callBack?.Invoke(assets[name] as Sprite[]);
                    return;
                }
                assets.Add(name, list.ToArray());
                // The caller that triggered the load gets its own ToArray copy, separate from the
                // cached array.
                callBack?.Invoke(list.ToArray());
            }, ELoadType.Async, "Atlas", EResMode.ENoIns);
        }

        public void Dispose()
        {
            // DisposeOne unloads each key's bundle.
            foreach (var one in assets)
            {
                DisposeOne(one.Key, one.Value as Sprite[]);
            }
            assets.Clear();
            // This runs after the bundles are unloaded and the cache references are dropped, so
            // the sprites no longer held here can be released.
            Resources.UnloadUnusedAssets();
        }

        public void DisposeOne(string key, Sprite[] sprites)
        {
            AvatarManager.Manager<ResourcesManager>().UnloadBundle(key);
        }

        public void LoadPitchFaceData(string name, Action<PFBaseData> OnSuccess)
        {
            AvatarManager.Manager<ResourcesManager>().LoadAsset(name, (PFBaseData obj, string str) =>
            {
                OnSuccess(obj);
            }, ELoadType.Async, false, "App", EResMode.ENoIns);
        }

        public void LoadTexture(string name, Action<Texture2D> onSuccess)
        {
            AvatarManager.Manager<ResourcesManager>().LoadAsset(name, (Texture2D obj, string str) =>
            {
                onSuccess(obj);
            }, ELoadType.Async, false, "App", EResMode.ENoIns);
        }

        public void LoadBgColorInfo(string name, Action<MixedColorInfo> onSuccess)
        {
            AvatarManager.Manager<ResourcesManager>().LoadAsset(name, (MixedColorInfo obj, string str) =>
            {
                onSuccess?.Invoke(obj);
            }, ELoadType.Async, false, "App", EResMode.ENoIns);
        }
    }
}
