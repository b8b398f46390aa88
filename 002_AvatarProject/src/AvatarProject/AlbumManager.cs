/*
 * Wraps NativeGallery for choosing photos. GetImageFromGallery loads the picked file into a
 * Texture2D and passes it to every callback registered through Add. The PickImage overloads
 * forward to the gallery picker without loading anything.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
	public class AlbumManager
	{
        /// <summary>
        /// Shared multicast callback that receives each texture loaded by GetImageFromGallery; a
        /// listener stays attached until Remove is called.
        /// </summary>
        private static Action<Texture2D> OnLoadedImage;
        public static void Add(Action<Texture2D> action)
        {
            if (OnLoadedImage != null)
            {
                // Removing before adding means a delegate that is already registered ends up
                // attached once, not twice, so it fires once per image.
                OnLoadedImage -= action;
                OnLoadedImage += action;
            }
            else
            {
                OnLoadedImage = action;
            }
        }
        public static void Remove(Action<Texture2D> action)
        {
            // The null check skips the removal when no listener has ever been attached.
            if (OnLoadedImage != null)
            {
                OnLoadedImage -= action;
            }
        }
        public static void GetImageFromGallery()
		{
            NativeGallery.GetImagesStopPhoto((paths) =>
            {
                // Only the first selected path is read, even if several were returned.
                string filePath = paths[0].imagePath;
                DebugHelper.Log(">>>>>>>>>>>>>>>>Path:" + filePath);
                if (filePath != null)
                {
                    var tex = STAssetsModelHelper.LoadIMG(filePath);
                    if (tex != null)
                    {
                        DebugHelper.Log("选择了照片 >>>>>>>>>>>>>>" + tex.name);
                        // When no listener is registered, the loaded texture is simply not
                        // delivered.
                        OnLoadedImage?.Invoke(tex);



                    }
                    else
                    {
                        DebugHelper.Log(">>>>>>>>>>>>>>>>>>>>>回调失败");
                    }
                }
            }
			, 1, null, false);
		}


		public static void PickImages(int maxSize = 512)
		{
			
		}

		public static void PickImage(int maxSize = 512)
		{
            NativeGallery.GetImageFromGallery((path) =>
            {
            },
            mimeType: null, filename: null, readWrite: false);
		}

        public static void PickImage(int maxSize, Action<string> mediaPickCallback)
        {
            // The caller's callback receives the picked file path directly; no texture is loaded
            // here.
            NativeGallery.GetImageFromGallery(mediaPickCallback,
            mimeType: null, filename: null, readWrite: false);
        }


        public static void SaveImageToGallery(Texture2D texture2D, string album, string filename)
        {
            
        }
    }
}
