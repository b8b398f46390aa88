using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// The recorder's microphone capture (on FFmpegRecorder's object): records the default
    /// microphone for up to maxLength seconds and saves what was heard as a WAV file.
    /// </summary>
    public class RecMicAudio : MonoBehaviour, IRecAudio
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
