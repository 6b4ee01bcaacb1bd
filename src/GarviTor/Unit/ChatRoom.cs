/*
 * Client side of the chat room: it sends enter, invite, paging and suit-info requests and handles
 * the server's answers, which arrive as MessageProcessor events bound in Init. Each private Handle
 * method only forwards its arguments to the matching On method, which does the work. Incoming
 * invites are either auto-declined as busy or shown in the invitation dialog, and response codes
 * become red notices. Player and friend pages go to whichever select-player UI is open, and suit
 * info goes to the scene's ChatRoomController, looked up by tag on first use and kept in the
 * public controller field.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using GarviTor.UI;
using GarviTor.Common;
using GarviTor.Manager;
using GarviTor.Net;
using UnityEngine;
using CharacterInfo = GarviTor.Common.CharacterInfo;

namespace GarviTor.Unit
{
    public class ChatRoom
    {
        /// <summary>
        /// Public and cached; once it holds a value, the tag lookup is skipped.
        /// </summary>
        public ChatRoomController controller;

        public ChatRoom()
        {
        }

        /// <summary>
        /// Must run once before replies are expected; each extra call subscribes every handler
        /// again.
        /// </summary>
        public void Init()
        {
            Game.Instance().MessageProcessor.EvnOnGetChatRoomPlayerInfo += HandleOnGetChatRoomPlayerInfo;
            Game.Instance().MessageProcessor.EvnOnGetChatRoomFriendInfo += HandleOnGetChatRoomFriendInfo;
            Game.Instance().MessageProcessor.EvnOnGetChatRoomInvite += HandleOnGetChatRoomInvite;
            Game.Instance().MessageProcessor.EvnOnGetChatRoomResponseInvite += HandleOnGetChatRoomResponseInvite;
            Game.Instance().MessageProcessor.EvnOnGetChatRoomPlayerSuitInfo += HandleOnGetChatRoomPlayerSuitInfo;
            Game.Instance().MessageProcessor.EvnOnGetChatRoomInvitePlayerSuitInfo += HandleOnGetChatRoomInvitePlayerSuitInfo;
        }

        /// <summary>
        /// The Handle methods are one-line forwarders, so behaviour changes belong in the On
        /// methods below.
        /// </summary>
        private void HandleOnGetChatRoomInvitePlayerSuitInfo(CharacterInfo characterInfo)
        {
            OnGetChatRoomInvitePlayerSuitInfo(characterInfo);
        }

        private void HandleOnGetChatRoomPlayerSuitInfo(List<CharacterInfo> arrayPlayerSuitInfo)
        {
            OnGetChatRoomPlayerSuitInfo(arrayPlayerSuitInfo);
        }

        private void HandleOnGetChatRoomResponseInvite(int nStateCode, string strPlayerName)
        {
            OnGetChatRoomResponseInvite(nStateCode, strPlayerName);
        }

        private void HandleOnGetChatRoomInvite(string strPlayerName, string strPlayerHeadIconName, int nSexTypeID)
        {
            OnGetChatRoomInvite(strPlayerName, strPlayerHeadIconName, nSexTypeID);
        }

        private void HandleOnGetChatRoomPlayerInfo(List<ChatPlayerInfo> arrayPlayerInfo, int nPageIndex, int nTotalPlayerCount)
        {
            OnGetChatRoomPlayerInfo(arrayPlayerInfo, nPageIndex, nTotalPlayerCount);
        }

        private void HandleOnGetChatRoomFriendInfo(List<ChatPlayerInfo> arrayPlayerInfo, int nPageIndex, int nTotalFriendCount)
        {
            OnGetChatRoomFriendInfo(arrayPlayerInfo, nPageIndex, nTotalFriendCount);
        }

        /// <summary>
        /// AddPlayer takes a list, so the single invited player is wrapped in one; without a
        /// controller the data is dropped.
        /// </summary>
        private void OnGetChatRoomInvitePlayerSuitInfo(CharacterInfo playerInfo)
        {
            if (controller == null)
            {
                controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<ChatRoomController>();
            }
            if (controller != null)
            {
                List<CharacterInfo> arrayPlayerSuitInfo = new List<CharacterInfo>();
                arrayPlayerSuitInfo.Add(playerInfo);
                controller.AddPlayer(arrayPlayerSuitInfo);
            }
        }

        /// <summary>
        /// The list is passed on as received.
        /// </summary>
        private void OnGetChatRoomPlayerSuitInfo(List<CharacterInfo> arrayPlayerSuitInfo)
        {
            if (controller == null)
            {
                controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<ChatRoomController>();
            }
            if (controller != null)
            {
                controller.AddPlayer(arrayPlayerSuitInfo);
            }
        }

        /// <summary>
        /// 0 refused, 1 the room is full, 2 busy, 3 no response; other codes show nothing, and
        /// unlike the cinema no code stores a name.
        /// </summary>
        private void OnGetChatRoomResponseInvite(int nStateCode, string strPlayerName)
        {
            switch (nStateCode)
            {
                case 0:
                    Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter(strPlayerName + "拒绝了你的邀请！"));
                    break;

                case 1:
                    Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter("房间已满！"));
                    break;

                case 2:
                    Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter(strPlayerName + "正忙，无法接受聊天邀请"));
                    break;

                case 3:
                    Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter(strPlayerName + "没有回应你的聊天邀请"));
                    break;
            }
        }

        private void OnGetChatRoomInvite(string strPlayerName, string strPlayerHeadIconName, int nSexTypeID)
        {
            // Invites bearing the chief player's own name get no answer.
            if (strPlayerName.CompareTo(Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName) == 0)
            {
                return;
            }
            // Same busy list as the cinema invite handler, minus the UI_TongTianTime.playing
            // check; being in the chat room or the cinema scene also counts as busy.
            if (Game.Instance().StateManager.State == GameState.CreateRole
                || Game.Instance().StateManager.State == GameState.Redording
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.ChatRoom_DynamicScene
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.GameEndlessRunner
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.GameMazeRunEasy
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.GameMazeRunHard
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.GameMazeRunNormal
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.GameMazeTreasureEasy
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.GameMazeTreasureHard
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.GameMazeTreasureNormal
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.GameSwayHammer
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.TOFB_DynamicScene
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.GameCazyMaze
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.Cinema
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.GameFightUnDead
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.Unknown
                || Game.Instance().UIManager.Controller.UIIsOpened(UIType.UIT_ChatRoom_Invitation)
                || Game.Instance().UIManager.Controller.UIIsOpened(UIType.UIT_Cinema_Invitation)
                )
            {
                Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter(strPlayerName + "邀请了你进入聊天室！"));
                // Code 2 is the value the response handler maps to the busy message.
                ResponseInvite(strPlayerName, 2);
            }
            else
            {
                // There is no already-invited check here: every invite to a player who is not busy
                // opens the dialog.
                Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_ChatRoom_Invitation, new UI_ChatRoom_Invitation_Parameter(strPlayerName, strPlayerHeadIconName, nSexTypeID));
            }
        }

        /// <summary>
        /// The parameter is built even when no list UI is open; in that case the page is dropped.
        /// </summary>
        private void OnGetChatRoomPlayerInfo(List<ChatPlayerInfo> arrayPlayerInfo, int nPageIndex, int nTotalPlayerInfo)
        {
            UIChatTargetListParameter parameter = new UIChatTargetListParameter(arrayPlayerInfo);
            // The chat-room select UI takes precedence when both are open.
            if (Game.Instance().UIManager.Controller.UIIsOpened( UIType.UIT_ChatRoom_SelectPlayer ))
            {
                UI_ChatRoom_SelectPlayer ui = Game.Instance().UIManager.Controller.GetUI(UIType.UIT_ChatRoom_SelectPlayer) as UI_ChatRoom_SelectPlayer;
		        ui.playerList.UpdateList(parameter, nPageIndex, nTotalPlayerInfo);
            }
            else if (Game.Instance().UIManager.Controller.UIIsOpened( UIType.UIT_Cinema_SelectPlayer ))
            {
                // The cinema's select-player UI is cast to UI_ChatRoom_SelectPlayer, so both
                // screens share this class and its playerList.
                UI_ChatRoom_SelectPlayer ui = Game.Instance().UIManager.Controller.GetUI( UIType.UIT_Cinema_SelectPlayer) as UI_ChatRoom_SelectPlayer;
		        ui.playerList.UpdateList(parameter, nPageIndex, nTotalPlayerInfo);
            }
        }

        /// <summary>
        /// Same routing as the player page, but into friendList.
        /// </summary>
        private void OnGetChatRoomFriendInfo(List<ChatPlayerInfo> arrayPlayerInfo, int nPageIndex, int nTotalFriendInfo)
        {
            UIChatTargetListParameter parameter = new UIChatTargetListParameter(arrayPlayerInfo);
            if (Game.Instance().UIManager.Controller.UIIsOpened(UIType.UIT_ChatRoom_SelectPlayer))
            {
                UI_ChatRoom_SelectPlayer ui = Game.Instance().UIManager.Controller.GetUI(UIType.UIT_ChatRoom_SelectPlayer) as UI_ChatRoom_SelectPlayer;
		        ui.friendList.UpdateList(parameter, nPageIndex, nTotalFriendInfo);
            }
            else if (Game.Instance().UIManager.Controller.UIIsOpened(UIType.UIT_Cinema_SelectPlayer))
            {
                UI_ChatRoom_SelectPlayer ui = Game.Instance().UIManager.Controller.GetUI(UIType.UIT_Cinema_SelectPlayer) as UI_ChatRoom_SelectPlayer;
		        ui.friendList.UpdateList(parameter, nPageIndex, nTotalFriendInfo);
            }
        }

        /// <summary>
        /// Page size first, then the page value; the reply goes to OnGetChatRoomPlayerInfo.
        /// </summary>
        public void GetOnlinePlayerInfo(int nCountPerPage, int nCountPage)
        {
            NetPacket_IntInt packet = new NetPacket_IntInt((ushort)NetPacketDef.ChatRoomGetOnlinePlayerInfo);
            packet.nFirst = nCountPerPage;
            packet.nSecond = nCountPage;
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// The reply reaches OnGetChatRoomFriendInfo.
        /// </summary>
        public void GetOnlineFriendInfo(int nCountPerPage, int nCountPage)
        {
            NetPacket_IntInt packet = new NetPacket_IntInt((ushort)NetPacketDef.ChatRoomGetOnlineFriendInfo);
            packet.nFirst = nCountPerPage;
            packet.nSecond = nCountPage;
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// Only sends the request; no scene change happens here.
        /// </summary>
        public void EnterChatRoom()
        {
            NetPacket_Null packet = new NetPacket_Null((ushort)NetPacketDef.ChatRoomEnterScene);
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// The answer comes back as a state code in OnGetChatRoomResponseInvite.
        /// </summary>
        public void InvitePlayer(string strPlayerName)
        {
            NetPacket_String packet = new NetPacket_String((ushort)NetPacketDef.ChatRoomInvite);
            packet.strValue = strPlayerName;
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// Unlike the cinema version, the packet holds just the code and the name, with no movie
        /// ID.
        /// </summary>
        public void ResponseInvite(string strPlayer, int nResponseCode)
        {
            NetPacket_IntString packet = new NetPacket_IntString((ushort)NetPacketDef.ChatRoomResponseInvite);
            packet.nValue = nResponseCode;
            packet.strValue = strPlayer;
            Game.Instance().SendPacket(packet);

        }

        /// <summary>
        /// The reply goes to OnGetChatRoomPlayerSuitInfo.
        /// </summary>
        public void RequestChatRoomPlayerSuitInfo()
        {
            NetPacket_Null packet = new NetPacket_Null((ushort)NetPacketDef.ChatRoomGetPlayerSuitInfo);
            Game.Instance().SendPacket(packet);
        }
    }
}
