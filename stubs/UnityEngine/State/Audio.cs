// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener: play state over time, no sound.
using System;

namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        private int m_Samples = 44100;
        private int m_Channels = 1;
        private int m_Frequency = 44100;
        private float[] m_Data;

        // A blank clip of one second (the placeholder for missing art).
        public AudioClip()
        {
            name = "";
        }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        public bool isReadyToPlay { get { return true; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            return clip;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return Create(name, lengthSamples, channels, frequency, false, stream);
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            if (m_Data == null) m_Data = new float[m_Samples * m_Channels];
            Array.Copy(m_Data, Math.Min(offsetSamples * m_Channels, m_Data.Length), data, 0, Math.Min(data.Length, Math.Max(0, m_Data.Length - offsetSamples * m_Channels)));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (m_Data == null) m_Data = new float[m_Samples * m_Channels];
            int start = offsetSamples * m_Channels;
            for (int i = 0; i < data.Length && start + i < m_Data.Length; i++)
            {
                m_Data[start + i] = data[i];
            }
            return true;
        }
    }

    public partial class AudioSource : Behaviour
    {
        private enum State
        {
            Stopped,
            Playing,
            Paused
        }

        private State m_State = State.Stopped;
        private float m_StartTime;
        private float m_PausedElapsed;
        private float m_OneShotEnd = float.NegativeInfinity;
        private float m_Volume = 1f;
        private float m_Pitch = 1f;
        private bool m_PlayOnAwake = true;
        private float m_MinDistance = 1f;
        private float m_MaxDistance = 500f;
        private int m_Priority = 128;

        public AudioClip clip { get; set; }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool bypassEffects { get; set; }
        public int priority { get { return m_Priority; } set { m_Priority = value; } }
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; }
        public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
        public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }

        private static float Now { get { return Time.time; } }

        // Seconds into the clip since Play (a looping clip wraps round).
        private float Elapsed
        {
            get
            {
                float e = m_State == State.Paused ? m_PausedElapsed : m_State == State.Playing ? Math.Max(0f, (Now - m_StartTime) * m_Pitch) : 0f;
                return e;
            }
        }

        // Playing while the clip has time left (or loops), or a one-shot is sounding.
        public bool isPlaying
        {
            get
            {
                if (Now < m_OneShotEnd) return true;
                if (m_State != State.Playing || clip == null) return false;
                return loop || Elapsed < clip.length;
            }
        }

        public float time
        {
            get
            {
                if (clip == null) return 0f;
                float e = Elapsed;
                float len = clip.length;
                if (len <= 0f) return 0f;
                if (loop) return e % len;
                return Math.Min(e, len);
            }
            set
            {
                if (m_State == State.Paused) m_PausedElapsed = value;
                else m_StartTime = Now - value / (m_Pitch != 0f ? m_Pitch : 1f);
            }
        }

        public int timeSamples
        {
            get { return clip != null ? (int)(time * clip.frequency) : 0; }
            set { if (clip != null) time = (float)value / clip.frequency; }
        }

        public void Play()
        {
            m_State = State.Playing;
            m_StartTime = Now;
        }

        public void Play(ulong delay)
        {
            PlayDelayed(delay / 44100f);
        }

        public void PlayDelayed(float delay)
        {
            m_State = State.Playing;
            m_StartTime = Now + delay;
        }

        public void Stop()
        {
            m_State = State.Stopped;
            m_OneShotEnd = float.NegativeInfinity;
        }

        public void Pause()
        {
            if (m_State != State.Playing) return;
            m_PausedElapsed = Elapsed;
            m_State = State.Paused;
        }

        public void UnPause()
        {
            if (m_State != State.Paused) return;
            m_State = State.Playing;
            m_StartTime = Now - m_PausedElapsed / (m_Pitch != 0f ? m_Pitch : 1f);
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            m_OneShotEnd = Math.Max(m_OneShotEnd, Now + clip.length);
        }

        /// <summary>
        /// Both PlayClipAtPoint overloads do nothing. Unity makes a temporary object with an
        /// AudioSource at the position, which plays the clip and is destroyed after it.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }

    public partial class AudioListener : Behaviour
    {
        private static float s_Volume = 1f;

        public static float volume { get { return s_Volume; } set { s_Volume = value; } }
        /// <summary>
        /// Only stored: no AudioSource here reads it. Unity pauses every source that is not set to
        /// ignoreListenerPause.
        /// </summary>
        public static bool pause { get; set; }
    }
}
