/*
 * Serializable wrapper holding a list of texture JSON entries, starting empty.
 */
using System;
using System.Collections.Generic;

namespace AvatarProject
{
    [Serializable]
    public class TextureInfoDataList
    {
        public List<TextureInfoJsonData> textureDatas = new List<TextureInfoJsonData>();
    }
}
