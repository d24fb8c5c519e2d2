// Stand-in for the Unity engine (UnityEngine): the audio listener, the low- and high-pass filters and audio clips, which keep their settings and play nothing.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
    }

    public sealed class AudioHighPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
    }

    /// <summary>A clip of silence: its length is its samples at its frequency.</summary>
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }
}
