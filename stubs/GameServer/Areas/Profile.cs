// The game server stand-in, profile: own card and other players' cards, hometown, birthday, photo, title, the unread mark of the main menu and the notices it pushes.
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// GetPlayerSelfInfo 362 (nothing asks for it): the card of an account, m_nSelf 1 for the
        /// player's own (sent on entering the game), 0 for someone else's, which opens that card.
        /// </summary>
        internal void SendPlayerSelfInfo(ClientSession session, Account of, bool self)
        {
            CharacterInfo c = of.Character;
            SerialStream body = Wire.NewBody().Int(self ? 1 : 0);
            body.UInt(of.TotalExp).UInt(of.CurDayExp).UInt(0).UInt(of.Level);
            body.UInt(of.Year).UInt(of.Month).UInt(of.Day).Str(of.Address).Str(of.FeelingUrl);
            body.UInt(of.DayMaxExp).UInt(of.AgeOn(DateTime.Today));
            body.Str(c.strImageUrl).Str(c.strIcon).Str(c.strTitle).Str(c.strCharacterName).Str(c.strVoiceUrl);
            session.Send(NetPacketDef.GetPlayerSelfInfo, body);
        }

        /// <summary>
        /// Shows the card of the character named owner to the logged-in character named viewer:
        /// its achievements got, latest first (SynLastAchieve 532), then the card itself. False
        /// when either is unknown or the viewer is offline.
        /// </summary>
        public bool PushPlayerCard(string viewer, string owner)
        {
            lock (World)
            {
                Account to = World.FindAccountByCharacter(viewer);
                Account of = World.FindAccountByCharacter(owner);
                if (to == null || of == null || to.Session == null)
                {
                    return false;
                }
                List<SAchievementInfo> got = World.Data.Achievements.FindAll(a => of.Achieved.ContainsKey(a.m_dwAchieveID));
                got.Sort((x, y) => of.Achieved[y.m_dwAchieveID].CompareTo(of.Achieved[x.m_dwAchieveID]));
                SerialStream achieved = Wire.NewBody().Int(got.Count);
                foreach (SAchievementInfo a in got)
                {
                    WriteAchievement(achieved, a, of);
                }
                to.Session.Send(NetPacketDef.SynLastAchieve, achieved);
                SendPlayerSelfInfo(to.Session, of, false);
                return true;
            }
        }

        /// <summary>
        /// UI_MainMenu on every opening: 1 when a friend's message is unread, else 0.
        /// </summary>
        [Handles(NetPacketDef.TipinfoFriendRead)]
        private void OnFriendRead(ClientSession session, SerialStream body)
        {
            if (session.Account == null)
            {
                return;
            }
            NetPacket_Int reply = new NetPacket_Int((ushort)NetPacketDef.TipinfoFriendRead);
            reply.nValue = UnreadFriendMailCount(session.Account) > 0 ? 1 : 0;
            session.Send(reply);
        }

        /// <summary>
        /// Unread voice mails from friends (kept by the social area).
        /// </summary>
        internal int UnreadFriendMailCount(Account account)
        {
            return FriendMailUnread(account);
        }

        /// <summary>
        /// UI_BirthdaySel: IntIntInt(year, month, day); the reply is the age it gives.
        /// </summary>
        [Handles(NetPacketDef.SelPlayerBirthDay)]
        private void OnBirthday(ClientSession session, SerialStream body)
        {
            NetPacket_IntIntInt request = new NetPacket_IntIntInt();
            request.OnRead(body);
            Account account = session.Account;
            if (account == null || account.Character == null)
            {
                return;
            }
            account.Year = (uint)request.nFirst;
            account.Month = (uint)request.nSecond;
            account.Day = (uint)request.nThird;
            NetPacket_Int reply = new NetPacket_Int((ushort)NetPacketDef.SelPlayerBirthDay);
            reply.nValue = (int)account.AgeOn(DateTime.Today);
            session.Send(reply);
        }

        /// <summary>
        /// UI_MainMenu button 16: the hometown lists, one province with its cities per packet
        /// (the client keeps only the first of each), the last marked m_nEnd 1.
        /// </summary>
        [Handles(NetPacketDef.GetPlayerSelHomeInfo)]
        private void OnHomeLists(ClientSession session, SerialStream body)
        {
            if (session.Character == null)
            {
                return;
            }
            List<ProvinceDef> provinces = World.Data.Provinces;
            for (int i = 0; i < provinces.Count; i++)
            {
                SerialStream reply = Wire.NewBody().Int(1).Str(provinces[i].Name).Int(provinces[i].Cities.Count);
                foreach (string city in provinces[i].Cities)
                {
                    reply.Str(city);
                }
                reply.Int(i == provinces.Count - 1 ? 1 : 0);
                session.Send(NetPacketDef.GetPlayerSelHomeInfo, reply);
            }
        }

        /// <summary>
        /// UI_HomeSet: StringString(province, city), kept as "province-city"; nothing answers.
        /// </summary>
        [Handles(NetPacketDef.SelPlayerHome)]
        private void OnSetHome(ClientSession session, SerialStream body)
        {
            NetPacket_StringString request = new NetPacket_StringString();
            request.OnRead(body);
            if (session.Character == null)
            {
                return;
            }
            session.Account.Address = request.strFirst + "-" + request.strSecond;
        }

        /// <summary>
        /// SmgImage after the photo upload: String(address of the photo), kept as the character's
        /// picture and sent back.
        /// </summary>
        [Handles(NetPacketDef.UploadSelfPhoto)]
        private void OnUploadPhoto(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            if (session.Character == null)
            {
                return;
            }
            session.Character.strImageUrl = request.strValue;
            NetPacket_String reply = new NetPacket_String((ushort)NetPacketDef.UploadSelfPhoto);
            reply.strValue = request.strValue;
            session.Send(reply);
        }

        /// <summary>
        /// UI_TitleDialg: IntString(0, title) becomes the displayed title ("无称号" shows none) when
        /// the account holds it; the reply sets it on the main menu (a title not held is answered
        /// with the current one), and the others in the scene get SynPlayerTitle.
        /// </summary>
        [Handles(NetPacketDef.SelChengHao)]
        private void OnSelectTitle(ClientSession session, SerialStream body)
        {
            NetPacket_IntString request = new NetPacket_IntString();
            request.OnRead(body);
            CharacterInfo c = session.Character;
            if (c == null)
            {
                return;
            }
            NetPacket_IntString reply = new NetPacket_IntString((ushort)NetPacketDef.SelChengHao);
            if (!HoldsTitle(session.Account, request.strValue))
            {
                reply.strValue = c.strTitle;
                session.Send(reply);
                return;
            }
            c.strTitle = request.strValue == "无称号" ? string.Empty : request.strValue;
            reply.strValue = request.strValue;
            session.Send(reply);
            NetPacket_StringString others = new NetPacket_StringString((ushort)NetPacketDef.SynPlayerTitle);
            others.strFirst = c.strCharacterName;
            others.strSecond = c.strTitle;
            if (session.Scene != null)
            {
                SendToOthers(session, others);
            }
        }

        /// <summary>
        /// A server notice (Notice 164) to everyone logged in.
        /// </summary>
        public void SendNotice(string text)
        {
            lock (World)
            {
                foreach (Account account in World.Accounts)
                {
                    if (account.Session != null)
                    {
                        NetPacket_String notice = new NetPacket_String((ushort)NetPacketDef.Notice);
                        notice.strValue = text;
                        account.Session.Send(notice);
                    }
                }
            }
        }

        /// <summary>
        /// A system award given to a logged-in character: a mail of type "SystemAward" (the item as
        /// its text and sender, with the item's icon) in the inbox, and TipinfoAdd 144 for it with
        /// "active", which shows the new-mail and the item-received notices. False when the
        /// character is not online.
        /// </summary>
        public bool GiveSystemAward(string characterName, string itemName, string itemIcon)
        {
            lock (World)
            {
                Account to = World.FindAccountByCharacter(characterName);
                if (to == null || to.Session == null)
                {
                    return false;
                }
                Mail mail = World.AddMail(to, "SystemAward", "系统奖励", itemName, null);
                mail.Sender = itemName;
                mail.SenderIcon = itemIcon;
                SerialStream tip = Wire.NewBody().Long(mail.ID).Str(mail.Type).Str(mail.Title).Str(mail.Msg);
                tip.Str("active").Str(mail.Sender).Str(mail.SenderIcon).Byte(0).Str(string.Empty);
                to.Session.Send(NetPacketDef.TipinfoAdd, tip);
                return true;
            }
        }
    }
}
