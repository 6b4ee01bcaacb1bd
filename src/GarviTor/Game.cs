/*
 * Central singleton of the client. Instance() builds one Game and runs Initialize, which creates
 * every manager in a fixed order and exposes each through a property. Networking goes through it:
 * ConnectServer and Disconnect act on the packet manager's TCP client, SendPacket hands packets to
 * the send queue, and the sync and enter-game helpers build packets and send them that way. Server
 * time is kept as a seconds value plus the local moment it was last set, so later reads add the
 * locally elapsed time. On a lost connection it either calls one registered callback or shows a
 * message box whose confirm button reconnects and sends version and reconnect packets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GarviTor.UI;
using GarviTor.UI.Common;
using GarviTor.Scene;
using GarviTor;
using GarviTor.Net;
using GarviTor.Common;
using GarviTor.Manager;

namespace GarviTor
{
    /// <summary>
    /// Pairs a head picture name with the texture loaded for it from Resources; the texture is null
    /// when no Texture2D exists at that path.
    /// </summary>
    public class HeadPicInfo
    {
        public Texture2D texHeadPic;
        public string strHeadName;
    }

    public class Game
    {
        /// <summary>
        /// Signature for the single lost-connection callback stored by SetNetCutFunc and called by
        /// OnNetCutThis.
        /// </summary>
        public delegate void OnNetCut();
        // Manager
        private NetPacketManager netPacketMgr = null;
        private GameSettingsManager gameSettingsMgr = null;
        private UpdateManager updateMgr = null;
        private MessageProcessor messageProcessor = null;
        private TableManager tableMgr = null;
        private CharacterManager characterMgr = null;
        private GameSceneManager gameSceneMgr = null;
        private InputManager inputMgr = null;
        private UIManager uiMgr = null;
        private UnitManager unitMgr = null;
        private StoreGoodsManager backpackMgr = null;

        private ShopGoodsManger shopGoodsManger = null;
        private MailManager mailMgr = null;
        private DailyTaskManager dailytaskMgr = null;
        private GameStateManager stateMrg = null;
        private SortManager sortMrg = null;
        private AchievementManager achievementMgr = null;
        private PlayerSettingManager playerSettingMgr;
        private GameHeadPicManager headpicMgr = null;
        // 消息队列
        private ReceiveMessageQueue messageQueue = null;
        private SendMessageQueue sendMessageQueue = null;

        public static string GAME_CONTROLLER_TAG_NAME = "GameController";
        public static string GAME_SCENE_CONTROLLER_TAG_NAME = "SceneController";

        public static bool bLogin = false;

        /// <summary>
        /// Guards creation of the singleton in Instance().
        /// </summary>
        private static readonly object _syncLock = new object();
        private static Game instance = null;

        // 注册断开服务器的方法
        private event OnNetCut EvnNetCut;

        // 服务器时间
        private ulong serverTime = 0;
        /// <summary>
        /// Local clock reading taken when serverTime was last set; the time getters add the time
        /// elapsed since this moment to serverTime.
        /// </summary>
        private DateTime dateTimeElapsed;
        /// <summary>
        /// Seconds from DateTime.MinValue to the Unix epoch in local time, set once in Initialize;
        /// GetServerTime adds it so that DateTime.MinValue plus the sum lands on the epoch plus the
        /// server seconds.
        /// </summary>
        private double timeSpanFrom1970;
        // 创建角色后将会进入的场景
        public int iCreateCharacterBornSceneIndex = 0;

        private Game ()
        {
        }

        /// <summary>
        /// Loads Texture/HeadPic/&lt;name&gt; from Resources and appends it with its name to
        /// arrayCharacterHeadPic; a missing asset still adds an entry with a null texture, and
        /// calling twice with one name adds two entries.
        /// </summary>
        public void AddCharacterHeadPic (string strHeadName)
        {
            HeadPicInfo head = new HeadPicInfo ();
            head.strHeadName = strHeadName;
            string url = "Texture/HeadPic/";
            url += strHeadName;
            head.texHeadPic = Resources.Load (url) as Texture2D;
            arrayCharacterHeadPic.Add (head);
        }

        /// <summary>
        /// Linear search by exact name where the first matching entry wins; null comes back both
        /// when nothing matches and when the matching entry's texture failed to load.
        /// </summary>
        public Texture2D GetCharacterHeadPic (string strHeadName)
        {
            string nameHead = strHeadName;
            for (int i = 0; i < arrayCharacterHeadPic.Count; i++) {
                if (arrayCharacterHeadPic [i].strHeadName == nameHead) {
                    return arrayCharacterHeadPic [i].texHeadPic;
                }
            }
            return null;
        }

        private string currentFocusNPCName = string.Empty;
        /// <summary>
        /// Filled during Initialize from GameHeadPicManager's names, in that list's order.
        /// </summary>
        public List<HeadPicInfo> arrayCharacterHeadPic = new List<HeadPicInfo> ();

        public NetPacketManager NetPacketManager {
            get {
                return this.netPacketMgr;
            }
        }

        public StoreGoodsManager BackPackManager {
            get {
                return this.backpackMgr;
            }
        }
        public GameHeadPicManager HeadPicManager {
            get {
                return this.headpicMgr;
            }
        }

        public SortManager SortManager {
            get {
                return this.sortMrg;
            }
        }

        public ShopGoodsManger ShopGoodsManger {
            get {
                return shopGoodsManger;
            }
        }

        public MailManager MailManager {
            get {
                return mailMgr;
            }
        }

        public DailyTaskManager DailyTaskManager {
            get {
                return dailytaskMgr;
            }
        }

        public AchievementManager AchievementManager {
            get {
                return achievementMgr;
            }
        }

        public string FocusNPCName {
            get {
                return this.currentFocusNPCName;
            }

            set {
                this.currentFocusNPCName = value;
            }
        }
        public ulong ServerTime {
            get { return serverTime; }
        }

        public bool NeedCalibrationTime { get; set; }

        public int CalibrationCount { get; set; }

        public double DelayTime { get; set; }

        /// <summary>
        /// delayTime is treated as milliseconds and truncated to whole seconds: time 100 with
        /// delayTime 1500 gives 100 + (ulong)1.5 = 101. The local clock is stamped at the same
        /// moment so the getters measure elapsed time from here.
        /// </summary>
        public void UpdateServerTime (ulong time, ulong delayTime)
        {
            serverTime = time + (ulong)((float)delayTime / 1000.0f);
            dateTimeElapsed = System.DateTime.Now;
        }
        // 获取玩家显示的服务器时间
        public DateTime GetServerTime ()
        {
            // Example: with serverTime 1000 set 5 s ago, the sum is the seconds to the local epoch
            // plus 1005, and adding that to DateTime.MinValue yields the epoch plus 1005 s.
            TimeSpan timeElsper = System.DateTime.Now - dateTimeElapsed;
            double totalSeconds = timeSpanFrom1970 + Game.Instance ().ServerTime + timeElsper.TotalSeconds;
            DateTime result = DateTime.MinValue;
            result = result.AddSeconds (totalSeconds);
            // A ServerTime of 0 means UpdateServerTime has not supplied a value yet, so the local
            // clock is returned instead of the computed time.
            if (Game.Instance().ServerTime == 0) {
                return DateTime.Now;
            } else {
                return result;
            }
        }

        /// <summary>
        /// Server seconds plus whole seconds elapsed locally since the last UpdateServerTime,
        /// truncated: 1000 with 2.7 s elapsed gives 1002. Before any update it counts from
        /// Initialize on a serverTime of 0.
        /// </summary>
        public ulong GetServerTimeLong ()
        {
            TimeSpan timeElsper = System.DateTime.Now - dateTimeElapsed;
            return serverTime + (ulong)timeElsper.TotalSeconds;
        }

        /// <summary>
        /// Turns serverTime, which UpdateServerTime stores in seconds, into milliseconds and adds
        /// the elapsed milliseconds.
        /// </summary>
        public ulong GetServerTimeLongMilliseconds ()
        {
            TimeSpan timeElsper = System.DateTime.Now - dateTimeElapsed;
            // Example: serverTime 1000 with 2.7 s elapsed gives 1000000 + 2700 = 1002700.
            return serverTime * 1000 + (ulong)timeElsper.TotalMilliseconds;
        }

        public GameSettingsManager GameSettingsManager {
            get {
                return this.gameSettingsMgr;
            }
        }

        public UpdateManager UpdateManager {
            get {
                return this.updateMgr;
            }

            set {
                this.updateMgr = value;
            }
        }

        public ReceiveMessageQueue ReceiveMessageQueue {
            get {
                return this.messageQueue;
            }
        }

        public SendMessageQueue SendMessageQueue {
            get {
                return this.sendMessageQueue;
            }
        }

        public MessageProcessor MessageProcessor {
            get {
                return this.messageProcessor;
            }
        }

        public TableManager TableManager {
            get {
                return this.tableMgr;
            }
        }

        public CharacterManager CharacterManager {
            get {
                return this.characterMgr;
            }
        }

        public GameSceneManager GameSceneManager {
            get {
                return this.gameSceneMgr;
            }
        }

        public InputManager InputManager {
            get {
                return this.inputMgr;
            }
        }

        public UIManager UIManager {
            get {
                return this.uiMgr;
            }
        }

        public UnitManager UnitManager {
            get {
                return this.unitMgr;
            }
        }

        public GameStateManager StateManager {
            get {
                return this.stateMrg;
            }
        }

        public float WndSensitivity { get; set; }

        public PlayerSettingManager PlayerSettingManager {
            get {
                return this.playerSettingMgr;
            }
        }

        /// <summary>
        /// Creates the singleton on the first call and runs Initialize under the lock; later calls
        /// return the stored instance.
        /// </summary>
        public static Game Instance ()
        {
            if (instance == null) {
                lock (_syncLock) {
                    // instance is assigned before Initialize runs, so managers whose own setup
                    // calls Game.Instance(), as DailyTaskManager.Init does, receive this same
                    // object instead of starting another build.
                    instance = new Game ();
                    if (instance != null) {
                        instance.Initialize ();
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// 物理手柄连接状态
        /// </summary>
        public bool BFControllerIsConnect {
            get;
            set;
        }

        /// <summary>
        /// Creation order matters: the receive queue needs the TCP client of an initialized
        /// NetPacketManager, and MessageProcessor must exist before DailyTaskManager.Init
        /// subscribes to its events through Game.Instance().
        /// </summary>
        public void Initialize ()
        {
            // Time calibration starts out as needed, with zero attempts counted.
            NeedCalibrationTime = true;
            CalibrationCount = 0;

            // The epoch is taken in local time, like the local-time epoch used by
            // ConvertServerTimeToDateTime.
            DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime (DateTime.Parse ("1970-1-1"));
            TimeSpan timeSpan = dt - DateTime.MinValue;
            this.timeSpanFrom1970 = timeSpan.TotalSeconds;
            // Stamps the clock so elapsed-time reads made before the first UpdateServerTime count
            // from this point.
            this.dateTimeElapsed = System.DateTime.Now;

            tableMgr = new TableManager ();
            tableMgr.Initialize ();

            gameSettingsMgr = new GameSettingsManager ();
            gameSettingsMgr.LoadSettings ();

            netPacketMgr = new NetPacketManager ();
            netPacketMgr.Initialize ();

            // 初始化消息解析队列
            this.messageQueue = new ReceiveMessageQueue (this.netPacketMgr.GetTcpClient ());
            sendMessageQueue = new SendMessageQueue ();
            // 初始化网络包处理
            messageProcessor = new MessageProcessor ();
            messageProcessor.Initialize ();

            characterMgr = new CharacterManager ();
            characterMgr.Initialize ();

            inputMgr = new InputManager ();
            inputMgr.Initialize ();

            gameSceneMgr = new GameSceneManager ();
            gameSceneMgr.Initialize ();

            // UIManager is only constructed here; the message-box paths check its Controller for
            // null before opening any UI.
            uiMgr = new UIManager ();

            backpackMgr = new StoreGoodsManager ();
            backpackMgr.Start ();

            sortMrg = new SortManager ();
            sortMrg.Init ();

            shopGoodsManger = new ShopGoodsManger ();
            shopGoodsManger.InitStoreGoods ();

            mailMgr = new MailManager ();
            mailMgr.Init ();

            dailytaskMgr = new DailyTaskManager ();
            dailytaskMgr.Init ();

            achievementMgr = new AchievementManager ();
            achievementMgr.Init ();

            unitMgr = new UnitManager ();
            unitMgr.Initialize ();

            stateMrg = new GameStateManager ();
            stateMrg.Init ();

            playerSettingMgr = new PlayerSettingManager ();
            playerSettingMgr.Init ();

            // 初始化Update管理器
            updateMgr = UpdateManager.NewInstance ();

            LoadResources ();

            // Head pictures come last: InitHead fills the name list and AddCharacterHeadPic turns
            // each name into a texture entry.
            headpicMgr = new GameHeadPicManager ();
            headpicMgr.InitHead ();
            for (int i = 0; i < headpicMgr.listHeadPic.Count; i++) {
                AddCharacterHeadPic (headpicMgr.listHeadPic [i]);
            }

            // Default sensitivity of 10, set once all managers exist.
            WndSensitivity = 10.0f;
        }

        public UIController UIController {
            get {
                return this.uiMgr.Controller;
            }
        }

        /// <summary>
        /// Looks up the object tagged GameController on every read and returns its AudioController
        /// component; null when no object has that tag.
        /// </summary>
        public AudioController AudioController {
            get {
                if (GameObject.FindGameObjectWithTag (GAME_CONTROLLER_TAG_NAME) != null) {
                    AudioController ctrl = GameObject.FindGameObjectWithTag (GAME_CONTROLLER_TAG_NAME).GetComponent<AudioController> ();
                    return ctrl;
                }
                return null;
            }
        }

        /// <summary>
        /// Same lookup as AudioController, returning the AnimatorController component of the
        /// GameController-tagged object.
        /// </summary>
        public AnimatorController AnimatorController {
            get {
                if (GameObject.FindGameObjectWithTag (GAME_CONTROLLER_TAG_NAME) != null) {
                    AnimatorController ctrl = GameObject.FindGameObjectWithTag (GAME_CONTROLLER_TAG_NAME).GetComponent<AnimatorController> ();
                    return ctrl;
                }
                return null;
            }
        }

        public void LoadResources ()
        {
        }

        // 客户端断开时调用
        public void ClientDisconnected ()
        {
        }

        /// <summary>
        /// Connects only when the TCP client reports no connection, so repeated calls while
        /// connected do nothing.
        /// </summary>
        public void ConnectServer ()
        {
            if (this.netPacketMgr != null && !this.netPacketMgr.GetTcpClient ().IsConnect ()) {
                this.netPacketMgr.Connect ();
            }
        }

        public void Disconnect ()
        {
            if (this.netPacketMgr != null) {
                this.netPacketMgr.GetTcpClient ().Disconnect ();
            }
        }

        /// <summary>
        /// Packets are queued on the send queue rather than written directly; with no queue the
        /// packet is dropped without notice.
        /// </summary>
        public void SendPacket (NetPacket packet)
        {
            if (sendMessageQueue != null) {
                sendMessageQueue.SendPacket (packet);
            }
        }

        public bool IsConnect ()
        {
            if (this.netPacketMgr != null && this.netPacketMgr.GetTcpClient () != null) {
                return this.netPacketMgr.GetTcpClient ().IsConnect ();
            }
            return false;
        }
        /// <summary>
        /// Unlike IsConnect, which answers false without a client, this answers true, so a missing
        /// manager or client counts as cut.
        /// </summary>
        public bool IsCut ()
        {
            if (this.netPacketMgr != null && this.netPacketMgr.GetTcpClient () != null) {
                return this.netPacketMgr.GetTcpClient ().IsCut ();
            }
            return true;
        }

        //TCPClient接收消息包
        public void PrcessReceivePacket ()
        {
            // Drives the TCP client's receive processing; netPacketMgr must already exist, as it
            // does after Initialize.
            this.netPacketMgr.GetTcpClient ().ProcessReceive ();
        }

        // 同步角色数据，调用Game里面发送方法
        public void SyncPlayer (Vector3 vMoveSpeed, Quaternion vLookAtPos, float fForwardValue, float fTurnValue, bool bCrouch, bool bOnGround)
        {
            // vMoveSpeed fills the fPos fields and the quaternion's four components fill the
            // fRotate fields; lTime is sent as 0 and the name comes from the chief player's info.
            NetPacket_SynCharacterMoveAttibute packet = new NetPacket_SynCharacterMoveAttibute ((ushort)NetPacketDef.SynCharacterMoveAttribute);
            packet.strCharacterName = Instance ().CharacterManager.ChiefPlayerInfo.strCharacterName;
            packet.fPosX = vMoveSpeed.x;
            packet.fPosY = vMoveSpeed.y;
            packet.fPosZ = vMoveSpeed.z;
            packet.fRotateX = vLookAtPos.x;
            packet.fRotateY = vLookAtPos.y;
            packet.fRotateZ = vLookAtPos.z;
            packet.fRotateW = vLookAtPos.w;
            packet.fForwardValue = fForwardValue;
            packet.fTurnValue = fTurnValue;
            packet.bCrouch = bCrouch;
            packet.bOnGround = bOnGround;
            packet.lTime = 0;
            SendPacket (packet);
        }

        // 同步角色数据，调用Game里面发送方法
        public void SyncPlayerMove (RoleSyncInfo syncInfo)
        {
            // Wraps a ready RoleSyncInfo in a move-info packet and queues it through SendPacket.
            NetPacket_SyncCharacter_MoveInfo packet = new NetPacket_SyncCharacter_MoveInfo ((ushort)NetPacketDef.SynCharacterMoveInfo);
            packet.Info = syncInfo;
            SendPacket (packet);
        }

        /// <summary>
        /// Assignment replaces any earlier callback, so only one handler is registered at a time;
        /// passing null brings back the default message box in OnNetCutThis.
        /// </summary>
        public void SetNetCutFunc (OnNetCut Evn)
        {
            this.EvnNetCut = Evn;
        }

        /// <summary>
        /// A registered callback takes over completely; only without one does the reconnect message
        /// box open, and only if a UI controller exists.
        /// </summary>
        public void OnNetCutThis ()
        {
            if (this.EvnNetCut != null) {
                this.EvnNetCut ();
            } else {
                if (Instance ().UIManager.Controller != null) {
                    Instance ().UIManager.Controller.OpenUI (UIType.UIT_MessageBoxCtrl3D_1, new UI_MessageBos_Parameter ("网络连接断开，点确定重新连接！", "ok", OnMessageBoxNetCut));
                }
            }
        }

        /// <summary>
        /// Shows the error text in a box whose confirm callback is OnQuit, which closes the
        /// application.
        /// </summary>
        public void OnNetCutError (string strError)
        {
            if (Instance ().UIManager.Controller != null) {
                Instance ().UIManager.Controller.OpenUI (UIType.UIT_MessageBoxCtrl3D_2, new UI_MessageBos_Parameter (strError, "ok", OnQuit));
            }
        }

        /// <summary>
        /// Confirm handler of the lost-connection box: while still disconnected it connects, then
        /// queues the version check before the reconnect request carrying the chief player's name
        /// and m_strGuidReconnectPassword.
        /// </summary>
        private void OnMessageBoxNetCut (int param1, int param2)
        {
            if (!Instance ().IsConnect ()) {
                Instance ().ConnectServer ();
                NetPacket_IntIntString intintPacket = new NetPacket_IntIntString ((ushort)NetPacketDef.VerifyVersion);
                intintPacket.nFirst = VersionDefine.c_nClientVersion;
                intintPacket.nSecond = VersionDefine.c_nNetProtocolVersion;
                intintPacket.strValue = string.Empty;
                Instance ().SendPacket (intintPacket);

                NetPacket_StringString packet = new NetPacket_StringString ((ushort)NetPacketDef.ReconnectServer);
                // 角色名字
                packet.strFirst = Instance ().CharacterManager.ChiefPlayerInfo.strCharacterName;
                packet.strSecond = Instance ().CharacterManager.m_strGuidReconnectPassword;
                Instance ().SendPacket (packet);
            }
        }

        public void OnQuit (int param1, int param2)
        {
            Application.Quit ();
        }

        /// <summary>
        /// Server times are seconds after the Unix epoch shifted to local time: 60 gives the local
        /// epoch plus one minute.
        /// </summary>
        public static DateTime ConvertServerTimeToDateTime (UInt64 time)
        {
            DateTime dt = DateTime.MinValue;
            dt = TimeZone.CurrentTimeZone.ToLocalTime (new DateTime (1970, 1, 1)).AddSeconds (time);
            return dt;
        }


        /// <summary>
        /// Inverse of ConvertServerTimeToDateTime, dropping fractional seconds: the local epoch
        /// plus 90.9 s gives 90.
        /// </summary>
        public static UInt64 ConvertDateTimeToServerTime (DateTime dateTime)
        {
            UInt64 time = 0;
            DateTime dtFrom1970 = TimeZone.CurrentTimeZone.ToLocalTime (new DateTime (1970, 1, 1));
            time = (UInt64)(dateTime - dtFrom1970).TotalSeconds;
            return time;
        }

        /// <summary>
        /// Queues six requests in a fixed order on entering the game: all store goods, the mail
        /// tip, daily tasks, achievements, the medal list, and OnGetAllMoneyLHJ with nValue 1.
        /// </summary>
        public void SendNetPktOnEnterGame ()
        {
            // 获取商店所有商品
            NetPacket_Null packet = new NetPacket_Null ((ushort)NetPacketDef.StoreAll);
            Instance ().SendPacket (packet);

            NetPacket_Null packet1 = new NetPacket_Null ((ushort)NetPacketDef.TipinfoReadMail);
            Instance ().SendPacket (packet1);

            NetPacket_Null packetDailyTask = new NetPacket_Null ((ushort)NetPacketDef.AskDailyTask);
            Instance ().SendPacket (packetDailyTask);

            NetPacket_Null packetAchiev = new NetPacket_Null ((ushort)NetPacketDef.SynchAchievement);
            Instance ().SendPacket (packetAchiev);

            NetPacket_Null packetMedal = new NetPacket_Null ((ushort)NetPacketDef.AskMedalList);
            Instance ().SendPacket (packetMedal);

            NetPacket_IntString packet2 = new NetPacket_IntString ((ushort)NetPacketDef.OnGetAllMoneyLHJ);
            packet2.nValue = 1;
            Instance ().SendPacket (packet2);
        }

    }
}
