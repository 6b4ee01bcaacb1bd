// Stands in for UnityEngine.Application: paths, platform, level loading and quit.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static partial class Application
    {
        static string s_DataPath;
        static string s_StreamingAssetsPath;
        static string s_PersistentDataPath;

        // The game's platform (stand-in-only setter for the host).
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        // <root>/Assets, root being the nearest folder upwards from the current directory that holds
        // Assets/ (the host may set it).
        public static string dataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    string dir = Directory.GetCurrentDirectory();
                    for (string d = dir; d != null; d = Path.GetDirectoryName(d))
                    {
                        if (Directory.Exists(Path.Combine(d, "Assets")))
                        {
                            dir = d;
                            break;
                        }
                    }
                    s_DataPath = Path.Combine(dir, "Assets").Replace('\\', '/');
                }
                return s_DataPath;
            }
            set { s_DataPath = value; }
        }

        // <dataPath>/StreamingAssets (the host may set it, e.g. to a copy with other settings).
        public static string streamingAssetsPath
        {
            get { return s_StreamingAssetsPath ?? dataPath + "/StreamingAssets"; }
            set { s_StreamingAssetsPath = value; }
        }

        // A writable folder (the host may set it; by default one under the temp folder).
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-persistent").Replace('\\', '/');
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        public static string temporaryCachePath
        {
            get { return persistentDataPath; }
        }

        // ---- quitting ----

        // Stand-in-only: set by Quit; the host's loop ends when it sees it.
        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            if (quitRequested)
            {
                return;
            }
            quitRequested = true;
            PlayerLoop.SendToAllNoArg("OnApplicationQuit");
        }

        // ---- levels ----

        // Stand-in-only: the build settings' level names (index = level number); the first is the
        // level the player starts in. A name loaded that is not listed is appended.
        public static List<string> levelNames = new List<string> { "Login" };

        // Stand-in-only: called during a load once the old objects are gone; the host creates the
        // level's objects here, as the level file would.
        public static event Action<string> populateLevel;

        public static int loadedLevel { get; private set; }

        // Set once the first level is loaded; Unity sends OnLevelWasLoaded for the later loads only.
        static bool s_FirstLevelLoaded;

        public static string loadedLevelName
        {
            get { return loadedLevel < levelNames.Count ? levelNames[loadedLevel] : ""; }
        }

        public static bool isLoadingLevel { get; private set; }

        public static int levelCount
        {
            get { return levelNames.Count; }
        }

        public static void LoadLevel(string name)
        {
            Load(IndexOf(name), null);
        }

        public static void LoadLevel(int index)
        {
            Load(index, null);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation();
            Load(IndexOf(levelName), op);
            return op;
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            AsyncOperation op = new AsyncOperation();
            Load(index, op);
            return op;
        }

        static int IndexOf(string name)
        {
            int index = levelNames.IndexOf(name);
            if (index < 0)
            {
                levelNames.Add(name);
                index = levelNames.Count - 1;
            }
            return index;
        }

        // Inside a frame the load happens at the end of it (as in Unity); from the host, at once.
        static void Load(int index, AsyncOperation op)
        {
            isLoadingLevel = true;
            if (PlayerLoop.s_InFrame)
            {
                PlayerLoop.s_EndOfFrame += () => LoadNow(index, op);
            }
            else
            {
                LoadNow(index, op);
            }
        }

        static void LoadNow(int index, AsyncOperation op)
        {
            if (op != null && !op.allowSceneActivation)
            {
                PlayerLoop.s_EndOfFrame += () => LoadNow(index, op);
                return;
            }
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (ReferenceEquals(go.transform.m_Parent, null) && !go.m_DontDestroyOnLoad)
                {
                    PlayerLoop.DestroyNow(go);
                }
            }
            loadedLevel = index;
            Time.LevelLoaded();
            if (populateLevel != null)
            {
                populateLevel(loadedLevelName);
            }
            isLoadingLevel = false;
            if (op != null)
            {
                op.m_Done = true;
            }
            if (s_FirstLevelLoaded)
            {
                PlayerLoop.SendToAll("OnLevelWasLoaded", index);
            }
            s_FirstLevelLoaded = true;
        }

        internal static void ResetState()
        {
            loadedLevel = 0;
            isLoadingLevel = false;
            s_FirstLevelLoaded = false;
            quitRequested = false;
            populateLevel = null;
        }
    }
}
