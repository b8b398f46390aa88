/*
 * Blush decoration that starts with #FEAFC2 and its type's default texture, and registers itself
 * with the config under its menu type. It normalizes incoming JSON before the shared
 * initialization in TextureDecoration.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    public class BlushDecoration : TextureDecoration
    {
        public BlushDecoration(TextureConfig config) : base(config)
        {
            TexInfo = new AvatarTextureInfo(EMenuType.blush.ToString(), "#FEAFC2");
            Type = EMenuType.blush;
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
            TexInfo.Texture = tex;
            TexInfo.HexFmtColor = hexCol;
            // Color is pushed only when a texture is present, but the texture is always applied,
            // so passing null clears the blush texture on the avatar.
            if (tex != null)
            {
                ApplyColor();
            }
            ApplyTexture();
        }

        protected override TextureInfoJsonData SpecialHandlerJsonInfo(TextureInfoJsonData data)
        {
            // A name such as "blush_000" becomes empty. The base init then stores a null texture
            // for blush instead of the default.
            data.textureName = HandlerTextureZero(data.textureName);
            // An empty or pure white color falls back to the constructor default.
            if (string.IsNullOrEmpty(data.color)||data.color.Equals("#FFFFFF"))
            {
                data.color = "#FEAFC2";
            }

            return data;
        }
    }
}
