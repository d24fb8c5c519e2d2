// Stand-in for the Unity engine (UnityEngine): the audio listener and the low- and high-pass filters, which keep their settings and play nothing.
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
}
