/*
 * Face decoration that tints the avatar's face. Its texture stays the type default set in the
 * constructor, because ApplyTexture is empty and initialization reads only the color.
 */
using UnityEngine;

namespace AvatarProject
{
    public class FaceDecoration : TextureDecoration
    {
        public FaceDecoration(TextureConfig config) : base(config)
        {
            Type = EMenuType.face;
            TexInfo = new AvatarTextureInfo(EMenuType.face.ToString(), "#FFFFFF");
            TexInfo.Texture = AvatarTexture.GetDefaulatTexture(Type);
            config.AddOrReleaceDecoration((int) Type, this);
        }

        public override void ApplyTextureInfo()
        {
            ApplyTextureInfoInternal();
        }

        public override void ApplyColor()
        {
            ApplyColorInternal();
        }

        public override void ApplyTexture()
        {
        }

        public override void InitTextureInfo(TextureInfoJsonData data)
        {
            // Null data keeps the current color and only logs a warning; the progress report below
            // runs either way.
            if (data != null)
            {
                TexInfo.HexFmtColor = data?.color;
            }
            else
            {
                DebugHelper.LogWarning("face texture data is null");
            }

            // Reports with 0 rather than the menu type value that the shared init passes.
            Config.InitTextureProgressHandler(0,TexInfo);
        }

        public override void SetTextureInfo(string hexCol, Texture2D tex)
        {
            TexInfo.HexFmtColor = hexCol;
            TexInfo.Texture = tex;
            TexInfo.TextureName = tex?.name;
            ApplyColor();
            ApplyTexture();
        }
    }
}
