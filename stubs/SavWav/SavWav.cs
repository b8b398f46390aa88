// Stand-in for the SavWav helper: writes an AudioClip's samples to a 16-bit PCM WAV file.
using System;
using System.IO;
using UnityEngine;

public static class SavWav
{
    const int HeaderSize = 44;

    public static bool Save(string filename, AudioClip clip)
    {
        if (clip == null || string.IsNullOrEmpty(filename))
        {
            return false;
        }
        // Uses the path as given, unlike SavWav, which appends .wav and writes under
        // Application.persistentDataPath.
        string dir = Path.GetDirectoryName(filename);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        var samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);
        using (var fs = new FileStream(filename, FileMode.Create))
        using (var w = new BinaryWriter(fs))
        {
            int dataBytes = samples.Length * 2;
            w.Write(new[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F' });
            w.Write(HeaderSize - 8 + dataBytes);
            w.Write(new[] { (byte)'W', (byte)'A', (byte)'V', (byte)'E' });
            w.Write(new[] { (byte)'f', (byte)'m', (byte)'t', (byte)' ' });
            w.Write(16);
            w.Write((ushort)1);
            w.Write((ushort)clip.channels);
            w.Write(clip.frequency);
            w.Write(clip.frequency * clip.channels * 2);
            w.Write((ushort)(clip.channels * 2));
            w.Write((ushort)16);
            w.Write(new[] { (byte)'d', (byte)'a', (byte)'t', (byte)'a' });
            w.Write(dataBytes);
            foreach (float f in samples)
            {
                w.Write((short)(Math.Max(-1f, Math.Min(1f, f)) * short.MaxValue));
            }
        }
        return true;
    }
}
