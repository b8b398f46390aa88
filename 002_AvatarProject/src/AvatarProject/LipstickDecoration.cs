/*
 * Lipstick decoration defaulting to #F39896 and its type's default texture. Its JSON normalization
 * guarantees a texture name, so the shared init always loads an asset for lipstick.
 */
using UnityEngine;

namespace AvatarProject
{
    public class LipstickDecoration : TextureDecoration
    {
        public LipstickDecoration(TextureConfig config) : base(config)
        {
            Type = EMenuType.lipstick;
            TexInfo = new AvatarTextureInfo(EMenuType.lipstick.ToString(), "#F39896");
            TexInfo.Texture = AvatarTexture.GetDefaulatTexture(Type);
            config.AddOrReleaceDecoration((int) Type, this);
        }

        public override void ApplyColor()
        {
            ApplyColorInternal();
        }

        public override void ApplyTexture()
        {
            ApplyTextureInternal();
        }

        public override void ApplyTextureInfo()
        {
            ApplyTextureInfoInternal();
        }

        public override void InitTextureInfo(TextureInfoJsonData data)
        {
            InitTextureInfoInternal(data);
        }

        public override void SetTextureInfo(string hexCol, Texture2D tex)
        {
            TexInfo.HexFmtColor = hexCol;
            TexInfo.Texture = tex;
            // The name is taken from the texture so it matches the asset loaded by the base
            // SetTextureInfo(data) overload.
            TexInfo.TextureName = tex?.name;
            ApplyColor();
            ApplyTexture();
        }

        protected override TextureInfoJsonData SpecialHandlerJsonInfo(TextureInfoJsonData data)
        {
            // Both an empty name and a "_000" name end up as "lipstick_003". For example,
            // "lipstick_000" is cleared here and then replaced below.
            data.textureName = HandlerTextureZero(data.textureName);
            if (string.IsNullOrEmpty(data.textureName))
            {
                data.textureName = "lipstick_003";
            }
            // An empty or pure white color falls back to the constructor default.
            if (string.IsNullOrEmpty(data.color)||data.color.Equals("#FFFFFF"))
            {
                data.color = "#F39896";
            }

            return data;
        }
    }
}
