/*
 * Captures system audio between StartRecording and StopRecording by appending the samples of each
 * SystemRecAudioEvent to one list, then builds an AudioClip from them and saves it through SavWav;
 * StartRecording must come first, since it clears the list and sets the start time.
 */
namespace AvatarProject.Alvalor {

  using System.Collections.Generic;
  using UnityEngine;

  public class AlvalorRecSysAudio : IRecAudio {

    List<float> audioData = new List<float>();
    float startTime;
    int channelsCount;

    public AlvalorRecSysAudio() {

    }

    ~AlvalorRecSysAudio() {

    }

    public void StartRecording() {
      audioData.Clear();
      EventManager.instance.AddListener<SystemRecAudioEvent>(OnAudioFilterRead);
      startTime = Time.time;
    }

    void OnAudioFilterRead(SystemRecAudioEvent e) {
      audioData.AddRange(e.data);
      // The channel count is overwritten by each event, so the last event received sets it.
      channelsCount = e.channels;
    }

    public void StopRecording(string savePath) {
      EventManager.instance.RemoveListener<SystemRecAudioEvent>(OnAudioFilterRead);
      // Elapsed time is rounded up, so 2.3 seconds at 48000 Hz gives 3 × 48000 = 144000 sample frames
      // per channel.
      int seconds = Mathf.CeilToInt(Time.time - startTime);
      // If no event arrived, channelsCount stays 0; this raises it to one channel.
      int channels = Mathf.Max(1, channelsCount);
      AudioClip clip = AudioClip.Create("SystemSound", AudioSettings.outputSampleRate * seconds, channels, AudioSettings.outputSampleRate, false);
      clip.SetData(audioData.ToArray(), 0);
      SavWav.Save(savePath, clip);
    }
  }

}
