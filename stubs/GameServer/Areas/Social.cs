// The game server stand-in, social area: friends, friend requests, mail, voice messages and chat rooms, relayed between logged-in clients.
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        // ---- friends ----

        /// <summary>
        /// FriendUnit.GetFriendInfo: IntInt(per page, page index from 0). Reply SyncFriendInfo with
        /// that page of friends, online ones first, then (page, total, online count).
        /// </summary>
        [Handles(NetPacketDef.GetFriendInfo)]
        private void OnGetFriendInfo(ClientSession session, SerialStream body)
        {
            NetPacket_IntInt request = new NetPacket_IntInt();
            request.OnRead(body);
            Account account = session.Account;
            if (account == null || account.Character == null)
            {
                return;
            }
            List<Account> friends = new List<Account>();
            foreach (string name in account.Friends)
            {
                Account friend = World.FindAccountByCharacter(name);
                if (friend != null)
                {
                    friends.Add(friend);
                }
            }
            friends.Sort((a, b) =>
            {
                int online = (b.Session != null).CompareTo(a.Session != null);
                return online != 0 ? online : string.CompareOrdinal(a.Character.strCharacterName, b.Character.strCharacterName);
            });
            int online = friends.FindAll(f => f.Session != null).Count;
            List<Account> page = Page(friends, request.nFirst, request.nSecond);
            SerialStream reply = Wire.NewBody().Int(page.Count);
            foreach (Account friend in page)
            {
                CharacterInfo c = friend.Character;
                byte flags = (byte)(friend.Session != null ? 2 : 0);
                reply.Str(c.strCharacterName);
                short level = 1;
                reply.value_serial(ref level, true);
                reply.Byte((byte)c.nSexTypeID).Byte(flags).Byte(0).Byte(0).Byte(0).UInt(0);
                reply.Str(c.strIcon).Byte((byte)(UnreadFrom(account, c.strCharacterName) > 0 ? 1 : 0)).Str(c.strImageUrl);
            }
            reply.Int(request.nSecond).Int(friends.Count).Int(online);
            session.Send(NetPacketDef.GetFriendInfo, reply);
        }

        /// <summary>
        /// FriendUnit.GetIsChiefPlayerFriend: String(name). Reply IntString(1 friend / 0 not, name).
        /// </summary>
        [Handles(NetPacketDef.GetIsChiefPlayerFriend)]
        private void OnIsFriend(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            if (session.Account == null)
            {
                return;
            }
            NetPacket_IntString reply = new NetPacket_IntString((ushort)NetPacketDef.GetIsChiefPlayerFriend);
            reply.nValue = session.Account.IsFriend(request.strValue) ? 1 : 0;
            reply.strValue = request.strValue;
            session.Send(reply);
        }

        /// <summary>
        /// CharacterManager.RequestMakeFriend: String(name). When that player had asked this one,
        /// they become friends (both get UpdateSociety of the other); otherwise the request is
        /// kept and the player gets a friend-request mail. Unknown players, oneself and friends
        /// already made are refused with a system message.
        /// </summary>
        [Handles(NetPacketDef.SocietyAddFriend)]
        private void OnAddFriend(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            Account account = session.Account;
            if (account == null || account.Character == null)
            {
                return;
            }
            Account target = World.FindAccountByCharacter(request.strValue);
            if (target == null || target == account)
            {
                SendError(session, ErrorDef.SystemMsg, "找不到该玩家");
                return;
            }
            string me = account.Character.strCharacterName;
            string other = target.Character.strCharacterName;
            if (account.IsFriend(other))
            {
                SendError(session, ErrorDef.SystemMsg, other + "已经是你的好友了");
                return;
            }
            if (target.AskedFriends.Exists(n => string.Equals(n, me, StringComparison.OrdinalIgnoreCase)))
            {
                target.AskedFriends.RemoveAll(n => string.Equals(n, me, StringComparison.OrdinalIgnoreCase));
                account.AskedFriends.RemoveAll(n => string.Equals(n, other, StringComparison.OrdinalIgnoreCase));
                account.Friends.Add(other);
                target.Friends.Add(me);
                SendSociety(session, target);
                if (target.Session != null)
                {
                    SendSociety(target.Session, account);
                }
                return;
            }
            if (!account.AskedFriends.Exists(n => string.Equals(n, other, StringComparison.OrdinalIgnoreCase)))
            {
                account.AskedFriends.Add(other);
            }
            Mail mail = World.AddMail(target, "0", me + "想加你为好友", string.Empty, account);
            SendNewMail(target, mail);
        }

        private static void SendSociety(ClientSession to, Account friend)
        {
            NetPacket_UpdateSociety society = new NetPacket_UpdateSociety((ushort)NetPacketDef.UpdateSociety);
            society.strName = friend.Character.strCharacterName;
            society.nLevel = 1;
            society.nProfessionSexuality = (byte)friend.Character.nSexTypeID;
            society.nFlags = (byte)(friend.Session != null ? 2 : 0);
            society.strHeadIcon = friend.Character.strIcon ?? string.Empty;
            to.Send(society);
        }

        /// <summary>
        /// FriendUnit.DeleteFriend: String(name). Both sides lose the friendship; the reply is the
        /// name (an unknown name gets it too, nothing changes).
        /// </summary>
        [Handles(NetPacketDef.SocietyDelFriend)]
        private void OnDeleteFriend(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            Account account = session.Account;
            if (account == null || account.Character == null)
            {
                return;
            }
            string name = request.strValue ?? string.Empty;
            account.Friends.RemoveAll(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            Account other = World.FindAccountByCharacter(name);
            if (other != null)
            {
                string me = account.Character.strCharacterName;
                other.Friends.RemoveAll(n => string.Equals(n, me, StringComparison.OrdinalIgnoreCase));
            }
            NetPacket_String reply = new NetPacket_String((ushort)NetPacketDef.SocietyDelFriend);
            reply.strValue = name;
            session.Send(reply);
        }

        // ---- mail ----

        /// <summary>
        /// MailManager.AskMailPage Int(page from 0): the inbox, newest first, four a page (the notices
        /// and friend requests on it are read then); or
        /// AskFriendMailPage IntString(page, friend): that friend's voice messages (m_bFriend 1).
        /// </summary>
        [Handles(NetPacketDef.TipinfoQueryMailList)]
        private void OnQueryMailList(ClientSession session, SerialStream body)
        {
            Account account = session.Account;
            if (account == null)
            {
                return;
            }
            bool friendPage = body.Length > 4;
            int page;
            string friend = string.Empty;
            if (friendPage)
            {
                NetPacket_IntString request = new NetPacket_IntString();
                request.OnRead(body);
                page = request.nValue;
                friend = request.strValue ?? string.Empty;
            }
            else
            {
                NetPacket_Int request = new NetPacket_Int();
                request.OnRead(body);
                page = request.nValue;
            }
            List<Mail> mails = new List<Mail>();
            for (int i = account.Mails.Count - 1; i >= 0; i--)
            {
                Mail mail = account.Mails[i];
                if (!friendPage || (mail.Type == "1" && string.Equals(mail.Sender, friend, StringComparison.OrdinalIgnoreCase)))
                {
                    mails.Add(mail);
                }
            }
            List<Mail> shown = Page(mails, World.MailPageSize, page);
            SerialStream reply = Wire.NewBody().Int(page).Int(mails.Count).UInt((uint)shown.Count);
            foreach (Mail mail in shown)
            {
                // Only voice messages are read by a request of their own; the others are read once shown.
                mail.Read |= !friendPage && mail.Type != "1";
                reply.Long(mail.ID).Str(mail.Title).Str(mail.Type).Str(mail.Msg).Byte(mail.SenderSex);
                reply.Str(mail.Sender).Str(mail.SenderIcon).Str(mail.SenderImageUrl).Byte((byte)(mail.Read ? 1 : 0)).ULong(mail.Time);
            }
            reply.Byte((byte)(friendPage ? 1 : 0));
            session.Send(NetPacketDef.TipinfoQueryMailList, reply);
        }

        /// <summary>
        /// TipinfoReadMail with an Int64 mail id: that mail is read.
        /// </summary>
        internal void ReadMail(Account account, long id)
        {
            Mail mail = account.Mails.Find(m => m.ID == id);
            if (mail != null)
            {
                mail.Read = true;
            }
        }

        /// <summary>
        /// Unread mails from friends that are voice messages (UI_MainMenu's friend red dot).
        /// </summary>
        internal int FriendMailUnread(Account account)
        {
            return account.Mails.FindAll(m => !m.Read && m.Type == "1" && account.IsFriend(m.Sender)).Count;
        }

        private static int UnreadFrom(Account account, string sender)
        {
            return account.Mails.FindAll(m => !m.Read && m.Type == "1" && string.Equals(m.Sender, sender, StringComparison.OrdinalIgnoreCase)).Count;
        }

        /// <summary>
        /// A notice mail (type "2") from the system; the player gets the new-mail notice when
        /// online. False when there is no such character.
        /// </summary>
        public bool SendSystemMail(string characterName, string title, string text)
        {
            lock (World)
            {
                Account to = World.FindAccountByCharacter(characterName);
                if (to == null)
                {
                    return false;
                }
                Mail mail = World.AddMail(to, "2", title, text, null);
                mail.Sender = "系统";
                SendNewMail(to, mail);
                return true;
            }
        }

        /// <summary>
        /// TipinfoAdd 144 for a mail just put in the inbox of an account that is online.
        /// </summary>
        private static void SendNewMail(Account to, Mail mail)
        {
            if (to.Session == null)
            {
                return;
            }
            SerialStream tip = Wire.NewBody().Long(mail.ID).Str(mail.Type).Str(mail.Title).Str(mail.Msg);
            tip.Str(string.Empty).Str(mail.Sender).Str(mail.SenderIcon).Byte(mail.SenderSex).Str(mail.SenderImageUrl);
            to.Session.Send(NetPacketDef.TipinfoAdd, tip);
        }

        // ---- voice ----

        /// <summary>
        /// SmgMedia after an upload: VoiceChatMsg(type, "", receiver, address). Type 0 (chat room
        /// or world) goes to everyone in the sender's scene, the sender too; 1 is a voice message
        /// mailed to the receiver; 2 is the owner's recording for the house visitors (the sender
        /// gets it back as type 2); 3 is the mood message on the player's card (the card is sent again).
        /// </summary>
        [Handles(NetPacketDef.VoiceChat)]
        private void OnVoiceChat(ClientSession session, SerialStream body)
        {
            NetPacket_VoiceChatMsg request = new NetPacket_VoiceChatMsg();
            request.OnRead(body);
            Account account = session.Account;
            if (account == null || account.Character == null || string.IsNullOrEmpty(request.strUrl))
            {
                return;
            }
            CharacterInfo c = account.Character;
            NetPacket_VoiceChatMsg voice = new NetPacket_VoiceChatMsg((ushort)NetPacketDef.VoiceChat);
            voice.Clear();
            voice.nType = request.nType;
            voice.strSender = c.strCharacterName;
            voice.strUrl = request.strUrl;
            voice.strImageUrl = c.strImageUrl ?? string.Empty;
            voice.strIcon = c.strIcon ?? string.Empty;
            if (request.nType == 0)
            {
                if (session.Scene == null)
                {
                    return;
                }
                foreach (ClientSession other in World.InScene(session.Scene))
                {
                    other.Send(voice);
                }
            }
            else if (request.nType == 1)
            {
                Account to = World.FindAccountByCharacter(request.strReciever);
                if (to == null || to == account)
                {
                    SendError(session, ErrorDef.SystemMsg, "找不到该玩家");
                    return;
                }
                Mail mail = World.AddMail(to, "1", c.strCharacterName + "给你留言了", request.strUrl, account);
                SendNewMail(to, mail);
            }
            else if (request.nType == 2)
            {
                account.OwnerVoiceUrl = request.strUrl;
                c.strVoiceUrl = request.strUrl;
                voice.strReciever = c.strCharacterName;
                session.Send(voice);
            }
            else if (request.nType == 3)
            {
                account.FeelingUrl = request.strUrl;
                // The client takes its mood address only from its own card (no reply to type 3).
                SendPlayerSelfInfo(session, account, true);
            }
        }

        /// <summary>
        /// UIEvent_ReceiveRecording: String(house owner). Reply String(the owner's recording), ""
        /// when there is none.
        /// </summary>
        [Handles(NetPacketDef.AskOwnerVoiceUrl)]
        private void OnAskOwnerVoice(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            if (session.Account == null)
            {
                return;
            }
            Account owner = World.FindAccountByCharacter(request.strValue);
            NetPacket_String reply = new NetPacket_String((ushort)NetPacketDef.AskOwnerVoiceUrl);
            reply.strValue = owner != null ? owner.OwnerVoiceUrl : string.Empty;
            session.Send(reply);
        }

        // ---- chat rooms ----

        /// <summary>
        /// Trigger_EnterChatRoom: a new room of one's own; the client goes there (SwitchScene with
        /// the room's dynamic scene name).
        /// </summary>
        [Handles(NetPacketDef.ChatRoomEnterScene)]
        private void OnEnterChatRoom(ClientSession session, SerialStream body)
        {
            if (session.Character == null)
            {
                return;
            }
            SendToChatRoom(session, World.NewChatRoom());
        }

        private void SendToChatRoom(ClientSession session, ChatRoomState room)
        {
            CharacterInfo c = session.Character;
            LeaveScene(session);
            c.nSceneID = World.ChatRoomSceneBase + (uint)room.Number;
            c.strScenePossession = string.Empty;
            c.bResetPos = true;
            session.PendingScene = room.Key;
            NetPacket_IntString reply = new NetPacket_IntString((ushort)NetPacketDef.SwitchScene);
            reply.nValue = (int)c.nSceneID;
            reply.strValue = room.SceneName;
            session.Send(reply);
        }

        /// <summary>
        /// ChatRoomController.Start, once the room's level is up: the player is in the room now.
        /// Reply CharacterInfoArray with the others there (empty = the seat is free); each of them
        /// gets the newcomer as ChatRoomGetInvitePlayerSuitInfo.
        /// </summary>
        [Handles(NetPacketDef.ChatRoomGetPlayerSuitInfo)]
        private void OnChatRoomSuitInfo(ClientSession session, SerialStream body)
        {
            CharacterInfo c = session.Character;
            ChatRoomState room = World.ChatRoomOf(session.PendingScene ?? session.Scene);
            if (c == null || room == null)
            {
                return;
            }
            if (session.Scene != room.Key)
            {
                LeaveScene(session);
                World.AddToScene(room.Key, session);
            }
            List<ClientSession> others = World.InScene(room.Key).FindAll(s => s != session && s.Character != null);
            SerialStream reply = Wire.NewBody().Int(others.Count);
            foreach (ClientSession other in others)
            {
                CharacterInfo o = other.Character;
                reply.Core(o).UInt(o.nSceneID).Str(o.strScenePossession).Bool(o.bResetPos);
                reply.Str(o.strVoiceUrl).Str(o.strIcon).Str(o.strTitle);
                NetPacket_CharacterInfo arrived = new NetPacket_CharacterInfo((ushort)NetPacketDef.ChatRoomGetInvitePlayerSuitInfo);
                arrived.characterInfo = Wire.Copy(c);
                other.Send(arrived);
            }
            session.Send(NetPacketDef.ChatRoomGetPlayerSuitInfo, reply);
        }

        /// <summary>
        /// UIChatTargetList: IntInt(per page, page) of the players online (452) or of one's online
        /// friends (453), oneself left out. Reply ChatPlayerInfoArray then (page, total).
        /// </summary>
        [Handles(NetPacketDef.ChatRoomGetOnlinePlayerInfo)]
        private void OnChatRoomPlayers(ClientSession session, SerialStream body)
        {
            SendChatTargets(session, body, NetPacketDef.ChatRoomGetOnlinePlayerInfo, false);
        }

        [Handles(NetPacketDef.ChatRoomGetOnlineFriendInfo)]
        private void OnChatRoomFriends(ClientSession session, SerialStream body)
        {
            SendChatTargets(session, body, NetPacketDef.ChatRoomGetOnlineFriendInfo, true);
        }

        private void SendChatTargets(ClientSession session, SerialStream body, NetPacketDef id, bool friendsOnly)
        {
            NetPacket_IntInt request = new NetPacket_IntInt();
            request.OnRead(body);
            Account account = session.Account;
            if (account == null || account.Character == null)
            {
                return;
            }
            List<Account> online = new List<Account>();
            foreach (Account other in World.Accounts)
            {
                if (other != account && other.Session != null && other.Character != null && (!friendsOnly || account.IsFriend(other.Character.strCharacterName)))
                {
                    online.Add(other);
                }
            }
            online.Sort((a, b) => string.CompareOrdinal(a.Character.strCharacterName, b.Character.strCharacterName));
            List<Account> page = Page(online, request.nFirst, request.nSecond);
            SerialStream reply = Wire.NewBody().Int(page.Count);
            foreach (Account other in page)
            {
                CharacterInfo c = other.Character;
                int state = World.ChatRoomOf(other.Session.Scene) != null ? 1 : 0;
                reply.Str(c.strCharacterName).Str(c.strIcon).Int(state).UInt(c.nSexTypeID).Str(c.strImageUrl);
            }
            reply.Int(request.nSecond).Int(online.Count);
            session.Send(id, reply);
        }

        /// <summary>
        /// ChatRoom.InvitePlayer: String(name), from inside one's chat room. The invitee gets
        /// ChatRoomInvite IntStringString(inviter's sex, inviter, inviter's icon); a player who is
        /// not online answers "no response" (3) at once.
        /// </summary>
        [Handles(NetPacketDef.ChatRoomInvite)]
        private void OnChatRoomInvite(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            CharacterInfo c = session.Character;
            if (c == null || World.ChatRoomOf(session.Scene) == null)
            {
                return;
            }
            Account target = World.FindAccountByCharacter(request.strValue);
            if (target == null || target.Session == null || target == session.Account)
            {
                NetPacket_IntString none = new NetPacket_IntString((ushort)NetPacketDef.ChatRoomResponseInvite);
                none.nValue = 3;
                none.strValue = request.strValue ?? string.Empty;
                session.Send(none);
                return;
            }
            NetPacket_IntStringString invite = new NetPacket_IntStringString((ushort)NetPacketDef.ChatRoomInvite);
            invite.nValue = (int)c.nSexTypeID;
            invite.strFirst = c.strCharacterName;
            invite.strSecond = c.strIcon ?? string.Empty;
            target.Session.Send(invite);
        }

        /// <summary>
        /// ChatRoom.ResponseInvite: IntString(answer, inviter). 1 takes the invitee into the
        /// inviter's room (or, when it is full or the inviter has left it, tells the invitee "room
        /// full" with 1); 0 declined, 2 busy and 3 no answer go to the inviter with the invitee's
        /// name.
        /// </summary>
        [Handles(NetPacketDef.ChatRoomResponseInvite)]
        private void OnChatRoomResponse(ClientSession session, SerialStream body)
        {
            NetPacket_IntString request = new NetPacket_IntString();
            request.OnRead(body);
            CharacterInfo c = session.Character;
            if (c == null)
            {
                return;
            }
            Account inviter = World.FindAccountByCharacter(request.strValue);
            ClientSession inviterSession = inviter != null ? inviter.Session : null;
            if (request.nValue == 1)
            {
                ChatRoomState room = inviterSession != null ? World.ChatRoomOf(inviterSession.Scene) : null;
                if (room == null || World.ChatRoomCount(room) >= ChatRoomState.Capacity)
                {
                    NetPacket_IntString full = new NetPacket_IntString((ushort)NetPacketDef.ChatRoomResponseInvite);
                    full.nValue = 1;
                    full.strValue = request.strValue ?? string.Empty;
                    session.Send(full);
                    return;
                }
                SendToChatRoom(session, room);
                return;
            }
            if (inviterSession == null)
            {
                return;
            }
            NetPacket_IntString answer = new NetPacket_IntString((ushort)NetPacketDef.ChatRoomResponseInvite);
            answer.nValue = request.nValue;
            answer.strValue = c.strCharacterName;
            inviterSession.Send(answer);
        }

        /// <summary>
        /// Items [perPage * page, perPage * (page + 1)); none for a bad page or size.
        /// </summary>
        private static List<T> Page<T>(List<T> all, int perPage, int page)
        {
            List<T> result = new List<T>();
            if (perPage <= 0 || page < 0)
            {
                return result;
            }
            for (int i = perPage * page; i < all.Count && i < perPage * (page + 1); i++)
            {
                result.Add(all[i]);
            }
            return result;
        }
    }
}
