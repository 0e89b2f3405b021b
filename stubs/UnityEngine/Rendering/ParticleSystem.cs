// Stand-in for the Unity engine's ParticleSystem: plays for its duration and ticks down emitted particles; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            Vector3 m_position;
            Vector3 m_velocity;
            float m_remainingLifetime;
            float m_startSize;

            public Vector3 position { get { return m_position; } set { m_position = value; } }
            public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }
            public float remainingLifetime { get { return m_remainingLifetime; } set { m_remainingLifetime = value; } }
            public float startSize { get { return m_startSize; } set { m_startSize = value; } }
        }

        // Particles are replaced, never changed in place, so a clone sharing the array is unaffected.
        Particle[] m_particles = new Particle[0];
        bool m_playing;
        bool m_paused;
        bool m_started;
        bool m_touched;
        float m_time;

        // Unity keeps these in the main module; here they are plain settings for the start.
        public float duration { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get { return m_playing && !m_paused; } }
        /// <summary>
        /// Only particles handed in through SetParticles are counted, since playing never emits any
        /// in this stub, whereas Unity's emission module spawns particles while the system plays.
        /// </summary>
        public int particleCount { get { return m_particles.Length; } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            m_touched = true;
            if (!m_playing || m_paused)
            {
                if (!m_paused)
                    m_time = 0f;
                m_playing = true;
                m_paused = false;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            m_touched = true;
            m_playing = false;
            m_paused = false;
            m_time = 0f;
        }

        public int GetParticles(Particle[] particles)
        {
            if (particles == null)
                return 0;
            int n = System.Math.Min(particles.Length, m_particles.Length);
            System.Array.Copy(m_particles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            if (particles == null)
                size = 0;
            size = System.Math.Max(0, System.Math.Min(size, particles == null ? 0 : particles.Length));
            Particle[] next = new Particle[size];
            if (size > 0)
                System.Array.Copy(particles, next, size);
            m_particles = next;
        }

        internal override void EngineUpdate()
        {
            if (!m_started)
            {
                m_started = true;
                if (playOnAwake && !m_touched)
                    Play();
            }
            if (m_paused)
                return;

            float dt = Time.deltaTime;
            if (m_particles.Length > 0)
            {
                int alive = 0;
                Particle[] next = new Particle[m_particles.Length];
                for (int i = 0; i < m_particles.Length; i++)
                {
                    Particle p = m_particles[i];
                    p.remainingLifetime -= dt;
                    if (p.remainingLifetime <= 0f)
                        continue;
                    p.position += p.velocity * dt;
                    next[alive++] = p;
                }
                SetParticles(next, alive);
            }

            if (!m_playing)
                return;
            m_time += dt;
            if (m_time < duration)
                return;
            if (loop)
                m_time = duration > 0f ? m_time % duration : 0f;
            else
            {
                m_playing = false;
                m_time = 0f;
            }
        }
    }
}
