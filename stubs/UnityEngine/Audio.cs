// Plain stand-ins for audio: sources, listeners and clips hold what is set on them and play nothing (a
// source counts as playing for its clip's length).
using System;

namespace UnityEngine
{
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        float m_Started = -1f;
        /// <summary>From Play until Stop or Pause, for the clip's length (a blank clip, without samples, or a
        /// looping source until stopped).</summary>
        public bool isPlaying { get { return m_Started >= 0f && (loop || clip == null || clip.samples == 0 || Time.time - m_Started < clip.length); } }
        public void Play() { m_Started = Time.time; }
        public void Stop() { m_Started = -1f; }
        public void Pause() { m_Started = -1f; }
    }
    public partial class AudioListener : Behaviour { }

    public partial class AudioClip : Object
    {
        float[] m_Data = new float[0];
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            AudioClip clip = new AudioClip { samples = lengthSamples, channels = channels, frequency = frequency };
            clip.name = name;
            clip.m_Data = new float[lengthSamples * channels];
            return clip;
        }
        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++)
            {
                int at = offsetSamples * channels + i;
                data[i] = at < m_Data.Length ? m_Data[at] : 0f;
            }
            return true;
        }
        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Copy(data, 0, m_Data, start, Math.Max(0, Math.Min(data.Length, m_Data.Length - start)));
            return true;
        }
    }
}
