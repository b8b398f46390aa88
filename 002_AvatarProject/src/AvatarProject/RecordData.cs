/*
 * Serializable record of Vector2Int parts, a music ID and a music URL.
 */
namespace AvatarProject
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public struct RecordData
    {
        public List<Vector2Int> Parts;
        public int MusicID;
        public string MusicUrl;
    }
}
