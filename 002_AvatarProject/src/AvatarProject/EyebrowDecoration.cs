/*
 * Eyebrow decoration with a black default color and its type's default texture, registered with
 * the config under its menu type.
 */
using UnityEngine;

namespace AvatarProject
{
    public class EyebrowDecoration : TextureDecoration
    {
        public EyebrowDecoration(TextureConfig config) : base(config)
        {
            Type = EMenuType.eyebrow;
            TexInfo = new AvatarTextureInfo(Type.ToString(), "#000000");
            TexInfo.Texture = AvatarTexture.GetDefaulatTexture(Type);
            config.AddOrReleaceDecoration((int) Type, this);
        }

        public override void InitTextureInfo(TextureInfoJsonData data)
        {
            InitTextureInfoInternal(data);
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
            ApplyTextureInternal();
        }

        protected override TextureInfoJsonData SpecialHandlerJsonInfo(TextureInfoJsonData data)
        {
            // Filling in "Body_M001" means the base init always loads a named asset and never
            // falls back to the default texture for eyebrows. Names ending "_000" are not cleared
            // here.
            if (string.IsNullOrEmpty(data.textureName))
            {
                data.textureName = "Body_M001";
            }

            // Pure white is treated as unset and replaced with the black default.
            if (data.color.Equals("#FFFFFF"))
            {
                data.color = "#000000";
            }

            return data;
        }

        public override void SetTextureInfo(string hexCol, Texture2D tex)
        {
            TexInfo.HexFmtColor = hexCol;
            TexInfo.Texture = tex;
            // TextureName follows the texture's own name, which the base SetTextureInfo(data)
            // overload sets to the requested asset name.
            TexInfo.TextureName = tex?.name;
            ApplyColor();
            ApplyTexture();
        }
    }
}
