// The game server stand-in, login area: server time, ping, version check, login, register, reconnect.
using System;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// The protocol version this server speaks (the client wants at least its own, 112).
        /// </summary>
        public const int ServerProtocolVersion = 112;

        [Handles(NetPacketDef.SycnServerTimeRequest)]
        private void OnSyncServerTime(ClientSession session, SerialStream body)
        {
            NetPacket_SynchronizeServerTime_Request request = new NetPacket_SynchronizeServerTime_Request();
            request.OnRead(body);
            // The client ignores the reply (MessageProcessor has an empty case); it carries the
            // client's time back and the server's Unix seconds.
            SerialStream reply = Wire.NewBody().ULong(request.timeClient).ULong(Wire.UnixSeconds());
            session.Send(NetPacketDef.SycnServerTimeResponse, reply);
        }

        [Handles(NetPacketDef.Ping)]
        private void OnPing(ClientSession session, SerialStream body)
        {
            NetPacket_Ping ping = new NetPacket_Ping();
            ping.OnRead(body);
            NetPacket_Ping reply = new NetPacket_Ping();
            reply.m_nClientTime = ping.m_nClientTime;
            reply.m_nServerTime = Wire.UnixSeconds();
            session.Pings++;
            session.Send(reply);
            if (session.Account != null)
            {
                CountTimeOnline(session);
            }
        }

        [Handles(NetPacketDef.VerifyVersion)]
        private void OnVerifyVersion(ClientSession session, SerialStream body)
        {
            NetPacket_IntIntString request = new NetPacket_IntIntString();
            request.OnRead(body);
            NetPacket_IntIntString reply = new NetPacket_IntIntString((ushort)NetPacketDef.VerifyVersion);
            reply.nFirst = ServerProtocolVersion;
            reply.nSecond = ServerProtocolVersion;
            reply.strValue = string.Empty;
            session.Send(reply);
        }

        [Handles(NetPacketDef.LoginServer)]
        private void OnLogin(ClientSession session, SerialStream body)
        {
            NetPacket_4String request = new NetPacket_4String();
            request.OnRead(body);
            string name = request.strFirst ?? string.Empty;
            string password = request.strSecond ?? string.Empty;
            Account account = World.FindAccount(name);
            if (account == null)
            {
                SendError(session, ErrorDef.Login, "账号不存在");
                return;
            }
            if (account.Password != password)
            {
                SendError(session, ErrorDef.Login, "密码错误");
                return;
            }
            BindAccount(session, account);

            NetPacket_4String loginReply = new NetPacket_4String((ushort)NetPacketDef.LoginServer);
            loginReply.strFirst = account.Name;
            loginReply.strSecond = string.Empty;
            loginReply.strThird = string.Empty;
            loginReply.strFourth = string.Empty;
            session.Send(loginReply);

            NetPacket_3String token = new NetPacket_3String((ushort)NetPacketDef.UpdateAuthToken);
            token.strFirst = account.Name;
            token.strSecond = string.Empty;
            token.strThird = account.Character != null ? account.Character.strCharacterName : account.Name;
            session.Send(token);

            if (account.Character == null)
            {
                session.Send(new NetPacket_Null((ushort)NetPacketDef.NewbieComic));
            }
            else
            {
                LandAtLogIn(account.Character);
                SendEnterLastScene(session);
            }
        }

        /// <summary>
        /// A carnival game (a maze, the swing ride, the runner, the hive maze or the shooter: its
        /// round begins when paid at the door), the private cinema or a chat room is not kept as the
        /// place to return to: log-in lands in the carnival hall, where the games are entered, in the
        /// main city, where the private cinema is, or in the kingdom gate square, where a room's
        /// Leave goes, at its spawn point.
        /// </summary>
        private static void LandAtLogIn(CharacterInfo c)
        {
            if (c.nSceneID >= (uint)Manager.GameSceneType.GameMazeRunEasy && c.nSceneID <= (uint)Manager.GameSceneType.GameFightUnDead)
            {
                c.nSceneID = (uint)Manager.GameSceneType.SquareCarnivalHall;
                c.bResetPos = true;
            }
            else if (c.nSceneID == (uint)Manager.GameSceneType.PrivateCinema)
            {
                c.nSceneID = (uint)Manager.GameSceneType.SquareMainCity;
                c.bResetPos = true;
            }
            else if (c.nSceneID >= (uint)Manager.GameSceneType.ChatRoom_DynamicScene && c.nSceneID < (uint)Manager.GameSceneType.ChatRoom_DynamicSceneMax)
            {
                c.nSceneID = (uint)Manager.GameSceneType.SquareKingdomGate;
                c.bResetPos = true;
            }
        }

        /// <summary>
        /// The client sends this right after the LoginServer reply (MessageProcessor); nothing
        /// answers it.
        /// </summary>
        [Handles(NetPacketDef.TimePrision_Attack)]
        private void OnAfterLogin(ClientSession session, SerialStream body)
        {
        }

        [Handles(NetPacketDef.CreateNewAccount)]
        private void OnCreateAccount(ClientSession session, SerialStream body)
        {
            NetPacket_4String request = new NetPacket_4String();
            request.OnRead(body);
            string name = request.strFirst ?? string.Empty;
            string password = request.strSecond ?? string.Empty;
            if (name.Length == 0 || password.Length == 0)
            {
                SendError(session, ErrorDef.CreateNewAccount, "请输入用户名、密码！");
                return;
            }
            if (World.FindAccount(name) != null)
            {
                SendError(session, ErrorDef.CreateNewAccount, "账号已存在");
                return;
            }
            Account account = World.AddAccount(name, password);
            // The client goes straight on to role creation on this connection, so the new account
            // is logged in here.
            BindAccount(session, account);
            NetPacket_IntStringString reply = new NetPacket_IntStringString((ushort)NetPacketDef.CreateNewAccount);
            reply.nValue = 1;
            reply.strFirst = name;
            reply.strSecond = password;
            session.Send(reply);
        }

        /// <summary>
        /// Game.OnMessageBoxNetCut after a lost connection: (character name, reconnect guid).
        /// </summary>
        [Handles(NetPacketDef.ReconnectServer)]
        private void OnReconnect(ClientSession session, SerialStream body)
        {
            NetPacket_StringString request = new NetPacket_StringString();
            request.OnRead(body);
            Account account = World.FindAccountByCharacter(request.strFirst);
            if (account == null || string.IsNullOrEmpty(account.ReconnectGuid) || account.ReconnectGuid != request.strSecond)
            {
                SendError(session, ErrorDef.ReconnectLogin, "重新连接失败，请重新登录");
                return;
            }
            BindAccount(session, account);
            SendEnterLastScene(session);
            // The client stays in the scene it had loaded; show it there again.
            EnterScene(session, World.SceneKeyOf(account.Character));
            SendSceneUnits(session);
        }

        /// <summary>
        /// Ties the connection to the account; a connection already logged in as it is closed.
        /// </summary>
        private void BindAccount(ClientSession session, Account account)
        {
            if (session.Account != null && session.Account != account)
            {
                LeaveScene(session);
                session.Account.Session = null;
            }
            ClientSession old = account.Session;
            if (old != null && old != session)
            {
                LeaveScene(old);
                old.Account = null;
                SendError(old, ErrorDef.ReconnectLogin, "账号在别处登录");
                old.Close();
            }
            account.Session = session;
            session.Account = account;
        }

        /// <summary>
        /// EnterLastScene 369: the character where it last was, the reconnect guid, whether the
        /// place is a house.
        /// </summary>
        internal void SendEnterLastScene(ClientSession session)
        {
            Account account = session.Account;
            CharacterInfo c = account.Character;
            if (string.IsNullOrEmpty(account.ReconnectGuid))
            {
                account.ReconnectGuid = Guid.NewGuid().ToString("N");
            }
            NetPacket_EnterLastScene packet = new NetPacket_EnterLastScene((ushort)NetPacketDef.EnterLastScene);
            packet.characterInfo = Wire.Copy(c);
            packet.isHouseScene = World.IsHouseScene(c.nSceneID) ? 1 : 0;
            packet.m_strGuidReconnectPassword = account.ReconnectGuid;
            // The player's own card (main menu) comes with entering the game.
            SendPlayerSelfInfo(session, account, true);
            session.Send(packet);
            // The client loads this place next (a house after HouseInfoRequest).
            session.PendingScene = World.SceneKeyOf(c);
        }

        internal void SendError(ClientSession session, ErrorDef code, string text)
        {
            NetPacket_IntString error = new NetPacket_IntString((ushort)NetPacketDef.Error);
            error.nValue = Wire.ErrorCode(code);
            error.strValue = text;
            session.Send(error);
        }

        /// <summary>
        /// A connection ended: the character leaves its scene, the account is offline.
        /// </summary>
        private void OnDisconnect(ClientSession session)
        {
            LeaveScene(session);
            if (session.Account != null && session.Account.Session == session)
            {
                session.Account.Session = null;
            }
        }
    }
}
