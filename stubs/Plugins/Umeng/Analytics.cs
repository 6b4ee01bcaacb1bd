// Stands in for the Umeng (友盟) Analytics Unity SDK, `Umeng.Analytics`.
using System.Collections.Generic;

namespace Umeng
{
    /// <summary>
    /// Records each call (name and arguments) in Calls and the log, and sends nothing.
    /// </summary>
    public static partial class Analytics
    {
        public static string AppKey = string.Empty;
        public static string ChannelId = string.Empty;

        public static readonly List<string> Calls = new List<string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            AppKey = appKey;
            ChannelId = channelId;
            Record("StartWithAppKeyAndChannelId", appKey + "," + channelId);
        }

        public static void onResume(string appKey, string channelId)
        {
            Record("onResume", appKey + "," + channelId);
        }

        public static void onPause()
        {
            Record("onPause", string.Empty);
        }

        public static void onKillProcess()
        {
            Record("onKillProcess", string.Empty);
        }

        private static void Record(string name, string args)
        {
            lock (Calls)
            {
                Calls.Add(name + "(" + args + ")");
            }
            UnityEngine.Debug.Log("Umeng " + name + "(" + args + ")");
        }
    }
}
