// Stand-in for Unity's audio (not Unity itself): no sound is made. Clips have a length, sources a
// play state in real time, AudioSettings a configuration, and the one microphone plays the 16-bit
// PCM WAV file named by MICROPHONE_WAV (or Microphone.SetInput), looped; silence without one.
// Each frame, scripts beside a source that plays a microphone clip get OnAudioFilterRead once per
// dspBufferSize frames of time at the configured sample rate.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum AudioSpeakerMode { Mono = 1, Stereo = 2 }

    public struct AudioConfiguration
    {
        public AudioSpeakerMode speakerMode;
        public int dspBufferSize;
        public int sampleRate;
        public int numRealVoices;
        public int numVirtualVoices;
    }

    public static class AudioSettings
    {
        private static AudioConfiguration configuration;

        static AudioSettings()
        {
            Reset(new AudioConfiguration());
        }

        public static AudioConfiguration GetConfiguration() => configuration;

        /// <summary>
        /// The audio system restarts: every source stops. An empty configuration stands for the
        /// device's default one.
        /// </summary>
        public static bool Reset(AudioConfiguration config)
        {
            foreach (AudioSource source in Resources.FindObjectsOfTypeAll<AudioSource>())
            {
                source.Stop();
            }
            configuration = config.sampleRate == 0
                ? new AudioConfiguration { speakerMode = AudioSpeakerMode.Stereo, dspBufferSize = 1024, sampleRate = 44100, numRealVoices = 32, numVirtualVoices = 512 }
                : config;
            return true;
        }
    }

    public enum AudioDataLoadState { Unloaded, Loaded }

    public class AudioClip : Object
    {
        internal bool fromMicrophone;

        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => samples / (float)frequency;
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channel count and the stream flag are dropped here, and no sample data is kept.
            // Unity's clip stores its channel count and holds sample data.
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }

        public bool LoadAudioData()
        {
            loadState = AudioDataLoadState.Loaded;
            return true;
        }

        public bool UnloadAudioData()
        {
            loadState = AudioDataLoadState.Unloaded;
            return true;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        private bool playing;
        private float time;
        private double pendingFrames, micTime;

        public bool isPlaying => playing;

        public void Play()
        {
            playing = clip != null;
            time = 0f;
            pendingFrames = 0;
        }

        public void Pause() => playing = false;

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        /// <summary>Advances every playing source by a frame of real time and feeds the audio filters.</summary>
        internal static void Mix()
        {
            AudioConfiguration config = AudioSettings.GetConfiguration();
            int channels = (int)config.speakerMode;
            foreach (AudioSource source in Engine.AllActive().SelectMany(g => g.components.OfType<AudioSource>()).Where(s => s.playing).ToList())
            {
                source.time += Time.unscaledDeltaTime;
                if (!source.clip.fromMicrophone)
                {
                    source.playing = source.loop || source.time < source.clip.length;
                    continue;
                }
                for (source.pendingFrames += Time.unscaledDeltaTime * config.sampleRate; source.pendingFrames >= config.dspBufferSize; source.pendingFrames -= config.dspBufferSize)
                {
                    float[] data = new float[config.dspBufferSize * channels];
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = Microphone.Sample(source.micTime + i / channels / (double)config.sampleRate, source.clip.frequency);
                    }
                    source.micTime += config.dspBufferSize / (double)config.sampleRate;
                    foreach (MonoBehaviour b in source.gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
                    {
                        Engine.Send(b, "OnAudioFilterRead", data, channels);
                    }
                }
            }
        }
    }

    public static class Microphone
    {
        private static float[] input;
        private static int inputRate;
        private static AudioClip recording;
        private static float startedAt;

        /// <summary>
        /// There is one fixed name here, while Unity lists the machine's actual recording devices.
        /// </summary>
        public static string[] devices => new[] { "Microphone" };

        /// <summary>Host side: the WAV file the microphone hears from now on.</summary>
        public static void SetInput(string wavFile)
        {
            byte[] bytes = File.ReadAllBytes(wavFile);
            int channels = 1, position = 12;
            while (position + 8 <= bytes.Length)
            {
                string chunk = System.Text.Encoding.ASCII.GetString(bytes, position, 4);
                int size = BitConverter.ToInt32(bytes, position + 4);
                if (chunk == "fmt ")
                {
                    channels = BitConverter.ToInt16(bytes, position + 10);
                    inputRate = BitConverter.ToInt32(bytes, position + 12);
                }
                else if (chunk == "data")
                {
                    int frames = Math.Min(size, bytes.Length - position - 8) / 2 / channels;
                    input = new float[frames];
                    for (int i = 0; i < frames; i++)
                    {
                        for (int c = 0; c < channels; c++)
                        {
                            input[i] += BitConverter.ToInt16(bytes, position + 8 + (i * channels + c) * 2) / 32768f / channels;
                        }
                    }
                }
                position += 8 + size + size % 2;
            }
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            // The device name and the loop flag are not used here. In Unity, a recording started
            // without loop ends after lengthSec seconds.
            if (input == null && Environment.GetEnvironmentVariable("MICROPHONE_WAV") is string wav) SetInput(wav);
            startedAt = Time.unscaledTime;
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            recording.fromMicrophone = true;
            return recording;
        }

        /// <summary>The device delivers 10 ms blocks, the first as soon as it starts.</summary>
        public static int GetPosition(string deviceName)
        {
            // The position wraps at the clip's length whether or not Start asked for looping. For
            // example, 0.25 s after Start at 44100 Hz gives (25 + 1) × 441 = 11466.
            return recording == null ? 0 : ((int)((Time.unscaledTime - startedAt) * 100f) + 1) * (recording.frequency / 100) % recording.samples;
        }

        public static void End(string deviceName)
        {
            recording = null;
        }

        internal static void Reset()
        {
            input = null;
            recording = null;
        }

        /// <summary>The input at that time, first resampled to the clip's rate (nearest sample).</summary>
        internal static float Sample(double seconds, int frequency)
        {
            if (input == null || input.Length == 0) return 0f;
            long clipSample = (long)(seconds * frequency);
            return input[(long)(clipSample * (double)inputRate / frequency) % input.Length];
        }
    }
}
