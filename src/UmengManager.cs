using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour {

    /// <summary>
    /// Starts true because Start has already opened a session, so the first real pause must pause it.
    /// </summary>
    private bool isPause = true;
    /// <summary>
    /// DontDestroyOnLoad only applies to a root GameObject, so this component must sit on one.
    /// </summary>
    void Start() {
        // 设定当前GameObject为DontDestroyOnLoad.
        DontDestroyOnLoad(transform.gameObject);
        // Umeng API 设置为自动获取Key渠道，
        // 本身为AndroidManifest.xml预设给Key
        Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
    }

    /// <summary>
    /// Unity calls this with the actual pause state on both pause and resume. The flag skips calls
    /// that do not change the session state, such as the one right after Start.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus != isPause)
        {
            return;
        }
        if (isPause)
        {
            Analytics.onPause();
        }
        else
        {
            Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
        }
        isPause = !isPause;
    }

    /// <summary>
    /// Closes the session at exit. This is separate from pause, so quitting is never counted as a
    /// pause.
    /// </summary>
    void OnApplicationQuit()
    {
        Analytics.onKillProcess();
    }
}
