// Stand-in for UnityEngine.ParticleSystem: play state over time, no particles drawn.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        private enum State
        {
            Stopped,
            Playing,
            Paused
        }

        private State m_State = State.Stopped;
        private float m_StartTime;
        private float m_PausedTime;
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private bool m_PlayOnAwake = true;
        private float m_StartLifetime = 5f;
        private float m_StartSpeed = 5f;
        private float m_StartSize = 1f;
        private Color m_StartColor = Color.white;
        private float m_EmissionRate = 10f;
        private bool m_EnableEmission = true;
        private float m_PlaybackSpeed = 1f;
        private int m_MaxParticles = 1000;

        public float duration { get { return m_Duration; } set { m_Duration = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
        public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public float startDelay { get; set; }
        public float startRotation { get; set; }
        public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }
        public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
        public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }
        public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = value; } }
        public float gravityModifier { get; set; }
        /// <summary>
        /// Always 0 in this stub, whereas Unity gives the number of live particles.
        /// </summary>
        public int particleCount { get { return 0; } }

        // Seconds since Play.
        public float time
        {
            get
            {
                if (m_State == State.Paused) return m_PausedTime;
                if (m_State == State.Stopped) return 0f;
                return (Time.time - m_StartTime) * m_PlaybackSpeed;
            }
            set
            {
                if (m_State == State.Paused) m_PausedTime = value;
                else m_StartTime = Time.time - value / (m_PlaybackSpeed != 0f ? m_PlaybackSpeed : 1f);
            }
        }

        // Playing after Play until Stop; a system that does not loop ends once its last particles would have died.
        public bool isPlaying
        {
            get
            {
                if (m_State != State.Playing) return false;
                return m_Loop || time < m_Duration + m_StartLifetime;
            }
        }

        public bool isPaused { get { return m_State == State.Paused; } }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public bool isEmitting { get { return isPlaying && m_EnableEmission && (m_Loop || time < m_Duration); } }

        private ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                if (ps.m_State == State.Paused)
                {
                    ps.m_State = State.Playing;
                    ps.time = ps.m_PausedTime;
                }
                else if (!ps.isPlaying)
                {
                    ps.m_State = State.Playing;
                    ps.m_StartTime = Time.time;
                }
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                ps.m_State = State.Stopped;
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                if (ps.m_State != State.Playing) continue;
                ps.m_PausedTime = ps.time;
                ps.m_State = State.Paused;
            }
        }

        public void Clear()
        {
        }

        public void Clear(bool withChildren)
        {
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity spawns count particles at once.
        /// </summary>
        public void Emit(int count)
        {
        }

        /// <summary>
        /// Only moves the clock, and the state is not changed, so a stopped system still reports
        /// time 0; Unity simulates the period and then leaves the system paused.
        /// </summary>
        public void Simulate(float t)
        {
            time = t;
        }

        public bool IsAlive()
        {
            return isPlaying;
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                if (ps.isPlaying) return true;
            }
            return false;
        }
    }
}
