/*
 * Receives an image selection from Java, loads the file into a Texture2D with
 * STAssetsModelHelper.LoadIMG inside a TimerManager callback, and hands it to OnLoadedImage; a
 * cancel goes to OnCancelledImage.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// 从相册选取照片
    /// </summary>
    public class NativeImageSelector : AndroidJavaProxy, IResouceSelectorCallback
    {
        public Action<Texture2D> OnLoadedImage;
        public Action OnCancelledImage;
        public NativeImageSelector() : base("com.belvilia.unitylib.ImageSelectorCallback")
        {
        }
        public Action<string> OnLoadedAudioclip { get; set; }

        public void onCancelled()
        {
            // Unlike selected, and unlike NativeAudioSelector, cancellation runs directly on the
            // calling thread without MainThreadQueue.
            OnCancelledImage?.Invoke();
        }

        public void selected(string path)
        {
            DebugHelper.Log(">>>>>>>>>>>>>>>>图片地址Path:" + path);
            // A null path returns without calling either handler.
            if (path == null)
            {
                return;
            }
            AvatarManager.Manager<TimerManager>().AddFramer(2, 1, (seq) =>
            {
                Texture2D t2d= STAssetsModelHelper.LoadIMG(path);
                // A failed load only logs, and OnLoadedImage is not called.
                if( t2d!= null)
                {
                    DebugHelper.Log("选择了照片 >>>>>>>>>>>>>>" + t2d.name);
                    OnLoadedImage?.Invoke(t2d);
                }
                else
                {
                    DebugHelper.Log(">>>>>>>>>>>>>>>>>>>>>加载图片失败");
                }
              
            });
        }
    }
}
