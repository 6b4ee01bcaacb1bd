/*
 * Controls one player's name board, state sprites and life pips in the TOFB activity, and sends
 * that player's activity requests. Start hides the object unless the activity is open, subscribes
 * four event handlers and requests this player's info; OnDestroy removes the same four. While a
 * match is active, Update measures the chief player's distance to the parent node, and
 * UpdateTOFBState shows or hides the board, entering Focused on show. After FOCUS_TIME it becomes
 * ReadyFinish. Releasing OK then sends a finish request and sets WaitFinish. Server replies are
 * matched against the lower-cased characterName.
 */
using UnityEngine;
using System.Collections;
using GarviTor;
using GarviTor.Unit;

public class TearOfFamousBrand : MonoBehaviour
{
    public enum NameBoardState : int
    {
        NBS_ShowName = 0,
        NBS_ShowCross,
        Unknown,
    }

    /// <summary>
    /// Local progress of this board: Disable (server flag nonzero), Active (idle), Focused (board
    /// just shown, timer running), ReadyFinish (OK accepted in mode 0), WaitFinish (finish request
    /// sent). Unknown holds only until Start.
    /// </summary>
    public enum GameState : int
    {
        TOFBS_Disable = 0,
        TOFBS_Active = 1,
        TOFBS_Focused = 2,
        TOFBS_ReadyFinish = 3,
        TOFBS_WaitFinish = 4,
        Unknown,
    }

    // Node
    public GameObject NodeNormalIcon = null;
    public GameObject NodeActive = null;

    /// <summary>
    /// Receives the character name in SetCharacterName; CheckPlayerName treats empty text here as a
    /// missing name.
    /// </summary>
    public UILabel LabelTime = null;

    /// <summary>
    /// SetTOFBState shows at most one of Key, Blue, Red or Red_BossMode at a time, over the
    /// Background.
    /// </summary>
    public UISprite SpriteTOFBState_Key = null;
    public UISprite SpriteTOFBState_Blue = null;
    public UISprite SpriteTOFBState_Red = null;
    public UISprite SpriteTOFBState_Red_BossMode = null;
    public UISprite SpriteTOFBState_Background = null;

    // Name board
    public UISprite SpriteTOFBNameBoard_Blue = null;
    /// <summary>
    /// ShowNameBoard picks Red or Blue by currentTOFBState, or by CampFlag in Key state, and shows
    /// the name label with it; Cross is toggled only by MarkNameBoard.
    /// </summary>
    public UISprite SpriteTOFBNameBoard_Red = null;
    public UISprite SpriteTOFBNameBoard_Cross = null;
    public UILabel LabelTOFBNameBoard_Name = null;
    // Red life
    public UISprite SpriteTOFBNameBoard_RedLife_1 = null;
    public UISprite SpriteTOFBNameBoard_RedLife_2 = null;
    public UISprite SpriteTOFBNameBoard_RedLife_3 = null;

    // Const
    public static readonly float FOCUS_TIME = 0.5f;
    /// <summary>
    /// Degrees. The board shows only when the angle between (node minus player) and the node's
    /// forward is under this, e.g. 30 passes and 45 fails.
    /// </summary>
    public static readonly float SHOW_NAME_BOARD_MIN_ANGLE = 45.0f;
    /// <summary>
    /// Local pip positions, named count_index. Three pips sit 25 apart at x 25, 0, -25; two sit at
    /// 12.5 and -12.5; one sits at 0. The row stays centred on x 0, and all share y 317.
    /// </summary>
    public static readonly Vector3 ICON_POS_RED_LIFE_3_1 = new Vector3(25.0f, 317.0f, 0.0f);
    public static readonly Vector3 ICON_POS_RED_LIFE_3_2 = new Vector3(0.0f, 317.0f, 0.0f);
    public static readonly Vector3 ICON_POS_RED_LIFE_3_3 = new Vector3(-25.0f, 317.0f, 0.0f);

    public static readonly Vector3 ICON_POS_RED_LIFE_2_1 = new Vector3(12.5f, 317.0f, 0.0f);
    public static readonly Vector3 ICON_POS_RED_LIFE_2_2 = new Vector3(-12.5f, 317.0f, 0.0f);

    public static readonly Vector3 ICON_POS_RED_LIFE_1_1 = new Vector3(0.0f, 317.0f, 0.0f);

    /// <summary>
    /// Update treats a distance up to and including 2.0 as in range. UpdateTOFBState needs it
    /// strictly under 2.0 to show the board. So at exactly 2.0 the board hides without State being
    /// reset.
    /// </summary>
    public static readonly float MIN_TEAR_DISTANCE = 2.0f;

    // Private member value
    string characterName = string.Empty;
    /// <summary>
    /// Real-time stamp of the last showing, or 0 after leaving range; Update measures FOCUS_TIME
    /// from it.
    /// </summary>
    float fCurrentTime = 0.0f;
    /// <summary>
    /// Last value given to ShowNameBoard. SetNameBoardVisible acts only while it is false, so the
    /// focus request goes out once per showing.
    /// </summary>
    bool showNameBoard = false;
    /// <summary>
    /// Backing value for RedLife; SetRedLife shows no pips for 0 or below and three for anything
    /// above 2.
    /// </summary>
    int nRedLife = 0;

    //Properties
    public int RedLife
    {
        get
        {
            return nRedLife;
        }
        // Setting refreshes the pips at once; ShowNameBoard also reapplies the stored value on
        // every call.
        set
        {
            nRedLife = value;
            SetRedLife(nRedLife);
        }
    }
    /// <summary>
    /// While true, UpdateTOFBState shows the board whatever the distance or angle. LateUpdate
    /// clears it for a match player whose TOFBCollider entry is false.
    /// </summary>
    public bool ForceShowNameBoard { get; set; }
    /// <summary>
    /// Picks the board colour in Key state: 0 red, 1 blue, and any other value shows only the name
    /// label.
    /// </summary>
    public int CampFlag { get; set; }

    GameState currentState = GameState.Unknown;
    /// <summary>
    /// Plain setter without side effects. Transitions come from Update, UpdateTOFBState and the
    /// event handlers.
    /// </summary>
    public GameState State
    {
        get
        {
            return currentState;
        }
        set
        {
            currentState = value;
        }
    }

    public bool IsShowNameBoard
    {
        get
        {
            return showNameBoard;
        }
    }

    /// <summary>
    /// Last state given to SetTOFBState. ShowNameBoard reads it, and while it is Unknown or Die a
    /// shown board has no coloured sprite or label.
    /// </summary>
    GarviTor.Unit.TearOfFamousBrandLogic.TOFBState currentTOFBState = GarviTor.Unit.TearOfFamousBrandLogic.TOFBState.Unknown;

    // Use this for initialization
    void Start()
    {
        // With the activity closed the object deactivates itself, which stops Update and
        // LateUpdate, and no handlers are added. Removing never-added handlers in OnDestroy has no
        // effect in C#.
        bool active = GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityIsOpen;
        gameObject.SetActive(active);

        if (!active)
        {
            return;
        }   

        if (NodeNormalIcon != null)
        {
            // The normal icon stays hidden until a server flag of 0, a finish result of 0 or
            // leaving range shows it.
            NodeNormalIcon.SetActive(false);
        }

        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveTearOfFamousBrand += HandleOnReceiveTearOfFamousBrandInfo;
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveTearOfFamousBrandFinish += HandleOnReceiveTearOfFamousBrandFinish;
        // The handler is attached to the key-release event, so it runs when a key is released.
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyRelease += HandleEvnOnGameKeyPressed;
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveTOFBActivityBoardcastTearPlayer += HandleOnReceiveTOFBActivityBoardcastTearPlayer;

        // Fills the shared static cache before Update's distance checks read it.
        GetChiefPlayerObject();
        State = GameState.TOFBS_Disable;
        // Sends characterName as it stands now, which is empty unless SetCharacterName ran before
        // Start.
        RequestTearOfFamousBrand();

        if (SpriteTOFBNameBoard_Cross != null)
        {
            SpriteTOFBNameBoard_Cross.gameObject.SetActive(false);
        }

        ForceShowNameBoard = false;

        // Going through the property also hides every life pip via SetRedLife(0).
        RedLife = 0;
    }

    void LateUpdate()
    {
        // Walks every match player, keyed by name. It clears ForceShowNameBoard on that player's
        // script when TOFBCollider.PlayerColliderState holds false for the name. Names missing
        // from PlayerColliderState are left alone. Each instance of this component repeats the
        // loop over all players every frame.
        System.Collections.IDictionaryEnumerator iter = GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.MatchPlayers.GetEnumerator();
        while (iter.MoveNext())
        {
            string name = iter.Key as string;
            if (TOFBCollider.PlayerColliderState.ContainsKey(name) && (bool)TOFBCollider.PlayerColliderState[name] == false)
            {
                GarviTor.Unit.TearOfFamousBrandLogic.TOFBMatchPlayerInfo playerInfo = iter.Value as GarviTor.Unit.TearOfFamousBrandLogic.TOFBMatchPlayerInfo;
                if (playerInfo != null)
                {
                    TearOfFamousBrand player = playerInfo.TOFBScript;
                    if (player != null && player.ForceShowNameBoard)
                    {
                        player.ForceShowNameBoard = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shared by all instances and looked up by tag only while null. Unity's null check is true for
    /// a destroyed object, so a new lookup happens after the object is destroyed.
    /// </summary>
    static GameObject chiefPlayer = null;
    public static GameObject GetChiefPlayerObject()
    {
        if (chiefPlayer == null)
        {
            chiefPlayer = GameObject.FindGameObjectWithTag(GarviTor.Manager.CharacterManager.CHIEF_PLAYER_TAG);
        }

        return chiefPlayer;
    }

    void HandleOnReceiveTOFBActivityBoardcastTearPlayer(string strPlayer1, string strPlayer2)
    {
        // Acts only when the chief player is the first name; strPlayer2 is ignored. Every instance
        // receives the broadcast, so all boards become Active together.
        if (strPlayer1.CompareTo(GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName) == 0)
        {
            State = GameState.TOFBS_Active;
        }
    }

    void OnDestroy()
    {
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveTearOfFamousBrand -= HandleOnReceiveTearOfFamousBrandInfo;
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveTearOfFamousBrandFinish -= HandleOnReceiveTearOfFamousBrandFinish;
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyRelease -= HandleEvnOnGameKeyPressed;
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveTOFBActivityBoardcastTearPlayer -= HandleOnReceiveTOFBActivityBoardcastTearPlayer;
    }

    /// <summary>
    /// Called each frame from Update with bFocus true for distance up to 2.0, and a forced board
    /// skips all checks. Out of range, it shows the normal icon, hides the board, sets Active
    /// whatever State was (Disable or WaitFinish included) and zeroes the timer. In range, it shows
    /// the board only for angle under 45 and distance under 2.0. Otherwise it hides the board and
    /// leaves State alone.
    /// </summary>
    void UpdateTOFBState(bool bFocus)
    {
                if (ForceShowNameBoard)
                {
                    SetNameBoardVisible();

                    return;
                }

                if (!bFocus)
                {
                    if (NodeNormalIcon != null)
                    {
                        NodeNormalIcon.SetActive(true);
                    }
                    ShowNameBoard(false);
                    State = GameState.TOFBS_Active;
                    fCurrentTime = 0.0f;
                }
                else
                {
                    // 检查角度和距离是否满足focusTOFB要求
                    Vector3 nodeLocation = transform.parent.position;
                    // chiefPlayer is not null here because Update calls this method only after its
                    // null check.
                    Vector3 chiefPlayerLocation = chiefPlayer.transform.position;
                    Vector3 nodeToPlayerDir = nodeLocation - chiefPlayerLocation;
                    // Example: node at the origin facing +z with the player at (0,0,-1) gives
                    // direction (0,0,1), angle 0 and distance 1, so the board shows. With the
                    // player at (0,0,1) the angle is 180 and the board stays hidden.
                    float fAngle = Vector3.Angle(nodeToPlayerDir, transform.parent.forward);
                    // 如果玩家靠近TOFB时 角色的角度和TOFB的角度小于BeginFight角度并且距离也小于2米 则focus
                    float fDistance = Vector3.Distance(nodeLocation, chiefPlayerLocation);
                    if ((fAngle < SHOW_NAME_BOARD_MIN_ANGLE) && (fDistance < MIN_TEAR_DISTANCE))
                    {
                        SetNameBoardVisible();
                    }
                    else
                    {
                        if (ForceShowNameBoard == false)
                        {
                            ShowNameBoard(false);
                        }
                    }
                }
    }

    /// <summary>
    /// Once per showing, it refreshes the name, shows the board, sends the focus request, stamps
    /// the time and enters Focused. Calls made while the board is shown do nothing, so the
    /// FOCUS_TIME timer is not restarted.
    /// </summary>
    public void SetNameBoardVisible()
    {
        if (IsShowNameBoard == false)
        {
            CheckPlayerName();

            ShowNameBoard(true);
            RequestTearOfFamousBrandFocus();
            fCurrentTime = Time.realtimeSinceStartup;
            State = GameState.TOFBS_Focused;
        }
    }

    /// <summary>
    /// Only the cross changes here. ShowNameBoard never touches it, so a mark stays until this is
    /// called with false.
    /// </summary>
    public void MarkNameBoard(bool mark)
    {
        if (SpriteTOFBNameBoard_Cross != null)
        {
            SpriteTOFBNameBoard_Cross.gameObject.SetActive(mark);
        }
    }

    /// <summary>
    /// Records the flag and reapplies the life pips. Showing enables the sprite chosen by
    /// currentTOFBState (Red, Blue, or CampFlag's colour for Key) and the name label. It does not
    /// hide the other colour; only the hide branch turns sprites off. Each SetActive is skipped
    /// when the object already has the wanted state.
    /// </summary>
    public void ShowNameBoard(bool bShow)
    {
        showNameBoard = bShow;
        SetRedLife(RedLife);

        if (bShow)
        {
            if (currentTOFBState == GarviTor.Unit.TearOfFamousBrandLogic.TOFBState.TOFBState_Red)
            {
                if (SpriteTOFBNameBoard_Red != null && SpriteTOFBNameBoard_Red.gameObject.activeSelf == !bShow)
                {
                    SpriteTOFBNameBoard_Red.gameObject.SetActive(bShow);
                }

                if (LabelTOFBNameBoard_Name != null && LabelTOFBNameBoard_Name.gameObject.activeSelf == !bShow)
                {
                    LabelTOFBNameBoard_Name.gameObject.SetActive(bShow);
                }
            }
            else if (currentTOFBState == GarviTor.Unit.TearOfFamousBrandLogic.TOFBState.TOFBState_Blue)
            {
                if (SpriteTOFBNameBoard_Blue != null && SpriteTOFBNameBoard_Blue.gameObject.activeSelf == !bShow)
                {
                    SpriteTOFBNameBoard_Blue.gameObject.SetActive(bShow);
                }

                if (LabelTOFBNameBoard_Name != null && LabelTOFBNameBoard_Name.gameObject.activeSelf == !bShow)
                {
                    LabelTOFBNameBoard_Name.gameObject.SetActive(bShow);
                }
            }
            else if (currentTOFBState == GarviTor.Unit.TearOfFamousBrandLogic.TOFBState.TOFBState_Key)
            {
                if (CampFlag == 0)
                {
                    if (SpriteTOFBNameBoard_Red != null && SpriteTOFBNameBoard_Red.gameObject.activeSelf == !bShow)
                    {
                        SpriteTOFBNameBoard_Red.gameObject.SetActive(bShow);
                    }
                }
                else if (CampFlag == 1)
                {
                    if (SpriteTOFBNameBoard_Blue != null && SpriteTOFBNameBoard_Blue.gameObject.activeSelf == !bShow)
                    {
                        SpriteTOFBNameBoard_Blue.gameObject.SetActive(bShow);
                    }
                }

                if (LabelTOFBNameBoard_Name != null && LabelTOFBNameBoard_Name.gameObject.activeSelf == !bShow)
                {
                    LabelTOFBNameBoard_Name.gameObject.SetActive(bShow);
                }
            }
        }
        else
        {
            if (SpriteTOFBNameBoard_Red != null && SpriteTOFBNameBoard_Red.gameObject.activeSelf == !bShow)
            {
                SpriteTOFBNameBoard_Red.gameObject.SetActive(bShow);
            }

            if (SpriteTOFBNameBoard_Blue != null && SpriteTOFBNameBoard_Blue.gameObject.activeSelf == !bShow)
            {
                SpriteTOFBNameBoard_Blue.gameObject.SetActive(bShow);
            }

            if (LabelTOFBNameBoard_Name != null && (bool)LabelTOFBNameBoard_Name.gameObject == !bShow)
            {
                LabelTOFBNameBoard_Name.gameObject.SetActive(bShow);
            }
        }
    }

    /// <summary>
    /// Does nothing without LabelTime. Otherwise, when the label text or characterName is empty, it
    /// rewrites the label from the stored name, or from the parent's name when none is stored. A
    /// parent named "PlayerA" gives label "PlayerA" and characterName "playera".
    /// </summary>
    void CheckPlayerName()
    {
        if (LabelTime != null)
        {
            if (string.IsNullOrEmpty(LabelTime.text) || string.IsNullOrEmpty(characterName))
            {
                // name not exist
                if (!string.IsNullOrEmpty(characterName))
                {
                    SetCharacterName(characterName);
                }
                else if (gameObject.transform.parent != null)
                {
                    SetCharacterName(gameObject.transform.parent.name);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Without an active match nothing runs, the focus timer included.
        if (GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.MatchActive == false)
        {
            return;
        }

        GetChiefPlayerObject();
        if (chiefPlayer != null)
        {
            // 判断玩家是否能够获取集中
            Vector3 nodeLocation = transform.parent.position;
            Vector3 chiefPlayerLocation = chiefPlayer.transform.position;

            float fDistance = Vector3.Distance(nodeLocation, chiefPlayerLocation);
            // Inclusive: a distance of exactly 2.0 counts as in range.
            bool bFocus = fDistance > TearOfFamousBrand.MIN_TEAR_DISTANCE ? false : true;

            UpdateTOFBState(bFocus);
        }

        // Only Focused moves on with time. Once the board has shown longer than FOCUS_TIME in real
        // time, unaffected by timeScale, State becomes ReadyFinish. Example: shown at 10.0 s, the
        // check at 10.6 s sees 0.6 > 0.5.
        switch (State)
        {
            case GameState.TOFBS_Focused:
                if (IsShowNameBoard)
                {
                    float fTime = Time.realtimeSinceStartup;
                    if (fTime - fCurrentTime > FOCUS_TIME)
                    {
                        State = GameState.TOFBS_ReadyFinish;
                    }
                }
                break;
            case GameState.TOFBS_Active:
                break;
        }
    }

    /// <summary>
    /// Acts only when the server's name equals the lower-cased characterName. Flag 0 shows the
    /// normal icon and sets Active; any other flag hides it and sets Disable. Without
    /// NodeNormalIcon the message changes nothing, State included.
    /// </summary>
    void HandleOnReceiveTearOfFamousBrandInfo(string strCharacterName, int nFlag)
    {
        if (strCharacterName.CompareTo(characterName) == 0)
        {
            if (NodeNormalIcon != null)
            {
                if (nFlag == 0)
                {
                    NodeNormalIcon.SetActive(true);

                    State = GameState.TOFBS_Active;
                }
                else
                {
                    NodeNormalIcon.SetActive(false);

                    State = GameState.TOFBS_Disable;
                }
            }
        }
    }

    /// <summary>
    /// A result of 0 for this player restores the icon, hides the board and returns to Active.
    /// Other results leave State as it was, for example WaitFinish.
    /// </summary>
    void HandleOnReceiveTearOfFamousBrandFinish(string strCharacterName, int nResult)
    {
        if (strCharacterName.CompareTo(characterName) == 0)
        {
            if (nResult == 0)
            {
                if (NodeNormalIcon != null)
                {
                    NodeNormalIcon.SetActive(true);
                }

                ShowNameBoard(false);

                State = GameState.TOFBS_Active;
            }
        }
    }

    /// <summary>
    /// Every instance gets each key release, and it acts only on GK_Ok. It needs ReadyFinish in
    /// mode 0 or a shown board in mode 1, and also TearEnable. FireEnable(chief, this player) then
    /// decides the outcome. When it allows the tear, the mode's finish request is sent and State
    /// becomes WaitFinish. Otherwise the fight-failed UI opens with a per-mode warning, but only
    /// while its openFormEnable flag is set.
    /// </summary>
    void HandleEvnOnGameKeyPressed(GarviTor.Manager.InputManager.GameKey key)
    {
        if ((GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode == 0 && State == GameState.TOFBS_ReadyFinish
            || GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode == 1 && showNameBoard))
        {
            if (key == GarviTor.Manager.InputManager.GameKey.GK_Ok)
            {
                if (GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.TearEnable)
                {
                    if (GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.FireEnable(GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName, characterName)) 
                    {
                        if (GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode == 0)
                        {
                            RequestTearOfFamousBrandFinish(GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName, characterName);
                        }
                        else if (GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode == 1)
                        {
                            RequestTearOfFamousBrandFinishBossMode(GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName, characterName);
                        }
                        
                        State = GameState.TOFBS_WaitFinish;
                    }
                    else 
                    {
                        if (GarviTor.UI.UI_TOFB_FightFailed.openFormEnable)
                        {
                            GarviTor.UI.UI_TOFB_FightFailed.Parameters para = new GarviTor.UI.UI_TOFB_FightFailed.Parameters();
                            switch (GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode)
                            {
                                case 0:
                                    para.strWarnningText = "没有获得Buff不能撕对方名牌!";
                                    break;
                                case 1:
                                    para.strWarnningText = "短时间内不能连续撕同一个玩家!";
                                    break;
                                default:
                                    break;
                            }

                            GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_TOFBFightFailed, para);
                        }   
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the four state sprites; bShowBackground decides whether the background stays visible.
    /// </summary>
    public void ClearTOFBState(bool bShowBackground)
    {
        Debug.Log("TOFB->ClearTOFBState");
        if (SpriteTOFBState_Blue != null)
        {
            SpriteTOFBState_Blue.gameObject.SetActive(false);
        }
            
        if (SpriteTOFBState_Red != null)
        {
            SpriteTOFBState_Red.gameObject.SetActive(false);
        }
            
        if (SpriteTOFBState_Red_BossMode != null)
        {
            SpriteTOFBState_Red_BossMode.gameObject.SetActive(false);
        }
             
        if (SpriteTOFBState_Key != null)
        {
            SpriteTOFBState_Key.gameObject.SetActive(false);
        }
            
        if (SpriteTOFBState_Background != null)
        {
            if (bShowBackground)
            {
                SpriteTOFBState_Background.gameObject.SetActive(true);
            }
            else
            {
                SpriteTOFBState_Background.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears first, so Blue, Red or Key leaves one sprite over the background. Red uses the
    /// boss-mode sprite when ActivityMode is 1. Die runs a second clear that also hides the
    /// background, and other values leave only the background. The state is stored last, and a
    /// board already shown is not recoloured until ShowNameBoard runs again.
    /// </summary>
    public void SetTOFBState(GarviTor.Unit.TearOfFamousBrandLogic.TOFBState state)
    {
        ClearTOFBState(true);

        UnityEngine.Debug.Log("--------------  SetTOFBState: " + state);
        switch (state)
        {
            case GarviTor.Unit.TearOfFamousBrandLogic.TOFBState.TOFBState_Blue:
                {
                    if (SpriteTOFBState_Blue != null)
                    {
                        SpriteTOFBState_Blue.gameObject.SetActive(true);
                    }
                }
                break;
            case TearOfFamousBrandLogic.TOFBState.TOFBState_Red:
                {
                    // Red boss mode
                    if (GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode == 1)
                    {
                        if (SpriteTOFBState_Red_BossMode != null)
                        {
                            SpriteTOFBState_Red_BossMode.gameObject.SetActive(true);
                        }
                    }
                    else // TOFB or TOFB normal mode 
                    {
                        if (SpriteTOFBState_Red != null)
                        {
                            SpriteTOFBState_Red.gameObject.SetActive(true);
                        }
                    }
                }
                break;
            case GarviTor.Unit.TearOfFamousBrandLogic.TOFBState.TOFBState_Key:
                {
                    if (SpriteTOFBState_Key != null)
                    {
                        UnityEngine.Debug.Log("=========== blue camp");
                        SpriteTOFBState_Key.gameObject.SetActive(true);  
                    }
                }
                break;
            case GarviTor.Unit.TearOfFamousBrandLogic.TOFBState.TOFBState_Die:
                ClearTOFBState(false);
                break;
            default :
                break;
        }

        currentTOFBState = state;
    }

    void RequestTearOfFamousBrand()
    {
        // Each of these single-string requests sends only characterName, so the server gets the
        // lower-cased name, or an empty one before a name is set.
        GarviTor.Net.NetPacket_String stringPacket = new GarviTor.Net.NetPacket_String((ushort)GarviTor.Net.NetPacketDef.TearOfFamousBrandRequest);
        stringPacket.strValue = characterName;
        GarviTor.Game.Instance().SendPacket(stringPacket);
    }

    void RequestTearOfFamousBrandFocus()
    {
        GarviTor.Net.NetPacket_String stringPacket = new GarviTor.Net.NetPacket_String((ushort)GarviTor.Net.NetPacketDef.TearOfFamousBrandFocusRequest);
        stringPacket.strValue = characterName;
        GarviTor.Game.Instance().SendPacket(stringPacket);
    }

    void RequestTearOfFamousBrandCancelFocus()
    {
        GarviTor.Net.NetPacket_String stringPacket = new GarviTor.Net.NetPacket_String((ushort)GarviTor.Net.NetPacketDef.TearOfFamousBrandFocusCancelRequest);
        stringPacket.strValue = characterName;
        GarviTor.Game.Instance().SendPacket(stringPacket);
    }

    void RequestTearOfFamousBrandFinish(string strCharacterName, string strPlayer2)
    {
        // Finish packets carry the chief player's name first and this board's player second; the
        // boss-mode variant below differs only in packet id.
        GarviTor.Net.NetPacket_StringString stringstringPacket = new GarviTor.Net.NetPacket_StringString((ushort)GarviTor.Net.NetPacketDef.TearOfFamousBrandFinishRequest);
        stringstringPacket.strFirst = strCharacterName;
        stringstringPacket.strSecond = strPlayer2;
        GarviTor.Game.Instance().SendPacket(stringstringPacket);
    }

    void RequestTearOfFamousBrandFinishBossMode(string strCharacterName, string strPlayer2)
    {
        GarviTor.Net.NetPacket_StringString stringstringPacket = new GarviTor.Net.NetPacket_StringString((ushort)GarviTor.Net.NetPacketDef.TearOfFamousBrandBossModeFinishRequest);
        stringstringPacket.strFirst = strCharacterName;
        stringstringPacket.strSecond = strPlayer2;
        GarviTor.Game.Instance().SendPacket(stringstringPacket);
    }

    /// <summary>
    /// The label shows the name as given, while characterName keeps the lower-case copy used in
    /// every server match and request. A null name throws at ToLower.
    /// </summary>
    public void SetCharacterName(string strName)
    {
        if (LabelTime != null)
        {
            LabelTime.text = strName;
        }

        characterName = strName.ToLower();
    }

    /// <summary>
    /// Returns without changes unless all three pips are assigned. Otherwise it hides them all,
    /// then for 1 to 3 enables that many and centres them; for 2, the pips sit at x 12.5 and -12.5.
    /// For 0 or any negative value, every pip stays hidden.
    /// </summary>
    public void SetRedLife(int nLife)
    {
        if (SpriteTOFBNameBoard_RedLife_1 == null || SpriteTOFBNameBoard_RedLife_2 == null || SpriteTOFBNameBoard_RedLife_3 == null)
        {
            return;
        }

        SpriteTOFBNameBoard_RedLife_1.gameObject.SetActive(false);
        SpriteTOFBNameBoard_RedLife_2.gameObject.SetActive(false);
        SpriteTOFBNameBoard_RedLife_3.gameObject.SetActive(false);

        switch(nLife)
        {
            case 0:
                break;
            case 1:
                SpriteTOFBNameBoard_RedLife_1.gameObject.SetActive(true);
                SpriteTOFBNameBoard_RedLife_1.gameObject.transform.localPosition = ICON_POS_RED_LIFE_1_1;
                break;
            case 2:
                SpriteTOFBNameBoard_RedLife_1.gameObject.SetActive(true);
                SpriteTOFBNameBoard_RedLife_2.gameObject.SetActive(true);
                SpriteTOFBNameBoard_RedLife_1.gameObject.transform.localPosition = ICON_POS_RED_LIFE_2_1;
                SpriteTOFBNameBoard_RedLife_2.gameObject.transform.localPosition = ICON_POS_RED_LIFE_2_2;
                break;
            case 3:
                SpriteTOFBNameBoard_RedLife_1.gameObject.SetActive(true);
                SpriteTOFBNameBoard_RedLife_2.gameObject.SetActive(true);
                SpriteTOFBNameBoard_RedLife_3.gameObject.SetActive(true);
                SpriteTOFBNameBoard_RedLife_1.gameObject.transform.localPosition = ICON_POS_RED_LIFE_3_1;
                SpriteTOFBNameBoard_RedLife_2.gameObject.transform.localPosition = ICON_POS_RED_LIFE_3_2;
                SpriteTOFBNameBoard_RedLife_3.gameObject.transform.localPosition = ICON_POS_RED_LIFE_3_3;
                break;
            default:
                break;
        }

        // For 1 to 3 the switch already enabled these. For values above 3 this block shows all
        // three pips at whatever positions they last had.
        if (nLife >= 1 && SpriteTOFBNameBoard_RedLife_1 != null)
        {
            SpriteTOFBNameBoard_RedLife_1.gameObject.SetActive(true);
        }

        if (nLife >= 2 && SpriteTOFBNameBoard_RedLife_2 != null)
        {
            SpriteTOFBNameBoard_RedLife_2.gameObject.SetActive(true);
        }

        if (nLife >= 3 && SpriteTOFBNameBoard_RedLife_3 != null)
        {
            SpriteTOFBNameBoard_RedLife_3.gameObject.SetActive(true);
        }
    }
}
