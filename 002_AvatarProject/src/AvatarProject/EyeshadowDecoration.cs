/*
 * Eyeshadow decoration defaulting to #E08F98 with its type's default texture. It handles JSON the
 * same way as blush, clearing "_000" names and replacing empty or white colors before the shared
 * init.
 */
using UnityEngine;

namespace AvatarProject
{
    public class EyeshadowDecoration : TextureDecoration
    {
        public EyeshadowDecoration(TextureConfig config) : base(config)
        {
            Type = EMenuType.eyeshadow;
            TexInfo = new AvatarTextureInfo(Type.ToString(), "#E08F98");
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
            // TextureName is left unchanged here. The color is pushed only when a texture is
            // present, while the texture, possibly null, is always applied.
            TexInfo.Texture = tex;
            TexInfo.HexFmtColor = hexCol;
            if (tex !=null)
            {
                ApplyColor();
            }
            ApplyTexture();
        }

        protected override TextureInfoJsonData SpecialHandlerJsonInfo(TextureInfoJsonData data)
        {
            // For example "eyeshadow_000" becomes empty, and the base init then keeps no texture
            // for eyeshadow.
            data.textureName = HandlerTextureZero(data.textureName);
            if (string.IsNullOrEmpty(data.color)||data.color.Equals("#FFFFFF"))
            {
                data.color = "#E08F98";
            }

            return data;
        }
    }
}
