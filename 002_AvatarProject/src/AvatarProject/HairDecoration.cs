/*
 * Holds the hair color only. All apply methods are empty and SetTextureInfo ignores the texture,
 * so the stored color is read elsewhere through TextureInfo.
 */
using UnityEngine;

namespace AvatarProject
{
    public class HairDecoration : TextureDecoration
    {
        public HairDecoration(TextureConfig config) : base(config)
        {
            Type = EMenuType.hair;
            TexInfo = new AvatarTextureInfo(EMenuType.hair.ToString(), "#95766E");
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

        public override void InitTextureInfo(TextureInfoJsonData data)
        {
            // The user's saved hair color wins over the JSON one. For example, an empty hairColor
            // keeps data.color, while "#112233" would replace it.
            var material = AvatarManager.instance.UserInfo.material;
            var hairColorAtt = material.hairColor;
            if (string.IsNullOrEmpty(hairColorAtt))
            {
                TexInfo.HexFmtColor = data.color;
            }
            else
            {
                TexInfo.HexFmtColor = hairColorAtt;
            }
           
            // Reports with 30; no texture is loaded for hair.
            Config.InitTextureProgressHandler(30,TexInfo);
        }

        public override void SetTextureInfo(string hexCol, Texture2D tex)
        {
            TexInfo.HexFmtColor = hexCol;
        }
    }
}
