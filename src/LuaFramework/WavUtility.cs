using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Clips to and from 16-bit PCM RIFF WAV.
    /// </summary>
    public static class WavUtility
    {
        const int headerSize = 44;

        /// <summary>
        /// The clip's first dataLens samples, or all of them when dataLens is 0.
        /// </summary>
        public static byte[] FromAudioClip(AudioClip clip, int dataLens)
        {
            float[] samples = new float[(dataLens > 0 ? dataLens : clip.samples) * clip.channels];
            clip.GetData(samples, 0);

            MemoryStream stream = new MemoryStream(headerSize + samples.Length * 2);
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(headerSize - 8 + samples.Length * 2);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)clip.channels);
            writer.Write(clip.frequency);
            writer.Write(clip.frequency * clip.channels * 2);
            writer.Write((short)(clip.channels * 2));
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(samples.Length * 2);
            foreach (float sample in samples)
            {
                writer.Write((short)Math.Round(Math.Clamp(sample, -1f, 1f) * short.MaxValue));
            }
            writer.Flush();
            return stream.ToArray();
        }

        /// <summary>
        /// The WAV's samples from offsetSamples on, with its channels and frequency.
        /// </summary>
        public static AudioClip ToAudioClip(byte[] bytes, int offsetSamples, string name)
        {
            int channels = BitConverter.ToInt16(bytes, 22);
            int frequency = BitConverter.ToInt32(bytes, 24);
            // The data chunk follows the fmt chunk, whose size is at byte 16.
            int dataChunk = 20 + BitConverter.ToInt32(bytes, 16);
            int start = dataChunk + 8 + offsetSamples * channels * 2;
            float[] samples = new float[(dataChunk + 8 + BitConverter.ToInt32(bytes, dataChunk + 4) - start) / 2];
            for (int i = 0; i < samples.Length; i++)
            {
                samples[i] = BitConverter.ToInt16(bytes, start + i * 2) / (float)short.MaxValue;
            }

            AudioClip clip = AudioClip.Create(name, samples.Length / channels, channels, frequency, false);
            clip.SetData(samples, 0);
            return clip;
        }
    }
}
