// Stand-in for Unity's audio (UnityEngine.Microphone and AudioClip). The microphone records what
// Host.heard gives, a frame at a time.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float[] data;

        public int samples { get; private set; }

        public int channels { get; private set; }

        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { data = new float[lengthSamples * channels], samples = lengthSamples, channels = channels, frequency = frequency };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            // Reading past the clip's end throws here, where Unity wraps around to the clip's
            // start.
            Array.Copy(this.data, offsetSamples * channels, data, 0, data.Length);
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            // Writing past the clip's end throws here, where Unity wraps around to the clip's
            // start.
            Array.Copy(data, 0, this.data, offsetSamples * channels, data.Length);
            return true;
        }
    }

    public static class Microphone
    {
        static AudioClip clip;

        static int position;

        static bool recording;

        public static string[] devices
        {
            get { return Host.noMicrophone ? new string[0] : new[] { "Microphone" }; }
        }

        /// <summary>
        /// Starts a mono recording into a new clip of lengthSec seconds.
        /// </summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            // deviceName is ignored, and the clip always has one channel.
            clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            position = 0;
            recording = true;
            return clip;
        }

        public static void End(string deviceName)
        {
            recording = false;
        }

        public static bool IsRecording(string deviceName)
        {
            return recording;
        }

        public static int GetPosition(string deviceName)
        {
            return position;
        }

        internal static void Capture(float deltaTime)
        {
            if (!recording)
            {
                return;
            }
            float[] heard = new float[Math.Min((int)Math.Round(deltaTime * clip.frequency), clip.samples - position)];
            for (int i = 0; i < heard.Length; i++)
            {
                heard[i] = Host.heard(position + i);
            }
            clip.SetData(heard, position);
            position += heard.Length;
            // Recordings don't loop here: a full clip ends the recording, as in Unity.
            recording = position < clip.samples;
        }
    }
}
