// Stands in for the Java plug-in class `com.mojing.smgmedia.SmgMediaApi` (voice recorder and player), reached through AndroidJavaClass.
using System.IO;
using UnityEngine;

namespace com.mojing.smgmedia
{
    /// <summary>
    /// The recorder writes a silent WAV file as long as the recording lasted (game time, at least
    /// 0.1 s and at most 60 s) under the root; the player is "playing" for the clip's length.
    /// </summary>
    public static partial class SmgMediaApi
    {
        private const float MinSeconds = 0.1f;
        private const float MaxSeconds = 60f;

        private static string rootPath = string.Empty;
        private static string playerID = string.Empty;

        private static string recordUserData;
        private static float recordStart;

        private static bool playing;
        private static float playEnd;

        public static bool InitWithPath(string path)
        {
            rootPath = path ?? string.Empty;
            return true;
        }

        public static void SetPlayerID(string id)
        {
            playerID = id ?? string.Empty;
        }

        /// <summary>
        /// Starts recording; returns the user data ("type,para1,para2,para3,") it keeps.
        /// </summary>
        public static string StartRecorder(string userData)
        {
            if (string.IsNullOrEmpty(userData))
            {
                return string.Empty;
            }
            recordUserData = userData;
            recordStart = Time.time;
            return recordUserData;
        }

        /// <summary>
        /// Stops recording and writes the file; returns the user data with the file's path last,
        /// or "" when nothing was recording.
        /// </summary>
        public static string StopRecorder()
        {
            if (recordUserData == null)
            {
                return string.Empty;
            }
            string userData = recordUserData;
            recordUserData = null;
            float seconds = Mathf.Clamp(Time.time - recordStart, MinSeconds, MaxSeconds);
            string name = (playerID.Length > 0 ? playerID + "_" : string.Empty) + SmgCommon.Stamp() + ".wav";
            string path = Path.Combine(SmgCommon.Folder(rootPath, "SmgMedia"), name);
            try
            {
                SmgCommon.WriteSilentWav(path, seconds);
            }
            catch (IOException ex)
            {
                Debug.LogWarning("recording not saved: " + ex.Message);
                return string.Empty;
            }
            return userData + path;
        }

        public static bool IsRecorder()
        {
            return recordUserData != null;
        }

        public static bool StartPlay(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }
            playing = true;
            playEnd = Time.time + SmgCommon.WavSeconds(path);
            return true;
        }

        public static bool StopPlay()
        {
            playing = false;
            return true;
        }

        public static bool IsPlay()
        {
            if (playing && Time.time >= playEnd)
            {
                playing = false;
            }
            return playing;
        }
    }
}
