// Stands in for Easy Movie Texture's `MediaPlayerCtrl` as the game modified it (PlayMovie, JumpPlay, SetPlayType, m_nStartSeek, two-argument Load, 5-second skips, left/right targets).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine;

/// <summary>
/// A movie player without decoding or picture. Load reads the movie (an http address, a file
/// path or file:// address, or a name under StreamingAssets) and takes its length from it: a
/// movie file here is a blank placeholder whose text starts with its length in seconds (e.g.
/// "90"). A movie that cannot be read or has no length is in ERROR. After Load the player is
/// READY and, with m_bAutoPlay, plays from m_nStartSeek; while PLAYING the position advances with
/// game time, and at the end the state is END. Positions are in milliseconds. A file name set
/// before the first frame is loaded then, as the asset does.
/// </summary>
public partial class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR
    }

    public string m_strFileName = string.Empty;
    public GameObject m_TargetMaterialL;
    public GameObject m_TargetMaterialR;
    public bool m_bAutoPlay = true;
    public int m_nStartSeek;

    /// <summary>
    /// Whether the picture is refreshed; the game uses it as its play/pause switch in the cinema.
    /// </summary>
    public bool m_bTextureRefresh = true;

    /// <summary>
    /// The layout from SetPlayType: 3D (left-right when second flag, else up-down) or 2D
    /// (red-blue when second flag).
    /// </summary>
    public bool m_b3D;
    public bool m_bLeftRight;

    private const int SkipMilliseconds = 5000;
    private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

    private MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    private bool everLoaded;
    private int duration;
    private float position;
    private float volume = 1f;

    void Update()
    {
        if (!everLoaded && !string.IsNullOrEmpty(m_strFileName))
        {
            Load(m_strFileName);
        }
        if (state != MEDIAPLAYER_STATE.PLAYING)
        {
            return;
        }
        position += Time.deltaTime * 1000f;
        if (position >= duration)
        {
            position = duration;
            state = MEDIAPLAYER_STATE.END;
        }
    }

    public void Load(string strFileName)
    {
        everLoaded = true;
        m_strFileName = strFileName;
        position = 0f;
        duration = ReadLength(strFileName);
        if (duration <= 0)
        {
            state = MEDIAPLAYER_STATE.ERROR;
            return;
        }
        state = MEDIAPLAYER_STATE.READY;
        if (m_bAutoPlay)
        {
            PlayMovie(m_nStartSeek);
        }
    }

    /// <summary>
    /// Loads and plays from nSeek milliseconds.
    /// </summary>
    public void Load(string strFileName, int nSeek)
    {
        m_nStartSeek = nSeek;
        bool autoPlay = m_bAutoPlay;
        m_bAutoPlay = false;
        Load(strFileName);
        m_bAutoPlay = autoPlay;
        if (state == MEDIAPLAYER_STATE.READY)
        {
            PlayMovie(nSeek);
        }
    }

    /// <summary>
    /// Plays from nSeek milliseconds.
    /// </summary>
    public void PlayMovie(int nSeek)
    {
        if (!HasMovie())
        {
            return;
        }
        position = Mathf.Clamp(nSeek, 0, duration);
        state = position >= duration ? MEDIAPLAYER_STATE.END : MEDIAPLAYER_STATE.PLAYING;
    }

    public void Play()
    {
        if (state == MEDIAPLAYER_STATE.END || state == MEDIAPLAYER_STATE.STOPPED)
        {
            position = 0f;
        }
        if (HasMovie())
        {
            state = MEDIAPLAYER_STATE.PLAYING;
        }
    }

    public void Pause()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING)
        {
            state = MEDIAPLAYER_STATE.PAUSED;
        }
    }

    public void Stop()
    {
        if (HasMovie())
        {
            state = MEDIAPLAYER_STATE.STOPPED;
            position = 0f;
        }
    }

    /// <summary>
    /// Moves to nSeek milliseconds and plays.
    /// </summary>
    public void JumpPlay(int nSeek)
    {
        PlayMovie(nSeek);
    }

    public void NextPlay5s()
    {
        Skip(SkipMilliseconds);
    }

    public void PrivousPlay5s()
    {
        Skip(-SkipMilliseconds);
    }

    public void SetPlayType(bool b3D, bool bLeftRight)
    {
        m_b3D = b3D;
        m_bLeftRight = bLeftRight;
    }

    public void SetVolume(float fVolume)
    {
        volume = Mathf.Clamp01(fVolume);
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return state;
    }

    public int GetDuration()
    {
        return HasMovie() ? duration : 0;
    }

    public int GetSeekPosition()
    {
        return HasMovie() ? (int)position : 0;
    }

    private bool HasMovie()
    {
        return state != MEDIAPLAYER_STATE.NOT_READY && state != MEDIAPLAYER_STATE.ERROR;
    }

    private void Skip(int milliseconds)
    {
        if (state != MEDIAPLAYER_STATE.PLAYING && state != MEDIAPLAYER_STATE.PAUSED)
        {
            return;
        }
        position = Mathf.Clamp(position + milliseconds, 0f, duration);
        if (position >= duration)
        {
            state = MEDIAPLAYER_STATE.END;
        }
    }

    /// <summary>
    /// The movie's length in milliseconds from the number at the start of its text; 0 when it
    /// cannot be read.
    /// </summary>
    private static int ReadLength(string name)
    {
        byte[] head;
        try
        {
            head = ReadHead(name);
        }
        catch (Exception ex)
        {
            Debug.LogWarning("MediaPlayerCtrl cannot read " + name + ": " + ex.Message);
            return 0;
        }
        if (head == null)
        {
            Debug.LogWarning("MediaPlayerCtrl cannot read " + name);
            return 0;
        }
        string text = Encoding.UTF8.GetString(head);
        int start = 0;
        while (start < text.Length && !char.IsDigit(text[start]))
        {
            start++;
        }
        int end = start;
        while (end < text.Length && (char.IsDigit(text[end]) || text[end] == '.'))
        {
            end++;
        }
        double seconds;
        if (end == start || !double.TryParse(text.Substring(start, end - start), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
        {
            return 0;
        }
        return (int)(seconds * 1000.0);
    }

    private static byte[] ReadHead(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        if (name.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || name.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            using (HttpResponseMessage response = http.Send(new HttpRequestMessage(HttpMethod.Get, name)))
            {
                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }
                using (Stream s = response.Content.ReadAsStream())
                {
                    return ReadUpTo(s, 256);
                }
            }
        }
        string path = name.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(name).LocalPath : name;
        if (!File.Exists(path))
        {
            path = Path.Combine(Application.streamingAssetsPath, name);
        }
        if (!File.Exists(path))
        {
            return null;
        }
        using (Stream s = File.OpenRead(path))
        {
            return ReadUpTo(s, 256);
        }
    }

    private static byte[] ReadUpTo(Stream s, int count)
    {
        byte[] buffer = new byte[count];
        int total = 0;
        int read;
        while (total < count && (read = s.Read(buffer, total, count - total)) > 0)
        {
            total += read;
        }
        Array.Resize(ref buffer, total);
        return buffer;
    }
}
