/*
 * Applies a fixed set of eight decorations, looking each up in mDecorationDic by its menu type. It
 * calls only the color step for most of them and only the texture step for hair. Types not listed
 * here, such as blush or eyelid, are not applied by this config.
 */
using UnityEngine;

namespace AvatarProject
{
    public class DefaultTextureConfig : TextureConfig
    {
        protected override void ApplyTextureConfig()
        {
            mDecorationDic[(int) EMenuType.eyebrow].ApplyColor();
            mDecorationDic[(int)EMenuType.hair].ApplyTexture();
            mDecorationDic[(int)EMenuType.pupil].ApplyColor();
            mDecorationDic[(int)EMenuType.lipstick].ApplyColor();
            mDecorationDic[(int)EMenuType.face].ApplyColor();
            mDecorationDic[(int) EMenuType.eyelash].ApplyColor();
            mDecorationDic[(int) EMenuType.bgcolor].ApplyColor();
            mDecorationDic[(int) EMenuType.faceshadow].ApplyColor();
        }
    }
}
