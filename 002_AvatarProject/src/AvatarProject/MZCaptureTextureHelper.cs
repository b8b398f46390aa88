using System.Collections;
using System.IO;
using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// Saves the snapshots the MZ host shows after the avatar is made: the main avatar's head and
    /// portrait pictures, written to their files. IsSucess tells whether the last SaveAllCo wrote both.
    /// </summary>
    public class MZCaptureTextureHelper
    {
        private static MZCaptureTextureHelper mInstance;
        public static MZCaptureTextureHelper Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new MZCaptureTextureHelper();
                }
                return mInstance;
            }
        }

        private bool mIsSucess;

        public bool IsSucess()
        {
            return mIsSucess;
        }

        public IEnumerator SaveAllCo()
        {
            mIsSucess = false;
            GameObject avatar = AvatarManager.Manager<AvatarCreater>().MainAvatar;
            if (avatar == null)
            {
                yield break;
            }
            Texture2D portrait = null, head = null;
            yield return AvatarTexture.GetPortraitAndHeadCo(avatar.transform, (h, p) =>
            {
                portrait = p;
                head = h;
            });
            if (portrait == null || head == null)
            {
                yield break;
            }
            File.WriteAllBytes(AssetsDataPath.HeadTexLocalPath, head.EncodeToPNG());
            File.WriteAllBytes(AssetsDataPath.PortraitTexLocalPath, portrait.EncodeToPNG());
            mIsSucess = true;
        }
    }
}
