/*
 * Runs a shared cinema scene. It seats the local player, plays either the current film or a
 * rotating list of adverts through the media player, and places other players' avatars as they
 * arrive. Start reads CinemaManage, the settings and the UI at once, so the Game singleton and its
 * managers must already exist. Each frame, Update checks CinemaManage.CinemaState together with
 * the media player's state; it starts playback when a file is READY and handles END once. Avatars
 * are added by AddPlayer and removed by HandleOnDeleteNPC, which share m_listPlayers, htblPlayers
 * and the two invitation slots, and OnDestroy removes the event subscriptions and reports the exit
 * to the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarviTor;
using GarviTor.Manager;
using GarviTor.Common;
using GarviTor.UI;
using CharacterInfo = GarviTor.Common.CharacterInfo;

public class CinemaController : MonoBehaviour
{
    /// <summary>
    /// Looked up on the same GameObject in Start when it is left unassigned in the Inspector.
    /// </summary>
    public MediaPlayerCtrl mediaController;

    public Transform m_transUIPos;

    public GameObject m_pStatusBar;

    public Transform OtherPlayerPosParent;

    public Light m_Light;

    public GameObject m_gLoading;

    /// <summary>
    /// Degrees added to the player's yaw per fixed step while an arrow key is held; with 0.5 and a
    /// 0.02 s fixed step the player turns 25 degrees per second.
    /// </summary>
    public float m_fRotateSensitivity = 0.5f;

    /// <summary>
    /// Seat groups indexed by PlayerSettingManager.CinemaPos; each group needs at least two
    /// children, child 0 for the inviting player's spot and child 1 for the invited player's spot.
    /// </summary>
    public Transform[] m_gPlayerPoses;

    /// <summary>
    /// Latch for the film's END branch, so the exit UI opens and the light fade starts only once
    /// per playthrough; reset to true whenever a film becomes READY.
    /// </summary>
    private bool once = true;

    /// <summary>
    /// Latch for adverts: it stops Update from loading a new advert every frame while the finished
    /// one still reports END.
    /// </summary>
    private bool once_Ad = true;

    /// <summary>
    /// Seek passed to PlayMovie when the film becomes READY; 0 after StartPlayMovie, or the
    /// manager's CurrentSeek when joining a film that is already running.
    /// </summary>
    private int currentSeek;

    private CinemaManage m_Manage;

    private GameObject m_gInvitePlayer;

    private GameObject m_gInvitedPlayer;

    /// <summary>
    /// Index into m_Manage.m_ArrayAdInfo of the advert chosen last, kept so the next random pick
    /// can differ from it.
    /// </summary>
    private int m_nAdIndex;

    /// <summary>
    /// Seats for ordinary players, copied from OtherPlayerPosParent's children in Start.
    /// </summary>
    private Transform[] OtherPlayerPos;
    /// <summary>
    /// Cap on ordinary avatars in m_listPlayers; the inviting and invited players are admitted
    /// whatever the count.
    /// </summary>
    private int m_nLimitnum = 10;
    private GameObject m_gPlayer;

    /// <summary>
    /// Ordinary avatars (not the inviting or invited player) and the seat each one holds;
    /// GetOtherPos treats a seat as taken while an entry here refers to it.
    /// </summary>
    private LinkedList<PlayerInCinerInfo> m_listPlayers = new LinkedList<PlayerInCinerInfo>();

    /// <summary>
    /// -1, 0 or 1, set by the key handler and applied by FixedUpdate.
    /// </summary>
    private int rotateInputValue;

    private Transform m_transInvitePlayer;

    private Transform m_transInvitedPlayer;

    private Transform m_transPlayerPos;

    /// <summary>
    /// Maps a character name to its spawned avatar GameObject for every admitted player, so
    /// HandleOnDeleteNPC can find the avatar by name and destroy it.
    /// </summary>
    public Hashtable htblPlayers = new Hashtable();

    /// <summary>
    /// Pairs an avatar name with the seat it occupies, so removing the entry by name frees the
    /// seat.
    /// </summary>
    class PlayerInCinerInfo
    {
        public Transform m_transPos;

        public string m_strName;

        public PlayerInCinerInfo(string strName, Transform transPos)
        {
            m_strName = strName;
            m_transPos = transPos;
        }
    }

    void Start()
    {
        // The array is built only when there are children; otherwise OtherPlayerPos stays null.
        if (OtherPlayerPosParent.childCount > 0)
        {
            OtherPlayerPos = new Transform[OtherPlayerPosParent.childCount];
            for (int i = 0; i < OtherPlayerPosParent.childCount; i++)
            {
                OtherPlayerPos[i] = OtherPlayerPosParent.GetChild(i);
            }
        }

        // Must be assigned before StartPlayOnEnterCinema below, which reads
        // m_Manage.m_ArrayAdInfo.
        m_Manage = Game.Instance().UnitManager.CinemaManage;

        if (mediaController == null)
        {
            mediaController = this.GetComponent<MediaPlayerCtrl>();
        }

        // Applies the stored volume; Update applies it again each time a file becomes READY.
        mediaController.SetVolume(Game.Instance().PlayerSettingManager.CinemaVolume);

        // The back key opens the cinema control UI through DaultBackFunc.
        Game.Instance().UIManager.SetKeyBackFunc(DaultBackFunc);

        StartPlayOnEnterCinema();

        Game.Instance().MessageProcessor.EvnOnDeleteNPC += HandleOnDeleteNPC;
        Game.Instance().UnitManager.CinemaManage.RequestCinemaPlayerSuitInfo();

        htblPlayers.Clear();
        m_gPlayer = GameObject.FindGameObjectWithTag(CharacterManager.CHIEF_PLAYER_TAG);

        // CinemaPos must be a valid index into m_gPlayerPoses; SetPlayerPos repeats these three
        // lookups when the seat changes.
        m_transPlayerPos = m_gPlayerPoses[Game.Instance().PlayerSettingManager.CinemaPos].transform;
        m_transInvitePlayer = m_gPlayerPoses[Game.Instance().PlayerSettingManager.CinemaPos].transform.GetChild(0);
        m_transInvitedPlayer = m_gPlayerPoses[Game.Instance().PlayerSettingManager.CinemaPos].transform.GetChild(1);
        if (m_gPlayer)
        {
            m_gPlayer.transform.position = m_transPlayerPos.position;
        }
        // The loading indicator stays up until Update sees the media player reach READY.
        m_gLoading.SetActive(true);

        Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;
    }

    void OnDestroy()
    {
        Game.Instance().UIManager.SetKeyBackFunc(null);
        Game.Instance().UnitManager.CinemaManage.OnExitCinema();
        Game.Instance().MessageProcessor.EvnOnDeleteNPC -= HandleOnDeleteNPC;
        htblPlayers.Clear();
        Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
    }

    private void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
    {
        // Keys steer only while the state is None; in any other state every key, including the
        // release, is ignored.
        if (Game.Instance().StateManager.State != GameState.None)
        {
            return;
        }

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
        else if (key == InputManager.GameKey.GK_AllKeyRelease)
        {
            // Releasing all keys stops rotation; any other key leaves the current value unchanged.
            rotateInputValue = 0;
            return;
        }
    }

    void FixedUpdate()
    {
        // Because this runs per fixed step, the turn rate follows the fixed timestep and not the
        // frame rate; with input 1 and sensitivity 0.5 the yaw grows by 0.5 degrees per step.
        m_gPlayer.transform.localEulerAngles += new Vector3(0, rotateInputValue, 0) * m_fRotateSensitivity;
    }

    void Update()
    {
        // Two separate loops: in Playing the film runs once and ends with the lights coming up,
        // and in Waiting adverts play back to back until the state changes.
        if (Game.Instance().UnitManager.CinemaManage.CinemaState == CinemaState.Playing)
        {
            // READY means a file has finished loading; playback starts from currentSeek, so a
            // player who joins late resumes at the shared position.
            if (mediaController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
            {
                m_gLoading.SetActive(false);
                mediaController.PlayMovie(currentSeek);
                mediaController.SetVolume(Game.Instance().PlayerSettingManager.CinemaVolume);
                // Re-arms the END handler for the film that has just started playing.
                once = true;
            }
            else if (mediaController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END && once)
            {
                // END with the latch still set: open the exit UI and fade the hall light up, then
                // clear the latch until the next film reaches READY.
                Game.Instance().UIController.OpenUI(UIType.UIT_CinemaExit, null, null);
                once = false;
                StartCoroutine(FinishingMovie());
            }
        }
        else if (Game.Instance().UnitManager.CinemaManage.CinemaState == CinemaState.Waiting)
        {
            if (mediaController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
            {
                m_gLoading.SetActive(false);
                // Adverts always start at 0; m_nStartSeek is cleared along with the PlayMovie
                // argument.
                mediaController.m_nStartSeek = 0;
                mediaController.PlayMovie(0);
                mediaController.SetVolume(Game.Instance().PlayerSettingManager.CinemaVolume);
                once_Ad = true;
            }
            else if (mediaController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END && once_Ad)
            {
                // Shows loading while the next advert loads; with an empty advert list the method
                // returns here with once_Ad still set, so this branch is checked again every
                // frame.
                m_gLoading.SetActive(true);
                if (m_Manage.m_ArrayAdInfo.Count <= 0)
                {
                    return;
                }
                // A single advert repeats; otherwise new indices are drawn until one differs from
                // the last. Range's upper bound is exclusive, so with 3 adverts and last index 1
                // the result is 0 or 2, and with exactly 2 adverts they alternate.
                if (m_Manage.m_ArrayAdInfo.Count == 1)
                {
                    m_nAdIndex = 0;
                }
                else
                {
                    int nCurrentIndex = UnityEngine.Random.Range(0, m_Manage.m_ArrayAdInfo.Count);
                    while (nCurrentIndex == m_nAdIndex)
                    {
                        nCurrentIndex = UnityEngine.Random.Range(0, m_Manage.m_ArrayAdInfo.Count);
                    }
                    m_nAdIndex = nCurrentIndex;
                }

                // nPlayType 1 selects SetPlayType(true, false), the same flags
                // PrivateCinemaController uses for is3DUD; any other value selects (false, false),
                // which it uses for is2D.
                if (m_Manage.m_ArrayAdInfo[m_nAdIndex].nPlayType == 1)
                {
                    mediaController.SetPlayType(true, false);
                }
                else
                {
                    mediaController.SetPlayType(false, false);
                }
                mediaController.Load(m_Manage.m_ArrayAdInfo[m_nAdIndex].strURL);
                // Cleared after Load so that only one advert is loaded per END; the READY branch
                // sets it again.
                once_Ad = false;
            }
        }
    }

    /// <summary>
    /// Restarts the current film from the beginning: it fades the light out, loads CurrentMovie's
    /// URL with the seek set to zero, and closes the control UI. Playback itself begins in Update,
    /// once the file is READY and CinemaState is Playing.
    /// </summary>
    public void StartPlayMovie()
    {
        MovieInfo info = Game.Instance().UnitManager.CinemaManage.CurrentMovie;
        StartCoroutine(BeginingMovie());

        if (info.nPlayType == 1)
        {
            mediaController.SetPlayType(true, false);
        }
        else
        {
            mediaController.SetPlayType(false, false);
        }
        currentSeek = 0;
        mediaController.Load(info.strURL);

        if (Game.Instance().UIController.UIIsOpened(UIType.UIT_CinemaCtrl))
        {
            Game.Instance().UIController.CloseUI(UIType.UIT_CinemaCtrl);
        }

    }

    /// <summary>
    /// Fades the hall light up. Each frame closes 10% of the gap to 6, so from near 0 the intensity
    /// runs 0.6, 1.14, 1.63 and so on, and the loop stops after about 39 frames, once it is above
    /// 5.9.
    /// </summary>
    IEnumerator FinishingMovie()
    {
        m_Light.gameObject.SetActive(true);
        while (m_Light.intensity < 5.9)
        {
            m_Light.intensity = Mathf.Lerp(m_Light.intensity, 6f, 0.1f);
            yield return null;
        }
    }

    /// <summary>
    /// Lowers the light toward 0 by 10% of its value per frame, then disables it; from 6 it falls
    /// below 0.01 after about 61 frames.
    /// </summary>
    IEnumerator BeginingMovie()
    {
        while (m_Light.intensity > 0.01)
        {
            m_Light.intensity = Mathf.Lerp(m_Light.intensity, 0f, 0.1f);
            yield return null;
        }
        m_Light.gameObject.SetActive(false);
    }

    /// <summary>
    /// Back-key handler registered in Start; opens the control UI at m_transUIPos.
    /// </summary>
    private void DaultBackFunc()
    {
        Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_CinemaCtrl, null, m_transUIPos);
    }

    /// <summary>
    /// Prepares the media player for whatever is showing when the player arrives. It sets the
    /// player's file name and start-seek fields instead of calling Load, and Update starts playback
    /// once the player reports READY. It relies on m_Manage and mediaController already being set
    /// in Start.
    /// </summary>
    public void StartPlayOnEnterCinema()
    {
        if (Game.Instance().UnitManager.CinemaManage.CinemaState == CinemaState.Playing)
        {
            MovieInfo info = Game.Instance().UnitManager.CinemaManage.CurrentMovie;
            {
                if (info.nPlayType == 1)
                {
                    mediaController.SetPlayType(true, false);
                }
                else
                {
                    mediaController.SetPlayType(false, false);
                }
                // Joins the running film at the manager's shared position, cast to int; Update
                // passes the same value to PlayMovie.
                currentSeek = (int)Game.Instance().UnitManager.CinemaManage.CurrentSeek;
                mediaController.m_nStartSeek = currentSeek;
                mediaController.m_strFileName = info.strURL;
                // The light is off while a film plays and on while adverts run.
                m_Light.gameObject.SetActive(false);
            }
        }
        else if (Game.Instance().UnitManager.CinemaManage.CinemaState == CinemaState.Waiting)
        {
            // With no adverts, nothing is set up and only the light changes.
            if (m_Manage.m_ArrayAdInfo.Count > 0)
            {
                // The first advert can be any index, since there is no previous one to avoid.
                m_nAdIndex = UnityEngine.Random.Range(0, m_Manage.m_ArrayAdInfo.Count);
                if (m_Manage.m_ArrayAdInfo[m_nAdIndex].nPlayType == 1)
                {
                    mediaController.SetPlayType(true, false);
                }
                else
                {
                    mediaController.SetPlayType(false, false);
                }
                mediaController.m_nStartSeek = 0;
                mediaController.m_strFileName = m_Manage.m_ArrayAdInfo[m_nAdIndex].strURL;
            }

            m_Light.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Spawns each listed character in its own coroutine, so avatars appear in whatever order their
    /// configs become ready.
    /// </summary>
    public void AddPlayer(List<CharacterInfo> arrayPlayerSuitInfo)
    {
        foreach (CharacterInfo info in arrayPlayerSuitInfo)
        {
            StartCoroutine(AddPlayerFucn(info));
        }
    }

    /// <summary>
    /// Builds one avatar and seats it, skipping null entries. Once the outfit config is ready, the
    /// inviting and invited players always get their reserved spots, while others are admitted only
    /// while fewer than m_nLimitnum ordinary avatars are present; a refused character is never
    /// generated.
    /// </summary>
    IEnumerator AddPlayerFucn(CharacterInfo info)
    {
        if (info == null)
        {
            yield break;
        }
        string playerName = info.strCharacterName;
        string strDressConfigString = Game.Instance().CharacterManager.GetDressConfigString(info);
        CharacterGenerator generator = CharacterGenerator.CreateWithConfig(strDressConfigString);
        if (generator != null)
        {
            // Waits frame by frame; the limit is checked only after this wait, so the check counts
            // avatars that other coroutines added in the meantime.
            while (!generator.ConfigReady)
            {
                yield return null;
            }
            if (m_listPlayers.Count < m_nLimitnum || playerName == m_Manage.m_strInvitePlayerName || playerName == m_Manage.m_strInvitedPlayerName)
            {
                GameObject player = generator.Generate();
                player.name = info.strCharacterName;
                player.layer = 10;
                if (playerName == m_Manage.m_strInvitePlayerName)
                {
                    // An earlier avatar in the same slot is removed first. This must happen before
                    // the new avatar is stored in htblPlayers under the same name; otherwise
                    // HandleOnDeleteNPC would destroy the new avatar.
                    if (m_gInvitePlayer)
                    {
                        HandleOnDeleteNPC(m_gInvitePlayer.name);
                    }
                    m_gInvitePlayer = player;
                    player.transform.position = m_transInvitePlayer.position;
                    player.transform.rotation = m_transInvitePlayer.rotation;

                    GameObject sBar = null;
                    if (m_pStatusBar != null)
                    {
                        // The status bar is parented to the avatar, placed 1.5 units above its
                        // origin and filled from the character info.
                        sBar = (GameObject)Instantiate(m_pStatusBar);
                    }
                    if (sBar != null)
                    {
                        sBar.transform.SetParent(player.transform);
                        sBar.GetComponent<NPCProcessor>().GetCharacterInfo(info.nCharacterID, info.strCharacterName, info.nSexTypeID, info.strIcon, info.strImageUrl, string.Empty, info.strTitle );
                        sBar.transform.localPosition = new Vector3(0, 1.5f, 0);
                    }
                }
                else if (playerName == m_Manage.m_strInvitedPlayerName)
                {
                    if (m_gInvitedPlayer)
                    {
                        // Same replacement order as the inviting player's slot.
                        HandleOnDeleteNPC(m_gInvitedPlayer.name);
                    }
                    m_gInvitedPlayer = player;
                    player.transform.position = m_transInvitedPlayer.position;
                    player.transform.rotation = m_transInvitedPlayer.rotation;

                    GameObject sBar = null;
                    if (m_pStatusBar != null)
                    {
                        sBar = (GameObject)Instantiate(m_pStatusBar);
                    }
                    if (sBar != null)
                    {
                        sBar.transform.SetParent(player.transform);
                        sBar.GetComponent<NPCProcessor>().GetCharacterInfo(info.nCharacterID, info.strCharacterName, info.nSexTypeID, info.strIcon, info.strImageUrl, string.Empty, info.strTitle);
                        sBar.transform.localPosition = new Vector3(0, 1.5f, 0);
                    }
                }
                else if(m_listPlayers.Count < m_nLimitnum)
                {
                    // Picks a random free seat; the new list entry reserves it for later picks.
                    Transform pos = GetOtherPos();
                    player.transform.position = pos.position;
                    player.transform.rotation = pos.rotation;
                    PlayerInCinerInfo playerInfo = new PlayerInCinerInfo(player.name, pos);

                    m_listPlayers.AddLast(playerInfo);
                }
                CharacterManager.ChangeCharacterShader(player, info, false);

                Animator anim = player.GetComponent<Animator>();
                // Adds an Animator when one is missing; sex type 1 gets ChatRoom_Sit_F and any
                // other value gets ChatRoom_Sit_M.
                if (anim == null) anim = player.AddComponent<Animator>();
                if (anim != null)
                {
                    if (info.nSexTypeID == 1u)
                    {
                        anim.runtimeAnimatorController = Game.Instance().AnimatorController.ChatRoom_Sit_F;
                    }
                    else
                    {
                        anim.runtimeAnimatorController = Game.Instance().AnimatorController.ChatRoom_Sit_M;
                    }
                }
                // Keyed by name, so a second avatar with the same name overwrites the stored
                // reference.
                if (!htblPlayers.ContainsKey(player.name))
                {
                    htblPlayers.Add(player.name, player);
                }
                else
                {
                    htblPlayers[player.name] = player;
                }
            }
        }
    }

    /// <summary>
    /// Keeps drawing random indices until PosIsUsed reports the seat free.
    /// </summary>
    Transform GetOtherPos()
    {
        int index = UnityEngine.Random.Range(0, OtherPlayerPos.Length);
        while (PosIsUsed(OtherPlayerPos[index]))
        {
            index = UnityEngine.Random.Range(0, OtherPlayerPos.Length);
        }

        return OtherPlayerPos[index];
    }

    /// <summary>
    /// Compares by reference against each ordinary player's seat; the inviting and invited spots
    /// are never in this list.
    /// </summary>
    bool PosIsUsed(Transform f)
    {
        foreach (PlayerInCinerInfo info in m_listPlayers)
        {
            if (f == info.m_transPos)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes a departed character by name: clears a matching invitation slot, frees every seat
    /// recorded under that name, and destroys the avatar and drops it from htblPlayers.
    /// AddPlayerFucn also calls it to replace an invitation avatar.
    /// </summary>
    void HandleOnDeleteNPC(string strCharacterName)
    {
        if (strCharacterName == m_Manage.m_strInvitePlayerName)
        {
            m_gInvitePlayer = null;
        }
        else if (strCharacterName == m_Manage.m_strInvitedPlayerName)
        {
            m_gInvitedPlayer = null;
        }

        // Iterates over a copy because removing from a LinkedList while enumerating it throws.
        foreach (PlayerInCinerInfo info in new List<PlayerInCinerInfo>(m_listPlayers))
        {
            if (strCharacterName == info.m_strName)
            {
                m_listPlayers.Remove(info);
            }
        }

        // Hashtable's indexer returns null for a missing key, so an unknown name passes through
        // without effect here.
        if (htblPlayers[strCharacterName] != null)
        {
            Destroy(htblPlayers[strCharacterName] as GameObject);
            htblPlayers.Remove(strCharacterName);
        }
    }

    /// <summary>
    /// Stops playback and shows loading, then hands the restart to CinemaManage.OnReplay.
    /// </summary>
    public void RePlay()
    {
        mediaController.Stop();
        m_gLoading.SetActive(true);
        m_Manage.OnReplay();
    }

    /// <summary>
    /// -1 loads a random advert, which may repeat the last one; 0 or more reloads the current film
    /// at that seek; other negative values do nothing.
    /// </summary>
    public void ReloadMovie(int nSeek)
    {
        if (nSeek == -1)
        {
            m_nAdIndex = UnityEngine.Random.Range(0, m_Manage.m_ArrayAdInfo.Count);

            if (m_Manage.m_ArrayAdInfo[m_nAdIndex].nPlayType == 1)
            {
                mediaController.SetPlayType(true, false);
            }
            else
            {
                mediaController.SetPlayType(false, false);
            }
            mediaController.Load(m_Manage.m_ArrayAdInfo[m_nAdIndex].strURL);
        }
        else if (nSeek >= 0)
        {
            if (m_Manage.CurrentMovie.nPlayType == 1)
            {
                mediaController.SetPlayType(true, false);
            }
            else
            {
                mediaController.SetPlayType(false, false);
            }
            mediaController.Load(m_Manage.CurrentMovie.strURL, nSeek);
        }
    }

    public void SetVolume(float fVolume)
    {
        mediaController.SetVolume(fVolume);
    }

    /// <summary>
    /// Stores the chosen seat group and moves the local player and both invitation avatars to its
    /// spots. Only positions change, so existing rotations are kept, and index must be valid for
    /// m_gPlayerPoses.
    /// </summary>
    public void SetPlayerPos(int index)
    {
        Game.Instance().PlayerSettingManager.CinemaPos = index;
        m_transPlayerPos = m_gPlayerPoses[Game.Instance().PlayerSettingManager.CinemaPos].transform;
        m_transInvitePlayer = m_gPlayerPoses[Game.Instance().PlayerSettingManager.CinemaPos].transform.GetChild(0);
        m_transInvitedPlayer = m_gPlayerPoses[Game.Instance().PlayerSettingManager.CinemaPos].transform.GetChild(1);

        if (m_gPlayer)
        {
            m_gPlayer.transform.position = m_transPlayerPos.position;
        }
        if (m_gInvitePlayer != null)
        {
            m_gInvitePlayer.transform.position = m_transInvitePlayer.position;
        }
        if (m_gInvitedPlayer != null)
        {
            m_gInvitedPlayer.transform.position = m_transInvitedPlayer.position;
        }
    }
}
