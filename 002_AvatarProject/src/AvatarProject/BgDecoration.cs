/*
 * Supplies the avatar's background texture. The texture is either a gradient built from a color
 * string or an image downloaded from the user's material URL. Initialization picks the source from
 * AvatarManager's user material, and both paths end by handing TexInfo to
 * Config.InitTextureProgressHandler with the value 50. The apply overrides are empty, so this
 * decoration only stores its result for others to read through TextureInfo.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace AvatarProject
{
    public class BgDecoration : TextureDecoration
    {
        public BgDecoration(TextureConfig config) : base(config)
        {
            // This default color string is passed as it is to CreateTextureGradient on the
            // download-failure path, unless SetTextureInfo has replaced it first.
            TexInfo = new AvatarTextureInfo(EMenuType.bgcolor.ToString(), "#3045FF-#C9EFFF");
            Type = EMenuType.bgcolor;
            config.AddOrReleaceDecoration((int) Type, this);
        }

        public override void ApplyColor()
        {
        }

        public override void ApplyTexture()
        {
        }

        public override void ApplyTextureInfo()
        {
        }

        public override void SetTextureInfo(string hexColor, Texture2D tex)
        {
            TexInfo.HexFmtColor = hexColor;
            TexInfo.Texture = tex;
        }

        public override void InitTextureInfo(TextureInfoJsonData data)
        {
            // When an uploaded background exists, data is ignored and the texture arrives later
            // from the coroutine. Otherwise the gradient is built at once from data.color.
            var material = AvatarManager.instance.UserInfo.material;
            if (material != null && material.bgId != 0)
            {
                Coroutines.Run(CoSetUploadBg());
                
            }
            else
            {
                TexInfo.HexFmtColor = data.color;
                TexInfo.Texture = AvatarTexture.CreateTextureGradient(512,1024,data.color);
                Config.InitTextureProgressHandler(50,TexInfo);
            }
        }

        IEnumerator CoSetUploadBg()
        {
            var material = AvatarManager.instance.UserInfo.material;
            Texture2D tex = null;
            if (material != null && material.bgId != 0)
            {
                var bgVal = material.bgVal;
                using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(new System.Uri(bgVal)))
                {
                    yield return uwr.SendWebRequest();

                    if (uwr.isNetworkError || uwr.isHttpError)
                    {
                        DebugHelper.LogError(uwr.error);
                        // The fallback uses the stored HexFmtColor, not the JSON color, because
                        // the download path never copies data.color.
                        TexInfo.Texture = AvatarTexture.CreateTextureGradient(512,1024,TexInfo.HexFmtColor);
                    }
                    else
                    {
                        tex = DownloadHandlerTexture.GetContent(uwr);
                        TexInfo.Texture = tex;
                    }
                }
            }
         
            // Runs whether or not the download succeeded, and also when the material check above
            // no longer holds.
            Config.InitTextureProgressHandler(50,TexInfo);
        }
    }
}
