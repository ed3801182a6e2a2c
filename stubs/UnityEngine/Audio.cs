// Stand-in for the game engine's audio and web loading (UnityEngine): clips, sources mixed into the
// buffer handed to OnAudioFilterRead, a microphone that hears the WAV file named by MICROPHONE_WAV, and
// WWW. WAV goes through NAudio.Core, MP3 through NLayer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using NAudio.Wave;
using NLayer;

namespace UnityEngine
{
    public enum AudioType { WAV, MPEG }

    public sealed class AudioClip : Object
    {
        internal float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        // Offsets are in frames and wrap round the clip.
        public bool GetData(float[] buffer, int offsetSamples)
        {
            for (int i = 0; i < buffer.Length; i++) buffer[i] = data[Wrap(offsetSamples * channels + i)];
            return true;
        }

        public bool SetData(float[] buffer, int offsetSamples)
        {
            for (int i = 0; i < buffer.Length; i++) data[Wrap(offsetSamples * channels + i)] = buffer[i];
            return true;
        }

        int Wrap(int index) { return (index % data.Length + data.Length) % data.Length; }

        internal static AudioClip Decode(string name, byte[] bytes, AudioType type)
        {
            var read = new List<float>();
            var buffer = new float[4096];
            int channels, rate, count;
            if (type == AudioType.MPEG)
            {
                using (var mp3 = new MpegFile(new MemoryStream(bytes)))
                {
                    channels = mp3.Channels;
                    rate = mp3.SampleRate;
                    while ((count = mp3.ReadSamples(buffer, 0, buffer.Length)) > 0) read.AddRange(buffer.Take(count));
                }
            }
            else
            {
                using (var wav = new WaveFileReader(new MemoryStream(bytes)))
                {
                    ISampleProvider provider = wav.ToSampleProvider();
                    channels = provider.WaveFormat.Channels;
                    rate = provider.WaveFormat.SampleRate;
                    while ((count = provider.Read(buffer.AsSpan())) > 0) read.AddRange(buffer.Take(count));
                }
            }
            AudioClip clip = Create(name, read.Count / channels, channels, rate, false, false);
            clip.SetData(read.ToArray(), 0);
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip current;
        public bool mute, loop;
        public float time;
        public bool isPlaying { get; private set; }

        // A new clip stops the source and rewinds it; the clip it holds leaves it as it is.
        public AudioClip clip
        {
            get { return current; }
            set { if (value == current) return; current = value; Stop(); }
        }

        // Plays from time; a source already playing starts again from the beginning.
        public void Play()
        {
            if (isPlaying) time = 0;
            isPlaying = current != null;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        static double outputFrames;

        // One frame of sound: the playing, unmuted sources are summed into a stereo buffer for the
        // OnAudioFilterRead of objects without a source of their own, then every playing source moves on.
        internal static void Mix(float deltaTime)
        {
            int rate = AudioSettings.outputSampleRate;
            outputFrames += deltaTime * rate;
            int frames = (int)outputFrames;
            outputFrames -= frames;
            var playing = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.enabled && s.isPlaying).ToList();
            var receivers = Engine.Receivers("OnAudioFilterRead").Where(c => c.GetComponent<AudioSource>() == null).ToList();
            if (receivers.Count > 0)
            {
                var buffer = new float[frames * 2];
                foreach (var source in playing.Where(s => !s.mute))
                {
                    AudioClip c = source.current;
                    for (int i = 0; i < frames; i++)
                    {
                        int index = (int)((source.time + (double)i / rate) * c.frequency);
                        if (source.loop) index %= c.samples;
                        if (index >= c.samples) break;
                        for (int channel = 0; channel < 2; channel++)
                            buffer[i * 2 + channel] += c.data[index * c.channels + Math.Min(channel, c.channels - 1)];
                    }
                }
                foreach (var receiver in receivers) Engine.Call(receiver, "OnAudioFilterRead", buffer, 2);
            }
            foreach (var source in playing)
            {
                source.time += deltaTime;
                if (source.time < source.current.length) continue;
                if (source.loop) source.time %= source.current.length;
                else source.Stop();
            }
        }
    }

    public static class AudioSettings
    {
        /// <summary>
        /// The output rate is 44100 until code assigns another, whereas Unity reports the rate of
        /// the running output device.
        /// </summary>
        public static int outputSampleRate = 44100;

        /// <summary>
        /// This stub always gives 1024 and 4; Unity gives the buffer settings the audio system is
        /// actually running with.
        /// </summary>
        public static void GetDSPBufferSize(out int bufferLength, out int numBuffers)
        {
            bufferLength = 1024;
            numBuffers = 4;
        }
    }

    /// <summary>One device when MICROPHONE_WAV names a WAV file: it hears that file, then silence.</summary>
    public static class Microphone
    {
        static AudioClip recording;
        static float[] heard;
        static int position, heardPosition;
        static bool looping;
        static double due;

        static string File { get { return Environment.GetEnvironmentVariable("MICROPHONE_WAV"); } }

        public static string[] devices { get { return string.IsNullOrEmpty(File) || !System.IO.File.Exists(File) ? new string[0] : new[] { Path.GetFileName(File) }; } }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            // The device name only names the returned clip, and the sound always comes from the
            // MICROPHONE_WAV file, whereas Unity records from the named device.
            AudioClip sound = AudioClip.Decode(deviceName, System.IO.File.ReadAllBytes(File), AudioType.WAV);
            // Heard as one channel at the asked frequency.
            heard = new float[(int)((long)sound.samples * frequency / sound.frequency)];
            for (int i = 0; i < heard.Length; i++)
            {
                int frame = (int)((long)i * sound.frequency / frequency);
                for (int channel = 0; channel < sound.channels; channel++) heard[i] += sound.data[frame * sound.channels + channel] / sound.channels;
            }
            recording = AudioClip.Create(deviceName, lengthSec * frequency, 1, frequency, false, false);
            position = heardPosition = 0;
            looping = loop;
            due = 0;
            return recording;
        }

        /// <summary>
        /// This method and End both ignore deviceName, whereas in Unity each acts on the named
        /// device.
        /// </summary>
        public static int GetPosition(string deviceName) { return position; }

        public static void End(string deviceName) { recording = null; }

        internal static void Record(float deltaTime)
        {
            if (recording == null) return;
            due += deltaTime * recording.frequency;
            for (; due >= 1; due--)
            {
                recording.data[position] = heardPosition < heard.Length ? heard[heardPosition] : 0;
                heardPosition++;
                if (++position < recording.samples) continue;
                if (!looping) { recording = null; return; }
                position = 0;
            }
        }
    }

    /// <summary>
    /// This stub's body is empty, while Unity's WWWForm has methods such as AddField for building a
    /// form.
    /// </summary>
    public sealed class WWWForm { }

    /// <summary>Loads a file:// address at once; an http(s) address makes the request.</summary>
    public sealed class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;
        readonly Task<byte[]> request;
        readonly byte[] loaded;
        readonly string failure;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                try { loaded = System.IO.File.ReadAllBytes(url.Substring("file://".Length)); }
                catch (Exception e) { failure = e.Message; }
            }
            else if (url.StartsWith("http://") || url.StartsWith("https://")) request = http.GetByteArrayAsync(url);
            else failure = "Unsupported URL: " + url;
        }

        public bool isDone { get { return request == null || request.IsCompleted; } }
        /// <summary>
        /// Here the progress is only 0 or 1, whereas Unity reports the fraction downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
        public byte[] bytes { get { return request == null ? loaded : request.IsCompletedSuccessfully ? request.Result : null; } }

        public string error
        {
            get
            {
                if (request == null) return failure;
                return request.IsFaulted ? request.Exception.GetBaseException().Message : request.IsCanceled ? "Request timed out" : null;
            }
        }

        /// <summary>
        /// The threeD and stream arguments are ignored, and the bytes are decoded into a whole clip
        /// at once.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return AudioClip.Decode(Path.GetFileNameWithoutExtension(url), bytes, audioType);
        }
    }
}
