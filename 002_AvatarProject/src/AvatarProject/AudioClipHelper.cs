/*
 * Reduces a clip to a given number of loudness values, each the mean absolute value of a short
 * read taken at evenly spaced sample offsets.
 */
using UnityEngine;

namespace AvatarProject
{
	public static class AudioClipHelper
	{
		public static float[] GetSamples(this AudioClip _clip, int _samplesCount)
		{
			var samples = new float[_samplesCount];

			// For example, 44100 samples into 10 values gives a packSize of 4410, and a count
			// above the clip length gives 0, so every read starts at offset 0.
			int packSize = _clip.samples / samples.Length;

			float[] tmpArr = new float[_clip.channels * 100];
			for (int i = 0; i < samples.Length; i++) {
				float tmp = 0.0f;
				_clip.GetData(tmpArr, i * packSize);
				for(int j = 0;j < tmpArr.Length; j++){
					tmp += Mathf.Abs(tmpArr[j]);
				}
				samples[i] = tmp / tmpArr.Length;
			}
			return samples;
		}
	}
}
