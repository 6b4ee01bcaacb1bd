// Stands in for the Java plug-in class `com.mojing.smgmedia.SmgImageApi` (photo picker, image user data, apk version and package name, Wi-Fi state, local movies and their pictures), reached through AndroidJavaClass.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.mojing.smgmedia
{
    /// <summary>
    /// The picker "takes" a blank photo: it saves a blank PNG under the root and tells the object
    /// named by the game (method "messgae", the file name), as the camera plug-in does. Local
    /// movies are the files in &lt;persistentDataPath&gt;/Movies; a movie's picture is a blank PNG.
    /// A null activity argument means UnityPlayer.currentActivity.
    /// </summary>
    public static partial class SmgImageApi
    {
        private const int PhotoSize = 256;
        private static readonly string[] MovieExtensions = { ".mp4", ".mkv", ".avi", ".mov", ".rmvb", ".rm", ".3gp", ".flv", ".wmv", ".ts", ".m4v" };

        private static string rootPath = string.Empty;
        private static string playerID = string.Empty;
        private static string imageUserData = string.Empty;
        private static readonly Queue<string> moviePicsDone = new Queue<string>();

        public static bool InitWithImagePath(string path)
        {
            rootPath = path ?? string.Empty;
            return true;
        }

        public static bool InitThread()
        {
            return true;
        }

        public static void Release()
        {
            lock (moviePicsDone)
            {
                moviePicsDone.Clear();
            }
        }

        public static void SetPlayerID(string id)
        {
            playerID = id ?? string.Empty;
        }

        public static void TakePhoto(android.app.Activity activity, string receiverName, string root)
        {
            string name = "photo_" + SmgCommon.Stamp() + ".png";
            string dir = SmgCommon.Folder(string.IsNullOrEmpty(root) ? rootPath : root, "SmgImage");
            SmgCommon.WriteBlankPng(Path.Combine(dir, name), PhotoSize, PhotoSize);
            GameObject receiver = GameObject.Find(receiverName);
            if (receiver != null)
            {
                receiver.SendMessage("messgae", name, SendMessageOptions.DontRequireReceiver);
            }
        }

        public static string GetApkVersion(android.app.Activity activity)
        {
            return ActivityOf(activity).VersionName;
        }

        public static string GetApkPackageName(android.app.Activity activity)
        {
            return ActivityOf(activity).packageName;
        }

        /// <summary>
        /// Whether the network counts as Wi-Fi: yes, unless the host says otherwise (or the
        /// environment variable GARVITOR_NETWORK is "mobile" when the player starts).
        /// </summary>
        public static bool networkIsWifi = System.Environment.GetEnvironmentVariable("GARVITOR_NETWORK") != "mobile";

        public static bool IsNetworkWIFI(android.app.Activity activity)
        {
            return networkIsWifi;
        }

        /// <summary>
        /// Keeps the user data ("type,para1,para2,para3,") with a new image file's path added, and
        /// returns it; GetImageUserData gives it back until the next call.
        /// </summary>
        public static string SaveImageUserData(string userData)
        {
            if (string.IsNullOrEmpty(userData))
            {
                return string.Empty;
            }
            string name = (playerID.Length > 0 ? playerID + "_" : string.Empty) + SmgCommon.Stamp() + ".png";
            imageUserData = userData + Path.Combine(SmgCommon.Folder(rootPath, "SmgImage"), name);
            return imageUserData;
        }

        public static string GetImageUserData()
        {
            return imageUserData;
        }

        /// <summary>
        /// Opens a local file in the viewer; there is none here, so it only checks the file.
        /// </summary>
        public static bool StartPlay(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// The local movie files, each followed by "|".
        /// </summary>
        public static string GetLocalMovieInfo()
        {
            string dir = Path.Combine(Application.persistentDataPath ?? string.Empty, "Movies");
            if (!Directory.Exists(dir))
            {
                return string.Empty;
            }
            List<string> files = new List<string>(Directory.GetFiles(dir));
            files.Sort(System.StringComparer.Ordinal);
            System.Text.StringBuilder list = new System.Text.StringBuilder();
            foreach (string file in files)
            {
                if (System.Array.IndexOf(MovieExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                {
                    list.Append(file.Replace('\\', '/')).Append('|');
                }
            }
            return list.ToString();
        }

        /// <summary>
        /// Saves a picture of the movie at picturePath; OnGetLocalPicOk hands the path over.
        /// </summary>
        public static bool GetLocalMoviePic(string picturePath, string moviePath)
        {
            if (string.IsNullOrEmpty(picturePath) || string.IsNullOrEmpty(moviePath) || !File.Exists(moviePath))
            {
                return false;
            }
            try
            {
                SmgCommon.WriteBlankPng(picturePath, 160, 90);
            }
            catch (IOException ex)
            {
                Debug.LogWarning("movie picture not saved: " + ex.Message);
                return false;
            }
            lock (moviePicsDone)
            {
                moviePicsDone.Enqueue(picturePath);
            }
            return true;
        }

        public static string OnGetLocalPicOk()
        {
            lock (moviePicsDone)
            {
                return moviePicsDone.Count > 0 ? moviePicsDone.Dequeue() : string.Empty;
            }
        }

        private static android.app.Activity ActivityOf(android.app.Activity activity)
        {
            return activity ?? com.unity3d.player.UnityPlayer.currentActivity;
        }
    }
}
