/*
 * Exposes player preferences as properties that read and write Unity PlayerPrefs on each access,
 * under the string keys declared below, with no cached copy. Setters normalise their input:
 * volumes snap near the ends of 0 to 1, and seat indexes fall back to their defaults when out of
 * range. Some setters also push the new value to the audio controller or to the player's camera
 * component. Init resets both download flags to false.
 */
using UnityEngine;
using GarviTor.Common;

namespace GarviTor.Manager
{
    public class PlayerSettingManager
    {
        public Vector3 rightDirection;

        public delegate void OnCameraTypeChange();

        public event OnCameraTypeChange EvnOnCameraTypeChange;

        /// <summary>
        /// These strings are the PlayerPrefs keys. Renaming one makes the stored value unreachable,
        /// and the getter then falls back to its default.
        /// </summary>
        static string PLAYER_SETTING_CINEMA_VOLUME = "PlayerSetting_CinemaVolume";
        static string PLAYER_SETTING_SOUND_VOLUME = "PlayerSetting_SoundVolume"; //声音音量值
        static string PLAYER_SETTING_MUSIC_VOLUME = "PlayerSetting_MusicVolume"; //音乐音量值
        static string PLAYER_SETTING_CINEMA_SILENCE = "PlayerSetting_CinemaSilence";
        static string PLAYER_SETTING_CAMERA_TYPE = "PlayerSetting_CameraType";
        static string PLAYER_SETTING_AUTODOWNLOADWITHWIFI = "PlayerSetting_AutoDownloadWithWifi"; //Use Wifi Auto download
        static string PLAYER_SETTING_DOWNLOADSCENE = "PlayerSetting_DownloadScene";
        static string PLAYER_SETTING_DOWNLOADJSZJ = "PlayerSetting_DownloadJsZj";
        static string PLAYER_SETTING_CINEMA_POS = "PlayerSetting_CinemaPos";
        static string PLAYER_SETTING_LOCAL_MOVIE_TYPE = "PlayerSetting_LocalMovie";
        static string PLAYER_SETTING_PRIVATE_CINEMA_POS = "PlayerSetting_PrivateCinemaPos";

        public void Init()
        {
            // Runs on every Init, so any saved DownloadScene or DownloadJsZj choice is overwritten
            // with false each time.
            DownloadScene = false;
            DownloadJsZj = false;
        }

        /// <summary>
        /// 场景音效设置
        /// </summary>
        public float CinemaVolume
        {
            get { return PlayerPrefs.GetFloat(PLAYER_SETTING_CINEMA_VOLUME, 1); } //0~1后面的数为默认值
            set
            {
                float temp = (float)value;
                // Values below 0.01 store 0 and values above 0.99 store 1; anything in between,
                // including exactly 0.01 or 0.99, is stored as given. Example: 0.005 stores 0, 0.5
                // stores 0.5 and 0.995 stores 1.
                if (temp < 0.01)
                {
                    PlayerPrefs.SetFloat(PLAYER_SETTING_CINEMA_VOLUME, 0); 
                }
                else if (temp > 0.99)
                {
                    PlayerPrefs.SetFloat(PLAYER_SETTING_CINEMA_VOLUME, 1);
                }
                else
                {
                    PlayerPrefs.SetFloat(PLAYER_SETTING_CINEMA_VOLUME, temp);
                }
            }
        }

        public CameraType CameraType
        {
            get
            {
                // The stored value is 2 or 3. Any other value, including the missing-key default
                // of 1, reads as VelneLor2.
                int type = PlayerPrefs.GetInt(PLAYER_SETTING_CAMERA_TYPE, 1);
                if (type == 3)   //宝峰VR镜3
                {
                    return CameraType.VelneLor3;
                }
                else
                {
                    return CameraType.VelneLor2;
                }
            }

            set
            {
                // Any value other than VelneLor2 is stored as 3, which the getter reads back as
                // VelneLor3.
                if (value == CameraType.VelneLor2)   //宝峰VR镜2
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_CAMERA_TYPE, 2);
                }
                else
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_CAMERA_TYPE, 3);
                }

                // Applies the change at once to the Player-tagged object when it carries a
                // PlayerAppendage. With no such object, only the stored preference changes. The
                // tag search is repeated for each use.
                if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAppendage>() != null)
                {
                    GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAppendage>().SetCameraType();
                }
            }
        }

        public bool CinemaSilence
        {
            get
            {
                // Only the stored value 0 reads as false. The default when unset is 0, so silence
                // starts off.
                if (PlayerPrefs.GetInt(PLAYER_SETTING_CINEMA_SILENCE, 0) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_CINEMA_SILENCE, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_CINEMA_SILENCE, 0);
                }
            }
        }

        public float SoundVolume
        {
            get { return PlayerPrefs.GetFloat(PLAYER_SETTING_SOUND_VOLUME, 0.3f); } //0~1后面的数为默认值
            set
            {
                float temp = (float)value;
                if (temp < 0.01)
                {
                    PlayerPrefs.SetFloat(PLAYER_SETTING_SOUND_VOLUME, 0);
                }
                else if (temp > 0.99)
                {
                    PlayerPrefs.SetFloat(PLAYER_SETTING_SOUND_VOLUME, 1);
                }
                else
                {
                    PlayerPrefs.SetFloat(PLAYER_SETTING_SOUND_VOLUME, temp);
                }
                // The audio controller receives the value as passed, not the snapped one: 0.995 is
                // stored as 1, but 0.995 is applied.
                Game.Instance().AudioController.SetSoundVolume(temp); //保存设置的声音后，立即调整声音大小
            }
        }

        public float MusicVolume
        {
            get { return PlayerPrefs.GetFloat(PLAYER_SETTING_MUSIC_VOLUME, 0.3f); } //0~1后面的数为默认值
            set
            {
                float temp = (float)value;
                if (temp < 0.01)
                {
                    PlayerPrefs.SetFloat(PLAYER_SETTING_MUSIC_VOLUME, 0);
                }
                else if (temp > 0.99)
                {
                    PlayerPrefs.SetFloat(PLAYER_SETTING_MUSIC_VOLUME, 1);
                }
                else
                {
                    PlayerPrefs.SetFloat(PLAYER_SETTING_MUSIC_VOLUME, temp);
                }
                Game.Instance().AudioController.SetBGMVolume(temp); //保存设置的声音后，立即调整声音大小
            }
        }

        public bool AutoDownloadWithWifi
        {
            get
            {
                // Only exactly 1 reads as true. The default when unset is 1, so this setting
                // starts on; the two download flags below follow the same rule.
                if (PlayerPrefs.GetInt(PLAYER_SETTING_AUTODOWNLOADWITHWIFI, 1) == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_AUTODOWNLOADWITHWIFI, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_AUTODOWNLOADWITHWIFI, 0);
                }
            }
        }

        public bool DownloadScene
        {
            get
            {
                if (PlayerPrefs.GetInt(PLAYER_SETTING_DOWNLOADSCENE, 1) == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_DOWNLOADSCENE, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_DOWNLOADSCENE, 0);
                }
            }
        }

        public bool DownloadJsZj
        {
            get
            {
                if (PlayerPrefs.GetInt(PLAYER_SETTING_DOWNLOADJSZJ, 1) == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_DOWNLOADJSZJ, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_DOWNLOADJSZJ, 0);
                }
            }
        }
        /// <summary>
        /// 座位坐标不变类型
        /// </summary>
        public int CinemaPos
        {
            get { return PlayerPrefs.GetInt(PLAYER_SETTING_CINEMA_POS, 7); } 
            set
            {
                // Valid seats are 0 to 11, and anything else stores 7, the same value the getter
                // returns when unset. The getter itself does not check the stored range.
                if (value > 11 || value < 0 )
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_CINEMA_POS, 7);
                    
                }
                else
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_CINEMA_POS, value);
                }
            }
        }
        /// <summary>
        /// 私人影院座位坐标不变类型
        /// </summary>
        public int PrivateCinemaPos
        {
            get { return PlayerPrefs.GetInt(PLAYER_SETTING_PRIVATE_CINEMA_POS, 3); }
            set
            {
                // Valid seats are 0 to 6, and anything else stores the default of 3.
                if (value > 6 || value < 0)
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_PRIVATE_CINEMA_POS, 3);

                }
                else
                {
                    PlayerPrefs.SetInt(PLAYER_SETTING_PRIVATE_CINEMA_POS, value);
                }
            }
        }

        public LocalMovieType LocalMovieType
        {
            // The stored int is cast straight to the enum with a default of 1, so an int with no
            // matching member comes back as an unnamed enum value.
            get { return (LocalMovieType)PlayerPrefs.GetInt(PLAYER_SETTING_LOCAL_MOVIE_TYPE, 1); }
            set { PlayerPrefs.SetInt(PLAYER_SETTING_LOCAL_MOVIE_TYPE, (int)value); }
        }
    }
}
