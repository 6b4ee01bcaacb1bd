/*
 * Drives the account registration panel. Awake registers the control and subscribes to the
 * account-created and error events. The register button checks that the two password fields match,
 * then connects and sends the version check if needed, saves the entered credentials and sends a
 * create-account request. A success event stores the returned name and password and opens
 * character creation; errors and an existing-account reply are shown in message boxes.
 */
namespace GarviTor.UI.Login
{
    using System;
    using UnityEngine;
    using GarviTor.Net;
    using GarviTor.UI;
    using GarviTor.UI.Common;

    public class CtrlRegister : UIBase
    {
        public GameObject GO_LoginCtrl;
        public UIInput input_password;
        public UIInput input_passwordComfirm;
        public UIInput input_UserName;

        public void Awake()
        {
            base.UIType = UIType.UIT_RegisterCtrl;
            Game.Instance().UIManager.UITables[base.UIType] = this;
            Game.Instance().MessageProcessor.EvnOnCreateNewAccountSuccess += new MessageProcessor.Delegate_CreateNewAccountSuccess(this.HandleEvnOnCreateNewAccountSuccess);
            Game.Instance().MessageProcessor.EvnOnReceiveError += new MessageProcessor.Delegate_Error(this.HandleReceiveError);
        }

        /// <summary>
        /// Overwrites the saved credentials with the values from the server event, which CtrlLogin
        /// later reads back into its inputs, then loads the same Chuangjianjiaose2 scene used for
        /// new characters at login.
        /// </summary>
        private void HandleEvnOnCreateNewAccountSuccess(string strUserName, string strPassword)
        {
            PlayerPrefs.SetString("LastAccount", strUserName);
            PlayerPrefs.SetString("LastPassword", strPassword);
            Application.LoadLevel("Chuangjianjiaose2");
        }

        private void HandleReceiveError(string error)
        {
            if (Game.Instance().UIManager != null)
            {
                CtrlMessageBox box = Game.Instance().UIManager.UITables[UIType.UIT_MessageBoxCtrl] as CtrlMessageBox;
                if (box != null)
                {
                    box.PopupMessage(error, "ok", null, null);
                }
            }
        }

        /// <summary>
        /// Button 1 returns to the login panel; button 2 submits a registration, but only when all
        /// three inputs are assigned.
        /// </summary>
        public override void Envent(UIEventIndex idx)
        {
            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {
                if (this.GO_LoginCtrl != null)
                {
                    this.GO_LoginCtrl.SetActive(true);
                    base.gameObject.SetActive(false);
                }
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_2)
            {
                string strFirst = string.Empty;
                string strSecond = string.Empty;
                string strConfirm = string.Empty;
                if (((this.input_UserName != null) && (this.input_password != null)) && (this.input_passwordComfirm != null))
                {
                    strFirst = this.input_UserName.value;
                    strSecond = this.input_password.value;
                    strConfirm = this.input_passwordComfirm.value;
                    // Any nonzero CompareTo result counts as a mismatch and stops the request
                    // before anything is sent.
                    if (strSecond.CompareTo(strConfirm) != 0)
                    {
                        CtrlMessageBox box = Game.Instance().UIManager.UITables[UIType.UIT_MessageBoxCtrl] as CtrlMessageBox;
                        if (box != null)
                        {
                            box.PopupMessage("两次输入的密码不一致! 请重新输入.", "ok", null, null);
                        }
                    }
                    else
                    {
                        // Mirrors the S_Begin step of the login flow: a fresh connection gets the
                        // version-check packet before the account request.
                        if (!Game.Instance().IsConnect())
                        {
                            Game.Instance().ConnectServer();
                            NetPacket_IntIntString request = new NetPacket_IntIntString((ushort)NetPacketDef.VerifyVersion);
                            request.nFirst = VersionDefine.c_nClientVersion;
                            request.nSecond = VersionDefine.c_nNetProtocolVersion;
                            request.strValue = string.Empty;
                            Game.Instance().SendPacket(request);
                        }
                        Game.Instance().CharacterManager.PlayerInfo.AccountName = strFirst;
                        // Credentials are saved before the server answers, so they stay stored
                        // even if creation fails.
                        PlayerPrefs.SetString("LastAccount", strFirst);
                        PlayerPrefs.SetString("LastPassword", strSecond);
                        Game.Instance().MessageProcessor.EvnOnRegisterAccountExist += new MessageProcessor.Delegate_RegisterAccountExist(this.OnRegisterError_AccountExist);
                        // Same four-string layout as the login packet: name, password, an empty
                        // field and the platform name.
                        NetPacket_4String packet = new NetPacket_4String((ushort)NetPacketDef.CreateNewAccount);
                        packet.strFirst = strFirst;
                        packet.strSecond = strSecond;
                        packet.strThird = string.Empty;
                        packet.strFourth = VersionDefine.c_strPlatformName;
                        Game.Instance().SendPacket(packet);
                    }
                }
            }
        }

        private void OnDestroy()
        {
            Game.Instance().MessageProcessor.EvnOnRegisterAccountExist -= new MessageProcessor.Delegate_RegisterAccountExist(this.OnRegisterError_AccountExist);
            Game.Instance().MessageProcessor.EvnOnCreateNewAccountSuccess -= new MessageProcessor.Delegate_CreateNewAccountSuccess(this.HandleEvnOnCreateNewAccountSuccess);
            Game.Instance().MessageProcessor.EvnOnReceiveError -= new MessageProcessor.Delegate_Error(this.HandleReceiveError);
        }

        private void OnRegisterError_AccountExist(string strErrorMessage)
        {
            CtrlMessageBox box = Game.Instance().UIManager.UITables[UIType.UIT_MessageBoxCtrl] as CtrlMessageBox;
            if (box != null)
            {
                box.PopupMessage(strErrorMessage, "ok", null, null);
            }
        }
    }
}
