/*
 * Push-to-talk voice button. A press starts the media recorder on the channel chosen by type and
 * switches the game state to Redording, saving the previous state. A coroutine animates the
 * microphone sprite while recording. Recording stops when OK is released or when timeLimit real
 * seconds pass. Stopping ends the recorder and uploads the result on success. After a further 0.1
 * s the saved state is restored and a new recording is allowed.
 */
using System.Collections;
using GarviTor;
using GarviTor.Manager;
using GarviTor.Unit;
using UnityEngine;

/// <summary>
/// Chooses which recorder channel Start_* and Stop_* use.
/// </summary>
public enum RecordingType
{
    Public,
    Private,
    Owner,
    Feeling
}
/// <summary>
/// FrameAnimation swaps numbered sprite names, FillSprite changes the sprite's fill amount, and
/// Unknown leaves the sprite untouched.
/// </summary>
public enum RecordingAnimationType
{
    FrameAnimation = 1,
    FillSprite = 0,
    Unknown = 2
}


public class UIRecording : MonoBehaviour
{
    public RecordingType type;

    /// <summary>
    /// Maximum recording length in seconds, measured with realtimeSinceStartup.
    /// </summary>
    public float timeLimit = 15f;
    /// <summary>
    /// Seconds between animation steps.
    /// </summary>
    public float frameInterval = .2f;

    public RecordingAnimationType animationType = RecordingAnimationType.FrameAnimation;
    /// <summary>
    /// Base sprite name; frame numbers 1 to 6 are appended to it.
    /// </summary>
    private string animationName = "UI_Common_AnNiu_HuaTong_00";
    public UISprite UIAnimation;
    public GameObject UIStartTiShi;
    public GameObject UIStopTiShi;
    /// <summary>
    /// Receiver for private and owner recordings. View-board buttons overwrite it on each press.
    /// </summary>
    public string strReciver;

    public bool isViewBoardButton = false;
    /// <summary>
    /// Game state in effect before recording began, restored once recording ends.
    /// </summary>
    private GameState lastState;
    private int imageIndex;

    /// <summary>
    /// recording stays true from the start until 0.1 s after a stop. onceStop is true during that
    /// window and blocks a second stop.
    /// </summary>
    private bool recording;
    private bool onceStop;
    private float recordTime;

    void Start()
    {
        recording = false;
        // Removing the handler before adding it keeps at most one copy of this subscription
        // registered.
        Game.Instance().InputManager.EvnOnGameKeyRelease -= new Delegate_OnGameKeyRelease(HandleEvnOnGameKeyRelease);
        Game.Instance().InputManager.EvnOnGameKeyRelease += new Delegate_OnGameKeyRelease(HandleEvnOnGameKeyRelease);
    }

    private void OnDestroy()
    {
        Game.Instance().InputManager.EvnOnGameKeyRelease -= new Delegate_OnGameKeyRelease(HandleEvnOnGameKeyRelease);
        // If the object is destroyed while recording and no stop has been issued, the recorder for
        // this type is stopped directly.
        if (recording && onceStop == false)
        {
            if (type == RecordingType.Public) { Stop_Public(); }
            else if (type == RecordingType.Private) { Stop_Private(); }
            else if (type == RecordingType.Owner) { Stop_Ower(); }
            else if (type == RecordingType.Feeling) { Stop_Feeling(); }
        }
        // Coroutines end with the object, so FinishStopRecording cannot restore the state; it is
        // restored here instead.
        if (recording)
            GarviTor.Game.Instance().StateManager.State = lastState;
    }

    /// <summary>
    /// Only a press-down while not recording does anything. Releasing the button does not stop
    /// recording; that is left to the OK key or the time limit.
    /// </summary>
    private void OnPress(bool isDown)
    {
        if (recording == false)
        {
            if (isDown)
            {
                if (isViewBoardButton)
                {
                    strReciver = Game.Instance().UnitManager.ViewBoardLogin.Parameter as string;
                }
                StartRecording();
            }
        }
    }

    void ChangeImage()
    {
        // The index cycles 0 to 5. Frame mode shows sprite suffixes 1 to 6, and fill mode shows
        // index/6, for example 3 → 0.5, so the fill never reaches 1. The first step after a reset
        // to 0 shows suffix 2 or a fill of 1/6.
        imageIndex++;
        imageIndex %= 6;
        float fillamount = imageIndex/6f;
        if (UIAnimation && animationType != RecordingAnimationType.Unknown)
        {
            if (animationType == RecordingAnimationType.FrameAnimation)
                UIAnimation.spriteName = animationName + (imageIndex + 1);
            else
            {
                UIAnimation.fillAmount = fillamount;
            }
        }
    }

    public void StartRecording()
    {
        if (recording == false)
        {
            recording = true;
            // The current state must be read before it is overwritten, or it could not be restored
            // after the stop.
            lastState = GarviTor.Game.Instance().StateManager.State;
            GarviTor.Game.Instance().StateManager.State = GameState.Redording;

            if (UIStopTiShi != null)
                UIStopTiShi.SetActive(true);
            if (UIStartTiShi != null)
                UIStartTiShi.SetActive(false);

            // Real time is used, so the limit does not depend on Time.timeScale.
            recordTime = Time.realtimeSinceStartup;
            StartCoroutine(Recording());
            // StartCoroutine runs PlayAnimation up to its first yield right away, so the reset to
            // 0 must come before that call.
            this.imageIndex = 0;
            StartCoroutine(PlayAnimation());
            if (type == RecordingType.Public) { Start_Public(); }
            else if (type == RecordingType.Private) { Start_Private(); }
            else if (type == RecordingType.Owner) { Start_Owner(); }
            else if (type == RecordingType.Feeling) { Start_Feeling();}
        }
    }

    IEnumerator Recording()
    {
        // Checks once per fixed update until timeLimit has passed; with the default, that is 15
        // real seconds.
        while (Time.realtimeSinceStartup - recordTime < timeLimit)
        {
            yield return new WaitForFixedUpdate();
        }
        if (recording)
            StopRecording();
    }

    IEnumerator PlayAnimation()
    {
        while (true)
        {
            ChangeImage();
            yield return new WaitForSeconds(frameInterval);
        }
    }

    /// <summary>
    /// onceStop makes repeated calls within the same stop do nothing. StopAllCoroutines ends the
    /// time-limit and animation coroutines. FinishStopRecording is started only after that call, so
    /// it is not cancelled with them.
    /// </summary>
    public void StopRecording()
    {
        if (onceStop == false)
        {
            onceStop = true;
            StopAllCoroutines();

            if (UIStopTiShi != null)
                UIStopTiShi.SetActive(false);
            if (UIAnimation && animationType != RecordingAnimationType.Unknown)
            {
                // Frame mode returns to sprite suffix 1, and fill mode to an empty fill.
                if (animationType == RecordingAnimationType.FrameAnimation)
                    UIAnimation.spriteName = animationName + 1;
                else if (animationType == RecordingAnimationType.FillSprite) 
                    UIAnimation.fillAmount = 0;
            }

            StartCoroutine(FinishStopRecording());
            if (type == RecordingType.Public) { Stop_Public(); }
            else if (type == RecordingType.Private) { Stop_Private(); }
            else if (type == RecordingType.Owner) { Stop_Ower(); }
            else if (type == RecordingType.Feeling) { Stop_Feeling(); }
        }
    }

    /// <summary>
    /// For 0.1 s after a stop, recording stays true and the state stays Redording, so OnPress
    /// cannot start a new recording in that window.
    /// </summary>
    IEnumerator FinishStopRecording()
    {
        yield return new WaitForSeconds(.1f);
        recording = false;
        GarviTor.Game.Instance().StateManager.State = lastState;
        onceStop = false;
    }

    private void HandleEvnOnGameKeyRelease(InputManager.GameKey key)
    {
        // All three conditions must hold: any other key, a different game state, or an idle button
        // ignores the release.
        if (GarviTor.Game.Instance().StateManager.State == GameState.Redording
         && key == InputManager.GameKey.GK_Ok
         && recording)
            StopRecording();
    }

    #region 开始录音和停止 并且上传录音文件

    void Start_Feeling()
    {
        Game.Instance().UnitManager.Media.StartRecorder("feeling", string.Empty, string.Empty, string.Empty);
    }

    void Start_Public()
    {
        Game.Instance().UnitManager.Media.StartRecorder("chatroom", string.Empty, string.Empty, string.Empty);
    }

    void Start_Private()
    {
        Game.Instance().UnitManager.Media.StartRecorder("private", strReciver, string.Empty, string.Empty);
    }

    void Start_Owner()
    {
        // A receiver equal to the chief player's own name records on the owner channel. Any other
        // receiver gets a private recording.
        if (strReciver == Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName)
            Game.Instance().UnitManager.Media.StartRecorder("owner", string.Empty, string.Empty, string.Empty);
        else
            Game.Instance().UnitManager.Media.StartRecorder("private", strReciver, string.Empty, string.Empty);
    }

    void Stop_Feeling()
    {
        // StopRecorder fills these locals through ref. The upload happens only when it reports
        // success, and the local type hides the field of the same name.
        string path = string.Empty, key = string.Empty, type = string.Empty, strReceiveName = string.Empty, content = string.Empty;
        bool success = Game.Instance().UnitManager.Media.StopRecorder(ref path, ref key, ref type, ref strReceiveName, ref content);
        if (success)
        {
            Game.Instance().UnitManager.Media.DoUpload(path, key, type, strReceiveName, content);
        }
    }

    void Stop_Public()
    {
        string path = string.Empty, key = string.Empty, type = string.Empty, strReceiveName = string.Empty, content = string.Empty;
        bool success = Game.Instance().UnitManager.Media.StopRecorder(ref path, ref key, ref type, ref strReceiveName, ref content);
        if (success)
        {
            Game.Instance().UnitManager.Media.DoUpload(path, key, type, strReceiveName, content);
        }
        // Unlike the other stop methods, the public one also resumes background music, whether or
        // not the upload ran. In the cinema scene it also reapplies the saved cinema volume.
        Game.Instance().AudioController.BGM_Play();
        if (UnityEngine.Application.loadedLevelName == GameSceneManager.SCENE_LEVEL_NAME_CINEMA)
        {
            UnityEngine.GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<CinemaController>().SetVolume(GarviTor.Game.Instance().PlayerSettingManager.CinemaVolume);
        }
    }

    void Stop_Private()
    {
        string path = string.Empty, key = string.Empty, type = string.Empty, strReceiveName = string.Empty, content = string.Empty;
        bool success = Game.Instance().UnitManager.Media.StopRecorder(ref path, ref key, ref type, ref strReceiveName, ref content);
        if (success)
        {
            Game.Instance().UnitManager.Media.DoUpload(path, key, type, strReceiveName, content);
        }
    }

    void Stop_Ower()
    {
        string path = string.Empty, key = string.Empty, type = string.Empty, strReceiveName = string.Empty, content = string.Empty;
        bool success = Game.Instance().UnitManager.Media.StopRecorder(ref path, ref key, ref type, ref strReceiveName, ref content);
        if (success)
        {
            Game.Instance().UnitManager.Media.DoUpload(path, key, type, strReceiveName, content);
        }
    }
    #endregion
}
