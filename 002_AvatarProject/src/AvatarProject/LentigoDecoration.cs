/*
 * Lentigo decoration that applies only its texture, since ApplyColor is empty. It keeps the base
 * JSON handling. Lentigo is not among the types the base init nulls, so an empty texture name
 * leaves the type's default texture in place.
 */
using UnityEngine;

namespace AvatarProject
{
    public class LentigoDecoration : TextureDecoration
    {
        public LentigoDecoration(TextureConfig config) : base(config)
        {
            Type = EMenuType.lentigo;
            TexInfo = new AvatarTextureInfo(Type.ToString(), "#FFFFFF");
            TexInfo.Texture = AvatarTexture.GetDefaulatTexture(Type);
            config.AddOrReleaceDecoration((int) Type, this);
        }

        public override void ApplyColor()
        {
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
            // The texture is stored and pushed even when null; TextureName is not updated here.
            TexInfo.Texture = tex;
            TexInfo.HexFmtColor = hexCol;
            if (tex != null)
            {
                ApplyColor();
            }
            
            ApplyTexture();
        }
    }
}
