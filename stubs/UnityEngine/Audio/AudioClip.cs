// Stand-in for the Unity engine's AudioClip: a silent clip that only has a name and a length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int m_samples;
        int m_channels = 1;
        int m_frequency = 44100;

        AudioClip() { }

        public float length { get { return m_frequency > 0 ? (float)m_samples / m_frequency : 0f; } }

        // AudioClip.Create("x", 44100 * 2, 1, 44100, false) makes a 2 s clip.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_samples = lengthSamples < 0 ? 0 : lengthSamples;
            clip.m_channels = channels;
            clip.m_frequency = frequency;
            return clip;
        }
    }
}
