/*
 * Serializable records holding texture name, color and type strings, gathered in a list container.
 * Clone makes a shallow memberwise copy, so list and object fields would be shared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AvatarProject
{
    [System.Serializable]
    public class AvatarTexJsonDatSet
    {
        public List<AvatarTextureJsonData> textureDatas = new List<AvatarTextureJsonData>();
	}

    [System.Serializable]
	public class AvatarTextureJsonData : System.ICloneable 
	{
        public string textureName;
        public string color;
        public string type;
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
} // namespace AvatarProject
