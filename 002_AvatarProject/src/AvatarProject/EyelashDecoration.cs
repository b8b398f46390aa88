/*
 * Eyelash decoration with a black default color and its type's default texture. It keeps the base
 * SpecialHandlerJsonInfo, so JSON data reaches the shared init unchanged, and a "_000" name is
 * loaded as an asset rather than cleared.
 */
using UnityEngine;

namespace AvatarProject
{
    public class EyelashDecoration : TextureDecoration
    {
        public EyelashDecoration(TextureConfig config) : base(config)
        {
            Type = EMenuType.eyelash;
            TexInfo = new AvatarTextureInfo(EMenuType.eyelash.ToString(), "#000000");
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
            // A null texture leaves TextureName null. Color and texture are then both pushed, the
            // texture even when it is null.
            TexInfo.TextureName = tex?.name;
            ApplyColor();
            ApplyTexture();
        }
    }
}
