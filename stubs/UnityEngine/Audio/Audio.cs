// Stand-in for UnityEngine audio (AudioClip holding PCM samples — WAV read here, other formats decoded by Debian's ffmpeg —, AudioSource, AudioSettings, AudioType, Microphone recording silence on the wall clock): nothing is heard.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24
    }

    public class AudioClip : Object
    {
        float[] pcm = new float[0];

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples < 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("AudioClip.Create: bad length, channels or frequency");
            var c = new AudioClip();
            c.name = name;
            c.samples = lengthSamples;
            c.channels = channels;
            c.frequency = frequency;
            c.pcm = new float[(long)lengthSamples * channels];
            return c;
        }

        /// <summary>Copies samples out from offsetSamples (wrapping, as Unity).</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || pcm.Length == 0) return false;
            int start = (offsetSamples * channels) % pcm.Length;
            for (int i = 0; i < data.Length; i++) data[i] = pcm[(start + i) % pcm.Length];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || pcm.Length == 0) return false;
            int start = (offsetSamples * channels) % pcm.Length;
            for (int i = 0; i < data.Length; i++) pcm[(start + i) % pcm.Length] = data[i];
            return true;
        }

        /// <summary>A clip from file bytes: PCM WAV is decoded; other formats (mp3, ogg …) give a silent one-second clip.</summary>
        internal static AudioClip FromFileBytes(string name, byte[] bytes)
        {
            try
            {
                if (bytes != null && bytes.Length > 44 && bytes[0] == 'R' && bytes[1] == 'I' && bytes[2] == 'F' && bytes[3] == 'F')
                {
                    var r = new BinaryReader(new MemoryStream(bytes));
                    r.BaseStream.Position = 12;
                    int ch = 1, rate = 44100, bits = 16;
                    while (r.BaseStream.Position + 8 <= bytes.Length)
                    {
                        string id = new string(r.ReadChars(4));
                        int size = r.ReadInt32();
                        long next = r.BaseStream.Position + size + (size & 1);
                        if (id == "fmt ")
                        {
                            r.ReadInt16();
                            ch = r.ReadInt16();
                            rate = r.ReadInt32();
                            r.ReadInt32();
                            r.ReadInt16();
                            bits = r.ReadInt16();
                        }
                        else if (id == "data")
                        {
                            int bytesPer = Math.Max(1, bits / 8);
                            size = (int)Math.Min(size, bytes.Length - r.BaseStream.Position);
                            int count = size / bytesPer;
                            var clip = Create(name, count / Math.Max(1, ch), ch, rate, false);
                            var f = new float[count - count % ch];
                            for (int i = 0; i < f.Length; i++)
                                f[i] = bits == 8 ? (r.ReadByte() - 128) / 128f
                                     : bits == 32 ? r.ReadInt32() / 2147483648f
                                     : r.ReadInt16() / 32768f;
                            clip.SetData(f, 0);
                            return clip;
                        }
                        r.BaseStream.Position = next;
                    }
                }
            }
            catch (Exception) { }
            return DecodeWithFfmpeg(name, bytes) ?? Create(name, 44100, 1, 44100, false);
        }

        /// <summary>Other formats (mp3, ogg, aac …) decoded by Debian's ffmpeg to 44.1 kHz stereo PCM; null without it.</summary>
        static AudioClip DecodeWithFfmpeg(string name, byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return null;
            string input = Path.Combine(Path.GetTempPath(), "avatar-audio-" + Guid.NewGuid().ToString("N"));
            try
            {
                File.WriteAllBytes(input, bytes);
                var psi = new ProcessStartInfo("ffmpeg", "-v error -i \"" + input + "\" -f s16le -acodec pcm_s16le -ac 2 -ar 44100 pipe:1")
                {
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false
                };
                using (var proc = Process.Start(psi))
                {
                    var ms = new MemoryStream();
                    var err = proc.StandardError.ReadToEndAsync();
                    proc.StandardOutput.BaseStream.CopyTo(ms);
                    proc.WaitForExit();
                    byte[] pcm = ms.ToArray();
                    if (proc.ExitCode != 0 || pcm.Length < 4) return null;
                    int frames = pcm.Length / 4;
                    var clip = Create(name, frames, 2, 44100, false);
                    var f = new float[frames * 2];
                    for (int i = 0; i < f.Length; i++) f[i] = BitConverter.ToInt16(pcm, i * 2) / 32768f;
                    clip.SetData(f, 0);
                    return clip;
                }
            }
            catch (Exception) { return null; }
            finally
            {
                try { File.Delete(input); } catch (Exception) { }
            }
        }
    }

    public static class AudioSettings
    {
        /// <summary>
        /// This is always 44100 here. In Unity it reports the output rate of the audio system,
        /// which depends on the device and the audio settings.
        /// </summary>
        public static int outputSampleRate { get { return 44100; } }
    }

    /// <summary>Plays nothing; isPlaying holds while the clip would be sounding (wall clock).</summary>
    public class AudioSource : Behaviour
    {
        readonly Stopwatch clock = new Stopwatch();
        bool playing;
        float startAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;

        public float time
        {
            get
            {
                float t = startAt + (float)clock.Elapsed.TotalSeconds * Math.Abs(pitch);
                float len = clip == null ? 0f : clip.length;
                if (len <= 0f) return 0f;
                return loop ? t % len : Math.Min(t, len);
            }
            set { startAt = value; if (clock.IsRunning) clock.Restart(); else clock.Reset(); }
        }

        public int timeSamples
        {
            get { return clip == null ? 0 : (int)(time * clip.frequency); }
            set { time = clip == null || clip.frequency == 0 ? 0f : (float)value / clip.frequency; }
        }

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                if (loop) return true;
                return startAt + clock.Elapsed.TotalSeconds * Math.Abs(pitch) < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            clock.Restart();
        }

        public void Stop()
        {
            playing = false;
            startAt = 0f;
            clock.Reset();
        }

        /// <summary>
        /// Pause only stops the clock and leaves playing set, so isPlaying can stay true while the
        /// source is paused. In Unity isPlaying is false during a pause.
        /// </summary>
        public void Pause() { clock.Stop(); }

        public void UnPause() { if (playing) clock.Start(); }

        /// <summary>
        /// Both PlayOneShot overloads do nothing here and leave isPlaying unchanged. Unity plays
        /// the clip once at the given volume scale.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }

        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
    }

    /// <summary>One stand-in device recording silence; the write position follows the wall clock.</summary>
    public static class Microphone
    {
        static readonly Stopwatch clock = new Stopwatch();
        static AudioClip recording;
        static bool looping;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = AudioClip.Create("Microphone", Math.Max(1, lengthSec * frequency), 1, frequency, false);
            looping = loop;
            clock.Restart();
            return recording;
        }

        public static void End(string deviceName)
        {
            clock.Reset();
            recording = null;
        }

        /// <summary>A clip that does not loop stops recording once it is full.</summary>
        public static bool IsRecording(string deviceName)
        {
            return recording != null && (looping || clock.Elapsed.TotalSeconds * recording.frequency < recording.samples);
        }

        /// <summary>0 once recording has stopped, as Unity.</summary>
        public static int GetPosition(string deviceName)
        {
            if (!IsRecording(deviceName)) return 0;
            long pos = (long)(clock.Elapsed.TotalSeconds * recording.frequency);
            // the first samples are in after a moment, as with a real device
            if (pos == 0 && clock.Elapsed.TotalMilliseconds > 0) pos = 1;
            return (int)(looping ? pos % recording.samples : Math.Min(pos, recording.samples));
        }
    }
}
