// Stand-in for USpeak's clip compressor: the clip's samples, times the gain, as 16-bit PCM
// (little-endian) and back. Narrow band is 8 kHz, wide 16 kHz.
using System;
using UnityEngine;

namespace MoPhoGames.USpeak.Core
{
    public static class USpeakAudioClipCompressor
    {
        private static int Frequency(BandMode mode)
        {
            return mode == BandMode.Wide ? 16000 : 8000;
        }

        /// <summary>The clip's samples as bytes; samples gets their count.</summary>
        public static byte[] CompressAudioClip(AudioClip clip, out int samples, BandMode mode, float gain)
        {
            float[] data = new float[clip.samples * clip.channels];
            clip.GetData(data, 0);
            samples = data.Length;

            byte[] bytes = new byte[data.Length * 2];
            for (int i = 0; i < data.Length; ++i)
            {
                short value = (short)Mathf.Clamp(data[i] * gain * short.MaxValue, short.MinValue, short.MaxValue);
                bytes[i * 2] = (byte)(value & 0xff);
                bytes[i * 2 + 1] = (byte)((value >> 8) & 0xff);
            }
            return bytes;
        }

        /// <summary>A clip of the bytes' samples (samples, when not 0, is their count).</summary>
        public static AudioClip DecompressAudioClip(byte[] data, int samples, int channels, bool threeD, BandMode mode, float gain)
        {
            int count = data == null ? 0 : data.Length / 2;
            if (samples > 0) count = Math.Min(count, samples);
            channels = Math.Max(1, channels);

            float[] values = new float[count];
            for (int i = 0; i < count; ++i)
            {
                values[i] = (short)(data[i * 2] | (data[i * 2 + 1] << 8)) / (float)short.MaxValue * gain;
            }
            AudioClip clip = AudioClip.Create("USpeak", count / channels, channels, Frequency(mode), threeD, false);
            clip.SetData(values, 0);
            return clip;
        }
    }
}
