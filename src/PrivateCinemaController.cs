/*
 * Runs a single-viewer cinema. It reads the movie URL from the hosting Android activity's intent,
 * seats the local player, and lets keys turn the player and tilt the screen. SetScreen picks one
 * of three screen objects, points the media player's left and right targets at that screen's pair,
 * and then applies the stored movie type again. Update saves the playback position to PlayerPrefs
 * under the file name after every ten seconds of playing and deletes it at END, and OnDisable
 * saves once more unless the film has ended. Start registers the back, menu and key handlers that
 * OnDestroy removes.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Common;
using GarviTor.Manager;
using GarviTor.UI;

public class PrivateCinemaController : MonoBehaviour 
{
    public MediaPlayerCtrl mediaController;

    /// <summary>
    /// Degrees per fixed step for the player's yaw; the next field is the same for the screen's
    /// pitch.
    /// </summary>
    public float m_fRotateSensitivity = 0.5f;
    public float m_fScreenRotateSensitivity = 0.5f;

    public GameObject m_gScreen;
    public Transform m_transUIPos;

    /// <summary>
    /// Seats indexed by PlayerSettingManager.PrivateCinemaPos; m_gSiteModel uses the same index,
    /// and the model at the current seat is hidden.
    /// </summary>
    public GameObject[] m_gPlayerPoses;

    public GameObject[] m_gSiteModel;

    public GameObject m_gScreen_BF3;
    public GameObject m_gScreen_BF2;

    public GameObject m_gScreen_Huge;

    public GameObject m_BF2L;
    public GameObject m_BF2R;

    public GameObject m_BF3L;
    public GameObject m_BF3R;

    public GameObject m_HugeL;
    public GameObject m_HugeR;

    private int rotateInputValue;

    /// <summary>
    /// -1, 0 or 1 from the up and down arrows, applied to the screen's pitch in FixedUpdate.
    /// </summary>
    private int rotateScreenInputValue;

    private GameObject m_gPlayer;

    /// <summary>
    /// Playing time since the last save, in unscaled seconds.
    /// </summary>
    private float m_fMyTime;

    private int m_nEndSeek;
    private string m_strEndMovieUrl;

    /// <summary>
    /// Toggled by the back key; true shows the huge screen instead of the BF2 or BF3 one.
    /// </summary>
    public bool m_bHugeScreen;

    void Start()
    {
        if (mediaController == null)
        {
            mediaController = this.GetComponent<MediaPlayerCtrl>();
        }

        // Gets the current activity from the named Java activity class through JNI, then takes the
        // movieUrl extra from its intent as the file to play.
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.google.vrtoolkit.cardboard.plugins.unity.UnityCardboardActivity");
        AndroidJavaObject activity = UnityPlayer.CallStatic<AndroidJavaObject>("getActivity");
        UnityPlayer.Dispose();

        AndroidJavaObject intent = activity.Call<AndroidJavaObject>("getIntent");

        mediaController.m_strFileName  = intent.Call<string>("getStringExtra", "movieUrl");

        m_gPlayer = GameObject.FindGameObjectWithTag(CharacterManager.CHIEF_PLAYER_TAG);
        if (m_gPlayer)
        {
            m_gPlayer.transform.position = m_gPlayerPoses[Game.Instance().PlayerSettingManager.PrivateCinemaPos].transform.position;
            // Hides the seat model where the player sits.
            m_gSiteModel[Game.Instance().PlayerSettingManager.PrivateCinemaPos].SetActive(false);
        }

        Game.Instance().UIManager.SetKeyBackFunc(DaultBackFunc);
        Game.Instance().UIManager.SetKeyMenuFunc(DaultMenuFunc);

        Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;

        SetScreen();
    }

    public void SetScreen()
    {
        // Without the huge screen, CameraType VelneLor2 gets the BF2 screen and any other type
        // gets BF3; in each branch one of the three screens stays active.
        if (!m_bHugeScreen)
        {
            if (Game.Instance().PlayerSettingManager.CameraType == CameraType.VelneLor2)
            {
                m_gScreen_BF2.SetActive(true);
                m_gScreen_BF3.SetActive(false);
                m_gScreen_Huge.SetActive(false);
                mediaController.m_TargetMaterialL = m_BF2L;
                mediaController.m_TargetMaterialR = m_BF2R;
        }
            else
            {
                m_gScreen_BF2.SetActive(false);
                m_gScreen_BF3.SetActive(true);
                m_gScreen_Huge.SetActive(false);
                mediaController.m_TargetMaterialL = m_BF3L;
                mediaController.m_TargetMaterialR = m_BF3R;
            }
        }
        else
        {
            m_gScreen_BF2.SetActive(false);
            m_gScreen_BF3.SetActive(false);
            m_gScreen_Huge.SetActive(true);
            mediaController.m_TargetMaterialL = m_HugeL;
            mediaController.m_TargetMaterialR = m_HugeR;
        }

        // Applied again on every screen change, using the saved LocalMovieType.
        SetMovieType(Game.Instance().PlayerSettingManager.LocalMovieType);
    }

    void OnDestroy()
    {
        Game.Instance().UIManager.SetKeyBackFunc(null);
        Game.Instance().UIManager.SetKeyMenuFunc(null);
        Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
    }

    void OnDisable()
    {
        // Saves the position on disable unless the film has ended, so a finished film leaves no
        // saved key.
        if (mediaController && mediaController.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
        {
            PlayerPrefs.SetInt(mediaController.m_strFileName, mediaController.GetSeekPosition());
        }
    }

    private void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
    {
        if (Game.Instance().StateManager.State != GameState.None)
        {
            return;
        }

        // Left and right turn the player, up and down tilt the screen, and releasing all keys
        // stops both.
        if (key == InputManager.GameKey.GK_ArrowLeft)
        {
            rotateInputValue = -1;
            return;
        }
        else if (key == InputManager.GameKey.GK_ArrowRight)
        {
            rotateInputValue = 1;
            return;
        }
        else if (key == InputManager.GameKey.GK_ArrowUp)
        {
            rotateScreenInputValue = -1;
            return;
        }
        else if (key == InputManager.GameKey.GK_ArrowDown)
        {
            rotateScreenInputValue = 1;
            return;
        }
        else if (key == InputManager.GameKey.GK_AllKeyRelease)
        {
            rotateInputValue = 0;
            rotateScreenInputValue = 0;
            return;
        }
    }

    void FixedUpdate()
    {
        m_gPlayer.transform.localEulerAngles += new Vector3(0, rotateInputValue, 0) * m_fRotateSensitivity;

        if (rotateScreenInputValue != 0)
        {
            // Clamps the pitch read from localEulerAngles: a value between 180 and 275 snaps to
            // 275, and one above 359 snaps to 359. For example, 275.2 with input -1 and
            // sensitivity 0.5 gives 274.7, which becomes 275.
            float rangX = m_gScreen.transform.localEulerAngles.x + rotateScreenInputValue * m_fScreenRotateSensitivity;

            if (rangX > 180 &&
                rangX < 275)
            {
                rangX = 275;
            }
            else if (rangX > 359)
            {
                rangX = 359;
            }
            m_gScreen.transform.localEulerAngles = new Vector3(rangX, 
                                                              m_gScreen.transform.localEulerAngles.y,
                                                              m_gScreen.transform.localEulerAngles.z);
        }
    }

    private void DaultBackFunc()
    {
        // The back key switches between the huge screen and the normal one.
        m_bHugeScreen = !m_bHugeScreen;
        SetScreen();
    }

    private void DaultMenuFunc()
    {
        // The menu key opens the private cinema control UI at m_transUIPos.
        Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_PrivateCinemaCtrl, new UI_PrivateCinemaCtrl_Parameter(m_transUIPos), m_transUIPos);
    }

    /// <summary>
    /// Stores the type as the setting and maps it to SetPlayType flags: is3DLR gives (true, true),
    /// is3DUD (true, false), is2D (false, false) and is3DRB (false, true).
    /// </summary>
    void SetMovieType(LocalMovieType type)
    {
        Game.Instance().PlayerSettingManager.LocalMovieType = type;
        if (type == LocalMovieType.is3DLR)
        {
            mediaController.SetPlayType(true, true);
        }
        else if (type == LocalMovieType.is3DUD)
        {
            mediaController.SetPlayType(true, false);
        }
        else if (type == LocalMovieType.is2D)
        {
            mediaController.SetPlayType(false, false);
        }
        else if (type == LocalMovieType.is3DRB)
        {
            mediaController.SetPlayType(false, true);
        }
    }

    void Update()
    {
        if (mediaController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            // m_fMyTime grows only while PLAYING, so pauses do not count toward the ten-second
            // save interval; unscaled time ignores Time.timeScale.
            m_fMyTime += Time.unscaledDeltaTime;
            if (m_fMyTime > 10)
            {
                PlayerPrefs.SetInt(mediaController.m_strFileName, mediaController.GetSeekPosition());
                m_fMyTime = 0;
            }
        }
        else if (mediaController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
        {
            // Clears the saved position on every frame the player is at END.
            PlayerPrefs.DeleteKey(mediaController.m_strFileName);
        }
    }

    public void SetPlayerPos(int index)
    {
        // Shows the old seat model again before hiding the new one, so choosing the same seat
        // still leaves it hidden.
        m_gSiteModel[Game.Instance().PlayerSettingManager.PrivateCinemaPos].SetActive(true);
        m_gSiteModel[index].SetActive(false);

        Game.Instance().PlayerSettingManager.PrivateCinemaPos = index;
        if (m_gPlayer)
        {
            m_gPlayer.transform.position = m_gPlayerPoses[Game.Instance().PlayerSettingManager.PrivateCinemaPos].transform.position;
        }
    }
}
