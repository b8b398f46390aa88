/*
 * Records from the default microphone into a clip of up to maxLength seconds, without looping, at
 * the audio output sample rate, and saves it as WAV on stop.
 */
using UnityEngine;

namespace AvatarProject.Alvalor
{
    public class AlvalorRecMicAudio : IRecAudio
    {
        public int maxLength = 60;
        private AudioClip buffer;
        
        public void StartRecording()
        {
            buffer = Microphone.Start(null, false, maxLength, AudioSettings.outputSampleRate);

        }

        public void StopRecording(string savePath)
        {
            Microphone.End(null);
            SavWav.Save(savePath, buffer);
        }
    }
   
}
