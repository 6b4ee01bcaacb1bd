/*
 * Plays per-scene background music and spawns sound effects. BGMInfo pairs a clip with a scene
 * type. After each level load, PlayBGM starts the first entry whose scene name matches, and the
 * scene manager's before-load event stops it. Sound effects are looked up by type in m_SoundList,
 * and each one plays on its own instantiated prefab carrying an AudioScript, which the Sound*
 * methods later find by searching the scene. m_bHaveBGMInThisScene ties the BGM_* calls to whether
 * the current scene has music.
 */
using UnityEngine;
using System.Collections.Generic;
using GarviTor.UI;
using GarviTor.Net;
using GarviTor.Common;

namespace GarviTor.Manager
{
    [System.Serializable]
    public class BGMInfo
    {
        public AudioClip clip;
        public GameSceneType sceneType = GameSceneType.Unknown;

        public void Clear()
        {
            sceneType = GameSceneType.Unknown;
            clip = null;
        }
    }

    [RequireComponent(typeof(AudioSource))]
    [ExecuteInEditMode]
    public class AudioController : MonoBehaviour
    {
        public GameObject m_prefabAudioSourceObj;
        public AudioSource BGMSource;
        [HideInInspector]
        public List<BGMInfo> m_BGMList = new List<BGMInfo>();
        public List<SoundInfo> m_SoundList = new List<SoundInfo>();
        private bool m_bHaveBGMInThisScene = false; // for BGM_Play BGM_Pause BGM_Stop

        void Awake()
        {
            // Falls back to the required AudioSource on this object. Music volume comes from
            // player settings, and the source loops and waits for PlayBGM instead of starting on
            // its own.
            if ( BGMSource == null)
            {
                BGMSource = GetComponent<AudioSource>();
            }
            BGMSource.volume = Game.Instance().PlayerSettingManager.MusicVolume;
            BGMSource.loop = true;
            BGMSource.playOnAwake = false;
        }

        void Start()
        {
            GameObject.DontDestroyOnLoad(this.gameObject);
            // Removing before adding keeps the handler from being registered twice for this
            // instance.
            Game.Instance().GameSceneManager.EvnOnBeforeLoadScene -= HandleEvnOnBeforeLoadedScene;
            Game.Instance().GameSceneManager.EvnOnBeforeLoadScene += HandleEvnOnBeforeLoadedScene;
        }

        void OnLevelWasLoaded(int level)
        {
            PlayBGM();
        }
        
        void PlayBGM()
        {
            // A match compares the scene type's level name with the loaded level name. If nothing
            // matches, the flag stays false from the before-load handler and no music plays.
            foreach (BGMInfo info in m_BGMList)
            {
                if (Game.Instance().GameSceneManager.GetSceneLevelName((uint)info.sceneType)
                    == Application.loadedLevelName)
                {
                    BGMSource.clip = info.clip;
                    BGMSource.Play();

                    m_bHaveBGMInThisScene = true;
                    break;
                }
            }
        }

        void HandleEvnOnBeforeLoadedScene()
        {
            m_bHaveBGMInThisScene = false;
            BGMSource.Stop();
        }

        /// <summary>
        /// Returns the first list entry of that type, or null. The entry itself is returned, since
        /// SoundInfo is a class.
        /// </summary>
        SoundInfo GetSound(SoundType type)
        {
            foreach (SoundInfo sound in m_SoundList)
            {
                if (sound.type == type)
                {
                    return sound;
                }
            }
            return null;
        }
        
        public void CreatSound(SoundType type, float duration=0)
        {
            if (type == SoundType.UnKnown)
            {
                return;
            }

            SoundInfo sound = GetSound(type);

            if (sound == null)
            {
                return;
            }

            // Each call spawns a new audio object, which destroys itself when playback ends or its
            // duration runs out.
            GameObject audiosource = Instantiate(m_prefabAudioSourceObj) as GameObject;
            AudioScript script = audiosource.GetComponent<AudioScript>();

            if (script == null)
            {
                script = audiosource.AddComponent<AudioScript>();
            }

            // A non-zero duration is written into the shared list entry, so it also applies to
            // later sounds of this type created with duration 0.
            if (duration != 0)
            {
                sound.duration = duration;
            }

            script.CreatSound(sound);
        }


        public void SoundPlay(SoundType type)
        {
            if (type == SoundType.UnKnown)
            {
                return;
            }

            // Acts on every live AudioScript of the type in the scene, so overlapping instances
            // are all resumed together.
            AudioScript[] objs = FindObjectsOfType<AudioScript>();
            if (objs != null)
            {
                for (int i = 0; i < objs.Length; i++)
                {
                    if (objs[i].m_Info.type == type)
                        objs[i].Play();
                        
                }
            }
        }

        public void SoundStop(SoundType type)
        {
            if (type == SoundType.UnKnown)
            {
                return;
            }

            // Stopping destroys each matching audio object, so SoundPlay cannot resume it
            // afterwards.
            AudioScript[] objs = FindObjectsOfType<AudioScript>();
            if (objs != null)
            {
                for (int i = 0; i < objs.Length; i++)
                {
                    if (objs[i].m_Info.type == type)
                        objs[i].Stop();
                }
            }
        }

        public void SoundPause(SoundType type)
        {
            if (type == SoundType.UnKnown)
            {
                return;
            }

            // Only instances that are currently playing get paused; one still waiting on its delay
            // is left as it is.
            AudioScript[] objs = FindObjectsOfType<AudioScript>();
            if (objs != null)
            {
                for (int i = 0; i < objs.Length; i++)
                {
                    if (objs[i].m_Info.type == type)
                        objs[i].Pause();
                }
            }
        }

        public void SetBGMVolume(float volume)
        {
            BGMSource.volume = volume;
        }

        public void SetSoundVolume(float volume)
        {
            // Applies to every AudioSource in the scene except BGMSource, including sources not
            // created by CreatSound. Sounds spawned later read their volume from the sound setting
            // instead.
            AudioSource[] sources = FindObjectsOfType<AudioSource>();
            if (sources != null)
            {
                for (int i = 0; i < sources.Length; i++)
                {
                    if(sources[i] != BGMSource)
                        sources[i].volume = volume;
                }
            }
        }


        public bool BGM_IsPlaying()
        {
            return BGMSource.isPlaying;
        }

        /// <summary>
        /// The flag keeps BGM_Play from restarting the previous scene's clip, which stays assigned
        /// after the before-load stop in a scene with no matching entry.
        /// </summary>
        public void BGM_Play()
        {
            if (m_bHaveBGMInThisScene)
            {
                BGMSource.Play();
            }
        }

        public void BGM_Stop()
        {
            if (m_bHaveBGMInThisScene)
            {
                BGMSource.Stop();
            }
        }

        public void BGM_Pause()
        {
            if (m_bHaveBGMInThisScene)
            {
                BGMSource.Pause();
            }
        }

    }
    
}
