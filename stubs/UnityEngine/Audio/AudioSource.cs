// Stand-in for the Unity engine's AudioSource: silent, but it "plays" for the clip's length so isPlaying and waits behave.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_playing;
        bool m_paused;
        bool m_started;
        bool m_touched;
        float m_time;
        float m_delay;
        float m_oneShotLeft;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float spread { get; set; }
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

        public bool isPlaying
        {
            get { return isActiveAndEnabled && ((m_playing && !m_paused) || m_oneShotLeft > 0f); }
        }

        public void Play()
        {
            m_touched = true;
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_playing = clip != null;
            m_paused = false;
            m_time = 0f;
            m_delay = 0f;
        }

        public void Stop()
        {
            m_touched = true;
            m_playing = false;
            m_paused = false;
            m_time = 0f;
            m_delay = 0f;
            m_oneShotLeft = 0f;
        }

        /// <summary>
        /// volumeScale is ignored, and only the longest one-shot length still running is tracked;
        /// Unity also offers an overload without volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled)
                return;
            if (clip.length > m_oneShotLeft)
                m_oneShotLeft = clip.length;
        }

        internal override void EngineUpdate()
        {
            if (!m_started)
            {
                m_started = true;
                if (playOnAwake && !m_touched && clip != null)
                    Play();
            }

            float dt = Time.deltaTime;
            if (m_oneShotLeft > 0f)
                m_oneShotLeft -= dt;

            if (!m_playing || m_paused)
                return;
            if (m_delay > 0f)
            {
                m_delay -= dt;
                return;
            }
            if (clip == null)
            {
                m_playing = false;
                return;
            }
            m_time += dt;
            float len = clip.length;
            if (m_time < len)
                return;
            if (loop)
            {
                m_time = len > 0f ? m_time % len : 0f;
                return;
            }
            m_playing = false;
            m_time = 0f;
        }
    }
}
