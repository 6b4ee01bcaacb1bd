/*
 * Client-side cinema logic: it sends cinema requests to the server as packets and reacts to the
 * server's replies, which arrive as MessageProcessor events bound in Init. The usual path starts
 * with GetMovieInfo, whose reply stores the movie and opens the entrance UI. EnterCinema then
 * sends that movie's ID, and its reply sets the cinema state and may start playback through the
 * scene's CinemaController. Invitations run both ways: InvitePlayer sends one, incoming ones are
 * answered through ResponseInvite, and response codes fill the two invite-name fields. The
 * controller is looked up by tag on first need and kept, and the movie-finish handler clears the
 * movie and invite state.
 */
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;
using GarviTor.UI;
using UnityEngine;
using CharacterInfo = GarviTor.Common.CharacterInfo;

namespace GarviTor.Manager
{
    public class CinemaManage
    {
        public CinemaManage()
        {
        }

        public MovieInfo CurrentMovie
        {
            get
            {
                return this.currentMovie;
            }
        }

        /// <summary>
        /// UnKnown at start, then Waiting or Playing from server replies; only OnExitCinema sets it
        /// back to UnKnown, and the movie-finish handler leaves it as it is.
        /// </summary>
        public CinemaState CinemaState
        {
            get
            {
                return this.cinemaState;
            }
        }

        /// <summary>
        /// Set only when an enter-cinema reply reports the playing state; it stays 0 until then and
        /// is not reset when the movie finishes.
        /// </summary>
        public int CurrentSeek
        {
            get
            {
                return this.currentSeek;
            }
        }

        /// <summary>
        /// Must run once before any cinema reply arrives, since the handlers are reached only
        /// through these subscriptions; a second call would add every handler again, so each would
        /// run twice per event.
        /// </summary>
        public void Init()
        {
            Game.Instance().MessageProcessor.EvnOnGetMovieInfo += new MessageProcessor.Delegate_OnGetMovieInfo(this.HandleEvnOnGetMovieInfo);
            // The exit-cinema event goes to HandleEvnOnMovieFinish, not to OnExitCinema, so an
            // exit from the server clears the movie and invite state but leaves cinemaState
            // unchanged.
            Game.Instance().MessageProcessor.EvnOnExitCinema += new MessageProcessor.Delegate_OnExitCinema(this.HandleEvnOnMovieFinish);
            Game.Instance().MessageProcessor.EvnOnStartPlayMovie += new MessageProcessor.Delegate_OnStartPlayMovie(this.HandleEvnOnStartPlayMovie);
            Game.Instance().MessageProcessor.EvnOnEnterCinema += new MessageProcessor.Delegate_OnEnterCinema(this.HandleEvnOnEnterCinema);
            Game.Instance().MessageProcessor.EvnOnGetCinemaInvite += new MessageProcessor.Delegate_OnGetCinemaInvite(this.HandleOnGetCinemaInvite);
            Game.Instance().MessageProcessor.EvnOnGetCinemaResponseInvite += new MessageProcessor.Delegate_OnGetCinemaResponseInvite(this.HandleOnGetCinemaResponseInvite);
            Game.Instance().MessageProcessor.EvnOnGetCinemaInvitePlayerSuitInfo += new MessageProcessor.Delegate_OnGetCinemaInvitePlayerSuitInfo(this.HandleOnGetCinemaInvitePlayerSuitInfo);
            Game.Instance().MessageProcessor.EvnOnGetCinemaPlayerSuitInfo += new MessageProcessor.Delegate_OnGetCinemaPlayerSuitInfo(this.HandleOnGetCinemaPlayerSuitInfo);
            Game.Instance().MessageProcessor.EvnOnGetAdMovieInfo += new MessageProcessor.Delegate_OnGetAdMovieInfo(this.HandleOnGetAdMovieInfo);
            Game.Instance().MessageProcessor.EvnReplayOnReturn += new MessageProcessor.Delegate_ReplayOnReturn(this.HandleReplayOnReturn);
        }

        /// <summary>
        /// The reply comes back through HandleEvnOnGetMovieInfo.
        /// </summary>
        public void GetMovieInfo()
        {
            NetPacket_Null packet = new NetPacket_Null((ushort)NetPacketDef.GetMovieInfo);
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// A null info is ignored and any earlier movie stays in place; nValue is passed to the
        /// entrance UI unchanged.
        /// </summary>
        private void HandleEvnOnGetMovieInfo(MovieInfo info, int nValue)
        {
            if (info != null)
            {
                this.currentMovie = info;
                Game.Instance().UIController.OpenUI(UIType.UIT_CinemaEntrance, new UI_CinemaEntrance_Parameter(info,nValue));
            }
        }

        /// <summary>
        /// Needs currentMovie, which only HandleEvnOnGetMovieInfo sets; after the finish handler
        /// clears it, GetMovieInfo has to run again before this.
        /// </summary>
        public void EnterCinema()
        {
            NetPacket_Int packet = new NetPacket_Int((ushort)NetPacketDef.EnterCinema);
            packet.nValue = currentMovie.nID;
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// nSuccess 0 means entry was granted and nState picks the phase; nSuccess 1 shows a red
        /// notice that the player lacks gold coins; any other nSuccess, or an nState other than 0
        /// or 1, changes nothing. Example: (0, 1, 90) sets Playing, stores seek 90 and, in the
        /// cinema scene, asks the controller to start playing on entry.
        /// </summary>
        public void HandleEvnOnEnterCinema(int nSuccess, int nState, int nSeek)
        {
            if (nSuccess == 0)
            {
                if (nState == 0)
                {
                    // Waiting keeps the previous seek and leaves the invite-button flag alone.
                    cinemaState = CinemaState.Waiting;
                }
                else if (nState == 1)
                {
                    cinemaState = CinemaState.Playing;
                    this.currentSeek = nSeek;
                    // The controller lives in the cinema scene, so playback starts only if that
                    // level is loaded; state and seek are stored either way.
                    if (Application.loadedLevelName == GameSceneManager.SCENE_LEVEL_NAME_CINEMA)
                    {
                        if (this.controller == null)
                        {
                            // Found by the game's scene-controller tag and cached in the field, so
                            // later handlers skip the lookup.
                            this.controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<CinemaController>();
                        }
                        if (this.controller != null)
                        {
                            controller.StartPlayOnEnterCinema();
                        }
                    }
                    // Inviting is re-enabled only once the movie is playing; the finish handler
                    // turns it off again.
                    m_bInvitebuttonEnable = true;
                }
            }
            else if (nSuccess == 1)
            {
                Game.Instance().UIController.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter("你没有足够的金币！"));
            }
            
        }

        /// <summary>
        /// Not bound to any event in Init; it is the only code here that returns cinemaState to
        /// UnKnown.
        /// </summary>
        public void OnExitCinema()
        {
            cinemaState = CinemaState.UnKnown;
        }

        /// <summary>
        /// Runs on the exit-cinema event. Clearing currentMovie makes ResponseInvite send 0 as the
        /// movie ID until a new movie is fetched.
        /// </summary>
        public void HandleEvnOnMovieFinish()
        {
            currentMovie = null;
            m_bInvitebuttonEnable = false;
            if (Game.Instance().UIController.UIIsOpened(UIType.UIT_Cinema_SelectPlayer))
            {
                Game.Instance().UIController.ForcedCloseUI(UIType.UIT_Cinema_SelectPlayer);
            }
            // The open control UI is kept, but its invite button is dimmed to 30% opacity.
            if (Game.Instance().UIController.UIIsOpened(UIType.UIT_CinemaCtrl))
            {
                (Game.Instance().UIController.GetUI(UIType.UIT_CinemaCtrl) as UI_CnemaCtrl).m_spriteInviteButton.alpha = 0.3f;
            }
            // Clearing both names means the next incoming invite is no longer auto-answered with
            // code 4.
            m_strInvitePlayerName = string.Empty;
            m_strInvitedPlayerName = string.Empty;

        }

        /// <summary>
        /// Outside the cinema scene this does nothing, not even the state change.
        /// </summary>
        public void HandleEvnOnStartPlayMovie()
        {
            if (Application.loadedLevelName == GameSceneManager.SCENE_LEVEL_NAME_CINEMA)
            {
                this.cinemaState = CinemaState.Playing;
                if (this.controller == null)
                {
                    this.controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<CinemaController>();
                }
                if (this.controller != null)
                {
                    controller.StartPlayMovie();
                }
            }
        }

        /// <summary>
        /// The answer arrives as a state code in HandleOnGetCinemaResponseInvite.
        /// </summary>
        public void InvitePlayer(string strPlayerName)
        {
            NetPacket_String packet = new NetPacket_String((ushort)NetPacketDef.CinemaInvite);
            packet.strValue = strPlayerName;
            Game.Instance().SendPacket(packet);
        }

        private void HandleOnGetCinemaInvite(string strPlayerName, string strPlayerHeadIconName, int nSexTypeID)
        {
            // An invite carrying the chief player's own name is dropped with no answer;
            // String.CompareTo compares using the current culture.
            if (strPlayerName.CompareTo(Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName) == 0)
            {
                return;
            }
            // The player counts as busy while creating a role, in the Redording state, in any
            // listed mini-game, chat room or cinema scene, in an unknown scene, while either
            // invitation dialog is open, or while UI_TongTianTime.playing is set.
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
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.GameFightUnDead
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.Cinema
                || Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.Unknown
                || Game.Instance().UIManager.Controller.UIIsOpened(UIType.UIT_ChatRoom_Invitation)
                || Game.Instance().UIManager.Controller.UIIsOpened(UIType.UIT_Cinema_Invitation)
                || UI_TongTianTime.playing
                )
            {
                Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter(strPlayerName + "邀请了你看电影！"));
                // A busy player only sees a notice that this player invited them to a movie, and
                // code 2 goes back, the value the response handler below maps to the busy message.
                ResponseInvite(strPlayerName, 2);
            }
            else if (Game.Instance().UnitManager.CinemaManage.m_strInvitedPlayerName != string.Empty)
            {
                // An inviter was already stored by response code 12, read from the CinemaManage
                // held by UnitManager, so this invite is declined with code 4, the already-invited
                // code.
                ResponseInvite(strPlayerName, 4);
            }
            else
            {
                // Only a player who is neither busy nor already holding an inviter gets the dialog
                // to choose.
                Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_Cinema_Invitation, new UI_Cinema_Invitation_Parameter(strPlayerName, strPlayerHeadIconName, nSexTypeID));
            }
        }

        /// <summary>
        /// Used by the auto-answers above; the packet carries the response code, the movie ID and
        /// the inviter's name.
        /// </summary>
        public void ResponseInvite(string strPlayer, int nResponseCode)
        {
            NetPacket_IntIntString packet = new NetPacket_IntIntString((ushort)NetPacketDef.CinemaResponseInvite);
            packet.nFirst = nResponseCode;
            // An invitee outside the cinema usually has no movie loaded and answers with 0.
            packet.nSecond = currentMovie != null ? currentMovie.nID : 0;
            packet.strValue = strPlayer;
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// Turns the server's code into feedback: 0 refused, 2 busy, 3 no answer, 4 already invited
        /// by someone else, 10 the named player can no longer afford a ticket, 11 the player missed
        /// the movie. Codes 1 and 12 show nothing and only store the name, and unlisted codes are
        /// ignored.
        /// </summary>
        private void HandleOnGetCinemaResponseInvite(int nStateCode, string strPlayerName)
        {
            switch (nStateCode)
            {
                case 0:
                    Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter(strPlayerName + "拒绝了你的邀请！"));
                    break;
                case 1:
                    // Stored in the CinemaManage held by UnitManager rather than through this.
                    Game.Instance().UnitManager.CinemaManage.m_strInvitePlayerName = strPlayerName;
                    break;
                case 2:
                    Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter(strPlayerName + "正忙，无法接受邀请"));
                    break;
                case 3:
                    Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter(strPlayerName + "没有回应你的邀请"));
                    break;
                case 4:
                    Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter(strPlayerName + "已被其他玩家邀请"));
                    break;
                case 10:
                    Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter(strPlayerName + "把钱挥霍光了！已经请不起电影票了！"));
                    break;
                case 11:
                    Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_RedMessage, new UI_RedMessage_Parameter("你错过了这场电影！"));
                    break;
                case 12:
                    // From now on HandleOnGetCinemaInvite answers new invites with 4, until the
                    // movie-finish handler clears this name.
                    Game.Instance().UnitManager.CinemaManage.m_strInvitedPlayerName = strPlayerName;
                    break;
            }
        }

        /// <summary>
        /// AddPlayer takes a list, so the single player is wrapped in a one-element list; if no
        /// controller is found the data is dropped.
        /// </summary>
        private void HandleOnGetCinemaInvitePlayerSuitInfo(CharacterInfo playerInfo)
        {
            if (controller == null)
            {
                controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<CinemaController>();
            }
            if (controller != null)
            {
                List<CharacterInfo> arrayPlayerSuitInfo = new List<CharacterInfo>();
                arrayPlayerSuitInfo.Add(playerInfo);
                controller.AddPlayer(arrayPlayerSuitInfo);
            }
        }

        /// <summary>
        /// The reply arrives as a whole list in HandleOnGetCinemaPlayerSuitInfo.
        /// </summary>
        public void RequestCinemaPlayerSuitInfo()
        {
            NetPacket_Null packet = new NetPacket_Null((ushort)NetPacketDef.CinemaGetPlayerSuitInfo);
            Game.Instance().SendPacket(packet);
        }

        private void HandleOnGetCinemaPlayerSuitInfo(List<CharacterInfo> arrayPlayerSuitInfo)
        {
            if (controller == null)
            {
                controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<CinemaController>();
            }
            if (controller != null)
            {
                controller.AddPlayer(arrayPlayerSuitInfo);
            }
        }

        /// <summary>
        /// The reference is replaced, not merged; m_ArrayAdInfo stays null until the first ad
        /// message.
        /// </summary>
        private void HandleOnGetAdMovieInfo(List<AdMovieInfo> list)
        {
            m_ArrayAdInfo = list;
        }

        /// <summary>
        /// Asks the server for the position to resume from; the answer reaches
        /// HandleReplayOnReturn.
        /// </summary>
        public void OnReplay()
        {
            NetPacket_Null packet = new NetPacket_Null((ushort)NetPacketDef.RePlayOnReturn);
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// Unlike the start and enter handlers, this checks no loaded level and does not update
        /// currentSeek.
        /// </summary>
        private void HandleReplayOnReturn(int nSeek)
        {
            if (controller == null)
            {
                controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<CinemaController>();
            }
            if (controller != null)
            {
                controller.ReloadMovie( nSeek );
            }
        }



        private CinemaState cinemaState = CinemaState.UnKnown;
        private MovieInfo currentMovie;
        private int currentSeek;
        /// <summary>
        /// Starts true, so inviting is allowed before any enter reply; it becomes false after a
        /// finish and true again on a playing enter reply.
        /// </summary>
        public bool m_bInvitebuttonEnable = true;
        public string m_strInvitePlayerName = string.Empty;
        public string m_strInvitedPlayerName = string.Empty;
        /// <summary>
        /// Shared by every handler that drives the scene; filled by whichever one needs it first.
        /// </summary>
        private CinemaController controller;
        public List<AdMovieInfo> m_ArrayAdInfo;

    }

}
