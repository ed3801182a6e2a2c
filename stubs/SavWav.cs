// Stand-in for the WAV writer (SavWav): writes a clip under persistentDataPath as 16-bit PCM in the
// clip's channels and rate, through NAudio.Core.
using System.IO;
using NAudio.Wave;
using UnityEngine;

public static class SavWav
{
    public static bool Save(string filename, AudioClip clip)
    {
        if (!filename.ToLower().EndsWith(".wav")) filename += ".wav";
        var samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);
        using (var writer = new WaveFileWriter(Path.Combine(Application.persistentDataPath, filename), new WaveFormat(clip.frequency, 16, clip.channels)))
            writer.WriteSamples(samples, 0, samples.Length);
        return true;
    }
}
