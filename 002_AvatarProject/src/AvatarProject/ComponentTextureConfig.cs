/*
 * Applies every registered decoration by walking mDecorationDic and calling each entry's
 * ApplyTextureInfo, so each decoration decides which of texture and color it pushes.
 */
using UnityEngine;

namespace AvatarProject
{
    public class ComponentTextureConfig : TextureConfig
    {
        protected override void ApplyTextureConfig()
        {
            var enumerator = mDecorationDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.ApplyTextureInfo();
            }
        }
    }
}
