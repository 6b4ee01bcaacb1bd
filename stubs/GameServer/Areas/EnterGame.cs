// The game server stand-in, entering the game: role property, house info, open scenes and the lists Game.SendNetPktOnEnterGame asks for.
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// Money and gold of the account.
        /// </summary>
        [Handles(NetPacketDef.RolePropertyRequest)]
        private void OnRoleProperty(ClientSession session, SerialStream body)
        {
            if (session.Account == null)
            {
                return;
            }
            SendRoleProperty(session);
        }

        /// <summary>
        /// The balance. The last two values are the friend share of a gain (the client shows the
        /// gain less the share, and the share as "Friend +N"), left 0: nothing here is shared. The
        /// slot machine's and the cube's coins (OnGetAllMoneyLHJ, OnGetAllMoneySGJ) follow the money.
        /// </summary>
        internal void SendRoleProperty(ClientSession session)
        {
            NetPacket_RoleProperty_Response reply = new NetPacket_RoleProperty_Response((ushort)NetPacketDef.RolePropertyResponse);
            reply.nMoney = session.Account.Money;
            reply.nGold = session.Account.Gold;
            session.Send(reply);
            SendCoins(session, NetPacketDef.OnGetAllMoneyLHJ);
            SendCoins(session, NetPacketDef.OnGetAllMoneySGJ);
        }

        /// <summary>
        /// GameSceneManager.EnterHouse(owner lower-cased): the owner's name as created and house
        /// id; the client then loads that house. The character leaves the scene it was shown in.
        /// </summary>
        [Handles(NetPacketDef.HouseInfoRequest)]
        private void OnHouseInfo(ClientSession session, SerialStream body)
        {
            NetPacket_HouseInfo_Request request = new NetPacket_HouseInfo_Request();
            request.OnRead(body);
            if (session.Character == null)
            {
                return;
            }
            Account owner = World.FindAccountByCharacter(request.characterName);
            if (owner == null)
            {
                SendError(session, ErrorDef.LoadScene, "找不到该玩家的家");
                return;
            }
            GoToHouse(session, owner);
        }

        /// <summary>
        /// GameSceneManager.EnterRandomHouse: someone else's house, or the own one when nobody
        /// else has a character.
        /// </summary>
        [Handles(NetPacketDef.EnterRandomHouseRequest)]
        private void OnEnterRandomHouse(ClientSession session, SerialStream body)
        {
            if (session.Character == null)
            {
                return;
            }
            List<Account> others = new List<Account>();
            foreach (Account account in World.Accounts)
            {
                if (account.Character != null && account != session.Account)
                {
                    others.Add(account);
                }
            }
            Account owner = others.Count > 0 ? others[World.Random.Next(others.Count)] : session.Account;
            GoToHouse(session, owner);
        }

        private void GoToHouse(ClientSession session, Account owner)
        {
            CharacterInfo c = session.Character;
            // Taken before the visitor's record changes: the visitor may be the owner.
            uint house = HouseIdOf(owner.Character);
            LeaveScene(session);
            c.nSceneID = house;
            c.strScenePossession = owner.Character.strCharacterName;
            c.bResetPos = true;
            session.PendingScene = World.HouseSceneKey(owner.Character.strCharacterName);

            NetPacket_HouseInfo_Response reply = new NetPacket_HouseInfo_Response((ushort)NetPacketDef.HouseInfoResponse);
            reply.strCharacterID = owner.Character.strCharacterName;
            reply.houseInfo.nHouseID = house;
            session.Send(reply);
        }

        /// <summary>
        /// The house an owner lives in: the house scene its own record names when it is at home,
        /// otherwise the first house for its sex.
        /// </summary>
        private static uint HouseIdOf(CharacterInfo owner)
        {
            if (World.IsHouseScene(owner.nSceneID) && string.Equals(owner.strScenePossession, owner.strCharacterName, StringComparison.OrdinalIgnoreCase))
            {
                return owner.nSceneID;
            }
            return owner.nSexTypeID == 2 ? FirstHouseMan : FirstHouseWoman;
        }

        [Handles(NetPacketDef.SceneOpenListRequest)]
        private void OnSceneOpenList(ClientSession session, SerialStream body)
        {
            if (session.Account == null)
            {
                return;
            }
            SerialStream reply = Wire.NewBody().Int(session.Account.OpenScenes.Count);
            foreach (string scene in session.Account.OpenScenes)
            {
                reply.Str(scene);
            }
            session.Send(NetPacketDef.SceneOpenListResponse, reply);
        }

        /// <summary>
        /// Game.SendNetPktOnEnterGame "all store goods": the client has no case for a reply; the
        /// server pushes the wallets then (Shop.cs).
        /// </summary>
        [Handles(NetPacketDef.StoreAll)]
        private void OnStoreAll(ClientSession session, SerialStream body)
        {
            if (session.Account != null)
            {
                SendWallets(session);
            }
        }

        /// <summary>
        /// Game.SendNetPktOnEnterGame "system mail state" (empty body): the unread count.
        /// A body with an Int64 mail id (UIPlayMessageVoice, UIFriendMessageUnit) reads that mail
        /// first.
        /// </summary>
        [Handles(NetPacketDef.TipinfoReadMail)]
        private void OnReadMail(ClientSession session, SerialStream body)
        {
            if (session.Account == null)
            {
                return;
            }
            if (body.Length >= 8)
            {
                NetPacket_Int64 request = new NetPacket_Int64();
                request.OnRead(body);
                ReadMail(session.Account, request.nValue);
            }
            NetPacket_Int reply = new NetPacket_Int((ushort)NetPacketDef.TipinfoReadMail);
            reply.nValue = UnreadMailCount(session.Account);
            session.Send(reply);
        }

        /// <summary>
        /// Mails in the inbox not read yet (Social.cs).
        /// </summary>
        internal int UnreadMailCount(Account account)
        {
            return account.Mails.FindAll(m => !m.Read).Count;
        }

        /// <summary>
        /// Every daily task with the names already claimed today.
        /// </summary>
        [Handles(NetPacketDef.AskDailyTask)]
        private void OnAskDailyTask(ClientSession session, SerialStream body)
        {
            if (session.Account == null)
            {
                return;
            }
            StartDailyTasksToday(session.Account);
            List<DailyTaskDef> tasks = World.Data.DailyTasks;
            SerialStream reply = Wire.NewBody().Int(tasks.Count);
            foreach (DailyTaskDef task in tasks)
            {
                List<string> names;
                if (!session.Account.DailyTaskNames.TryGetValue(task.ID, out names))
                {
                    names = new List<string>();
                }
                uint gotGold = names.Count >= task.Count ? task.Gold : 0u;
                reply.UInt(task.ID).UInt(task.Count).UInt(gotGold).UInt(task.Gold);
                reply.Str(task.Desc).Str(task.Icon).Str(task.Name);
                reply.UInt((uint)names.Count);
                foreach (string name in names)
                {
                    reply.Str(name);
                }
            }
            session.Send(NetPacketDef.AskDailyTask, reply);
        }

        /// <summary>
        /// All achievements, with the time each was got (0 = not yet) and the title colour.
        /// </summary>
        [Handles(NetPacketDef.SynchAchievement)]
        private void OnSynchAchievement(ClientSession session, SerialStream body)
        {
            if (session.Account == null)
            {
                return;
            }
            List<SAchievementInfo> all = World.Data.Achievements;
            SerialStream reply = Wire.NewBody().Int(all.Count);
            foreach (SAchievementInfo a in all)
            {
                WriteAchievement(reply, a, session.Account);
                reply.Byte(a.m_yColorR).Byte(a.m_yColorG).Byte(a.m_yColorB);
            }
            session.Send(NetPacketDef.SynchAchievement, reply);
            SendTitlesAndSorts(session);
        }

        /// <summary>
        /// The medals one holds: got achievements with a model on the medal wall (model type not
        /// 0). Sent empty by Game.SendNetPktOnEnterGame (the own ones) and as IntString(0, house
        /// owner) by MedalWall (the owner's; the own ones for an unknown owner).
        /// </summary>
        [Handles(NetPacketDef.AskMedalList)]
        private void OnAskMedalList(ClientSession session, SerialStream body)
        {
            if (session.Account == null)
            {
                return;
            }
            Account owner = session.Account;
            if (body.Length > 0)
            {
                NetPacket_IntString request = new NetPacket_IntString();
                request.OnRead(body);
                owner = World.FindAccountByCharacter(request.strValue) ?? session.Account;
            }
            List<SAchievementInfo> medals = World.Data.Achievements.FindAll(a => a.m_yModelType != 0 && owner.Achieved.ContainsKey(a.m_dwAchieveID));
            SerialStream reply = Wire.NewBody().Int(medals.Count);
            foreach (SAchievementInfo a in medals)
            {
                WriteAchievement(reply, a, owner);
            }
            session.Send(NetPacketDef.AskMedalList, reply);
        }

        internal static void WriteAchievement(SerialStream s, SAchievementInfo a, Account account)
        {
            ulong got;
            if (!account.Achieved.TryGetValue(a.m_dwAchieveID, out got))
            {
                got = 0;
            }
            s.UInt(a.m_dwAchieveID).Byte(a.m_yType).Str(a.m_strName).Str(a.m_strDec).Str(a.m_strIcon);
            s.Byte(a.m_eAchieveType).UInt(a.m_dwAchieveParameter).UInt(a.m_dwGiftID).ULong(got);
            s.UInt(a.m_dwPoint).Str(a.m_strTitle).Byte(a.m_yQulity).Byte(a.m_yFenLei);
            s.UInt(AchieveProgressOf(account, a)).Str(a.m_strGiftName).Byte(a.m_yModelType);
        }

        /// <summary>
        /// Game.SendNetPktOnEnterGame "game coins" IntString(1, ""): the coins the slot machines
        /// show (UnitManager.LHJAllMoney) = the account's money.
        /// </summary>
        [Handles(NetPacketDef.OnGetAllMoneyLHJ)]
        private void OnGetAllMoney(ClientSession session, SerialStream body)
        {
            if (session.Account == null)
            {
                return;
            }
            NetPacket_Int reply = new NetPacket_Int((ushort)NetPacketDef.OnGetAllMoneyLHJ);
            reply.nValue = session.Account.Money;
            session.Send(reply);
        }
    }
}
