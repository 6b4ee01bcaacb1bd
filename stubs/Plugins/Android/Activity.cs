// Stands in for Android's `android.app.Activity` and `android.content.Intent` as the game reaches them through AndroidJavaObject (the running app, its package name and version, and the intent that started it).
using System.Collections.Generic;

namespace android.app
{
    /// <summary>
    /// The running app. versionName defaults to the game's client version from its settings; both
    /// names may be set by the host.
    /// </summary>
    public partial class Activity
    {
        public string packageName = "com.garvitor.client";

        private string versionName;

        private readonly android.content.Intent intent = new android.content.Intent();

        public string VersionName
        {
            get
            {
                if (versionName == null)
                {
                    versionName = GarviTor.Game.Instance().GameSettingsManager.ClientVersion;
                }
                return versionName;
            }
            set { versionName = value; }
        }

        public android.content.Intent getIntent()
        {
            return intent;
        }
    }
}

namespace android.content
{
    /// <summary>
    /// The extras the app was started with (the host puts them, e.g. "movieUrl" for the private
    /// cinema).
    /// </summary>
    public partial class Intent
    {
        private readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public void putExtra(string name, string value)
        {
            extras[name] = value;
        }

        public string getStringExtra(string name)
        {
            string value;
            return extras.TryGetValue(name, out value) ? value : null;
        }
    }
}
