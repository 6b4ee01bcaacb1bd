/*
 * Turns raw server messages into typed notifications and direct state updates for the rest of the
 * client. Initialize subscribes OnReceiveMessage to the static ReceiveMessageQueue event. From
 * then on, each message arrives as a 16-bit type and a byte payload: OnReceiveMessage casts the
 * type to NetPacketDef, wraps the payload in a SerialStream and picks one case from a single
 * switch. Each reading case builds the matching packet class and calls its OnRead. On success it
 * raises one of the public events declared here, or writes into state reached through
 * Game.Instance(), PlayerPrefs or SydeNoNetManage.NetNode, or opens UI. Unknown message types and
 * payloads whose OnRead returns false are dropped without notice.
 */
using System;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Net;
using GarviTor.Common;
using GarviTor.Manager;
using GarviTor.UI;
using GarviTor.UI.Common;

namespace GarviTor
{
    /// <summary>
    /// Holds no data of its own beyond the invocation lists of its public events, so all lasting
    /// effects land in the shared game objects and in subscribers. Handlers run synchronously
    /// inside OnReceiveMessage. An exception thrown by a handler therefore propagates out of
    /// OnReceiveMessage and skips whatever that case would have done after the call.
    /// </summary>
    public class MessageProcessor
    {
        //网络断开连接
        public event Delegate_Disconnect EvnOnDisconnect;
        //接收到服务器心跳包
        public event Delegate_ReceviePingPacket EvnOnReceivePing;
        //接收到服务器错误信息
        public event Delegate_LoginError EvnOnLoginError;
        //返回创建账号成功
        public event Delegate_CreateNewAccountSuccess EvnOnCreateNewAccountSuccess;
        //返回新角色为 新手角色
        public event Delegate_CreateNewCharacter EvnOnCreateNewCharacter;
        //返回创建错误到界面
        public event Delegate_CreateNewCharacterError EvnOnCreateNewCharacterError;
        //创建角色完成，回到登录界面
        public event Delegate_CharacterCreateDone EvnOnCharacterCreateDone;
        //GetCharacterInfo返回
        public event Delegate_GetCharacterInfo EvnOnGetCharacterInfo;
        //当前账号已经存在忽略信息
        public event Delegate_RegisterAccountExist EvnOnRegisterAccountExist;
        /// <summary>
        /// Arguments are the message text, the sender and the numeric chat type, in that order.
        /// </summary>
        public event Delegate_ReceiveChatMessage EvnOnReceiveChatMessage;
        /// <summary>
        /// Carries the voiceData bytes from a VoiceChatRequestData packet unchanged.
        /// </summary>
        public event Delegate_ReceiveVoiceGetData EvnOnReceiveVoiceGetData;
        /// <summary>
        /// Raised with the character info read from a LoadPlayer packet.
        /// </summary>
        public event Delegate_ReceiveLoadPlayerPacket EvnOnReceiveLoadPlayer;
        /// <summary>
        /// Arguments are the scene name and the entering character's info from PlayerEnterScene.
        /// </summary>
        public event Delegate_ReceivePlayerEnterScenePacket EvnOnReceivePlayerEnterScene;
        /// <summary>
        /// Receives movement only for packets that CharacterManager.IsValidSyncPacket accepts for
        /// their timestamp and character name; rejected packets vanish without notice.
        /// </summary>
        public event Delegate_ReceiveSyncCharacterMoveAttribute EvnOnReceiveSyncCharacterMoveAttribute;
        /// <summary>
        /// Passes the whole RoleSyncInfo from a SynCharacterMoveInfo packet.
        /// </summary>
        public event Delegate_ReceiveSyncCharacterMoveInfo EvnOnReceiveSyncCharacterMoveInfo;
        /// <summary>
        /// Passes the Hashtable of characters read from a LoadNPC packet.
        /// </summary>
        public event Delegate_ReceiveLoadNPC EvnOnReceiveLoadNPC;
        /// <summary>
        /// Raised by DeleteUnit packets with the unit's name string; the packet's integer is not
        /// used.
        /// </summary>
        public event Delegate_DeleteNPC EvnOnDeleteNPC;
        /// <summary>
        /// Arguments come from an UpdateSociety packet: name, flag byte and head icon string.
        /// </summary>
        public event Delegate_UpdateSociety EvnOnUpdateSociety;
        /// <summary>
        /// Passes the character name and the integer action code from SynCharacterAction.
        /// </summary>
        public event Delegate_ReceiveSyncCharacterActions EvnOnReceiveSyncCharacterActions;
        //改变主角 场景
        public event Delegate_ChiefRolePlayerSwitchScene EvnOnReceiveChiefRolePlayerSwitchScene;

        /// <summary>
        /// Raised for every parsed error packet, before and independently of the code-specific
        /// routing in the Error case, so it also sees codes that no other event handles.
        /// </summary>
        public event Delegate_Error EvnOnReceiveError;
        /// <summary>
        /// The five arguments are the five integers of an InsertDailyTask packet, in their read
        /// order.
        /// </summary>
        public event Delegate_ReceiveInsertDailyTask EvnOnReceiveInsertDailtTask;
        /// <summary>
        /// Passes the whole daily task packet for AskDailyTask replies.
        /// </summary>
        public event Delegate_AskAllDailyTaskRt EvnOnAskAllDailyTaskRt;
        /// <summary>
        /// Arguments are task ID, result and name, taken from a DoDailyTask reply.
        /// </summary>
        public event Delegate_ReceiveDoDailyTask EvnOnReceiveDoDailtTask;
        /// <summary>
        /// Receives the ResetDailyTask reply's integer and boolean.
        /// </summary>
        public event Delegate_ReceiveResetDailyTask EvnOnReceiveResetDailtTask;
        /// <summary>
        /// Raised only after the reconnect password from EnterLastScene has been stored on
        /// CharacterManager, so handlers can read it there.
        /// </summary>
        public event Delegate_EnterLastScene EvnOnEnterLastScene;

        //The event of server return dress information.
        public event Delegate_GetCreateRoleDressInfo EvnOnGetCheateRoleDressInfo;
        /// <summary>
        /// Arguments are the character ID string and the HouseInfo from a HouseInfoResponse.
        /// </summary>
        public event Delegate_OnReceiveSyncHouseInfo EvnOnReceiveSyncHouseInfo;

        /// <summary>
        /// Raised with money and gold, followed by the packet's nAddMoney and nAddGold, which land
        /// in the parameters named for friend money and friend gold.
        /// </summary>
        public event Delegate_OnReceiveRoleProperty EvnOnReceiveRoleProperty;
        /// <summary>
        /// Passes the society list from a SyncSocietyResponse.
        /// </summary>
        public event Delegate_ReceiveSyncSociety EvnOnReceiveSyncSociety;
        /// <summary>
        /// Carries the five fields of a WalletSlotNumber packet in declaration order.
        /// </summary>
        public event Delegate_OnReceiveWalletNum EvnOnReceiveWalletNum;
        /// <summary>
        /// Passes the whole WalletSlotChanged packet.
        /// </summary>
        public event Delegate_OnWalletSlotChanged EvnOnWalletSlotChanged;
        /// <summary>
        /// Raised by SynchAchievement packets with the full achievement packet.
        /// </summary>
        public event Delegate_AskAllAchievementRt EvnOnAskAllAchievementRt;
        /// <summary>
        /// Arguments are the achievement ID, the 64-bit get time and the extra parameter of a
        /// FinishAchievement packet.
        /// </summary>
        public event Delegate_FinishAchievement EvnOnFinishAchievement;
        /// <summary>
        /// Fed by AskMedalList replies. SynLastAchieve uses the same packet type but writes to
        /// AchievementManager instead of raising this event.
        /// </summary>
        public event Delegate_SynMedalInfo EvnOnSynMedalInfo;
        /// <summary>
        /// Passes the two strings of a SynPlayerTitle packet as name and title.
        /// </summary>
        public event Delegate_SynPlayerTitle EvnOnSynPlayerTitle;
        public event Delegate_OnRefreshSortList EvnOnRefreshSortList;
        /// <summary>
        /// SortInfo, SortSingleList and SortHistoryList replies share one packet type. They differ
        /// only in which of these three events they raise, so a handler knows the source only by
        /// the event it is attached to.
        /// </summary>
        public event Delegate_OnGetOneSortInfo EvnOnGetSortInfo;
        public event Delegate_OnGetSingelSortList EvnOnGetSingleSortList;
        public event Delegate_OnGetHistorySortList EvnOnGetHistorySortList;
        /// <summary>
        /// WalletAskPage and WalletSynchClient share a packet type; the first raises this event and
        /// the second raises EvnSynchWallet.
        /// </summary>
        public event Delegate_OnAskBackPackRt EvnOnAskBackPackRt;
        public event Delegate_OnSynchWallet EvnSynchWallet;

        /// <summary>
        /// Receives the single integer of a WalletSortMerge packet.
        /// </summary>
        public event Delegate_OnWalletSortMerge EvnWalletSortMerge;

        /// <summary>
        /// Land reward data, response counts and reward results each come from their own message
        /// type and reach these three events separately.
        /// </summary>
        public event Delegate_ReceiveSyncLandRewardData EvnOnReceiveSyncLandRewardData;
        /// <summary>
        /// Both integers of the response are cast to uint, so a negative value arrives as a large
        /// unsigned number; for example, -1 becomes 4294967295.
        /// </summary>
        public event Delegate_ReceiveLandRewardResponse EvnOnReceiveLandRewardResponse;
        public event Delegate_ReceiveLandRewardGetReward EvnOnRececiveLandRewardGetReward;
        /// <summary>
        /// Shop page replies and buy replies are passed on as whole packets.
        /// </summary>
        public event Delegate_OnAskShopGoodsRt EvnOnAskShopGoodsRt;
        public event Delegate_OnBuyShopStoreGoodsRt EvnOnBuyShopGoodsRt;
        /// <summary>
        /// Passes the greet list from a GreetTimeResponse.
        /// </summary>
        public event Delegate_OnReceiveGreetTimeData EvnOnReceiveGreetTimeData;
        /// <summary>
        /// Arguments are the three integers and the string of a GreetDoResponse packet, in order.
        /// </summary>
        public event Delegate_ReceiveDoGreetResponse EvnOnReceiveDoGreetResponse;
        
        /// <summary>
        /// Mail list replies go here when m_bFriend is not 1. Replies with m_bFriend equal to 1 go
        /// to EvnOnReadFriendMailPageRt instead.
        /// </summary>
        public event Delegate_OnReadMailPageRt EvnOnReadMailPageRt;
        public event Delegate_OnReadFriendMailPageRt EvnOnReadFriendMailPageRt;
        /// <summary>
        /// Passes the maze list from an EnterMazeResponse.
        /// </summary>
        public event Delegate_OnReceiveMazeInfo EvnOnReceiveMazeInfo;
        /// <summary>
        /// Arguments are the three integers of a MazeCostResponse, in order.
        /// </summary>
        public event Delegate_OnReceiveMazeCost EvnOnReceiveMazeCost;
        /// <summary>
        /// Raised only for maze results whose nSortID is 1 or 2, while the result UI opens for
        /// every sort ID.
        /// </summary>
        public event Delegate_OnReceiveMazeDone EvnOnReceiveMazeDone;
        /// <summary>
        /// Receives the single integer of a MazeOpenChestResponse.
        /// </summary>
        public event Delegate_OnReceiveMazeOpenChest EvnOnReceiveMazeOpenChest;
        /// <summary>
        /// Each of these three events carries the CharacterInfo from its own dress reply type.
        /// </summary>
        public event Delegate_OnReceiveSaidServantDressInfo EvnOnReceiveSaidServantDressInfo;
        public event Delegate_OnReceiveHostDressInfo EvnOnReceiveHostDressInfo;
        public event Delegate_OnReceiveSaidServantChangSuitInfo EvnOnReceiveSaidServantChangeSuitInfo;
        /// <summary>
        /// Receives the two integers of ActiveRefreshBox as result and position.
        /// </summary>
        public event Delegate_OnRefreshActiveBox EvnOnRefreshActiveBox;
        /// <summary>
        /// The first event passes the whole scene open list, the second a single refreshed entry.
        /// </summary>
        public event Delegate_OnReceiveSceneOpenList EvnOnReceiveSceneOpenList;
        public event Delegate_OnReceiveRefreshSceneOpen EvnOnReceiveRefreshSceneOpen;
        /// <summary>
        /// Raised with an ItemInfo assembled in OnReceiveMessage from the reply's string and
        /// integer. The object is built only when a handler is attached.
        /// </summary>
        public event Delegate_OnReceiveItemInfo EvnOnReceiveItemInfo;
        /// <summary>
        /// Raised from VoiceChat packets of type 2 with the voice URL, after that URL has been
        /// stored on ChiefPlayerInfo.
        /// </summary>
        public event Delegate_OnReceiveSelfHouseMessage EvnOnReceiveSelfHouseMessage;
        /// <summary>
        /// TearOfFamousBrand replies give name with flag, name alone for focus and cancel, and name
        /// with result for finish.
        /// </summary>
        public event Delegate_OnReceiveTearOfFamousBrand EvnOnReceiveTearOfFamousBrand;
        public event Delegate_OnReceiveTearOfFamousBrandFocus EvnOnReceiveTearOfFamousBrandFocus;
        public event Delegate_OnReceiveTearOfFamousBrandCancelFocus EvnOnReceiveTearOfFamousBrandCancelFocus;
        public event Delegate_OnReceiveTearOfFamousBrandFinish EvnOnReceiveTearOfFamousBrandFinish;
        /// <summary>
        /// Several of the TOFB events are raised by both a normal and a BossMode message type, so
        /// handlers cannot tell those two sources apart.
        /// </summary>
        public event Delegate_OnGetTOFBActivityBoardcastPlayerEnterHouse EvnOnReceiveTOFBActivityBoardcastPlayerEnterHouse;
        public event Delegate_OnGetTOFBActivityBoardcastPlayerExitHouse EvnOnReceiveTOFBActivityBoardcastPlayerExitHouse;
        public event Delegate_OnGetTOFBActivityBoardcastCampChanged EvnOnReceiveTOFBActivityBoardcastCampChanged;
        /// <summary>
        /// Receives the house ID and the list of generated chest indexes from a
        /// TOFBActivityGenerateChest packet.
        /// </summary>
        public event Delegate_OnGetTOFBActivityBoardcastGeneratChest EvnOnReceiveTOFBACtivityBoardcastGeneratedChest;
        /// <summary>
        /// Raised by TOFBActivityDetroyChest packets; see the delegate for how the packet's
        /// integers are reordered.
        /// </summary>
        public event Delegate_OngetTOFBActivityBoardcastDestroyChest EvnOnReceiveTOFBActivityBoardcastDestroyChest;
        public event Delegate_OnGetTOFBActivityBoardcastTearPlayer EvnOnReceiveTOFBActivityBoardcastTearPlayer;
        public event Delegate_OnGetTOFBActivityBossModeBoardcastTearPlayer EvnOnReceiveTOFBActivityBossModeBoardcastTearPlayer;
        public event Delegate_OnGetTOFBActivityBoardcastMatchStop EvnOnReceiveTOFBActivityBoardcastMatchStop;
        /// <summary>
        /// Raised by both TOFBActivityHouseStateChange and TOFBActivityBossModeHouseStateChange.
        /// </summary>
        public event Delegate_OnGetTOFBActivityBoardcastHouseStateChange EvnOnReceiveTOFBActivityBoardcastHouseStateChanged;
        /// <summary>
        /// Raised by both the normal and the BossMode cool-down message types.
        /// </summary>
        public event Delegate_OnGetTOFBActivityBoardcastMatchCoolDown EvnOnReceiveTOFBActivityBoardcastMatchCoolDown;
        public event Delegate_OnGetTOFBActivityIsOpen EvnOnGetTOFBActivityIsOpen;
        public event Delegate_OnGetTOFBBossModeActivityIsOpen EvnOnGetTOFBBossModeActivityIsOpen;
        /// <summary>
        /// Receives four counts from TOFBActivityRefreshCampPlayerCount: red and blue current
        /// counts, then red and blue totals.
        /// </summary>
        public event Delegate_OnGetTOFBActivityBoardcastCampPlayerCount EvnOnGetCampPlayerCount;
        public event Delegate_OnGetTOFBActivityGetHouseState EvnTOFBOnGetHouseState;
        /// <summary>
        /// Raised with the role state, four integer parameters and the player list of a
        /// TOFBActivityRequestRoleAndHouseState reply.
        /// </summary>
        public event Delegate_OnGetTOFBActivityGetRoleAndHouseState EvnTOFBOnGetRoleAndHouseState;
        public event Delegate_OnGetTOFBActivityGetPlayerHistory EvnTOFBOnGetPlayerHistory;
        /// <summary>
        /// Raised by both the normal and the BossMode not-enough-player message types.
        /// </summary>
        public event Delegate_OnGetTOFBActivityBoardcastNoEnoughPlayer EvnTOFBNoEnoughPlayer;
        /// <summary>
        /// Raised with no arguments once the empty MatchOver packet parses.
        /// </summary>
        public event Delegate_OnGetTOFBActivityBoardcastMatchOver EvnTOFBMatchOver;
        public event Delegate_OnGetTOFBIsPlayerInActivity EvnTOFBIsPlayerInActivity;
        /// <summary>
        /// Both chat room list events use the same packet type, and its nParameter1 and nParameter2
        /// arrive as page index and total.
        /// </summary>
        public event Delegate_OnGetChatRoomPlayerInfo EvnOnGetChatRoomPlayerInfo;
        public event Delegate_OnGetChatRoomFriendInfo EvnOnGetChatRoomFriendInfo;
        /// <summary>
        /// Arguments are the packet's two strings followed by its integer, matching player name,
        /// head icon name and sex type ID.
        /// </summary>
        public event Delegate_OnGetChatRoomInvite EvnOnGetChatRoomInvite;
        public event Delegate_OnGetChatRoomResponseInvite EvnOnGetChatRoomResponseInvite;
        public event Delegate_OnGetChatRoomPlayerSuitInfo EvnOnGetChatRoomPlayerSuitInfo;
        public event Delegate_OnGetChatRoomInvitePlayerSuitInfo EvnOnGetChatRoomInvitePlayerSuitInfo;
        /// <summary>
        /// Passes the friend list plus the packet's three parameters as page index, total friends
        /// and online count.
        /// </summary>
        public event Delegate_OnGetFeiendInfo EvnOnGetFriendInfo;
        /// <summary>
        /// The bool is true only when the reply integer equals exactly 1; 0, 2 or any other value
        /// give false.
        /// </summary>
        public event Delegate_OnGetIsChiefPlayerFriend EvnOnGetIsChiefPlayerFriend;
        /// <summary>
        /// Raised with no arguments; the string read from the SocietyDelFriend packet is not passed
        /// on.
        /// </summary>
        public event Delegate_OnDelFriend EvnOnDelFriend;
        /// <summary>
        /// Receives both integers of an OnPlayLHJ reply.
        /// </summary>
        public event Delegate_OnPlayLHJ EvnOnplayLHJ;
        /// <summary>
        /// Receives the single integer of OnGetAllMoneyLHJ.
        /// </summary>
        public event Delegate_OnGetAllMoneyLHJ EvnOnGetAllMoneyLHJ;

        /// <summary>
        /// Raised only while the chat room scene is loaded, for a type-0 voice from another sender
        /// that has just been queued for download.
        /// </summary>
        public event Delegate_OnChatroomReceiveVoice EvnOnChatroomReceiveVoice;
        /// <summary>
        /// Receives the integer from a TipinfoFriendRead packet.
        /// </summary>
        public event Delegate_TipinfoFriendRead EvnTipinfoFriendRead;
        /// <summary>
        /// Receives the first SGJ value and a score array that may be null; see the OnPlaySGJ case
        /// for how the array is cut.
        /// </summary>
        public event Delegate_OnPlaySGJ EvnOnplaySGJ;
        public event Delegate_OnGetAllMoneySGJ EvnOnGetAllMoneySGJ;

        /// <summary>
        /// Receives the movie info together with the packet's extra integer.
        /// </summary>
        public event Delegate_OnGetMovieInfo EvnOnGetMovieInfo;
        /// <summary>
        /// Exit and start play are empty packets and raise their events with no arguments.
        /// </summary>
        public event Delegate_OnExitCinema EvnOnExitCinema;
        public event Delegate_OnStartPlayMovie EvnOnStartPlayMovie;
        /// <summary>
        /// Receives the three integers of an EnterCinema reply: success, state and seek.
        /// </summary>
        public event Delegate_OnEnterCinema EvnOnEnterCinema;
        public event Delegate_OnGetShopGoodsInfoResponse EvnOnGetShopGoodsInfoResponse;
        /// <summary>
        /// Clothes replies also pass paging and selection fields. The plain shop reply uses the
        /// same packet type but sends only the goods list.
        /// </summary>
        public event Delegate_OnGetShopGoodsClothesInfoResponse EvnOnGetShopGoodsClothesInfoResponse;
        /// <summary>
        /// The cinema invite events use the same packet types and argument order as the chat room
        /// invite events.
        /// </summary>
        public event Delegate_OnGetCinemaInvite EvnOnGetCinemaInvite;
        public event Delegate_OnGetCinemaResponseInvite EvnOnGetCinemaResponseInvite;
        public event Delegate_OnGetCinemaInvitePlayerSuitInfo EvnOnGetCinemaInvitePlayerSuitInfo;
        public event Delegate_OnGetCinemaPlayerSuitInfo EvnOnGetCinemaPlayerSuitInfo;

        /// <summary>
        /// Passes the ad movie list from GetAdMovieInfo.
        /// </summary>
        public event Delegate_OnGetAdMovieInfo EvnOnGetAdMovieInfo;
        /// <summary>
        /// Receives the seek integer of a RePlayOnReturn packet.
        /// </summary>
        public event Delegate_ReplayOnReturn EvnReplayOnReturn;
        /// <summary>
        /// Passes the preview list together with its seek value.
        /// </summary>
        public event Delegate_OnGetMoviePreview EvnOnGetMoviePreview;
        public event Delegate_OnGetShopCharacterAnimation EvnOnGetShopCharacterAnimation;

        #region Delegate
        /// <summary>
        /// These delegate types are nested in MessageProcessor, so outside code refers to them as
        /// MessageProcessor.Delegate_ names. Changing a signature here changes every subscriber as
        /// well as the matching invocation in OnReceiveMessage.
        /// </summary>
        public delegate void Delegate_Disconnect();
        public delegate void Delegate_ReceviePingPacket(ulong time);
        public delegate void Delegate_LoginError(string strErrorMessage);
        public delegate void Delegate_CreateNewAccountSuccess(string strUserName, string strPassword);
        public delegate void Delegate_CreateNewCharacter();
        public delegate void Delegate_CreateNewCharacterError(string strErrorMessage);
        public delegate void Delegate_CharacterCreateDone();
        public delegate void Delegate_GetCharacterInfo(CharacterInfo info);
        public delegate void Delegate_RegisterAccountExist(string strErrorMessage);
        public delegate void Delegate_ReceiveChatMessage(string strText, string strSender, uint nType);
        public delegate void Delegate_ReceiveVoiceChatMessage(string strSender, uint nType, uint nChatID, uint length);
        public delegate void Delegate_ReceiveVoiceGetData(Byte[] data);
        public delegate void Delegate_ReceiveLoadPlayerPacket(CharacterInfo info);
        public delegate void Delegate_ReceivePlayerEnterScenePacket(string strSceneName, CharacterInfo info);
        /// <summary>
        /// The Vector3 named vSpeed is filled from the packet's position fields fPosX, fPosY and
        /// fPosZ. The Quaternion is filled from fRotateX, fRotateY, fRotateZ and fRotateW in x, y,
        /// z, w order.
        /// </summary>
        public delegate void Delegate_ReceiveSyncCharacterMoveAttribute(string strCharacterName, UnityEngine.Vector3 vSpeed, UnityEngine.Quaternion vLookAtPoint, float fForwardValue, float fTurnValue, float fJumpValue, float fJumpLegValue, Boolean bChouch, Boolean bOnGround);
        public delegate void Delegate_ReceiveSyncCharacterMoveInfo(RoleSyncInfo info);
        public delegate void Delegate_ReceiveLoadNPC(Hashtable htblNPC);
        public delegate void Delegate_ChiefRolePlayerSwitchScene(string strSceneName);
        public delegate void Delegate_DeleteNPC(string strCharacterName);
        /// <summary>
        /// The flag is passed as the raw byte from the packet.
        /// </summary>
        public delegate void Delegate_UpdateSociety(string strName, byte flag, string strIcon);
        public delegate void Delegate_ReceiveSyncCharacterActions(string strCharacterName, int iActionCode);
        public delegate void Delegate_Error(string strError);
        public delegate void Delegate_ReceiveInsertDailyTask(int iDailyTaskID, int iCurrentCount, int nextTime, int rewardGold, int cdTime);
        public delegate void Delegate_AskAllDailyTaskRt(NetPkt_SDailyTaskInfo pkt);
        public delegate void Delegate_ReceiveDoDailyTask(int taskID, int nResult, string strName);
        public delegate void Delegate_ReceiveResetDailyTask(int idailyTaskID, bool success);
        public delegate void Delegate_EnterLastScene(CharacterInfo info);
        public delegate void Delegate_OnGetAllMoneyLHJ(int nAllMoney);

        public delegate void Delegate_GetCreateRoleDressInfo(List<CharacterDressInfo> arrayDressInfo, List<CharacterHeadIcon> arrayHeadIcon);
        public delegate void Delegate_OnReceiveSyncHouseInfo(string strCharacterID, HouseInfo info);
        /// <summary>
        /// The third and fourth parameters receive the packet's nAddMoney and nAddGold.
        /// </summary>
        public delegate void Delegate_OnReceiveRoleProperty(int nnMoney, int nnGold, int nnFriendMoney, int nnFriendGold);
        public delegate void Delegate_ReceiveSyncSociety(List<SocietyInfo> array);
        public delegate void Delegate_OnReceiveWalletNum(byte btBuddy, byte btWallet, byte btInfoNum, int nSlot, uint nNumber);
        public delegate void Delegate_OnWalletSlotChanged(NetPacket_WalletSlotChanged pkt);
        public delegate void Delegate_OnSynchWallet(NetPacket_WalletSynchClient pkt);
        public delegate void Delegate_AskAllAchievementRt(NetPkt_SAchievementInfo pkt);
        /// <summary>
        /// nGetTime is the 64-bit get time taken directly from the packet.
        /// </summary>
        public delegate void Delegate_FinishAchievement(uint nTaskId, UInt64 nGetTime, uint dwParameter);
        public delegate void Delegate_SynMedalInfo(NetPacket_SynchMedalInfo pkt);
        public delegate void Delegate_SynPlayerTitle(string strName, string strTitle);
        public delegate void Delegate_OnRefreshSortList(NetPaket_SortListInfo pkt);
        public delegate void Delegate_OnGetOneSortInfo(NetPacket_GetSortInfo pkt);
        public delegate void Delegate_OnGetSingelSortList(NetPacket_GetSortInfo pkt);
        public delegate void Delegate_OnGetHistorySortList(NetPacket_GetSortInfo pkt);
        public delegate void Delegate_OnAskBackPackRt(NetPacket_WalletSynchClient pkt);

        public delegate void Delegate_OnWalletSortMerge(int nValue);
        /// <summary>
        /// Both values are cast from the packet's signed integers before the call.
        /// </summary>
        public delegate void Delegate_ReceiveLandRewardResponse(uint count, uint getFlag);
        public delegate void Delegate_ReceiveSyncLandRewardData(LandRewardMonthInfo info);
        public delegate void Delegate_ReceiveLandRewardGetReward(int flag, int reward);



        public delegate void Delegate_OnBuyShopStoreGoodsRt(NetPacket_StoreBuy pkt);
        public delegate void Delegate_OnAskShopGoodsRt(NetPacket_AskShopGoodsRt pkt);
        public delegate void Delegate_OnReceiveGreetTimeData(List<SGreetInfo> arrayData);
        public delegate void Delegate_ReceiveDoGreetResponse(int successed, int countOfgreet, int gold, string name);

        public delegate void Delegate_OnReadMailPageRt(NetPacket_MailList pkt);
        public delegate void Delegate_OnReadFriendMailPageRt(NetPacket_MailList pkt);

        public delegate void Delegate_OnReceiveMazeInfo(List<SMazeInfo> arrayInfo);
        public delegate void Delegate_OnReceiveMazeCost(int result, int nErrorCode, int nGold);
        /// <summary>
        /// Uses the same result info object that is handed to the GameResult UI in the same case.
        /// </summary>
        public delegate void Delegate_OnReceiveMazeDone(GarviTor.UI.UI_GameResult_Info sResult);
        public delegate void Delegate_OnReceiveMazeOpenChest(int nRewardMoney);

        public delegate void Delegate_OnReceiveSaidServantDressInfo(CharacterInfo info);
        public delegate void Delegate_OnReceiveHostDressInfo(CharacterInfo info);
        public delegate void Delegate_OnReceiveSaidServantChangSuitInfo(CharacterInfo info);

        public delegate void Delegate_OnRefreshActiveBox(int nResult, int nPos);
        public delegate void Delegate_OnReceiveSceneOpenList(SceneOpenList sceneOpenList);
        public delegate void Delegate_OnReceiveRefreshSceneOpen(SceneOpenInfo sceneOpenInfo);
        public delegate void Delegate_OnReceiveItemInfo(ItemInfo info);
        public delegate void Delegate_OnReceiveSelfHouseMessage(string strURL);
        public delegate void Delegate_OnReceiveTearOfFamousBrand(string strCharacterName, int nFlag);
        public delegate void Delegate_OnReceiveTearOfFamousBrandFocus(string strCharacterName);
        public delegate void Delegate_OnReceiveTearOfFamousBrandCancelFocus(string strCharacterName);
        public delegate void Delegate_OnReceiveTearOfFamousBrandFinish(string strCharacterName, int nResult);
        public delegate void Delegate_OnGetTOFBActivityBoardcastCampChanged(List<TofbPlayerInfo> arrayPlayerInfo);
        public delegate void Delegate_OnGetTOFBActivityBoardcastGeneratChest(uint houseID, List<uint> generatedChestIndex);
        /// <summary>
        /// Packet order and parameter order differ: deleteIndex is the packet's first integer,
        /// genIndex its third and nGetBuffer its second.
        /// </summary>
        public delegate void Delegate_OngetTOFBActivityBoardcastDestroyChest(int deleteIndex, int genIndex, int nGetBuffer, String strPlayerName);
        public delegate void Delegate_OnGetTOFBActivityBoardcastTearPlayer(string player1, string player2);
        public delegate void Delegate_OnGetTOFBActivityBossModeBoardcastTearPlayer(int nResultCode,int nBossLife,string strPlayer1, string strPlayer2);
        public delegate void Delegate_OnGetTOFBActivityBoardcastMatchStop(List<TofbPlayerInfo> arrayPlayerInfo, int nWinnerCampID);
        public delegate void Delegate_OnGetTOFBActivityBoardcastPlayerEnterHouse(int nHouseID);
        public delegate void Delegate_OnGetTOFBActivityBoardcastPlayerExitHouse(TofbPlayerInfo pkt);
        public delegate void Delegate_OnGetTOFBActivityBoardcastHouseStateChange(int nHouseID, int nPlayerCount, int nMaxPlayerCount, int nStateCode, string strPlayerName);
        public delegate void Delegate_OnGetTOFBActivityBoardcastMatchCoolDown(int nTime);
        public delegate void Delegate_OnGetTOFBActivityIsOpen(int nIsOpen);
        public delegate void Delegate_OnGetTOFBBossModeActivityIsOpen(int nIsOpen);
        public delegate void Delegate_OnGetTOFBActivityBoardcastCampPlayerCount(int nRedCampCount, int nBlueCampCount, int nRedCampTotalCount, int nBlueCampTotalCount);
        public delegate void Delegate_OnGetTOFBActivityGetHouseState(List<TofbPlayerInfo> arrayPlayerInfo);
        /// <summary>
        /// nP1 to nP4 are the packet's nParameter1 to nParameter4, in order.
        /// </summary>
        public delegate void Delegate_OnGetTOFBActivityGetRoleAndHouseState(UInt32 nRoleState, int nP1, int nP2, int nP3, int nP4, List<TofbPlayerInfo> arrayPlayerInfo);
        public delegate void Delegate_OnGetTOFBActivityGetPlayerHistory(int nParameter, List<TofbPlayerInfo> arrayPlayerInfo);
        public delegate void Delegate_OnGetTOFBActivityBoardcastNoEnoughPlayer(int nCount);
        public delegate void Delegate_OnGetTOFBActivityBoardcastMatchOver();
        public delegate void Delegate_OnGetTOFBIsPlayerInActivity(int isInActivity);
        public delegate void Delegate_OnGetChatRoomPlayerInfo(List<ChatPlayerInfo> arrayPlayerInfo, int nPageIndex, int nTotalPlayers);
        public delegate void Delegate_OnGetChatRoomFriendInfo(List<ChatPlayerInfo> arrayFriendInfo, int nPageIndex, int nTotalFriends);
        public delegate void Delegate_OnGetChatRoomInvite(string strPlayerName, string strHeadIconName, int nSexTypeID);
        public delegate void Delegate_OnGetChatRoomResponseInvite(int nStateCode, string strPlayerName);
        public delegate void Delegate_OnGetChatRoomPlayerSuitInfo(List<CharacterInfo> arrayPlayerSuitInfo);
        public delegate void Delegate_OnGetChatRoomInvitePlayerSuitInfo(CharacterInfo playerInfo);
        public delegate void Delegate_OnGetFeiendInfo(List<SocietyInfo> arrayFriendInfo, int nPageIndex, int nTotalFriends, int nOnlineFriendCount);
        public delegate void Delegate_OnGetIsChiefPlayerFriend(bool value, string strFriendName);
        public delegate void Delegate_OnDelFriend();
        public delegate void Delegate_OnPlayLHJ(int nValue, int nScore);

        public delegate void Delegate_OnChatroomReceiveVoice(string strName);
        public delegate void Delegate_TipinfoFriendRead(int nValue);
        /// <summary>
        /// nScore is null when the packet holds no score before its first -1 marker or its end.
        /// </summary>
        public delegate void Delegate_OnPlaySGJ(int nValue, int[] nScore);
        public delegate void Delegate_OnGetAllMoneySGJ(int nAllMoney);

        public delegate void Delegate_OnGetMovieInfo(MovieInfo info, int nvalue);
        public delegate void Delegate_OnExitCinema();
        public delegate void Delegate_OnStartPlayMovie();
        public delegate void Delegate_OnEnterCinema(int nSuccess, int nState, int nSeek);
        public delegate void Delegate_OnGetShopGoodsInfoResponse(List<StoreGoodsAttribute> arrayGoodsInfo);
        /// <summary>
        /// uPageIndex and uTotalCount come from the packet's pageIndex and totalCount fields.
        /// </summary>
        public delegate void Delegate_OnGetShopGoodsClothesInfoResponse(uint uPageIndex, uint uTotalCount, int nSelectedGoodsID, int nSelectedCategoryID, List<StoreGoodsAttribute> arrayGoodsInfo);
        public delegate void Delegate_OnGetCinemaInvite(string strPlayerName, string strHeadIconName, int nSexTypeID);
        public delegate void Delegate_OnGetCinemaResponseInvite(int nStateCode, string strPlayerName);
        public delegate void Delegate_OnGetCinemaInvitePlayerSuitInfo(CharacterInfo playerInfo);
        public delegate void Delegate_OnGetCinemaPlayerSuitInfo(List<CharacterInfo> arrayPlayerSuitInfo);

        public delegate void Delegate_OnGetAdMovieInfo(List<AdMovieInfo> arrayAdMovieInfo);
        public delegate void Delegate_ReplayOnReturn(int nSeek);
        public delegate void Delegate_OnGetMoviePreview(List<MovieInfo> MoviePreview, int nSeek);
        public delegate void Delegate_OnGetShopCharacterAnimation(string strParameter);
        #endregion



        /// <summary>
        /// Must run before any message is handled, since it adds OnReceiveMessage to the static
        /// ReceiveMessageQueue event. Each call adds another subscription, so calling it twice
        /// would dispatch every message twice. Nothing in this class removes the subscription.
        /// </summary>
        public void Initialize()
        {
            ReceiveMessageQueue.EvnOnReceiveMessageFromServer += new Delegate_ReceiveMessageFromServer(OnReceiveMessage);
        }     

        public void ProcessPacket_MergedPacket(UInt16 uMsgType, byte[] data)
        {

        }		

		/// <summary>
		/// Handles every server message. uMsgType selects the case and data holds that message's
		/// payload. A reading case parses one packet, checks the matching event for subscribers
		/// before raising it, and otherwise updates shared game state or opens UI. Message types
		/// without a case fall to default, and payloads whose OnRead returns false stop the case
		/// there.
		/// </summary>
		public void OnReceiveMessage(UInt16 uMsgType, byte[] data)
		{
			// The raw 16-bit type is cast to the enum without validation; a value matching no
			// member simply reaches default.
			NetPacketDef eType = (NetPacketDef)uMsgType;
			// A single SerialStream wraps the payload. Only the selected case reads from it, and
			// payload-free cases such as Disconnect never touch it.
			SerialStream stream = new SerialStream(data);

			switch(eType)
			{
				//服务端断开连接
				case NetPacketDef.Disconnect:
					// Each event is null-checked before it is invoked, because raising an event
					// with no subscribers would throw a NullReferenceException.
					if(EvnOnDisconnect != null)
					{
						EvnOnDisconnect();
					}
					break;
				//合并包
				case NetPacketDef.MergedPacket:
					break;
				//服务端的心跳包
				case NetPacketDef.Ping:
					// The ping handler measures round-trip delay, feeds half of it to the server
					// clock, then tracks how stable the clock has become.
					NetPacket_Ping pkPing = new NetPacket_Ping();
					if(pkPing.OnRead(stream))
					{
						// The server time is captured before the update so the jump caused by this
						// ping can be measured afterwards.
						DateTime serverTime = Game.Instance().GetServerTime();
						long now = DateTime.Now.Ticks;
						// m_nClientTime is treated as a DateTime tick count on the client clock.
						// The difference is the round trip in 100-nanosecond ticks; for example,
						// 5,000,000 ticks is 500 ms.
						long tDelayTime = now - (long)pkPing.m_nClientTime;
						TimeSpan spDelayTime = new TimeSpan(tDelayTime);
						
						// DelayTime holds the full round trip in milliseconds.
						Game.Instance().DelayTime = spDelayTime.TotalMilliseconds;
						// Half the round trip is passed as the one-way delay estimate; with a 500
						// ms round trip, UpdateServerTime receives 250.
						Game.Instance().UpdateServerTime(pkPing.m_nServerTime, (UInt64)(spDelayTime.TotalMilliseconds / 2));

						DateTime realServerTime = Game.Instance().GetServerTime();
						// This is the change the update made to the server time, in ticks.
						TimeSpan spDeltaTime = new TimeSpan(realServerTime.Ticks - serverTime.Ticks);
						
						// A correction under one second extends the calibration streak, and one
						// second or more resets it to 0. A negative correction also counts as
						// under one second because TotalSeconds is signed.
						if(spDeltaTime.TotalSeconds<1)
						{
							Game.Instance().CalibrationCount++;
						}
						else
						{
							Game.Instance().CalibrationCount=0;
						}

						if(EvnOnReceivePing != null)
						{
							// The packet's server time is cast to UInt64 for the event argument.
							EvnOnReceivePing((UInt64)pkPing.m_nServerTime);
						}
					}
					break;
				case NetPacketDef.VerifyVersion:
					NetPacket_IntIntString pkVerifyVersion = new NetPacket_IntIntString();
					if(pkVerifyVersion.OnRead(stream))
					{
                        string message = string.Empty;
                        // Only the packet's second integer is compared. A value below
                        // VersionDefine.c_nNetProtocolVersion selects the first string, and an
                        // equal or higher one selects the second.
                        if (pkVerifyVersion.nSecond < VersionDefine.c_nNetProtocolVersion)
                            message = "Server_Ver_Low_Test_Ver";
                        else
                            message = "Server_Ver_OK";

                        // Both outcomes go through EvnOnLoginError, so login handlers also receive
                        // the Server_Ver_OK string.
                        if (EvnOnLoginError != null)
                        {
                            EvnOnLoginError(message);
                        }
                    }
					break;
				case NetPacketDef.LoginServer:
                        // The four strings of the login reply are parsed but not stored; a
                        // successful parse alone triggers the follow-up send.
                        NetPacket_4String packetLoginServer = new NetPacket_4String();
                        if (packetLoginServer.OnRead(stream))
                        {
                            // Sends a NetPacket_Int built only from the TimePrision_Attack packet
                            // type; no integer value is set on it here.
                            NetPacket_Int askRedPoint = new NetPacket_Int((ushort)NetPacketDef.TimePrision_Attack);
                            Game.Instance().SendPacket(askRedPoint);

                        }
                        break;
                case NetPacketDef.NewbieComic:
                        // NewbieComic carries nothing that is read; its arrival alone raises the
                        // event.
                        if (EvnOnCreateNewCharacter != null)
                            EvnOnCreateNewCharacter();
                        break;
				case NetPacketDef.CreateNewAccount:
					NetPacket_IntStringString pkCreateNewAccount = new NetPacket_IntStringString();
					if(pkCreateNewAccount.OnRead(stream))
					{
						// Only the value 1 raises the success event, passing the two strings as
						// user name and password.
						if(pkCreateNewAccount.nValue == 1)
                        {
                            if (EvnOnCreateNewAccountSuccess != null)
                            {
                                EvnOnCreateNewAccountSuccess(pkCreateNewAccount.strFirst, pkCreateNewAccount.strSecond);
                            }
                        }
					}
					break;
				case NetPacketDef.UpdateAuthToken:
					NetPacket_3String pkUpdateAuthToken = new NetPacket_3String();
					// Only the third of the three strings is used; the first two are parsed and
					// discarded.
					if(pkUpdateAuthToken.OnRead(stream))
					{
						//反回的CharacterID 作为角色的昵称
						Game.Instance().CharacterManager.PlayerInfo.NickName = pkUpdateAuthToken.strThird;
					}
					break;
				case NetPacketDef.Error:
					// Error packets pair a code integer with a message string; the string is what
					// every handler below shows or forwards.
					NetPacket_IntString pkError = new NetPacket_IntString();
					if(pkError.OnRead(stream))
					{
						if(EvnOnReceiveError!=null)
						{
							EvnOnReceiveError(pkError.strValue);
						}
						// The sign bit marks a coded error. nValue & int.MinValue keeps only bit
						// 31, and nValue & int.MaxValue keeps the low 31 bits as the code. For
						// example, int.MinValue | 2, which is -2147483646, gives code 2.
						// Non-negative values skip all routing below and reach only
						// EvnOnReceiveError.
						if((pkError.nValue & int.MinValue) == int.MinValue)
						{
							// Code 2 forwards the message text to the login error event.
							if((pkError.nValue & int.MaxValue) == 2)
							{
								if(EvnOnLoginError != null)
								{
									EvnOnLoginError(pkError.strValue);
								}
							}
                            // Code 16 hands the message text to Game.OnNetCutError.
                            if ((pkError.nValue & int.MaxValue) == 16)
							{
								Game.Instance().OnNetCutError(pkError.strValue);
							}
							//显示限制区域提示
							if((pkError.nValue & int.MaxValue) == 19)
							{
								// Code 19 shows the message in a 3D message box with an ok button,
								// but only once a UI controller exists.
								if (Game.Instance().UIManager.Controller != null)
									Game.Instance().UIManager.Controller.OpenUI(UI.UIType.UIT_MessageBoxCtrl3D_2, new GarviTor.UI.Common.UI_MessageBos_Parameter(pkError.strValue,"ok",null, null, 0, 0,false), null);
							}
						}
						// The same sign-bit test is repeated for codes 6 and 7. Because the codes
						// differ, at most one branch across both blocks runs for any packet.
						if((pkError.nValue & int.MinValue) == int.MinValue)
						{
							if((pkError.nValue & int.MaxValue) == 6)
							{
								if(EvnOnRegisterAccountExist != null)
								{
									EvnOnRegisterAccountExist(pkError.strValue);
								}
							}
							
							if((pkError.nValue & int.MaxValue) == 7)
							{
								if(EvnOnCreateNewCharacterError != null)
								{
									EvnOnCreateNewCharacterError(pkError.strValue);
								}
							}
						}
					}
					break;
				case NetPacketDef.CreateNewCharacter:
					NetPacket_CharacterInfo pkCreateNewCharacter = new NetPacket_CharacterInfo();
					// The parsed character info is not used; a successful read alone marks
					// character creation as done.
					if(pkCreateNewCharacter.OnRead(stream))
					{						
						if(EvnOnCharacterCreateDone != null)
						{
							EvnOnCharacterCreateDone();
						}
					}

					break;
				case NetPacketDef.GetCharacterInfo:
					NetPacket_CharacterInfo pkGetCharacterInfo = new NetPacket_CharacterInfo();
					if(pkGetCharacterInfo.OnRead(stream))
					{
						// nResult 0 is the only value that lets the character info through.
						if(pkGetCharacterInfo.nResult==0)
						{
							if(EvnOnGetCharacterInfo != null)
							{
								EvnOnGetCharacterInfo(pkGetCharacterInfo.characterInfo);
							}
						}
					}
					break;
				case NetPacketDef.GetPlayerSelfInfo:
					NetPacket_PlayerSelfInfo pkPlayerSelfInfo = new NetPacket_PlayerSelfInfo();
					if(pkPlayerSelfInfo.OnRead(stream))
					{
						// m_nSelf equal to 1 stores the info as the local player's own, with no
						// UI. Any other value stores it as another player's info and then opens
						// the other-player UI, so the stored value is already set when that UI
						// opens.
						if(pkPlayerSelfInfo.m_nSelf == 1)
						{
							Game.Instance().CharacterManager.selfCharacterInfo = pkPlayerSelfInfo.characterInfo;
						}
						else
						{
							Game.Instance().CharacterManager.otherselfCharacterInfo = pkPlayerSelfInfo.characterInfo;
							Game.Instance().UIController.OpenUI(UI.UIType.UIT_OtherPlayerInfo, null, null);
						}
					}
					break;
				case NetPacketDef.SynLastAchieve:
					NetPacket_SynchMedalInfo pkSynLastAchieve = new NetPacket_SynchMedalInfo();
					if(pkSynLastAchieve.OnRead(stream))
					{
						// Overwrites m_vLastOhterAhcievelist with the packet's m_vAchievement
						// instead of adding to it.
						Game.Instance().AchievementManager.m_vLastOhterAhcievelist = pkSynLastAchieve.m_vAchievement;
					}
					break;
				case NetPacketDef.GetPlayerSelHomeInfo:
					NetPacket_GetPlayerSelHomeInfo pkSelHomeInfo = new NetPacket_GetPlayerSelHomeInfo();
					if(pkSelHomeInfo.OnRead(stream))
					{
						// Home info arrives in several packets, each adding the first entry of its
						// vShengList to CharacterManager's list. m_nEnd equal to 1 marks the last
						// packet and opens the select-home UI once the list is complete. Each
						// packet is expected to hold at least one entry, since index 0 is read
						// unchecked.
						if(pkSelHomeInfo.m_nEnd == 1)
						{
							Game.Instance().CharacterManager.sHomeSetInfo.vShengList.Add(pkSelHomeInfo.vShengList[0]);
							Game.Instance().UIManager.Controller.OpenUI(UI.UIType.UIT_SelectHome, null, null);
						}
						else
						{
							Game.Instance().CharacterManager.sHomeSetInfo.vShengList.Add(pkSelHomeInfo.vShengList[0]);
						}
					}
					break;
				case NetPacketDef.SelPlayerBirthDay:
					NetPacket_Int pkSelBirthDay = new NetPacket_Int();
					if(pkSelBirthDay.OnRead(stream))
					{
						// The age is stored before the labels are written, and the birthday label
						// reads year, month and day from the same self info object. The main menu
						// UI must be registered and of type UI_MainMenu here, since GetUI's result
						// is used directly.
						Game.Instance().CharacterManager.selfCharacterInfo.m_dwAge = (uint)pkSelBirthDay.nValue;
						OCCharacterSelfInfo selfInfo = Game.Instance().CharacterManager.selfCharacterInfo;
						(Game.Instance().UIManager.Controller.GetUI(UI.UIType.UIT_MainMenuCtrl) as UI.UI_MainMenu).labAge.text = string.Empty + pkSelBirthDay.nValue;
						(Game.Instance().UIManager.Controller.GetUI(UI.UIType.UIT_MainMenuCtrl) as UI.UI_MainMenu).labBirthDay.text = string.Empty + selfInfo.m_dwYear + "-" + selfInfo.m_dwMonth + "-" + selfInfo.m_dwDay;
					}
					break;
				case NetPacketDef.SynchMessage:
					NetPacket_Msg pkSynchMessage = new NetPacket_Msg();
					if(pkSynchMessage.OnRead(stream))
					{
						if(EvnOnReceiveChatMessage != null)
						{
							EvnOnReceiveChatMessage(pkSynchMessage.strMsg, pkSynchMessage.strSender, pkSynchMessage.nType);
						}
					}
					break;
				case NetPacketDef.UploadSelfPhoto:
					NetPacket_String pkUploadSelfPhoto = new NetPacket_String();
					if(pkUploadSelfPhoto.OnRead(stream))
					{
						Game.Instance().CharacterManager.ChiefPlayerInfo.strImageUrl = pkUploadSelfPhoto.strValue;
					}
					break;
				case NetPacketDef.VoiceChat:
					NetPacket_VoiceChatMsg pkVoiceChat = new NetPacket_VoiceChatMsg();
					if(pkVoiceChat.OnRead(stream))
					{
						// In the cinema scene with cinema silence enabled, voice messages are
						// dropped; return leaves OnReceiveMessage entirely instead of just the
						// switch.
						if(UnityEngine.Application.loadedLevelName == GameSceneManager.SCENE_LEVEL_NAME_CINEMA && Game.Instance().PlayerSettingManager.CinemaSilence)
						{
							return;
						}
						UnityEngine.Debug.Log("=================NetPacketDef.VoiceChat");
						// Type 0 is downloaded voice chat, type 2 updates the player's own voice
						// URL, and any other type is ignored.
						if(pkVoiceChat.nType == 0)
						{
							// In the chat room scene the player's own type-0 messages are skipped.
							// Outside it, every type-0 message is downloaded, including the
							// player's own.
							if(UnityEngine.Application.loadedLevelName != GameSceneManager.SCENE_LEVEL_NAME_CHAT_ROOM_SCENE || pkVoiceChat.strSender != Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName)
							{
								// The download is tagged chatroom and carries the sender, image
								// URL, icon and voice URL from the packet.
								Game.Instance().UnitManager.Media.DoDownload("chatroom", pkVoiceChat.strSender, pkVoiceChat.strImageUrl, pkVoiceChat.strIcon, pkVoiceChat.strUrl);
								if(UnityEngine.Application.loadedLevelName == GameSceneManager.SCENE_LEVEL_NAME_CHAT_ROOM_SCENE && EvnOnChatroomReceiveVoice != null)
								{
									EvnOnChatroomReceiveVoice(pkVoiceChat.strSender);
								}
							}
						}
						else if(pkVoiceChat.nType == 2)
						{
							// The URL is stored on ChiefPlayerInfo before the event is raised, so
							// handlers can read it there.
							Game.Instance().CharacterManager.ChiefPlayerInfo.strVoiceUrl = pkVoiceChat.strUrl;
							if(EvnOnReceiveSelfHouseMessage != null)
							{
								EvnOnReceiveSelfHouseMessage(pkVoiceChat.strUrl);
							}
						}
					}
					break;
				case NetPacketDef.Notice:
					NetPacket_String pkNotice = new  NetPacket_String();
					if(pkNotice.OnRead(stream))
					{
                        // Notices open the system message UI with the notice text, but only once a
                        // UI controller exists; otherwise the notice is lost.
                        UI_GetSystemMessage_Parameter pm = new UI_GetSystemMessage_Parameter();
                        pm.strValue = pkNotice.strValue;
                        if (Game.Instance().UIManager.Controller != null)
                            Game.Instance().UIManager.Controller.OpenUI(UI.UIType.UIT_GetSystemMessage, pm, null);
					}
					break;
				case NetPacketDef.AskOwnerVoiceUrl:
                    NetPacket_String pkAskOwnerVoiceUrl = new NetPacket_String();
                    // An empty URL is skipped. && short-circuits, so strValue is compared only
                    // after a successful read.
                    if (pkAskOwnerVoiceUrl.OnRead(stream) && pkAskOwnerVoiceUrl.strValue != string.Empty)
                    {
                        // Owner voice downloads pass empty strings for sender, image and icon and
                        // only the URL.
                        Game.Instance().UnitManager.Media.DoDownload("owner", string.Empty, string.Empty, string.Empty, pkAskOwnerVoiceUrl.strValue);
                    }
					break;
				case NetPacketDef.VoiceChatRequestData:
					NetPacket_VoiceChat_RequestData pkVoiceChatRequestData = new NetPacket_VoiceChat_RequestData();
					if(pkVoiceChatRequestData.OnRead(stream))
					{
						if(EvnOnReceiveVoiceGetData!=null)
						{
							EvnOnReceiveVoiceGetData(pkVoiceChatRequestData.voiceData);
						}
					}
					break;
				case NetPacketDef.LoadPlayer:
					NetPacket_LoadPlayer pkLoadPlayer = new NetPacket_LoadPlayer();
					if(pkLoadPlayer.OnRead(stream))
					{
						if(EvnOnReceiveLoadPlayer!=null)
						{
							EvnOnReceiveLoadPlayer(pkLoadPlayer.characterInfo);
						}
					}
					break;
				case NetPacketDef.PlayerEnterScene:
					NetPacket_PlayerEnterScene pkPlayerEnterScene = new NetPacket_PlayerEnterScene();
					if(pkPlayerEnterScene.OnRead(stream))
					{
						if(EvnOnReceivePlayerEnterScene!=null)
						{
							EvnOnReceivePlayerEnterScene(pkPlayerEnterScene.strSceneName, pkPlayerEnterScene.characterInfo);
						}
					}
					break;
				case NetPacketDef.SynCharacterMoveAttribute:
					NetPacket_SynCharacterMoveAttibute pkSynCharacterMoveAttribute = new NetPacket_SynCharacterMoveAttibute();
					if(pkSynCharacterMoveAttribute.OnRead(stream))
					{
						// Packets that IsValidSyncPacket rejects for their time or character name
						// are dropped before any subscriber sees them.
						if(Game.Instance().CharacterManager.IsValidSyncPacket(pkSynCharacterMoveAttribute.lTime, pkSynCharacterMoveAttribute.strCharacterName))
						{
							if(EvnOnReceiveSyncCharacterMoveAttribute!=null)
							{
								// Position fields fill the Vector3 argument and rotation fields
								// fill the Quaternion, followed by the animation values and the
								// crouch and ground flags.
								EvnOnReceiveSyncCharacterMoveAttribute(pkSynCharacterMoveAttribute.strCharacterName,new UnityEngine.Vector3(pkSynCharacterMoveAttribute.fPosX,pkSynCharacterMoveAttribute.fPosY,pkSynCharacterMoveAttribute.fPosZ),
																		new UnityEngine.Quaternion(pkSynCharacterMoveAttribute.fRotateX,pkSynCharacterMoveAttribute.fRotateY,pkSynCharacterMoveAttribute.fRotateZ,pkSynCharacterMoveAttribute.fRotateW),
																		pkSynCharacterMoveAttribute.fForwardValue,pkSynCharacterMoveAttribute.fTurnValue,pkSynCharacterMoveAttribute.fJumpValue,pkSynCharacterMoveAttribute.fJumpLegValue
																		,pkSynCharacterMoveAttribute.bCrouch,pkSynCharacterMoveAttribute.bOnGround);								
							}
						}
					}
					break;
				case NetPacketDef.SynCharacterMoveInfo:
					NetPacket_SyncCharacter_MoveInfo pkSynCharacterMoveInfo = new NetPacket_SyncCharacter_MoveInfo();
					if(pkSynCharacterMoveInfo.OnRead(stream))
					{
						if(EvnOnReceiveSyncCharacterMoveInfo!=null)
						{
							EvnOnReceiveSyncCharacterMoveInfo(pkSynCharacterMoveInfo.Info);	
						}
					}
					break;
				case NetPacketDef.LoadNPC:
					NetPacket_LoadNPC pkLoadNPC = new NetPacket_LoadNPC();
					if(pkLoadNPC.OnRead(stream))
					{
						if(EvnOnReceiveLoadNPC!=null)
						{
							EvnOnReceiveLoadNPC(pkLoadNPC.htblCharacters);
						}
					}
					break;
				case NetPacketDef.SwitchScene:
					NetPacket_IntString pkSwitchScene = new NetPacket_IntString();
					if(pkSwitchScene.OnRead(stream))
					{
						if(EvnOnReceiveChiefRolePlayerSwitchScene!=null)
						{
							EvnOnReceiveChiefRolePlayerSwitchScene(pkSwitchScene.strValue);	
						}
					}
					break;

				case NetPacketDef.SwitchSceneOther:
					NetPacket_IntIntIntString pkSwitchSceneOther = new NetPacket_IntIntIntString();
                    if (pkSwitchSceneOther.OnRead(stream))
                    {
                        // ChiefPlayerInfo is updated only when a handler is attached, because both
                        // the position write and the event call sit inside this check.
                        if (EvnOnReceiveChiefRolePlayerSwitchScene != null)
                        {
                            // All three coordinates at 0 mean no position reset; otherwise
                            // bResetPos is set and the position is stored.
                            if (pkSwitchSceneOther.nFirst == 0 && pkSwitchSceneOther.nSecond == 0 && pkSwitchSceneOther.nThird == 0)
                            {
                                Game.Instance().CharacterManager.ChiefPlayerInfo.bResetPos = false;
                            }
                            else
                            {
                                Game.Instance().CharacterManager.ChiefPlayerInfo.bResetPos = true;
                                // Coordinates arrive as integers in tenths; for example, 123
                                // becomes 12.3 and -45 becomes -4.5.
                                Game.Instance().CharacterManager.ChiefPlayerInfo.fPosX = pkSwitchSceneOther.nFirst * 0.1f;
                                Game.Instance().CharacterManager.ChiefPlayerInfo.fPosY = pkSwitchSceneOther.nSecond * 0.1f;
                                Game.Instance().CharacterManager.ChiefPlayerInfo.fPosZ = pkSwitchSceneOther.nThird * 0.1f;
                            }

                            EvnOnReceiveChiefRolePlayerSwitchScene(pkSwitchSceneOther.strValue);
                        }
                    }
					break;
				case NetPacketDef.DeleteUnit:
					NetPacket_IntString pkDeleteUnit = new NetPacket_IntString();
					if(pkDeleteUnit.OnRead(stream))
					{
						if(EvnOnDeleteNPC!=null)
						{
							EvnOnDeleteNPC(pkDeleteUnit.strValue);	
						}
					}
					break;
				case NetPacketDef.UpdateSociety:
					NetPacket_UpdateSociety pkUpdateSociety = new NetPacket_UpdateSociety();
					if(pkUpdateSociety.OnRead(stream))
					{
						if(EvnOnUpdateSociety != null)
							EvnOnUpdateSociety(pkUpdateSociety.strName,pkUpdateSociety.nFlags,pkUpdateSociety.strHeadIcon);
					}
					break;
				case NetPacketDef.SyncSocietyResponse:
					NetPacket_SyncSociety pkSynSociety = new NetPacket_SyncSociety();
					if(pkSynSociety.OnRead(stream))
					{
						if(EvnOnReceiveSyncSociety != null)
							EvnOnReceiveSyncSociety(pkSynSociety.arraySocietyInfo);
					}
					break;
				case NetPacketDef.SynCharacterAction:
					// The name is passed first and the action code second, the reverse of the
					// packet's field order.
					NetPacket_IntString PacketSynCharacterAction = new NetPacket_IntString();
					if(PacketSynCharacterAction.OnRead(stream))
					{
						if(EvnOnReceiveSyncCharacterActions!=null)
						{
							EvnOnReceiveSyncCharacterActions(PacketSynCharacterAction.strValue,PacketSynCharacterAction.nValue);
						}
					}
					break;
				case NetPacketDef.InsertDailyTask:
					NetPacket_IntIntIntIntInt pkInsertDailyTask = new NetPacket_IntIntIntIntInt();
					if(pkInsertDailyTask.OnRead(stream))
					{
						// The log line runs for every parsed InsertDailyTask packet, whether or
						// not a handler is attached.
						UnityEngine.Debug.Log("服务器插入日常任务成功");
						if(EvnOnReceiveInsertDailtTask!=null)
						{
							EvnOnReceiveInsertDailtTask(pkInsertDailyTask.nFirst,pkInsertDailyTask.nSecond,pkInsertDailyTask.nThird,pkInsertDailyTask.nFourth,pkInsertDailyTask.nFifth);
						}
					}
					break;
				case NetPacketDef.AskDailyTask:
					NetPkt_SDailyTaskInfo pkAskDailyTask = new NetPkt_SDailyTaskInfo();
					if(pkAskDailyTask.OnRead(stream))
					{
						if(EvnOnAskAllDailyTaskRt!=null)
						{
							EvnOnAskAllDailyTaskRt(pkAskDailyTask);
						}
					}
					break;
				case NetPacketDef.FinishAchievement:
					NetPacket_FinishAchievement pkFinishAchievement = new NetPacket_FinishAchievement();
					if(pkFinishAchievement.OnRead(stream))
					{
						if(EvnOnFinishAchievement!=null)
						{
							EvnOnFinishAchievement(pkFinishAchievement.m_dwAchievementID,pkFinishAchievement.m_nGetTime,pkFinishAchievement.m_dwParameter);
						}
					}
					break;
				case NetPacketDef.AskMedalList:
					NetPacket_SynchMedalInfo PkNetPacket_SynchMedal = new NetPacket_SynchMedalInfo();
					if(PkNetPacket_SynchMedal.OnRead(stream))
					{
						if(EvnOnSynMedalInfo!=null)
						{
							EvnOnSynMedalInfo(PkNetPacket_SynchMedal);
						}
					}
					break;
				case NetPacketDef.SynchAchievement:
					NetPkt_SAchievementInfo pkSynchAchievement = new NetPkt_SAchievementInfo();
					if(pkSynchAchievement.OnRead(stream))
					{
						if(EvnOnAskAllAchievementRt!=null)
						{
							EvnOnAskAllAchievementRt(pkSynchAchievement);
						}
					}
					break;
                case NetPacketDef.SynchChengHao:
                    {
                        NetPacket_SynchChengHaoInfo pkSynchChengHao = new NetPacket_SynchChengHaoInfo();
                        if (pkSynchChengHao.OnRead(stream))
                        {
                            // Title sync, selection and addition go straight to AchievementManager
                            // instead of through an event.
                            Game.Instance().AchievementManager.SynchChengHaoRt(pkSynchChengHao);
                        }
                    }
                    break;
                case NetPacketDef.SelChengHao:
                    {
                        NetPacket_IntString pkSelChengHao = new NetPacket_IntString();
                        if (pkSelChengHao.OnRead(stream))
                        {
                            Game.Instance().AchievementManager.DealSelTitleRt(pkSelChengHao.strValue);
                        }
                    }
                    break;
				case NetPacketDef.SynPlayerTitle:
					NetPacket_StringString pkSynPlayerTitle = new NetPacket_StringString();
					if(pkSynPlayerTitle.OnRead(stream))
					{
						if(EvnOnSynPlayerTitle!=null)
						{
							EvnOnSynPlayerTitle(pkSynPlayerTitle.strFirst,pkSynPlayerTitle.strSecond);
						}
					}
					break;
				case NetPacketDef.AddChengHao:
					NetPacket_IntString pkAddChengHao = new NetPacket_IntString();
					if(pkAddChengHao.OnRead(stream))
					{
                        // AddChengHao receives the title string first and the integer second.
                        Game.Instance().AchievementManager.AddChengHao(pkAddChengHao.strValue, pkAddChengHao.nValue);
					}
					break;
				case NetPacketDef.DoDailyTask:
					NetPacket_IntIntString pkDoDailyTask = new NetPacket_IntIntString();
					if(pkDoDailyTask.OnRead(stream))
					{
						UnityEngine.Debug.Log("服务器确认日常任务");
						if(EvnOnReceiveDoDailtTask!=null)
						{
							EvnOnReceiveDoDailtTask(pkDoDailyTask.nFirst,pkDoDailyTask.nSecond,pkDoDailyTask.strValue);
						}
					}
					break;
				case NetPacketDef.ResetDailyTask:
					NetPacket_IntBool pkResetDailyTask = new NetPacket_IntBool();
					if(pkResetDailyTask.OnRead(stream))
					{
						if(EvnOnReceiveResetDailtTask!=null)
						{
							EvnOnReceiveResetDailtTask(pkResetDailyTask.nValue,pkResetDailyTask.boolValue);
						}
					}

					break;
				case NetPacketDef.EnterLastScene:
					NetPacket_EnterLastScene pkReconnectScene = new NetPacket_EnterLastScene();
                    if (pkReconnectScene.OnRead(stream))
                    {
                            UnityEngine.Debug.Log("-----------EnterLastScene-----------");
                            // The reconnect password is stored before the event fires, so it is
                            // set even if no handler is attached.
                            Game.Instance().CharacterManager.m_strGuidReconnectPassword = pkReconnectScene.m_strGuidReconnectPassword;                        
						
						if(EvnOnEnterLastScene!=null)
						{
							EvnOnEnterLastScene(pkReconnectScene.characterInfo);
						}	
					}
					break;

				//The protocol of request the information for 创建角色 creating.
				case NetPacketDef.GetCreateRoleDressInfo:
					NetPacket_CreateRoleDress pkGetCreateRoleDressInfo = new NetPacket_CreateRoleDress();
					if (pkGetCreateRoleDressInfo.OnRead(stream))
					{
						if (EvnOnGetCheateRoleDressInfo!= null)
						{
							EvnOnGetCheateRoleDressInfo(pkGetCreateRoleDressInfo.arrayDressInfo, pkGetCreateRoleDressInfo.arrayHeadIcon);
						}
					}
					break;
				case NetPacketDef.HouseInfoResponse:
					NetPacket_HouseInfo_Response pkHouseInfo = new NetPacket_HouseInfo_Response();
					if (pkHouseInfo.OnRead(stream))
					{
						if (EvnOnReceiveSyncHouseInfo != null)
						{
							EvnOnReceiveSyncHouseInfo(pkHouseInfo.strCharacterID,pkHouseInfo.houseInfo);
						}
					}
					break;

				case NetPacketDef.RolePropertyResponse:
					NetPacket_RoleProperty_Response pkRoleProPertyResponse = new NetPacket_RoleProperty_Response();
					if (pkRoleProPertyResponse.OnRead(stream))
					{
						if (EvnOnReceiveRoleProperty != null)
						{
							// The friend-named parameters receive nAddMoney and nAddGold.
							EvnOnReceiveRoleProperty(pkRoleProPertyResponse.nMoney,pkRoleProPertyResponse.nGold,
							                         pkRoleProPertyResponse.nAddMoney,pkRoleProPertyResponse.nAddGold);
						}
					}
					break;
				case NetPacketDef.GreetTimeResponse:
					NetPacket_GreetTimeResponse NewPet_GreetTimeResponse = new NetPacket_GreetTimeResponse();
					if (NewPet_GreetTimeResponse.OnRead(stream))
					{
						if (EvnOnReceiveGreetTimeData != null)
						{
							EvnOnReceiveGreetTimeData(NewPet_GreetTimeResponse.arrayGreetInfo);
						}
					}
					break;

				case NetPacketDef.LandRewardAddRefreshData:
					NetPacket_LandRewardData LandRewardData =new NetPacket_LandRewardData();
					if(LandRewardData.OnRead(stream))
					{
						if(EvnOnReceiveSyncLandRewardData != null)
						{
							EvnOnReceiveSyncLandRewardData(LandRewardData.info);
						}
					}
					break;

				case NetPacketDef.LandRewardAddResponse:
					NetPacket_IntIntInt LandRewardAddResponse =new NetPacket_IntIntInt();
					if(LandRewardAddResponse.OnRead(stream))
					{
						if(EvnOnReceiveLandRewardResponse != null)
						{
							// The casts turn negative integers into large unsigned values; for
							// example, -1 becomes 4294967295.
							EvnOnReceiveLandRewardResponse((uint)LandRewardAddResponse.nFirst,(uint)LandRewardAddResponse.nSecond);
						}
					}
					break;

				case NetPacketDef.LandRewardAddGetRewardResponse:
					NetPacket_IntInt LandRewardAddGetRewardResponse = new NetPacket_IntInt();
					if(LandRewardAddGetRewardResponse.OnRead(stream))
					{
						if(EvnOnRececiveLandRewardGetReward != null)
						{
							EvnOnRececiveLandRewardGetReward(LandRewardAddGetRewardResponse.nFirst,LandRewardAddGetRewardResponse.nSecond);
						}
					}
					break;

				case NetPacketDef.WalletAskPage:
					NetPacket_WalletSynchClient pkWalletSynchClient =new NetPacket_WalletSynchClient();
					if(pkWalletSynchClient.OnRead(stream))
					{
						if(EvnOnAskBackPackRt!= null)
						{
							EvnOnAskBackPackRt(pkWalletSynchClient);
						}
					}
					break;
				case NetPacketDef.WalletSynchClient:
					NetPacket_WalletSynchClient pkSynchAllWalletInformaion = new NetPacket_WalletSynchClient();
					if(pkSynchAllWalletInformaion.OnRead(stream))
					{
						if(EvnSynchWallet!=null)
						{
							EvnSynchWallet(pkSynchAllWalletInformaion);
						}
					}
					break;

				case NetPacketDef.WalletSortMerge:
					NetPacket_Int nCount =new NetPacket_Int();
					if(nCount.OnRead(stream))
					{
						if(EvnWalletSortMerge!= null)
						{
							EvnWalletSortMerge(nCount.nValue);
						}
					}
					break;
				case NetPacketDef.WalletSlotNumber:
					NetPacket_WalletSlotNumber packetWalletSlotNumber = new NetPacket_WalletSlotNumber();
					if(packetWalletSlotNumber.OnRead(stream))
					{
						if(EvnOnReceiveWalletNum != null)
						{
							EvnOnReceiveWalletNum(packetWalletSlotNumber.btBuddy,packetWalletSlotNumber.btWallet,
								packetWalletSlotNumber.btInfoNum, packetWalletSlotNumber.nSlot, packetWalletSlotNumber.nNumber);
						}
					}
					break;
				case NetPacketDef.WalletSlotChanged:
					NetPacket_WalletSlotChanged pkWalletSlotChanged = new NetPacket_WalletSlotChanged();
					if(pkWalletSlotChanged.OnRead(stream))
					{
						if(EvnOnWalletSlotChanged!=null)
						{
							EvnOnWalletSlotChanged(pkWalletSlotChanged);
						}
					}
					break;

				case NetPacketDef.StoreAskPageGoods:	//请求商城出售商品
					NetPacket_AskShopGoodsRt   pkShopAskPageGoods = new NetPacket_AskShopGoodsRt ();
					if(pkShopAskPageGoods.OnRead(stream))
					{
						if(EvnOnAskShopGoodsRt != null)
						{
							EvnOnAskShopGoodsRt(pkShopAskPageGoods);
						}
					}
					break;
					
				case NetPacketDef.StoreBuy:	//商城购买按钮
					NetPacket_StoreBuy pkShopStoreBuy = new NetPacket_StoreBuy ();
					if(pkShopStoreBuy.OnRead(stream))
					{
						if(EvnOnBuyShopGoodsRt != null)
						{
							EvnOnBuyShopGoodsRt(pkShopStoreBuy);
						}
					}
					break;

				case NetPacketDef.GreetDoResponse:
					NetPacket_IntIntIntString pGreet= new NetPacket_IntIntIntString();
					if (pGreet.OnRead(stream))
					{
						if (EvnOnReceiveDoGreetResponse != null)
						{
							EvnOnReceiveDoGreetResponse(pGreet.nFirst,pGreet.nSecond,pGreet.nThird,pGreet.strValue);
						}
					}
					break;

				case NetPacketDef.SycnServerTimeResponse:
					break;

				case NetPacketDef.TipinfoQueryMailList:
					NetPacket_MailList pkMailList = new NetPacket_MailList();
					if (pkMailList.OnRead(stream))
					{
						// m_bFriend equal to 1 selects the friend mail event; every other value,
						// including 0, selects the regular mail event.
						if (pkMailList.m_bFriend == 1)
						{
							if (EvnOnReadFriendMailPageRt != null)
							{
								EvnOnReadFriendMailPageRt(pkMailList);
							}
						}
						else
						{
							if (EvnOnReadMailPageRt != null)
							{
								EvnOnReadMailPageRt(pkMailList);
							}
						}

					}
					break;

				case NetPacketDef.TipinfoReadMail:
					NetPacket_Int pkMailRead = new NetPacket_Int();
					if (pkMailRead.OnRead(stream))
					{
						// Any non-zero count sets the HaveMessage flag to 1; only exactly 0 clears
						// it. PlayerPrefs keeps the flag across sessions.
						if (pkMailRead.nValue == 0)//没有未读信件
						{
							UnityEngine.PlayerPrefs.SetInt("HaveMessage", 0);
						}
						else
						{
							UnityEngine.PlayerPrefs.SetInt("HaveMessage", 1);
						}
					}
					break;

				case NetPacketDef.TipinfoAdd:
					NetPacket_Tipinfo Tipinfopacket = new NetPacket_Tipinfo();
					if (Tipinfopacket.OnRead(stream))
					{
						//GetMessage弹框
						if (Game.Instance().UIManager.Controller != null)
						{
							// The HaveMessage flag is set only when a UI controller exists, so a
							// tip that arrives earlier does not mark mail as waiting.
							UnityEngine.PlayerPrefs.SetInt("HaveMessage", 1);
							UI.UI_GetMessage_Parameter ui = new GarviTor.UI.UI_GetMessage_Parameter(Tipinfopacket.strTitle, Tipinfopacket.strSendImageUrl, Tipinfopacket.strSendIcon);
							Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_GetMessage, ui, null);
						}

						// A second popup shows the item screen only when the type name is
						// SystemAward and the parameter string is active. Both popups can open for
						// the same packet.
						if (Tipinfopacket.strTypename == "SystemAward" && Tipinfopacket.strParames == "active")
						{
							if (Game.Instance().UIManager.Controller != null)
							{
								UI.UI_GetItem_Parameter ui = new GarviTor.UI.UI_GetItem_Parameter(Tipinfopacket.strSenderName, Tipinfopacket.strSendIcon);
								Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_GetItem, ui, null);
							}
						}
					}
					break;

				case NetPacketDef.EnterMazeResponse:
					NetPacket_EnterMazeResponse pkEnterMaze = new NetPacket_EnterMazeResponse();
					if (pkEnterMaze.OnRead(stream))
					{
						if (EvnOnReceiveMazeInfo != null)
						{
							EvnOnReceiveMazeInfo(pkEnterMaze.arrayMazeInfo);
						}
					}
					break;

				case NetPacketDef.MazeCostResponse:
					NetPacket_IntIntInt pkMazeCost = new NetPacket_IntIntInt();
					if (pkMazeCost.OnRead(stream))
					{
						if (EvnOnReceiveMazeCost != null)
						{
							EvnOnReceiveMazeCost(pkMazeCost.nFirst, pkMazeCost.nSecond, pkMazeCost.nThird);
						}
					}
					break;
				case NetPacketDef.MazeGameDoneResponse:
					NetPaket_SortResultInfo pkMazeGameDone = new NetPaket_SortResultInfo();
					if (pkMazeGameDone.OnRead(stream))
					{
						if (EvnOnReceiveMazeDone != null)
						{
							// Only sort IDs 1 and 2 reach the maze-done event; others skip it but
							// still get the result UI below.
							if (pkMazeGameDone.m_sResultInfo.nSortID == 1 || pkMazeGameDone.m_sResultInfo.nSortID == 2)
							{
								EvnOnReceiveMazeDone(pkMazeGameDone.m_sResultInfo);
							}
						}
						// The result UI opens for every parsed result, with or without
						// subscribers, and needs the UI controller to exist since it is not
						// null-checked.
						Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_GameResult, pkMazeGameDone.m_sResultInfo, null);
						if (pkMazeGameDone.m_sResultInfo.nSortID == 5)
						{

							// Sort ID 5 also closes the TongTian timer UI that TongTianBegin
							// opens.
							Game.Instance().UIManager.Controller.CloseUI(GarviTor.UI.UIType.UIT_TongTianTime);

						}

						if (pkMazeGameDone.m_sResultInfo.nSortID == 6)
						{
							// Sort ID 6 passes the result's nHistory to
							// MnGameManager.GameNode.GetEndState.
							MnGameManager.GameNode.GetEndState(pkMazeGameDone.m_sResultInfo.nHistory);

						}
					}
					break;

				case NetPacketDef.TongTianBegin:
					NetPacket_Int NetPacket_BeginSort = new NetPacket_Int();
					if (NetPacket_BeginSort.OnRead(stream))
					{
						// The begin packet's integer becomes the sort ID of the TongTian timer UI;
						// a later maze result with sort ID 5 closes it.
						GarviTor.UI.UI_TongTianTimeInfo info = new GarviTor.UI.UI_TongTianTimeInfo();
						info.nSortID = NetPacket_BeginSort.nValue;
						Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_TongTianTime, info, null);
					}
					break;

				case NetPacketDef.MazeOpenChestResponse:
					NetPacket_Int pkMazeOpenChest = new NetPacket_Int();
					if (pkMazeOpenChest.OnRead(stream))
					{
						if (EvnOnReceiveMazeOpenChest != null)
						{
							EvnOnReceiveMazeOpenChest(pkMazeOpenChest.nValue);
						}
					}
					break;

				case NetPacketDef.SaidServantGetDressInfoResponse:
					NetPacket_CharacterInfo pkSaidservantGetDressInfoResponse = new NetPacket_CharacterInfo();
					if (pkSaidservantGetDressInfoResponse.OnRead(stream))
					{
						if (EvnOnReceiveSaidServantDressInfo != null)
						{
							EvnOnReceiveSaidServantDressInfo(pkSaidservantGetDressInfoResponse.characterInfo);
						}
					}
					break;

				case NetPacketDef.HostGetDressInfoResponse:
					NetPacket_CharacterInfo pkHostGetDressInfoResponse = new NetPacket_CharacterInfo();
					if (pkHostGetDressInfoResponse.OnRead(stream))
					{
						if (EvnOnReceiveHostDressInfo != null)
						{
							EvnOnReceiveHostDressInfo(pkHostGetDressInfoResponse.characterInfo);
						}
					}
					break;

				case NetPacketDef.SaidServantChangeDressResponse:
					NetPacket_CharacterInfo pkSaidservantChangDressResponse = new NetPacket_CharacterInfo();
					if (pkSaidservantChangDressResponse.OnRead(stream))
					{
						if (EvnOnReceiveSaidServantChangeSuitInfo != null)
						{
							EvnOnReceiveSaidServantChangeSuitInfo(pkSaidservantChangDressResponse.characterInfo);
						}
					}
					break;
				case NetPacketDef.ActiveRefreshBox:
					NetPacket_IntInt pkActiveRefreshBox = new NetPacket_IntInt();
					if (pkActiveRefreshBox.OnRead(stream))
					{
						if (EvnOnRefreshActiveBox != null)
						{
							EvnOnRefreshActiveBox(pkActiveRefreshBox.nFirst, pkActiveRefreshBox.nSecond);
						}
					}
					break;


				case NetPacketDef.SceneOpenListResponse:
					NetPkt_SceneOpenListResponse pkSceneOpenListResponse = new NetPkt_SceneOpenListResponse();
					if (pkSceneOpenListResponse.OnRead(stream))
					{
						if (EvnOnReceiveSceneOpenList != null)
						{
							EvnOnReceiveSceneOpenList(pkSceneOpenListResponse.SceneOpenData);
						}
					}
					break;

				case NetPacketDef.RefreshSceneOpen:
					NetPkt_RefreshSceneOpen pkRefreshSceneOpen = new NetPkt_RefreshSceneOpen();
					if (pkRefreshSceneOpen.OnRead(stream))
					{
						if (EvnOnReceiveRefreshSceneOpen != null)
						{
							EvnOnReceiveRefreshSceneOpen(pkRefreshSceneOpen.SceneOpenInfo);
						}
					}
					break;

				case NetPacketDef.ItemInfoResponse:
					NetPacket_IntString pkItemInfoResponse = new NetPacket_IntString();
					if (pkItemInfoResponse.OnRead(stream))
					{
						if (EvnOnReceiveItemInfo != null)
						{
							// The reply's string becomes the item GUID and its integer the item
							// count.
							GarviTor.Common.ItemInfo info = new GarviTor.Common.ItemInfo();
							info.strItemGuid = pkItemInfoResponse.strValue;
							info.nItemNum = pkItemInfoResponse.nValue;
							EvnOnReceiveItemInfo(info);
						}
					}
					break;
				case NetPacketDef.SortList:
					NetPaket_SortListInfo pkSortListInfo = new NetPaket_SortListInfo();
					if (pkSortListInfo.OnRead(stream))
					{
						if (EvnOnRefreshSortList != null)
						{
							EvnOnRefreshSortList(pkSortListInfo);
						}
					}
					break;
				case NetPacketDef.SortInfo:
					NetPacket_GetSortInfo pkGetSortInfo = new NetPacket_GetSortInfo();
					if (pkGetSortInfo.OnRead(stream))
					{
						if (EvnOnGetSortInfo != null)
						{
							EvnOnGetSortInfo(pkGetSortInfo);
						}
					}
					break;

				case NetPacketDef.SortSingleList:
					NetPacket_GetSortInfo pkSingleSortInfo = new NetPacket_GetSortInfo();
					if (pkSingleSortInfo.OnRead(stream))
					{
						if (EvnOnGetSingleSortList != null)
						{
							EvnOnGetSingleSortList(pkSingleSortInfo);
						}
					}
					break;
				case NetPacketDef.SortHistoryList:
					NetPacket_GetSortInfo pkGetSortHistoryInfo = new NetPacket_GetSortInfo();
					if (pkGetSortHistoryInfo.OnRead(stream))
					{

						if (EvnOnGetHistorySortList != null)
						{
							EvnOnGetHistorySortList(pkGetSortHistoryInfo);
						}
					}
					break;

				case NetPacketDef.TearOfFamousBrandResponse:
					NetPacket_IntString pkTearOfFamousBrandResponse = new NetPacket_IntString();
					if (pkTearOfFamousBrandResponse.OnRead(stream))
					{
						if (EvnOnReceiveTearOfFamousBrand != null)
							EvnOnReceiveTearOfFamousBrand(pkTearOfFamousBrandResponse.strValue, pkTearOfFamousBrandResponse.nValue);
					}
					break;

				case NetPacketDef.TearOfFamousBrandFocusResponse:
					NetPacket_String pkTearOfFamousBrandFocusResponse = new NetPacket_String();
					if (pkTearOfFamousBrandFocusResponse.OnRead(stream))
					{
						if (EvnOnReceiveTearOfFamousBrandFocus != null)
							EvnOnReceiveTearOfFamousBrandFocus(pkTearOfFamousBrandFocusResponse.strValue);
					}
					break;

				case NetPacketDef.TearOfFamousBrandFocusCancelResponse:
					NetPacket_String pkTearOfFamousBrandFocusCancelResponse = new NetPacket_String();
					if (pkTearOfFamousBrandFocusCancelResponse.OnRead(stream))
					{
						if (EvnOnReceiveTearOfFamousBrandCancelFocus != null)
							EvnOnReceiveTearOfFamousBrandCancelFocus(pkTearOfFamousBrandFocusCancelResponse.strValue);
					}
					break;

				case NetPacketDef.TearOfFamousBrandFinishResponse:
					NetPacket_IntString pkTearOfFamousBrandFinishResponse = new NetPacket_IntString();
					if (pkTearOfFamousBrandFinishResponse.OnRead(stream))
					{
						if (EvnOnReceiveTearOfFamousBrandFinish != null)
							EvnOnReceiveTearOfFamousBrandFinish(pkTearOfFamousBrandFinishResponse.strValue, pkTearOfFamousBrandFinishResponse.nValue);
					}
					break;

				case NetPacketDef.TOFBActivityPlayerEnter:
					NetPacket_Int pkTofbActivityPlayerEnter = new NetPacket_Int();
					if (pkTofbActivityPlayerEnter.OnRead(stream))
					{
						if (EvnOnReceiveTOFBActivityBoardcastPlayerEnterHouse != null)
							EvnOnReceiveTOFBActivityBoardcastPlayerEnterHouse(pkTofbActivityPlayerEnter.nValue);
					}
					break;

				case NetPacketDef.TOFBActivityPlayerExitHouse:
					NetPacket_TofbPlayerInfo pkTofbActivityPlayerExit = new NetPacket_TofbPlayerInfo();
					if (pkTofbActivityPlayerExit.OnRead(stream))
					{
						if (EvnOnReceiveTOFBActivityBoardcastPlayerExitHouse != null)
							EvnOnReceiveTOFBActivityBoardcastPlayerExitHouse(pkTofbActivityPlayerExit.playerInfo);
					}
					break;

				case NetPacketDef.TOFBActivityCampChanged:
					NetPacket_TofbPlayerArray pkTofbActivityCampChanged = new NetPacket_TofbPlayerArray();
					if (pkTofbActivityCampChanged.OnRead(stream))
					{
						if (EvnOnReceiveTOFBActivityBoardcastCampChanged != null)
							EvnOnReceiveTOFBActivityBoardcastCampChanged(pkTofbActivityCampChanged.playerInfo);
					}
					break;

				case NetPacketDef.TOFBActivityGenerateChest:
					NetPacket_TofbHouseChestInfo pkTofbActivityGenChest = new NetPacket_TofbHouseChestInfo();
					if (pkTofbActivityGenChest.OnRead(stream))
					{
						if (EvnOnReceiveTOFBACtivityBoardcastGeneratedChest != null)
							EvnOnReceiveTOFBACtivityBoardcastGeneratedChest(pkTofbActivityGenChest.houseID, pkTofbActivityGenChest.arrayChestIndex);
					}
					break;

				case NetPacketDef.TOFBActivityDetroyChest:
					NetPacket_IntIntIntString pkTofbActivityDestroyChest = new NetPacket_IntIntIntString();
					if (pkTofbActivityDestroyChest.OnRead(stream))
					{
						// The packet's third integer is passed before its second, to match the
						// delegate's genIndex and nGetBuffer order.
						if (EvnOnReceiveTOFBActivityBoardcastDestroyChest != null)
							EvnOnReceiveTOFBActivityBoardcastDestroyChest(pkTofbActivityDestroyChest.nFirst, pkTofbActivityDestroyChest.nThird, pkTofbActivityDestroyChest.nSecond, pkTofbActivityDestroyChest.strValue);
					}
					break;

				case NetPacketDef.TOFBActivityTearPlayer:
					NetPacket_StringString pkTofbActivityTearPlayer = new NetPacket_StringString();
					if (pkTofbActivityTearPlayer.OnRead(stream))
					{
						if (EvnOnReceiveTOFBActivityBoardcastTearPlayer != null)
							EvnOnReceiveTOFBActivityBoardcastTearPlayer(pkTofbActivityTearPlayer.strFirst, pkTofbActivityTearPlayer.strSecond);
					}
					break;

				case NetPacketDef.TOFBActivityBossModeTearPlayer:
					NetPacket_IntIntStringString pkTofbActivityBossModeTearPlayer = new NetPacket_IntIntStringString();
					if (pkTofbActivityBossModeTearPlayer.OnRead(stream))
					{
						if (EvnOnReceiveTOFBActivityBossModeBoardcastTearPlayer != null)
							EvnOnReceiveTOFBActivityBossModeBoardcastTearPlayer(pkTofbActivityBossModeTearPlayer.nFirst, pkTofbActivityBossModeTearPlayer.nSecond, pkTofbActivityBossModeTearPlayer.strFirst, pkTofbActivityBossModeTearPlayer.strSecond);
					}
					break;

				case NetPacketDef.TOFBActivityMatchStop:
					NetPacket_TofbPlayerArray pkTofbActivityMatchStop = new NetPacket_TofbPlayerArray();
					if (pkTofbActivityMatchStop.OnRead(stream))
					{
						if (EvnOnReceiveTOFBActivityBoardcastMatchStop != null)
							EvnOnReceiveTOFBActivityBoardcastMatchStop(pkTofbActivityMatchStop.playerInfo, pkTofbActivityMatchStop.nParameter);
					}
					break;

				// The normal and BossMode house state types share this handler and raise the same
				// event.
				case NetPacketDef.TOFBActivityHouseStateChange:
				case NetPacketDef.TOFBActivityBossModeHouseStateChange:
					NetPacket_IntIntIntIntString pkTofbActivityHouseStateChange = new NetPacket_IntIntIntIntString();
					if (pkTofbActivityHouseStateChange.OnRead(stream))
					{
						if (EvnOnReceiveTOFBActivityBoardcastHouseStateChanged != null)
							EvnOnReceiveTOFBActivityBoardcastHouseStateChanged(pkTofbActivityHouseStateChange.nFirst, pkTofbActivityHouseStateChange.nSecond, pkTofbActivityHouseStateChange.nThird, pkTofbActivityHouseStateChange.nFourth, pkTofbActivityHouseStateChange.strValue);
					}
					break;

				// The normal and BossMode cool-down types share this handler and raise the same
				// event.
				case NetPacketDef.TOFBActivityMatchCoolDown:
				case NetPacketDef.TOFBActivityBossModeMatchCoolDown:
					NetPacket_Int pkTofbActivityMatchCoolDown = new NetPacket_Int();
					if (pkTofbActivityMatchCoolDown.OnRead(stream))
					{
						if (EvnOnReceiveTOFBActivityBoardcastMatchCoolDown != null)
							EvnOnReceiveTOFBActivityBoardcastMatchCoolDown(pkTofbActivityMatchCoolDown.nValue);
					}
					break;

				case NetPacketDef.TOFBActivityIsOpen:
					NetPacket_Int pkTOFBActivityIsOpen = new NetPacket_Int();
					if (pkTOFBActivityIsOpen.OnRead(stream))
					{
						if (EvnOnGetTOFBActivityIsOpen != null)
							EvnOnGetTOFBActivityIsOpen(pkTOFBActivityIsOpen.nValue);
					}
					break;
				case NetPacketDef.TOFBActivityBossModeIsOpen:
					NetPacket_Int pkTOFBActivityBossModeIsOpen = new NetPacket_Int();
					if (pkTOFBActivityBossModeIsOpen.OnRead(stream))
					{
						if (EvnOnGetTOFBBossModeActivityIsOpen != null)
							EvnOnGetTOFBBossModeActivityIsOpen(pkTOFBActivityBossModeIsOpen.nValue);
					}
					break;

				case NetPacketDef.TOFBActivityRefreshCampPlayerCount:
					NetPacket_IntIntIntInt pkTOFBRefreshCampPlayerCount = new NetPacket_IntIntIntInt();
					if (pkTOFBRefreshCampPlayerCount.OnRead(stream))
					{
						if (EvnOnGetCampPlayerCount != null)
							EvnOnGetCampPlayerCount(pkTOFBRefreshCampPlayerCount.nFirst, pkTOFBRefreshCampPlayerCount.nSecond, pkTOFBRefreshCampPlayerCount.nThird, pkTOFBRefreshCampPlayerCount.nFourth);
					}
					break;

				case NetPacketDef.TOFBActivityRequestHouseState:
					NetPacket_TofbPlayerArray pkTofbActivityGetHouseState = new NetPacket_TofbPlayerArray();
					if (pkTofbActivityGetHouseState.OnRead(stream))
					{
						if (EvnTOFBOnGetHouseState != null)
							EvnTOFBOnGetHouseState(pkTofbActivityGetHouseState.playerInfo);
					}
					break;

				case NetPacketDef.TOFBActivityRequestRoleAndHouseState:
					NetPacket_TofbRoleAndHouseState pkTofbActivityGetRoleAndHouseState = new NetPacket_TofbRoleAndHouseState();
					if (pkTofbActivityGetRoleAndHouseState.OnRead(stream))
					{
						if (EvnTOFBOnGetRoleAndHouseState != null)
							EvnTOFBOnGetRoleAndHouseState(pkTofbActivityGetRoleAndHouseState.nRoleState, pkTofbActivityGetRoleAndHouseState.nParameter1, pkTofbActivityGetRoleAndHouseState.nParameter2, pkTofbActivityGetRoleAndHouseState.nParameter3, pkTofbActivityGetRoleAndHouseState.nParameter4, pkTofbActivityGetRoleAndHouseState.playerInfo);
					}
					break;

				case NetPacketDef.TOFBActivityRequestPlayerHistory:
					NetPacket_TofbPlayerArray pkTofbActivityGetPlayerHistory = new NetPacket_TofbPlayerArray();
					if (pkTofbActivityGetPlayerHistory.OnRead(stream))
					{
						if (EvnTOFBOnGetPlayerHistory != null)
							EvnTOFBOnGetPlayerHistory(pkTofbActivityGetPlayerHistory.nParameter, pkTofbActivityGetPlayerHistory.playerInfo);
					}
					break;

				// The normal and BossMode not-enough-player types share this handler and raise the
				// same event.
				case NetPacketDef.TOFBActivityNoEnoughPlayer:
				case NetPacketDef.TOFBActivityBossModeNoEnoughPlayer:
					NetPacket_Int pkTofbActivityNoEnoughPlayer = new NetPacket_Int();
					if (pkTofbActivityNoEnoughPlayer.OnRead(stream))
					{
						if (EvnTOFBNoEnoughPlayer != null)
							EvnTOFBNoEnoughPlayer(pkTofbActivityNoEnoughPlayer.nValue);
					}
					break;

				case NetPacketDef.TOFBActivityMatchOver:
					NetPacket_Null pkTofbActivityMatchOver = new NetPacket_Null();
					if (pkTofbActivityMatchOver.OnRead(stream))
					{
						if (EvnTOFBMatchOver != null)
							EvnTOFBMatchOver();
					}
					break;

				case NetPacketDef.TOFBActivityIsPlayerInActivity:
					NetPacket_Int pkTofbActivityIsPlayerInActivity = new NetPacket_Int();
					if (pkTofbActivityIsPlayerInActivity.OnRead(stream))
					{
						if (EvnTOFBIsPlayerInActivity != null)
							EvnTOFBIsPlayerInActivity(pkTofbActivityIsPlayerInActivity.nValue);
					}
					break;

				case NetPacketDef.ChatRoomGetOnlinePlayerInfo:
					NetPacket_ChatPlayerInfoArray pkGetChatRoomPlayerInfo = new NetPacket_ChatPlayerInfoArray();
					if (pkGetChatRoomPlayerInfo.OnRead(stream))
					{
						if (EvnOnGetChatRoomPlayerInfo != null)
							EvnOnGetChatRoomPlayerInfo(pkGetChatRoomPlayerInfo.playerInfo, pkGetChatRoomPlayerInfo.nParameter1, pkGetChatRoomPlayerInfo.nParameter2);
					}
					break;

				case NetPacketDef.ChatRoomGetOnlineFriendInfo:
					NetPacket_ChatPlayerInfoArray pkGetChatRoomFriendInfo = new NetPacket_ChatPlayerInfoArray();
					if (pkGetChatRoomFriendInfo.OnRead(stream))
					{
						if (EvnOnGetChatRoomFriendInfo != null)
							EvnOnGetChatRoomFriendInfo(pkGetChatRoomFriendInfo.playerInfo, pkGetChatRoomFriendInfo.nParameter1, pkGetChatRoomFriendInfo.nParameter2);
					}
					break;

				case NetPacketDef.ChatRoomInvite:
					NetPacket_IntStringString pkGetChatRoomInvite = new NetPacket_IntStringString();
					if (pkGetChatRoomInvite.OnRead(stream))
					{
						if (EvnOnGetChatRoomInvite != null)
							EvnOnGetChatRoomInvite(pkGetChatRoomInvite.strFirst, pkGetChatRoomInvite.strSecond, pkGetChatRoomInvite.nValue);
					}
					break;

				case NetPacketDef.ChatRoomResponseInvite:
					NetPacket_IntString pkGetChatRoomResponseInvite = new NetPacket_IntString();
					if (pkGetChatRoomResponseInvite.OnRead(stream))
					{
						if (EvnOnGetChatRoomResponseInvite != null)
							EvnOnGetChatRoomResponseInvite(pkGetChatRoomResponseInvite.nValue, pkGetChatRoomResponseInvite.strValue);
					}
					break;

				case NetPacketDef.ChatRoomGetPlayerSuitInfo:
					NetPacket_CharacterInfoArray pkChatRoomGetPlayerSuitInfo = new NetPacket_CharacterInfoArray();
					if (pkChatRoomGetPlayerSuitInfo.OnRead(stream))
					{
						if (EvnOnGetChatRoomPlayerSuitInfo != null)
							EvnOnGetChatRoomPlayerSuitInfo(pkChatRoomGetPlayerSuitInfo.arrayCharacterInfo);
					}
					break;

				case NetPacketDef.ChatRoomGetInvitePlayerSuitInfo:
					NetPacket_CharacterInfo pkChatRoomGetInvitePlayerSuitInfo = new NetPacket_CharacterInfo();
					if (pkChatRoomGetInvitePlayerSuitInfo.OnRead(stream))
					{
						if (EvnOnGetChatRoomInvitePlayerSuitInfo != null)
							EvnOnGetChatRoomInvitePlayerSuitInfo(pkChatRoomGetInvitePlayerSuitInfo.characterInfo);
					}
					break;

				case NetPacketDef.GetFriendInfo:
					NetPacket_SyncFriendInfo packetGetFriendInfo = new NetPacket_SyncFriendInfo();
					if (packetGetFriendInfo.OnRead(stream))
					{
						if (EvnOnGetFriendInfo != null)
							EvnOnGetFriendInfo(packetGetFriendInfo.arraySocietyInfo, packetGetFriendInfo.nParameter1, packetGetFriendInfo.nParameter2, packetGetFriendInfo.nParameter3);
					}
					break;

				case NetPacketDef.GetIsChiefPlayerFriend:
					NetPacket_IntString pkGetIsChiefPlayerFriend = new NetPacket_IntString();
					if (pkGetIsChiefPlayerFriend.OnRead(stream))
					{
						if (EvnOnGetIsChiefPlayerFriend != null)
						{
							// Only exactly 1 counts as a friend; every other value gives false.
							bool value = (pkGetIsChiefPlayerFriend.nValue == 1) ? true : false;
							EvnOnGetIsChiefPlayerFriend(value, pkGetIsChiefPlayerFriend.strValue);
						}
					}
					break;

				case NetPacketDef.SocietyDelFriend:
					NetPacket_String pkDelFriend = new NetPacket_String();
					if (pkDelFriend.OnRead(stream))
					{
						if (EvnOnDelFriend != null)
							EvnOnDelFriend();
					}
					break;

				case NetPacketDef.OnPlayLHJ:
					NetPacket_IntInt pkPlayLHJ = new NetPacket_IntInt();
					if (pkPlayLHJ.OnRead(stream))
					{
						if (EvnOnplayLHJ != null)
						{
							EvnOnplayLHJ(pkPlayLHJ.nFirst, pkPlayLHJ.nSecond);
						}
					}
					break;

				case NetPacketDef.OnPlaySGJ:
					NetPacket_SGJSendData pkPlaySGJ = new NetPacket_SGJSendData();
					if (pkPlaySGJ.OnRead(stream))
					{
						if (EvnOnplaySGJ != null)
						{
							// Element 0 holds the main value and the scores follow, ending at the
							// first -1 or at the array end. For [5, 10, 20, -1, 7] the scan stops
							// at index 3, giving scores {10, 20}; the 7 after the marker is
							// ignored.
							int index;
							for (index = 1; index < pkPlaySGJ.nSendData.Length; index++)
							{
								if (pkPlaySGJ.nSendData[index] == -1)
								{
									break;
								}
							}
							int[] nScore;
							// index stays 1 when element 1 is -1 or the array has a single
							// element; no scores are passed then, and nScore is null.
							if (index != 1)
							{
								nScore = new int[index - 1];
								for (int i = 0; i < nScore.Length; i++)
								{
									nScore[i] = pkPlaySGJ.nSendData[i + 1];
								}
							}
							else
							{
								nScore = null;
							}
							// The first element is passed on its own, separate from the score
							// array.
							EvnOnplaySGJ(pkPlaySGJ.nSendData[0], nScore);
						}
					}
					break;

				case NetPacketDef.OnGetAllMoneyLHJ:
					NetPacket_Int pkGetAllMoneyLHJ = new NetPacket_Int();
					if (pkGetAllMoneyLHJ.OnRead(stream))
					{
						if (EvnOnGetAllMoneyLHJ != null)
						{
							EvnOnGetAllMoneyLHJ(pkGetAllMoneyLHJ.nValue);
						}
					}
					break;

				case NetPacketDef.TipinfoFriendRead:
					{
						NetPacket_Int pkTipinfoFriendRead = new NetPacket_Int();
						if (pkTipinfoFriendRead.OnRead(stream))
						{
							if (EvnTipinfoFriendRead != null)
							{
								EvnTipinfoFriendRead(pkTipinfoFriendRead.nValue);
							}
						}
					}
					break;


				case NetPacketDef.OnGetAllMoneySGJ:
					NetPacket_Int pkGetAllMoneySGJ = new NetPacket_Int();
					if (pkGetAllMoneySGJ.OnRead(stream))
					{
						if (EvnOnGetAllMoneySGJ != null)
						{
							EvnOnGetAllMoneySGJ(pkGetAllMoneySGJ.nValue);
						}
					}
					break;
				case NetPacketDef.GetMovieInfo:
					NetPacket_MovieInfo pkGetMovieInfo = new NetPacket_MovieInfo();
					if (pkGetMovieInfo.OnRead(stream))
					{
						if (EvnOnGetMovieInfo != null)
						{
							EvnOnGetMovieInfo(pkGetMovieInfo.m_MovieInfo, pkGetMovieInfo.nValue);
						}
					}
					break;
				case NetPacketDef.ExitCinema:
					NetPacket_Null pkExitCinema = new NetPacket_Null();
					if (pkExitCinema.OnRead(stream))
					{
						if (EvnOnExitCinema != null)
						{
							EvnOnExitCinema();
						}
					}
					break;
				case NetPacketDef.StartPlayMovie:
					NetPacket_Null pkStartPlayMovie = new NetPacket_Null();
					if (pkStartPlayMovie.OnRead(stream))
					{
						if (EvnOnStartPlayMovie != null)
						{
							EvnOnStartPlayMovie();
						}
					}
					break;
				case NetPacketDef.EnterCinema:
					NetPacket_IntIntInt pkEnterCinema = new NetPacket_IntIntInt();
					if (pkEnterCinema.OnRead(stream))
					{
						if (EvnOnEnterCinema != null)
						{
							EvnOnEnterCinema(pkEnterCinema.nFirst, pkEnterCinema.nSecond, pkEnterCinema.nThird);
						}
					}
					break;

				case NetPacketDef.ShopInfoResponse:
					NetPacket_ShopGoodsInfoResponse pkShopInfoResponse = new NetPacket_ShopGoodsInfoResponse();
					if (pkShopInfoResponse.OnRead(stream))
					{
						if (EvnOnGetShopGoodsInfoResponse != null)
						{
							EvnOnGetShopGoodsInfoResponse(pkShopInfoResponse.arrayShopGoodsInfo);
						}
					}
					break;

				case NetPacketDef.ShopGoodsClothesInfoResponse:
					NetPacket_ShopGoodsInfoResponse pkShopGoodsClothesInfoRespone = new NetPacket_ShopGoodsInfoResponse();
					if (pkShopGoodsClothesInfoRespone.OnRead(stream))
					{
						if (EvnOnGetShopGoodsClothesInfoResponse != null)
						{
							EvnOnGetShopGoodsClothesInfoResponse(pkShopGoodsClothesInfoRespone.pageIndex, pkShopGoodsClothesInfoRespone.totalCount, pkShopGoodsClothesInfoRespone.nSelectedGoodsID, pkShopGoodsClothesInfoRespone.nSelectedCategoryID, pkShopGoodsClothesInfoRespone.arrayShopGoodsInfo);
						}
					}
					break;

				case NetPacketDef.CinemaInvite:
					NetPacket_IntStringString pkCinemaInvite = new NetPacket_IntStringString();
					if (pkCinemaInvite.OnRead(stream))
					{
						if (EvnOnGetCinemaInvite != null)
							EvnOnGetCinemaInvite(pkCinemaInvite.strFirst, pkCinemaInvite.strSecond, pkCinemaInvite.nValue);
					}
					break;

				case NetPacketDef.CinemaResponseInvite:
					NetPacket_IntString pkCinemaResponseInvite = new NetPacket_IntString();
					if (pkCinemaResponseInvite.OnRead(stream))
					{
						if (EvnOnGetCinemaResponseInvite != null)
							EvnOnGetCinemaResponseInvite(pkCinemaResponseInvite.nValue, pkCinemaResponseInvite.strValue);
					}
					break;

				case NetPacketDef.CinemaGetInvitePlayerSuitInfo:
					NetPacket_CharacterInfo pkCinemaGetInvitePlayerSuitInfo = new NetPacket_CharacterInfo();
					if (pkCinemaGetInvitePlayerSuitInfo.OnRead(stream))
					{
						if (EvnOnGetCinemaInvitePlayerSuitInfo != null)
							EvnOnGetCinemaInvitePlayerSuitInfo(pkCinemaGetInvitePlayerSuitInfo.characterInfo);
					}
					break;

				case NetPacketDef.CinemaGetPlayerSuitInfo:
					NetPacket_CharacterInfoArray pkCinemaGetPlayerSuitInfo = new NetPacket_CharacterInfoArray();
					if (pkCinemaGetPlayerSuitInfo.OnRead(stream))
					{
						if (EvnOnGetCinemaPlayerSuitInfo != null)
							EvnOnGetCinemaPlayerSuitInfo(pkCinemaGetPlayerSuitInfo.arrayCharacterInfo);
					}
					break;

				case NetPacketDef.GetAdMovieInfo:
					NetPacket_GetAdMovieInfo pkCinemaGetAdInfo = new NetPacket_GetAdMovieInfo();
					if (pkCinemaGetAdInfo.OnRead(stream))
					{
						if (EvnOnGetAdMovieInfo != null)
							EvnOnGetAdMovieInfo(pkCinemaGetAdInfo.arrayAdInfo);
					}
					break;

				case NetPacketDef.RePlayOnReturn:
					NetPacket_Int pkCinemaReplayOnReturn = new NetPacket_Int();
					if (pkCinemaReplayOnReturn.OnRead(stream))
					{
						if (EvnReplayOnReturn != null)
							EvnReplayOnReturn(pkCinemaReplayOnReturn.nValue);
					}
					break;
				case NetPacketDef.GetMoviePreview:
					NetPacket_GetMoviePreview pkCinemaGetMoviePreview = new NetPacket_GetMoviePreview();
					if (pkCinemaGetMoviePreview.OnRead(stream))
					{
						if (EvnOnGetMoviePreview != null)
							EvnOnGetMoviePreview(pkCinemaGetMoviePreview.arrayMoviePreview, pkCinemaGetMoviePreview.nSeek);
					}
					break;
				case NetPacketDef.DmmPAttackMessage:
					{
						NetPacket_IntString pkDmmPAttack = new NetPacket_IntString();
						if (pkDmmPAttack.OnRead(stream))
						{
							// The Dmm message types bypass events and call static methods on
							// SydeNoNetManage.NetNode directly. That node must therefore be set up
							// before these packets arrive.
							SydeNoNetManage.NetNode.ServerPAttack(pkDmmPAttack.strValue,pkDmmPAttack.nValue);
						}
					}
					break;
				case NetPacketDef.DmmAttackMessage:
					{
						NetPacket_StringString pkDmmAttack = new NetPacket_StringString();
						if (pkDmmAttack.OnRead(stream))
						{
							SydeNoNetManage.NetNode.ServerAttack(pkDmmAttack.strFirst,pkDmmAttack.strSecond);
						}	
					}
					break;
				case NetPacketDef.DmmChangeModelMessage:
					{
						NetPacket_IntString pkDmmChangeModel = new NetPacket_IntString();
						if (pkDmmChangeModel.OnRead(stream))
						{
							SydeNoNetManage.NetNode.ServerChangeModel(pkDmmChangeModel.strValue,pkDmmChangeModel.nValue);
						}	
						
					}
					break;
				case NetPacketDef.DmmChangeGameStateMessage:
					{
						NetPacket_Int pkDmmChangeGameState = new NetPacket_Int();
						if (pkDmmChangeGameState.OnRead(stream))
						{
							SydeNoNetManage.NetNode.ServerrChangeGameState(pkDmmChangeGameState.nValue);
						}	
						
					}
					break;
				case NetPacketDef.DmmLockPosMessage:
					{
						NetPacket_IntString pkDmmLockPos = new NetPacket_IntString();
						if (pkDmmLockPos.OnRead(stream))
						{
							SydeNoNetManage.NetNode.ServerSendLockPos(pkDmmLockPos.strValue,pkDmmLockPos.nValue);
						}	
						
					}
					break;
				case NetPacketDef.DmmTargetDieMessage:
					{
						NetPacket_String pkDmmTargetDie = new NetPacket_String();
						if (pkDmmTargetDie.OnRead(stream))
						{
							SydeNoNetManage.NetNode.ServerSendDie(pkDmmTargetDie.strValue);
						}	
						
					}
					break;

				case NetPacketDef.DmmChangeGroup:
					{
						NetPacket_DmmCharacterNodeArray pkDmmChangeGroup = new NetPacket_DmmCharacterNodeArray();
						if (pkDmmChangeGroup.OnRead(stream))
						{
							SydeNoNetManage.NetNode.ServerSendSetGroup(pkDmmChangeGroup);
						}	
						
					}
					break;
				case NetPacketDef.DmmSelectArray:
					{
						NetPacket_IntIntInt pkDmmSelect = new NetPacket_IntIntInt();
						if (pkDmmSelect.OnRead(stream))
						{
							// The three integers are packed into an array in read order before
							// being handed to the net node.
							int[] nArray = new int[3];
							nArray[0] = pkDmmSelect.nFirst;
							nArray[1] = pkDmmSelect.nSecond;
							nArray[2] = pkDmmSelect.nThird;
							SydeNoNetManage.NetNode.ServerSendSelectArray(nArray);
						}	
						
					}
					break;
				case NetPacketDef.DmmPlayerCountChange:
					{
						NetPacket_IntString pkDmmPlayerChange = new NetPacket_IntString();
						if (pkDmmPlayerChange.OnRead(stream))
						{
							SydeNoNetManage.NetNode.ServerSendPlayerCount(pkDmmPlayerChange.strValue,pkDmmPlayerChange.nValue);
						}
						
					}
					break;
				// Message types without a case, including any newly added enum values, are ignored
				// here.
				default:
					break;
			}
		}
	}
}
