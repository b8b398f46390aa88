/*
 * Pupil decoration that works through textures alone. ApplyColor is empty, ApplyTextureInfo pushes
 * only the texture, and SetTextureInfo discards the color argument, so the stored color stays
 * white unless init sets it.
 */
using UnityEngine;

namespace AvatarProject
{
    public class PupilDecoration : TextureDecoration
    {
        public PupilDecoration(TextureConfig config) : base(config)
        {
            Type = EMenuType.pupil;
            TexInfo = new AvatarTextureInfo(EMenuType.pupil.ToString(), "#FFFFFF");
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
            ApplyTexture();
        }

        public override void InitTextureInfo(TextureInfoJsonData data)
        {
            InitTextureInfoInternal(data);
        }

        public override void SetTextureInfo(string hexCol, Texture2D tex)
        {
            TexInfo.Texture = tex;
            // TextureName follows the texture and becomes null when tex is null.
            TexInfo.TextureName = tex?.name;
            ApplyTexture();
        }
    }
}
