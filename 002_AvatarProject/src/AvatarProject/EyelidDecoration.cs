/*
 * Eyelid decoration that applies textures only: ApplyColor is empty, so the white color it stores
 * never reaches the avatar. When the JSON names no texture, the base init stores a null texture
 * for eyelid rather than the default.
 */
using UnityEngine;

namespace AvatarProject
{
    public class EyelidDecoration : TextureDecoration
    {
        public EyelidDecoration(TextureConfig config) : base(config)
        {
            Type = EMenuType.eyelid;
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
            // TextureName is not updated here, so it keeps whatever the last init left.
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
