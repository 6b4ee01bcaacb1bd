/*
 * Describes a sound effect and plays it on one spawned object. SoundInfo holds the clip, looping,
 * start delay and duration. AudioScript.CreatSound takes it and starts playback either at once or
 * after the delay. The object then removes itself: Update destroys a finished non-looping sound,
 * WaitStop ends a looping one after its duration, and Stop destroys it on request. The wait and
 * pause flags keep Update from treating a delayed or paused source as finished.
 */
using UnityEngine;
using System.Collections;

namespace GarviTor.Manager
{
    [System.Serializable]
    public class SoundInfo
    {
        public SoundType type = SoundType.UnKnown;
        public AudioClip clip;
        public bool loop = false;
        public float delay = 0.0f;
        public float duration = 0.0f;

        public SoundInfo()
        {
            type = SoundType.UnKnown;
        }

        public void Clear()
        {
            type = SoundType.UnKnown;
            clip = null;
            loop = false;
            delay = 0.0f;
            duration = 0.0f;
        }

    }

    [RequireComponent(typeof (AudioSource))]
    public class AudioScript : MonoBehaviour {
        public SoundInfo m_Info;
        public AudioSource audioSouse;
        private bool m_bWaitPlay = false;
        private bool m_bPaused = false;

        void Awake()
        {
            audioSouse = GetComponent<AudioSource>();
            audioSouse.playOnAwake = false;
        }

        /// <summary>
        /// Looping, delayed or paused sounds are skipped here; others destroy their object once playback
        /// ends.
        /// </summary>
        void Update()
        {
            if (m_Info.loop || m_bWaitPlay || m_bPaused)
            {
                return;
            }
            if (!audioSouse.isPlaying)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Volume is taken from the sound setting at creation time. Duration counts from this call,
        /// so a delay uses up part of it, and it only applies to looping sounds; a non-looping
        /// sound plays to its end.
        /// </summary>
        public void CreatSound(SoundInfo info)
        {
            m_Info = info;
            audioSouse.clip = info.clip;
            audioSouse.loop = info.loop;
            audioSouse.volume = Game.Instance().PlayerSettingManager.SoundVolume;
            if (info.delay > 0)
            {
                m_bWaitPlay = true;
                StartCoroutine(WaitPlay());
            }
            else
            {
                audioSouse.Play();
            }
            if (info.loop && info.duration > 0)
            {
                StartCoroutine(WaitStop());
            }
        }


        public void Play()
        {
            m_bPaused = false;
            if(!audioSouse.isPlaying)
                audioSouse.Play();
        }
        
        public void Pause()
        {
            if (audioSouse.isPlaying)
            {
                audioSouse.Pause();
                m_bPaused = true;
            }
        }

        public void Stop()
        {
            // Stopping the coroutines first keeps a pending WaitPlay or WaitStop from acting on
            // this object during its destruction.
            StopAllCoroutines();
            if(audioSouse.isPlaying)
                audioSouse.Stop();

            Destroy(gameObject);
        }

        IEnumerator WaitPlay()
        {
            yield return new WaitForSeconds(m_Info.delay);
            m_bWaitPlay = false;
            Play();
        }

        /// <summary>
        /// Needed because Update never destroys a looping sound.
        /// </summary>
        IEnumerator WaitStop()
        {
            yield return new WaitForSeconds(m_Info.duration);
            audioSouse.Stop();
            Destroy(gameObject);
        }

    }
}
