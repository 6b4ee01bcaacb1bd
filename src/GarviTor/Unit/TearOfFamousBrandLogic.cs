using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarviTor.Common;
using GarviTor.Net;
using GarviTor.UI;

namespace GarviTor.Unit
{
    /// <summary>
    /// Client side of the name-tag tearing activity (撕名牌). It asks whether the activity is open
    /// and opens the enter screens, sends the enter requests, and keeps the match the server
    /// broadcasts: the players of the house with their camp and state, the house state and the
    /// camp counts. From them it drives the status board (UI_TOFBStatus), the name boards above the
    /// players (TearOfFamousBrand) and the camp, finish and result screens.
    /// </summary>
    public class TearOfFamousBrandLogic
    {
        /// <summary>
        /// State of one player's name board. The same numbers are TofbPlayerInfo.uState on the
        /// wire: Key means the player holds the chest buffer, Die that the name tag was torn; any
        /// other value is a player in play, shown in the colour of the camp.
        /// </summary>
        public enum TOFBState
        {
            TOFBState_Red = 0,
            TOFBState_Blue = 1,
            TOFBState_Key = 2,
            TOFBState_Die = 3,
            Unknown = 4,
        }

        /// <summary>
        /// Where a match player is in the scene and the name board above it; both stay null until
        /// the player's character has been created.
        /// </summary>
        public class TOFBMatchPlayerInfo
        {
            public Transform trans;
            public TearOfFamousBrand TOFBScript;
        }

        /// <summary>
        /// In boss mode the same player cannot be torn again within this many seconds.
        /// </summary>
        public static readonly float BOSS_MODE_TEAR_INTERVAL = 5.0f;

        private const int HOUSE_STATE_UNKNOWN = -1;

        // player name -> TOFBMatchPlayerInfo
        private Hashtable htblMatchPlayers = new Hashtable();
        // lower-cased player name -> TofbPlayerInfo
        private Dictionary<string, TofbPlayerInfo> dicPlayerInfo = new Dictionary<string, TofbPlayerInfo>();

        private int activityMode = (int)TOFBActivityMode.Mode_Normol;
        private bool activityIsOpen = false;
        private bool waitActivityOpen = false;
        private bool waitBossModeActivityOpen = false;

        private int houseID = 0;
        private int houseState = HOUSE_STATE_UNKNOWN;
        private int localCamp = -1;
        private bool matchEnded = false;

        #region interface

        /// <summary>
        /// 0 normal, 1 boss mode (TOFBActivityMode); the scene of the activity sets it.
        /// </summary>
        public int ActivityMode
        {
            get { return activityMode; }
            set { activityMode = value; }
        }

        /// <summary>
        /// Last answer of the server to "is the activity open", and true while the local player
        /// is in a house of it.
        /// </summary>
        public bool ActivityIsOpen
        {
            get { return activityIsOpen; }
        }

        /// <summary>
        /// The players of the current match by name. Players whose character has appeared since
        /// are looked up before the table is returned.
        /// </summary>
        public Hashtable MatchPlayers
        {
            get
            {
                IDictionaryEnumerator iter = htblMatchPlayers.GetEnumerator();
                while (iter.MoveNext())
                {
                    TOFBMatchPlayerInfo info = iter.Value as TOFBMatchPlayerInfo;
                    if (info != null && info.trans == null)
                    {
                        FindMatchPlayer(iter.Key as string, info);
                    }
                }
                return htblMatchPlayers;
            }
        }

        /// <summary>
        /// A match is being played in the house (racing or confirming).
        /// </summary>
        public bool MatchActive
        {
            get
            {
                return houseState == (int)LogicDefine.TOFBGameStatus.ETGS_Racing
                    || houseState == (int)LogicDefine.TOFBGameStatus.ETGS_Confirm;
            }
        }

        /// <summary>
        /// The local player plays in the running match and its name tag has not been torn.
        /// </summary>
        public bool TearEnable
        {
            get
            {
                if (!MatchActive)
                {
                    return false;
                }
                TofbPlayerInfo self = GetPlayerInfo(Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName);
                return self != null && self.uState != (uint)TOFBState.TOFBState_Die;
            }
        }

        public void Init()
        {
            activityMode = (int)TOFBActivityMode.Mode_Normol;
            activityIsOpen = false;
            ClearMatch();

            MessageProcessor processor = Game.Instance().MessageProcessor;
            processor.EvnOnGetTOFBActivityIsOpen += HandleOnGetTOFBActivityIsOpen;
            processor.EvnOnGetTOFBBossModeActivityIsOpen += HandleOnGetTOFBBossModeActivityIsOpen;
            processor.EvnOnReceiveTOFBActivityBoardcastPlayerEnterHouse += HandleOnPlayerEnterHouse;
            processor.EvnOnReceiveTOFBActivityBoardcastPlayerExitHouse += HandleOnPlayerExitHouse;
            processor.EvnOnReceiveTOFBActivityBoardcastCampChanged += HandleOnCampChanged;
            processor.EvnOnReceiveTOFBActivityBoardcastHouseStateChanged += HandleOnHouseStateChanged;
            processor.EvnOnReceiveTOFBActivityBoardcastMatchCoolDown += HandleOnMatchCoolDown;
            processor.EvnOnGetCampPlayerCount += HandleOnGetCampPlayerCount;
            processor.EvnTOFBOnGetHouseState += HandleOnGetHouseState;
            processor.EvnTOFBOnGetRoleAndHouseState += HandleOnGetRoleAndHouseState;
            processor.EvnTOFBOnGetPlayerHistory += HandleOnGetPlayerHistory;
            processor.EvnTOFBNoEnoughPlayer += HandleOnNoEnoughPlayer;
            processor.EvnTOFBMatchOver += HandleOnMatchOver;
            processor.EvnOnReceiveTOFBActivityBoardcastTearPlayer += HandleOnTearPlayer;
            processor.EvnOnReceiveTOFBActivityBossModeBoardcastTearPlayer += HandleOnBossModeTearPlayer;
            processor.EvnOnReceiveTOFBActivityBoardcastMatchStop += HandleOnMatchStop;
            processor.EvnOnReceiveTearOfFamousBrandFocus += HandleOnFocus;
            processor.EvnOnReceiveTearOfFamousBrandCancelFocus += HandleOnCancelFocus;

            Game.Instance().CharacterManager.EvnOnAddedCharacter += HandleOnAddedCharacter;
        }

        /// <summary>
        /// Asks whether the normal activity is open; the answer opens the enter screen.
        /// </summary>
        public void RequestActivityOpen()
        {
            waitActivityOpen = true;
            Game.Instance().SendPacket(new NetPacket_Null((ushort)NetPacketDef.TOFBActivityIsOpen));
        }

        /// <summary>
        /// Asks whether the boss mode is open; the answer opens its enter screen.
        /// </summary>
        public void RequestActivityOpenBossMode()
        {
            waitBossModeActivityOpen = true;
            Game.Instance().SendPacket(new NetPacket_Null((ushort)NetPacketDef.TOFBActivityBossModeIsOpen));
        }

        /// <summary>
        /// Asks to join the normal activity; the server answers with the house and moves the
        /// player to its scene.
        /// </summary>
        public void RequestEnter()
        {
            Game.Instance().SendPacket(new NetPacket_Null((ushort)NetPacketDef.TOFBActivityPlayerEnter));
        }

        public void RequestTOFBBossModeActivityEnter()
        {
            Game.Instance().SendPacket(new NetPacket_Null((ushort)NetPacketDef.TOFBActivityBossModePlayerEnter));
        }

        /// <summary>
        /// Back key in the activity: asks for the player's results; the answer opens the result
        /// list, or the pause screen when there are none yet.
        /// </summary>
        public void OnRequestPlayerHistory()
        {
            Game.Instance().SendPacket(new NetPacket_Null((ushort)NetPacketDef.TOFBActivityRequestPlayerHistory));
        }

        /// <summary>
        /// The status board has just been opened: shows the camp already known and asks for the
        /// local player's and the house's state to fill the rest.
        /// </summary>
        public void OnStatusUIOpen()
        {
            UI_TOFBStatus status = StatusUI;
            if (status != null && localCamp >= 0)
            {
                status.SetCamp((uint)localCamp);
            }
            Game.Instance().SendPacket(new NetPacket_Null((ushort)NetPacketDef.TOFBActivityRequestRoleAndHouseState));
        }

        /// <summary>
        /// The local player is in the arena scene. The characters of the last scene are gone, so
        /// the match is rebuilt from the house's player list, which is asked for here.
        /// </summary>
        public void OnPlayerEnterHouse(int nHouseID, int nActivityMode)
        {
            activityMode = nActivityMode;
            activityIsOpen = true;
            if (nHouseID != 0)
            {
                houseID = nHouseID;
            }

            ClearMatch();

            Game.Instance().SendPacket(new NetPacket_Null((ushort)NetPacketDef.TOFBActivityRequestHouseState));
        }

        /// <summary>
        /// The player took the buffer of a chest.
        /// </summary>
        public void OnGetBuffer(string strPlayerName)
        {
            TofbPlayerInfo info = GetPlayerInfo(strPlayerName);
            if (info != null)
            {
                info.uState = (uint)TOFBState.TOFBState_Key;
            }
        }

        /// <summary>
        /// Shows the state on the player's name board.
        /// </summary>
        public void UpdateBufferPlayer(string strPlayerName, TOFBState state)
        {
            TofbPlayerInfo info = GetPlayerInfo(strPlayerName);
            if (info != null)
            {
                info.uState = (uint)state;
            }

            TOFBMatchPlayerInfo matchPlayer = GetMatchPlayer(strPlayerName);
            if (matchPlayer != null && matchPlayer.TOFBScript != null)
            {
                matchPlayer.TOFBScript.SetTOFBState(state);
            }
        }

        /// <summary>
        /// Whether the local player may tear the target now. Normal mode needs the chest buffer;
        /// boss mode refuses the same target again within BOSS_MODE_TEAR_INTERVAL.
        /// </summary>
        public bool FireEnable(string strSelf, string strTarget)
        {
            if (activityMode == (int)TOFBActivityMode.Mode_BossMode)
            {
                TofbPlayerInfo target = GetPlayerInfo(strTarget);
                if (target == null || target.fLastTearTime <= 0.0f)
                {
                    return true;
                }
                return Time.realtimeSinceStartup - target.fLastTearTime >= BOSS_MODE_TEAR_INTERVAL;
            }

            TofbPlayerInfo self = GetPlayerInfo(strSelf);
            return self != null && self.uState == (uint)TOFBState.TOFBState_Key;
        }

        #endregion

        #region implementation

        private UI_TOFBStatus StatusUI
        {
            get
            {
                UIController controller = Game.Instance().UIManager.Controller;
                if (controller == null)
                {
                    return null;
                }
                return controller.GetUI(UIType.UIT_TOFBStatus) as UI_TOFBStatus;
            }
        }

        private void OpenUI(UIType type, UIParameterBase parameter)
        {
            UIController controller = Game.Instance().UIManager.Controller;
            if (controller != null)
            {
                controller.OpenUI(type, parameter);
            }
        }

        private void CloseUI(UIType type)
        {
            UIController controller = Game.Instance().UIManager.Controller;
            if (controller != null && controller.UIIsOpened(type))
            {
                controller.CloseUI(type);
            }
        }

        private static bool IsSelf(string strName)
        {
            string self = Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName;
            return strName != null && self != null && string.Compare(strName, self, true) == 0;
        }

        private TofbPlayerInfo GetPlayerInfo(string strName)
        {
            TofbPlayerInfo info = null;
            if (strName != null)
            {
                dicPlayerInfo.TryGetValue(strName.ToLower(), out info);
            }
            return info;
        }

        private TOFBMatchPlayerInfo GetMatchPlayer(string strName)
        {
            TofbPlayerInfo info = GetPlayerInfo(strName);
            if (info == null)
            {
                return null;
            }
            return htblMatchPlayers[info.strPlayerName] as TOFBMatchPlayerInfo;
        }

        private static TOFBState GetState(TofbPlayerInfo info)
        {
            if (info.uState == (uint)TOFBState.TOFBState_Die)
            {
                return TOFBState.TOFBState_Die;
            }
            if (info.uState == (uint)TOFBState.TOFBState_Key)
            {
                return TOFBState.TOFBState_Key;
            }
            return info.uCampID == (uint)LogicDefine.TOFBCamp.ETC_Blue ? TOFBState.TOFBState_Blue : TOFBState.TOFBState_Red;
        }

        /// <summary>
        /// Looks up the player's character; true when its name board was found.
        /// </summary>
        private bool FindMatchPlayer(string strName, TOFBMatchPlayerInfo matchPlayer)
        {
            GameObject character = Game.Instance().CharacterManager.GetCharacter(strName);
            if (character == null)
            {
                return false;
            }

            matchPlayer.trans = character.transform;
            NPC npc = character.GetComponent<NPC>();
            matchPlayer.TOFBScript = npc != null ? npc.TOFBScript : null;
            if (matchPlayer.TOFBScript == null)
            {
                return false;
            }

            TofbPlayerInfo info = GetPlayerInfo(strName);
            if (info != null)
            {
                ShowNameBoard(matchPlayer.TOFBScript, info);
            }
            return true;
        }

        /// <summary>
        /// Shows the player's name board (boards start hidden) with its name, camp, state and, for
        /// the boss, its lives.
        /// </summary>
        private void ShowNameBoard(TearOfFamousBrand board, TofbPlayerInfo info)
        {
            board.SetCharacterName(info.strPlayerName);
            board.CampFlag = (int)info.uCampID;
            if (!board.gameObject.activeSelf)
            {
                board.gameObject.SetActive(true);
            }
            board.SetTOFBState(GetState(info));
            if (activityMode == (int)TOFBActivityMode.Mode_BossMode && info.uCampID == (uint)LogicDefine.TOFBCamp.ETC_Red)
            {
                board.RedLife = (int)info.uLife;
            }
        }

        private void HideNameBoard(TOFBMatchPlayerInfo matchPlayer)
        {
            if (matchPlayer != null && matchPlayer.TOFBScript != null)
            {
                matchPlayer.TOFBScript.MarkNameBoard(false);
                matchPlayer.TOFBScript.gameObject.SetActive(false);
            }
        }

        private void ClearMatch()
        {
            IDictionaryEnumerator iter = htblMatchPlayers.GetEnumerator();
            while (iter.MoveNext())
            {
                HideNameBoard(iter.Value as TOFBMatchPlayerInfo);
            }
            htblMatchPlayers.Clear();
            dicPlayerInfo.Clear();

            houseState = HOUSE_STATE_UNKNOWN;
            localCamp = -1;
            matchEnded = false;
        }

        private void RemovePlayer(string strName)
        {
            TofbPlayerInfo info = GetPlayerInfo(strName);
            if (info == null)
            {
                return;
            }
            HideNameBoard(htblMatchPlayers[info.strPlayerName] as TOFBMatchPlayerInfo);
            htblMatchPlayers.Remove(info.strPlayerName);
            dicPlayerInfo.Remove(info.strPlayerName.ToLower());
        }

        /// <summary>
        /// Takes the players of a list into the match. With bAllPlayers the list is the whole
        /// house and players missing from it leave the match.
        /// </summary>
        private void UpdatePlayers(List<TofbPlayerInfo> arrayPlayerInfo, bool bAllPlayers)
        {
            if (arrayPlayerInfo == null)
            {
                return;
            }

            if (bAllPlayers)
            {
                List<string> leaving = new List<string>();
                foreach (TofbPlayerInfo known in dicPlayerInfo.Values)
                {
                    if (arrayPlayerInfo.Find(p => string.Compare(p.strPlayerName, known.strPlayerName, true) == 0) == null)
                    {
                        leaving.Add(known.strPlayerName);
                    }
                }
                foreach (string name in leaving)
                {
                    RemovePlayer(name);
                }
            }

            foreach (TofbPlayerInfo info in arrayPlayerInfo)
            {
                if (info == null || string.IsNullOrEmpty(info.strPlayerName))
                {
                    continue;
                }

                TofbPlayerInfo old = GetPlayerInfo(info.strPlayerName);
                if (old != null)
                {
                    info.fLastTearTime = old.fLastTearTime;
                    if (old.strPlayerName != info.strPlayerName)
                    {
                        htblMatchPlayers.Remove(old.strPlayerName);
                    }
                }
                dicPlayerInfo[info.strPlayerName.ToLower()] = info;
                RefreshPlayer(info);

                if (IsSelf(info.strPlayerName))
                {
                    OnLocalCamp(info.uCampID);
                }
            }
        }

        private void RefreshPlayer(TofbPlayerInfo info)
        {
            TOFBMatchPlayerInfo matchPlayer = htblMatchPlayers[info.strPlayerName] as TOFBMatchPlayerInfo;
            if (matchPlayer == null)
            {
                matchPlayer = new TOFBMatchPlayerInfo();
                htblMatchPlayers[info.strPlayerName] = matchPlayer;
            }

            if (matchPlayer.TOFBScript != null)
            {
                ShowNameBoard(matchPlayer.TOFBScript, info);
            }
            else
            {
                FindMatchPlayer(info.strPlayerName, matchPlayer);
            }
        }

        /// <summary>
        /// A new camp of the local player goes to the status board and is announced on the camp
        /// screen (the red side of the boss mode is the boss).
        /// </summary>
        private void OnLocalCamp(uint uCamp)
        {
            if (localCamp == (int)uCamp)
            {
                return;
            }
            localCamp = (int)uCamp;

            UI_TOFBStatus status = StatusUI;
            if (status != null)
            {
                status.SetCamp(uCamp);
                status.UpdateCampStatusImage();
            }

            TOFBOpenCampConfirmParameter param = new TOFBOpenCampConfirmParameter();
            param.uCampFlag = uCamp;
            if (activityMode == (int)TOFBActivityMode.Mode_BossMode && uCamp == (uint)LogicDefine.TOFBCamp.ETC_Red)
            {
                param.uCampFlag = (uint)LogicDefine.TOFBCamp.ETC_Boss;
            }
            OpenUI(UIType.UIT_TOFBCampConfirm, param);
        }

        /// <summary>
        /// Shows a house state on the status board; nTime restarts its countdown where the state
        /// has one.
        /// </summary>
        private void SetHouseState(int nStateCode, int nTime, int nPlayerCount, int nMaxPlayerCount)
        {
            if (nStateCode == (int)LogicDefine.TOFBGameStatus.ETGS_Racing && houseState != nStateCode)
            {
                foreach (TofbPlayerInfo info in dicPlayerInfo.Values)
                {
                    info.fLastTearTime = 0.0f;
                }
            }
            houseState = nStateCode;

            UI_TOFBStatus status = StatusUI;
            if (status == null)
            {
                return;
            }

            status.UpdateState((uint)nStateCode, nTime);
            if (nStateCode == (int)LogicDefine.TOFBGameStatus.ETGS_Waiting && nPlayerCount < nMaxPlayerCount)
            {
                status.WaitPlayer(nMaxPlayerCount - nPlayerCount);
            }
        }

        private void HandleOnGetTOFBActivityIsOpen(int nIsOpen)
        {
            activityIsOpen = nIsOpen != 0;
            if (waitActivityOpen)
            {
                waitActivityOpen = false;
                UI_TOFBEnter.TOFBEnterParameter param = new UI_TOFBEnter.TOFBEnterParameter();
                param.ActivityIsOpen = activityIsOpen;
                OpenUI(UIType.UIT_TOFBEnter, param);
            }
        }

        private void HandleOnGetTOFBBossModeActivityIsOpen(int nIsOpen)
        {
            activityIsOpen = nIsOpen != 0;
            if (waitBossModeActivityOpen)
            {
                waitBossModeActivityOpen = false;
                UI_TOFBBossModeEnter.TOFBBossModeEnterParameter param = new UI_TOFBBossModeEnter.TOFBBossModeEnterParameter();
                param.ActivityIsOpen = activityIsOpen;
                OpenUI(UIType.UIT_TOFBBossModeEnter, param);
            }
        }

        /// <summary>
        /// The server took the local player into a house; the scene change follows on its own and,
        /// as a switch of scene, puts the player where the server says.
        /// </summary>
        private void HandleOnPlayerEnterHouse(int nHouseID)
        {
            houseID = nHouseID;
            activityIsOpen = true;
            Game.Instance().CharacterManager.ChiefRoleSwitchScene = true;
            CloseUI(UIType.UIT_TOFBEnter);
            CloseUI(UIType.UIT_TOFBBossModeEnter);
        }

        private void HandleOnPlayerExitHouse(TofbPlayerInfo info)
        {
            if (info == null)
            {
                return;
            }
            if (IsSelf(info.strPlayerName))
            {
                ClearMatch();
            }
            else
            {
                RemovePlayer(info.strPlayerName);
            }
        }

        private void HandleOnCampChanged(List<TofbPlayerInfo> arrayPlayerInfo)
        {
            UpdatePlayers(arrayPlayerInfo, false);
        }

        private void HandleOnGetHouseState(List<TofbPlayerInfo> arrayPlayerInfo)
        {
            UpdatePlayers(arrayPlayerInfo, true);
        }

        /// <summary>
        /// Answer to OnStatusUIOpen: nRoleState is the local player's TOFBState, then the house
        /// state code, the seconds left in it, the players in the house and the players it needs,
        /// then the house's players.
        /// </summary>
        private void HandleOnGetRoleAndHouseState(uint nRoleState, int nHouseState, int nTime, int nPlayerCount, int nMaxPlayerCount, List<TofbPlayerInfo> arrayPlayerInfo)
        {
            UpdatePlayers(arrayPlayerInfo, true);

            string selfName = Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName;
            if (GetPlayerInfo(selfName) != null && nRoleState < (uint)TOFBState.Unknown)
            {
                UpdateBufferPlayer(selfName, (TOFBState)nRoleState);
            }

            SetHouseState(nHouseState, nTime, nPlayerCount, nMaxPlayerCount);
        }

        private void HandleOnHouseStateChanged(int nHouseID, int nPlayerCount, int nMaxPlayerCount, int nStateCode, string strPlayerName)
        {
            houseID = nHouseID;
            SetHouseState(nStateCode, 0, nPlayerCount, nMaxPlayerCount);
        }

        /// <summary>
        /// Countdown of the current phase: restarts the board's clock while preparing or racing;
        /// otherwise it counts down to the start of the next match.
        /// </summary>
        private void HandleOnMatchCoolDown(int nTime)
        {
            if (houseState == (int)LogicDefine.TOFBGameStatus.ETGS_Prepare
                || houseState == (int)LogicDefine.TOFBGameStatus.ETGS_Racing)
            {
                SetHouseState(houseState, nTime, 0, 0);
                return;
            }
            if (houseState == (int)LogicDefine.TOFBGameStatus.ETGS_Confirm)
            {
                return;
            }

            SetHouseState((int)LogicDefine.TOFBGameStatus.ETGS_Waiting, 0, 0, 0);
            UI_TOFBStatus status = StatusUI;
            if (status != null)
            {
                if (matchEnded)
                {
                    status.WaitNextGame(nTime);
                }
                else
                {
                    status.WaitStart(nTime);
                }
            }
        }

        private void HandleOnGetCampPlayerCount(int nRedCampCount, int nBlueCampCount, int nRedCampTotalCount, int nBlueCampTotalCount)
        {
            UI_TOFBStatus status = StatusUI;
            if (status != null)
            {
                status.UpdatePlayerNum(nRedCampCount, nRedCampTotalCount, (int)LogicDefine.TOFBCamp.ETC_Red);
                status.UpdatePlayerNum(nBlueCampCount, nBlueCampTotalCount, (int)LogicDefine.TOFBCamp.ETC_Blue);
            }
        }

        /// <summary>
        /// nCount is the number of players the house still needs.
        /// </summary>
        private void HandleOnNoEnoughPlayer(int nCount)
        {
            SetHouseState((int)LogicDefine.TOFBGameStatus.ETGS_Waiting, 0, 0, 0);
            UI_TOFBStatus status = StatusUI;
            if (status != null)
            {
                status.WaitPlayer(nCount);
            }
        }

        /// <summary>
        /// Normal mode: player 1 tore player 2's name tag, which used up player 1's buffer.
        /// </summary>
        private void HandleOnTearPlayer(string strPlayer1, string strPlayer2)
        {
            TofbPlayerInfo attacker = GetPlayerInfo(strPlayer1);
            TofbPlayerInfo victim = GetPlayerInfo(strPlayer2);
            if (victim != null)
            {
                victim.uState = (uint)TOFBState.TOFBState_Die;
                RefreshPlayer(victim);
            }
            if (attacker != null)
            {
                if (attacker.uState == (uint)TOFBState.TOFBState_Key)
                {
                    attacker.uState = 0;
                }
                RefreshPlayer(attacker);
            }

            UI_TOFBStatus status = StatusUI;
            if (status != null)
            {
                status.AddMessage(attacker != null ? attacker.uCampID : 0, strPlayer1, strPlayer2);
            }
        }

        /// <summary>
        /// Boss mode: result 0 means player 1 tore player 2; nBossLife is what the boss has left.
        /// A torn boss loses a life and is out at none; a torn blue player is out.
        /// </summary>
        private void HandleOnBossModeTearPlayer(int nResultCode, int nBossLife, string strPlayer1, string strPlayer2)
        {
            UI_TOFBStatus status = StatusUI;
            if (status != null)
            {
                status.BossLife = nBossLife;
            }
            if (nResultCode != 0)
            {
                return;
            }

            TofbPlayerInfo attacker = GetPlayerInfo(strPlayer1);
            TofbPlayerInfo victim = GetPlayerInfo(strPlayer2);
            if (victim != null)
            {
                if (IsSelf(strPlayer1))
                {
                    victim.fLastTearTime = Time.realtimeSinceStartup;
                }
                if (victim.uCampID == (uint)LogicDefine.TOFBCamp.ETC_Red)
                {
                    victim.uLife = (uint)Mathf.Max(0, nBossLife);
                    if (nBossLife <= 0)
                    {
                        victim.uState = (uint)TOFBState.TOFBState_Die;
                    }
                }
                else
                {
                    victim.uState = (uint)TOFBState.TOFBState_Die;
                }
                RefreshPlayer(victim);
            }

            if (status != null)
            {
                status.AddMessage(attacker != null ? attacker.uCampID : 0, strPlayer1, strPlayer2);
            }
        }

        /// <summary>
        /// A match ended with its players' results and the winning camp.
        /// </summary>
        private void HandleOnMatchStop(List<TofbPlayerInfo> arrayPlayerInfo, int nWinnerCampID)
        {
            matchEnded = true;
            UpdatePlayers(arrayPlayerInfo, false);
            SetHouseState((int)LogicDefine.TOFBGameStatus.ETGS_Ending, 0, 0, 0);

            List<TofbPlayerInfo> list = arrayPlayerInfo != null ? new List<TofbPlayerInfo>(arrayPlayerInfo) : new List<TofbPlayerInfo>();
            list.Sort(new TOFBPlayerInfoCompare());
            OpenUI(UIType.UIT_TOFBGameFinish, new UITOFBGameResult_Parameter(list, (uint)Mathf.Max(0, nWinnerCampID)));
        }

        /// <summary>
        /// The house's matches are over: buffers and torn tags are reset and the board says so.
        /// </summary>
        private void HandleOnMatchOver()
        {
            foreach (TofbPlayerInfo info in dicPlayerInfo.Values)
            {
                info.uState = 0;
                RefreshPlayer(info);
            }

            SetHouseState((int)LogicDefine.TOFBGameStatus.ETGS_Waiting, 0, 0, 0);
            UI_TOFBStatus status = StatusUI;
            if (status != null)
            {
                status.GameOver();
            }
        }

        private void HandleOnGetPlayerHistory(int nParameter, List<TofbPlayerInfo> arrayPlayerInfo)
        {
            if (arrayPlayerInfo == null || arrayPlayerInfo.Count == 0)
            {
                OpenUI(UIType.UIT_TOFB_Pause, null);
                return;
            }

            List<TofbPlayerInfo> list = new List<TofbPlayerInfo>(arrayPlayerInfo);
            list.Sort(new TOFBPlayerInfoCompare());
            OpenUI(UIType.UIT_TOFBGameResult, new UITOFBGameResult_Parameter(list, (uint)Mathf.Max(0, nParameter)));
        }

        /// <summary>
        /// The server confirms the local player's aim at a name tag: the tag is marked.
        /// </summary>
        private void HandleOnFocus(string strCharacterName)
        {
            TOFBMatchPlayerInfo matchPlayer = GetMatchPlayer(strCharacterName);
            if (matchPlayer != null && matchPlayer.TOFBScript != null)
            {
                matchPlayer.TOFBScript.MarkNameBoard(true);
            }
        }

        private void HandleOnCancelFocus(string strCharacterName)
        {
            TOFBMatchPlayerInfo matchPlayer = GetMatchPlayer(strCharacterName);
            if (matchPlayer != null && matchPlayer.TOFBScript != null)
            {
                matchPlayer.TOFBScript.MarkNameBoard(false);
            }
        }

        /// <summary>
        /// A character created after its player joined the match gets its name board now.
        /// </summary>
        private void HandleOnAddedCharacter(string strCharacterName)
        {
            if (string.IsNullOrEmpty(strCharacterName))
            {
                return;
            }
            TOFBMatchPlayerInfo matchPlayer = htblMatchPlayers[strCharacterName] as TOFBMatchPlayerInfo;
            if (matchPlayer != null)
            {
                FindMatchPlayer(strCharacterName, matchPlayer);
            }
        }

        #endregion
    }
}
