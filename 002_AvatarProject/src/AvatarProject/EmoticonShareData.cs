/*
 * Holds one emoticon's loading state: the action config picked by index, its asset bundle path,
 * and the frames as FairyGUI textures. DownLoadAB marks loading as started and requests all
 * sprites asynchronously. On completion it sets isLoaded, and it builds images only if the
 * emoticon share scene is still open. Clear drops the textures, resets both flags and unloads the
 * bundle, so a later DownLoadAB starts over.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace AvatarProject
{
    public class EmoticonShareData
    {
        public int index;
        public EmoticonActionConfig actionConfig;

        public bool isStartLoad;
        public bool isLoaded;
        public List<NTexture> images;

        public int curFrame;
        private string abPath;

        public EmoticonShareData(int index)
        {
            EmoticonActionConfig[] configs = EmoticonShareScene.emoticonActionSO.ActionConfigs;
            // An out-of-range index leaves actionConfig null, which sends the bundle path to the
            // generated fallback name.
            if(index < 0 || index >= configs.Length)
                actionConfig = null;
            else
                actionConfig = configs[index];
            this.index = index;
            curFrame = 0;
            if (actionConfig != null && !string.IsNullOrEmpty(actionConfig.gifAbPath))
                abPath = actionConfig.gifAbPath;
            else
                abPath = string.Format("{0}{1}", "emojigif", index + 1);
        }

        public void DownLoadAB()
        {
            isStartLoad = true;
            AvatarManager.Manager<ResourcesManager>().LoadAllAsset<Sprite>(abPath, (lst, str) =>
            {
                // isLoaded is set even when the scene has changed or no sprites came back, so
                // images can stay null after loading.
                isLoaded = true;
                if (AvatarManager.Manager<SceneManager>().CurrentOpenType != SceneData.ESceneName.EmoticonShareScene)
                    return;
                if (lst != null && lst.Count > 0)
                {
                    images = new List<NTexture>();
                    for (int i = 0; i < lst.Count; i++)
                    {
                        if (lst[i] != null)
                        {
                            images.Add(new NTexture(lst[i]));
                        }
                    }
                }
            }, ELoadType.Async, "Atlas", EResMode.ENoIns);
        }

        public void Clear()
        {
            actionConfig = null;
            if (images != null)
            {
                for (int i = 0; i < images.Count; i++)
                {
                    images[i] = null;
                }
                images.Clear();
            }
            images = null;
            isStartLoad = false;
            isLoaded = false;

            //释放ab包
            AvatarManager.Manager<ResourcesManager>().UnloadBundle(abPath, false);
        }
    }
}
