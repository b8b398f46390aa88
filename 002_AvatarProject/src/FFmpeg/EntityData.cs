/*
 * Serializable parameter records for media operations. All classes except AppendData inherit
 * single input and output paths from BaseData, and each subclass adds the fields one operation
 * needs. AppendData instead carries its own output path and a list of inputs.
 */
using System;
using System.Collections.Generic;
namespace FFmpeg
{
    [Serializable]
    public class BaseData
    {
        public string inputPath;
        public string outputPath;
    }
	
    [Serializable]
    public class SoundData : BaseData
    {
        public string soundPath;
    }
    
    [Serializable]
    public class DecodeEncodeData : SoundData
    {
        public float fps;
    }
	
    [Serializable]
    public class TrimData : BaseData
    {
        public string fromTime;
        public int durationSec;
    }
	
    [Serializable]
    public class CompressionData : BaseData
    {
        public int crf;
    }
    [Serializable]
    public class AppendData
    {
        public string outputPath;
        /// <summary>
        /// The list starts empty rather than null, so callers can add paths directly.
        /// </summary>
        public List<string> inputPaths = new List<string>();
    }


    [Serializable]
    public class WatermarkData : BaseData
    {
        public string imagePath;
        public float imageScale;
        public float xPosNormal;
        public float yPosNormal;
    } 
}
