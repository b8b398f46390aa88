/*
 * Face shadow decoration with color #E0B39D. Unlike most sibling decorations, its constructor
 * gives it no default texture. It uses the shared init unchanged and pushes both color and texture
 * on every SetTextureInfo call.
 */
using UnityEngine;
namespace AvatarProject
{
    public class FaceshadowDecoration : TextureDecoration
    {
        public FaceshadowDecoration(TextureConfig config) : base(config)
        {
            Type = EMenuType.faceshadow;
            TexInfo = new AvatarTextureInfo(Type.ToString(), "#E0B39D");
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
            // A null texture clears TextureName and is still pushed to the avatar by ApplyTexture.
            TexInfo.TextureName = tex?.name;
            ApplyColor();
            ApplyTexture();
        }
    }
}
