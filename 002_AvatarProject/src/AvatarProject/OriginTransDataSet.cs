/*
 * Asset holding a serialised list of bone data, empty until something fills it.
 */
using System.Collections.Generic;
using UnityEngine;


namespace AvatarProject
{
    public class OriginTransDataSet:ScriptableObject
    {
        public List<BoneData> Datas=new List<BoneData>();
    }
}
