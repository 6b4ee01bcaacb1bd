/*
 * Drives the login screen. Awake registers the control, hooks server events and the net-cut
 * callback, restores the saved account and password, and starts the version download. Pressing the
 * login button copies the inputs into PlayerInfo and arms a frame-counted state machine in Update.
 * That machine connects, sends a version check, waits for the server to confirm the version, then
 * sends the login packet. Server replies arrive through MessageProcessor events: version verdicts
 * and errors go to OnLoginError, a new character jumps to character creation, and an existing
 * character enters its last scene. m_nLoginState and m_nLoginStateCD are shared by Update and
 * every handler that restarts or halts the flow.
 */
namespace GarviTor.UI.Login
{
    using System.Runtime.CompilerServices;
    using System.Text;
    using UnityEngine;
    using GarviTor.Common;
    using GarviTor.Manager;
    using GarviTor.Net;
    using GarviTor.UI;
    using GarviTor.UI.Common;

    public class CtrlLogin : UIBase
    {
        public GameObject GO_BF_LoginCtrl;
        public GameObject GO_RegisterCtrl;
        public GameObject gb_LoginPanel;
        public UIInput Input_Password;
        public UIInput Input_UserName;
        /// <summary>
        /// Set only by the Server_Ver_OK reply; the S_Connect step waits for it before moving on.
        /// </summary>
        private bool m_bVerifyVersion;
        /// <summary>
        /// Starts at S_Null, the enum default, so Update idles until LoginToServer, a net-cut retry
        /// or the test-server choice sets S_Begin.
        /// </summary>
        private LoginState m_nLoginState;
        /// <summary>
        /// Frame counter for the current state; every state change resets it to 0 so each state's
        /// thresholds count from its own entry.
        /// </summary>
        private int m_nLoginStateCD;
        public UILabel lb_Info;
        public UILabel lb_Ver;

        public void Awake()
        {
            // Starts a Umeng analytics session whose channel ID is MJ_ followed by the package
            // name.
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "MJ_" + Game.Instance().UnitManager.Image.GetApkPackageName());
            base.UIType = UIType.UIT_LoginCtrl;
            Game.Instance().UIManager.UITables[base.UIType] = this;
            Game.Instance().MessageProcessor.EvnOnLoginError += new MessageProcessor.Delegate_LoginError(this.OnLoginError);
            Game.Instance().MessageProcessor.EvnOnCreateNewCharacter += new MessageProcessor.Delegate_CreateNewCharacter(this.HandleEvnOnNewbieComic);
            Game.Instance().MessageProcessor.EvnOnEnterLastScene += new MessageProcessor.Delegate_EnterLastScene(this.HandleEvnOnEnterLastScene);
            Game.Instance().MessageProcessor.EvnOnReceiveSyncHouseInfo += new MessageProcessor.Delegate_OnReceiveSyncHouseInfo(this.HandleEvnOnReceiveSyncHouseInfo);
            Game.Instance().SetNetCutFunc(new Game.OnNetCut(this.OnNetCut));
            // Refills the inputs with the credentials saved by an earlier successful entry or
            // registration; an unset key gives an empty string.
            this.Input_UserName.value = PlayerPrefs.GetString("LastAccount");
            this.Input_Password.value = PlayerPrefs.GetString("LastPassword");
            VelneLorZeemoteManager.m_bIsVelneLorUser = false;
            this.ShowLogin("login");
        }

        /// <summary>
        /// Encodes the string as UTF-16 little-endian bytes and appends each byte in lowercase hex
        /// without zero padding, so "A" (bytes 41, 00) becomes "410"; the result is used as the
        /// media player ID.
        /// </summary>
        private string ChangeStrToHex(string str)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(str);
            string hex = string.Empty;
            for (int i = 0; i < bytes.Length; i++)
            {
                hex += bytes[i].ToString("x");
            }
            return hex;
        }

        public void DownloadVersion()
        {
            // A false result from Initialize is the only failure handled here; the retry box's OK
            // calls DownloadVersion again, so the prompt repeats until initialization succeeds.
            if (!Game.Instance().UpdateManager.Initialize())
            {
                this.DownloadVersionFailed();
            }
        }

        public void DownloadVersionFailed()
        {
            string msg = "更新版本信息失败,点确定再次更新";
            CtrlMessageBox box = Game.Instance().UIManager.UITables[UIType.UIT_MessageBoxCtrl] as CtrlMessageBox;
            if (box != null)
            {
                box.PopupMessage(msg, "ok", new CtrlMessageBox.OnMessageBoxOK(this.DownloadVersion), null);
            }
        }

        /// <summary>
        /// Button 1 swaps to the registration panel, but only when that panel is assigned; button 2
        /// starts the login.
        /// </summary>
        public override void Envent(UIEventIndex idx)
        {
            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {
                if (this.GO_RegisterCtrl != null)
                {
                    this.GO_RegisterCtrl.SetActive(true);
                    base.gameObject.SetActive(false);
                }
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_2)
            {
                this.LoginToServer();
            }
        }

        private void HandleEvnOnEnterLastScene(CharacterInfo info)
        {
            Debug.Log("-----------EnterLastScene---Login-----------");
            string character = this.ChangeStrToHex(info.strCharacterName);
            Game.Instance().UnitManager.Media.SetPlayerID(character);
            // Credentials are saved only here, after the server has accepted the login, so failed
            // attempts never overwrite the stored ones.
            PlayerPrefs.SetString("LastAccount", this.Input_UserName.value);
            PlayerPrefs.SetString("LastPassword", this.Input_Password.value);
            Game.Instance().CharacterManager.ChiefPlayerInfo = info;
            NetPacket_RoleProperty_Request request = new NetPacket_RoleProperty_Request((ushort)NetPacketDef.RolePropertyRequest);
            Game.Instance().SendPacket(request);
            // House scenes need an owner: an empty strScenePossession means the player's own
            // house, otherwise it names the house to enter; any other scene ID is cast to
            // GameSceneType and loaded directly.
            if (GameSceneManager.IsHouseScene(info.nSceneID))
            {
                if (string.IsNullOrEmpty(info.strScenePossession))
                {
                    Game.Instance().GameSceneManager.EnterChiefHouse();
                }
                else
                {
                    Game.Instance().GameSceneManager.EnterHouse(info.strScenePossession);
                }
            }
            else
            {
                Game.Instance().GameSceneManager.LoadLevelAsync((GameSceneType) info.nSceneID, false);
            }
            // Both requests go out right after the scene load starts, without waiting for it to
            // finish.
            NetPacket_Null packet_null = new NetPacket_Null((ushort)NetPacketDef.SceneOpenListRequest);
            Game.Instance().SendPacket(packet_null);
            Game.Instance().SendNetPktOnEnterGame();
        }

        /// <summary>
        /// The server reports a new character, so the login scene is replaced by the
        /// Chuangjianjiaose2 scene.
        /// </summary>
        private void HandleEvnOnNewbieComic()
        {
            Application.LoadLevel("Chuangjianjiaose2");
        }

        private void HandleEvnOnReceiveSyncHouseInfo(string strCharacterID, HouseInfo houseInfo)
        {
            // Records the owner ID on ChiefPlayerInfo before loading the house scene that matches
            // houseInfo.nHouseID.
            Game.Instance().CharacterManager.ChiefPlayerInfo.strScenePossession = strCharacterID;
            Game.Instance().GameSceneManager.LoadLevelAsync(GameSceneManager.GetHouseSceneType(houseInfo.nHouseID), false);
        }

        /// <summary>
        /// Both inputs must exist and be non-empty; otherwise a message box asks for them and the
        /// state is left alone. On success, the name and password go into PlayerInfo, where the
        /// S_Connect_OK step reads them. Resetting to S_Begin with a zero counter then hands
        /// control to Update.
        /// </summary>
        private void LoginToServer()
        {
            if (((this.Input_UserName != null) && (this.Input_Password != null)) && ((this.Input_UserName.value != string.Empty) && (this.Input_Password.value != string.Empty)))
            {
                Game.Instance().CharacterManager.PlayerInfo.AccountName = this.Input_UserName.value;
                Game.Instance().CharacterManager.PlayerInfo.AccountPassword = this.Input_Password.value;
                Debug.Log("login=============LoginToServer");
                this.m_nLoginState = LoginState.S_Begin;
                this.m_nLoginStateCD = 0;
            }
            else
            {
                CtrlMessageBox box = Game.Instance().UIManager.UITables[UIType.UIT_MessageBoxCtrl] as CtrlMessageBox;
                if (box != null)
                {
                    box.PopupMessage("请输入用户名、密码！", "ok", null, null);
                }
            }
        }

        private void OnDestroy()
        {
            // Each removal builds a new delegate, which still matches the one added in Awake
            // because delegate equality compares target and method.
            Game.Instance().MessageProcessor.EvnOnLoginError -= new MessageProcessor.Delegate_LoginError(this.OnLoginError);
            Game.Instance().MessageProcessor.EvnOnCreateNewCharacter -= new MessageProcessor.Delegate_CreateNewCharacter(this.HandleEvnOnNewbieComic);
            Game.Instance().MessageProcessor.EvnOnEnterLastScene -= new MessageProcessor.Delegate_EnterLastScene(this.HandleEvnOnEnterLastScene);
            Game.Instance().MessageProcessor.EvnOnReceiveSyncHouseInfo -= new MessageProcessor.Delegate_OnReceiveSyncHouseInfo(this.HandleEvnOnReceiveSyncHouseInfo);
            // Clearing the net-cut callback stops Game calling into this destroyed control.
            Game.Instance().SetNetCutFunc(null);
            Debug.Log("-----------EnterLastScene--LoginDestroy -----------");
        }

        public void OnKeyBack()
        {
            this.ShowMessageBoxKeyBack();
        }

        public void OnNetCut()
        {
            this.ShowMessageBoxNetCut();
        }

        /// <summary>
        /// Both OnQuit overloads only quit the application; this two-int one is the cancel callback
        /// of the test-server prompt.
        /// </summary>
        public void OnQuit(int param1, int param2)
        {
            Application.Quit();
        }

        public void OnQuit()
        {
            Application.Quit();
        }

        public void OnServer_Ver_Low_OK()
        {
            // OK on the test-server prompt switches the server address setting, then restarts the
            // state machine from S_Begin so the next connect uses that setting.
            Game.Instance().GameSettingsManager.SetTestSeverIP();
            this.m_nLoginState = LoginState.S_Begin;
            this.m_nLoginStateCD = 0;
        }

        private void OnLoginError(string strErrorMessage)
        {
            // Version verdicts and real errors both arrive as strings. Server_Ver_OK only sets the
            // flag S_Connect waits for. Server_Ver_Low_Test_Ver disconnects, parks the state at
            // S_Null and offers the test server (OK) or quitting (cancel). Any other text is shown
            // in lb_Info and in a plain OK box, and the state is left unchanged.
            if (strErrorMessage == "Server_Ver_OK")
            {
                this.m_bVerifyVersion = true;
            }
            else if (strErrorMessage == "Server_Ver_Low_Test_Ver")
            {
                this.m_bVerifyVersion = false;
                Game.Instance().Disconnect();
                this.m_nLoginState = LoginState.S_Null;
                this.m_nLoginStateCD = 0;
                strErrorMessage = "服务器版本号低于客户端，是否进入测试服务器？";
                this.lb_Info.text = strErrorMessage;
                if (Game.Instance().UIManager != null)
                {
                    CtrlMessageBox box = Game.Instance().UIManager.UITables[UIType.UIT_MessageBoxCtrl] as CtrlMessageBox;
                    if (box != null)
                    {
                        box.PopupMessage(strErrorMessage, "okcancel", new CtrlMessageBox.OnMessageBoxOK(this.OnServer_Ver_Low_OK), new CtrlMessageBox.OnMessageBoxCancel(this.OnQuit));
                    }
                }
            }
            else
            {
                this.lb_Info.text = strErrorMessage;
                if (Game.Instance().UIManager != null)
                {
                    CtrlMessageBox box2 = Game.Instance().UIManager.UITables[UIType.UIT_MessageBoxCtrl] as CtrlMessageBox;
                    if (box2 != null)
                    {
                        box2.PopupMessage(strErrorMessage, "ok", null, null);
                    }
                }
            }
        }

        private void OnMessageBoxNetCut()
        {
            // OK after a failed connection restarts the whole sequence from S_Begin.
            this.m_nLoginState = LoginState.S_Begin;
            this.m_nLoginStateCD = 0;
        }

        public void ShowMessageBoxKeyBack()
        {
            CtrlMessageBox box = Game.Instance().UIManager.UITables[UIType.UIT_MessageBoxCtrl] as CtrlMessageBox;
            if (box != null)
            {
                box.PopupMessage("现在退出游戏么？", "okcancel", new CtrlMessageBox.OnMessageBoxOK(this.OnQuit), null);
            }
        }

        public void ShowMessageBoxNetCut()
        {
            this.lb_Info.text = "连接服务器失败，点确定重新连接！";
            CtrlMessageBox box = Game.Instance().UIManager.UITables[UIType.UIT_MessageBoxCtrl] as CtrlMessageBox;
            if (box != null)
            {
                box.PopupMessage("连接服务器失败，点确定重新连接！", "ok", new CtrlMessageBox.OnMessageBoxOK(this.OnMessageBoxNetCut), null);
            }
        }

        /// <summary>
        /// Any strType other than velnelor shows the login panel and clears the info text; velnelor
        /// keeps only GO_BF_LoginCtrl visible. Both paths show the APK version and start the
        /// version download.
        /// </summary>
        private void ShowLogin(string strType)
        {
            if (strType == "velnelor")
            {
                this.GO_BF_LoginCtrl.SetActive(true);
                this.gb_LoginPanel.SetActive(false);
            }
            else
            {
                this.GO_BF_LoginCtrl.SetActive(true);
                this.gb_LoginPanel.SetActive(true);
                this.lb_Info.text = string.Empty;
            }
            this.lb_Ver.text = "ver: " + Game.Instance().UnitManager.Image.GetApkVersion();
            this.DownloadVersion();
        }

        /// <summary>
        /// Advances the login flow one frame at a time. Example: at frame 10 in S_Begin it connects
        /// if needed and sends the client and protocol versions. S_Connect checks only at counter
        /// values 20, 50, 80 and so on, moving on once the version is verified and the link is up.
        /// Ten frames into S_Connect_OK the login packet goes out and the state becomes
        /// S_SendToServer, which has no branch here, so the flow waits for a server event.
        /// </summary>
        private void Update()
        {
            if (this.m_nLoginState == LoginState.S_Null)
            {
                // Counts frames with no other effect; leaving S_Null needs an outside call.
                this.m_nLoginStateCD++;
            }
            else if (this.m_nLoginState == LoginState.S_Begin)
            {
                this.lb_Info.text = "正在初始化运行环境...";
                this.m_nLoginStateCD++;
                if (this.m_nLoginStateCD == 10)
                {
                    // With a connection already open, no new version packet is sent, so
                    // m_bVerifyVersion must still be true from the earlier check for S_Connect to
                    // finish.
                    if (!Game.Instance().IsConnect())
                    {
                        Game.Instance().ConnectServer();
                        NetPacket_IntIntString request = new NetPacket_IntIntString((ushort)NetPacketDef.VerifyVersion);
                        request.nFirst = VersionDefine.c_nClientVersion;
                        request.nSecond = VersionDefine.c_nNetProtocolVersion;
                        request.strValue = string.Empty;
                        Game.Instance().SendPacket(request);
                    }
                    this.m_nLoginState = LoginState.S_Connect;
                    this.m_nLoginStateCD = 0;
                    Debug.Log("Login=============ConnectServer");
                }
            }
            else if (this.m_nLoginState == LoginState.S_Connect)
            {
                this.lb_Info.text = "正在连接服务器...";
                this.m_nLoginStateCD++;
                if ((this.m_bVerifyVersion && ((this.m_nLoginStateCD % 30) == 20)) && Game.Instance().IsConnect())
                {
                    this.m_nLoginState = LoginState.S_Connect_OK;
                    this.m_nLoginStateCD = 0;
                    Debug.Log("Login=============ConnectServer ok");
                }
            }
            else if (this.m_nLoginState == LoginState.S_Connect_OK)
            {
                this.lb_Info.text = "正在登录...";
                this.m_nLoginStateCD++;
                if (this.m_nLoginStateCD == 10)
                {
                    this.m_nLoginState = LoginState.S_SendToServer;
                    this.m_nLoginStateCD = 0;
                    // The third field is sent empty and the fourth carries the platform name, the
                    // same layout CtrlRegister uses for account creation.
                    NetPacket_4String request = new NetPacket_4String((ushort)NetPacketDef.LoginServer);
                    request.strFirst = Game.Instance().CharacterManager.PlayerInfo.AccountName;
                    request.strSecond = Game.Instance().CharacterManager.PlayerInfo.AccountPassword;
                    request.strThird = string.Empty;
                    request.strFourth = VersionDefine.c_strPlatformName;
                    Game.Instance().SendPacket(request);
                }
            }
        }

        /// <summary>
        /// Steps of the login flow in Update; S_SendToServer and S_OK have no Update branch.
        /// </summary>
        public enum LoginState
        {
            S_Null,
            S_Begin,
            S_Connect,
            S_Connect_OK,
            S_SendToServer,
            S_OK
        }
    }
}
