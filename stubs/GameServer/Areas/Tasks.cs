// The game server stand-in, daily tasks, achievements, titles and rankings (the lists asked on entering the game are in EnterGame.cs, greetings in InWorld.cs, choosing a title in Profile.cs).
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// Most rows a ranking reply carries.
        /// </summary>
        public const int SortRows = 50;

        /// <summary>
        /// DailyTask at a world object: IntString(task id, house owner lower-cased). The answer
        /// is DoDailyTask IntIntString(task id, 1 counted / 0 refused, name).
        /// </summary>
        [Handles(NetPacketDef.DoDailyTask)]
        private void OnDoDailyTask(ClientSession session, SerialStream body)
        {
            NetPacket_IntString request = new NetPacket_IntString();
            request.OnRead(body);
            if (session.Character == null)
            {
                return;
            }
            if (!CountDailyTask(session, (uint)request.nValue, request.strValue))
            {
                NetPacket_IntIntString refused = new NetPacket_IntIntString((ushort)NetPacketDef.DoDailyTask);
                refused.nFirst = request.nValue;
                refused.nSecond = 0;
                refused.strValue = request.strValue;
                session.Send(refused);
            }
        }

        /// <summary>
        /// Counts a name for a daily task of the session's account and tells the client
        /// (DoDailyTask with result 1); the task's gold is given when its count is reached. False
        /// (nothing sent) for an unknown task, a task already done, or a name already counted.
        /// Also called for greetings (EDailyTask.TaskType_NpcGreet).
        /// </summary>
        internal bool CountDailyTask(ClientSession session, uint taskID, string name)
        {
            DailyTaskDef task = World.Data.DailyTasks.Find(t => t.ID == taskID);
            if (task == null || string.IsNullOrEmpty(name))
            {
                return false;
            }
            StartDailyTasksToday(session.Account);
            List<string> names;
            if (!session.Account.DailyTaskNames.TryGetValue(taskID, out names))
            {
                names = new List<string>();
                session.Account.DailyTaskNames[taskID] = names;
            }
            if (names.Count >= task.Count || names.Exists(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }
            names.Add(name);

            NetPacket_IntIntString reply = new NetPacket_IntIntString((ushort)NetPacketDef.DoDailyTask);
            reply.nFirst = (int)taskID;
            reply.nSecond = 1;
            reply.strValue = name;
            session.Send(reply);

            if (names.Count == task.Count)
            {
                session.Account.Gold += (int)task.Gold;
                SendRoleProperty(session);
            }
            return true;
        }

        /// <summary>
        /// On the first call of a new day the daily tasks start again (no names counted).
        /// </summary>
        internal static void StartDailyTasksToday(Account account)
        {
            if (account.DailyTaskDay != DateTime.Today)
            {
                account.DailyTaskNames.Clear();
                account.DailyTaskDay = DateTime.Today;
            }
        }

        /// <summary>
        /// Moves on the count and time achievements an event belongs to
        /// (Data/achievement_events.txt) by the amount; one that reaches its parameter is finished.
        /// </summary>
        internal void AchievementEvent(ClientSession session, string gameEvent, uint amount = 1)
        {
            foreach (uint id in World.Data.AchievementsFor(gameEvent))
            {
                SAchievementInfo a = World.Data.Achievements.Find(x => x.m_dwAchieveID == id);
                if (a == null || session.Account.Achieved.ContainsKey(id))
                {
                    continue;
                }
                uint got;
                session.Account.AchieveProgress.TryGetValue(id, out got);
                got += amount;
                session.Account.AchieveProgress[id] = got;
                if (got >= a.m_dwAchieveParameter)
                {
                    FinishAchievement(session, a);
                }
            }
        }

        /// <summary>
        /// On each ping: the whole seconds of the server's clock since the last count (or since
        /// the first ping of the log-in) move on the "online" achievements.
        /// </summary>
        internal void CountTimeOnline(ClientSession session)
        {
            DateTime now = DateTime.Now;
            if (session.OnlineCountedTo == null)
            {
                session.OnlineCountedTo = now;
                return;
            }
            uint seconds = (uint)(now - session.OnlineCountedTo.Value).TotalSeconds;
            if (seconds > 0)
            {
                session.OnlineCountedTo = session.OnlineCountedTo.Value.AddSeconds(seconds);
                AchievementEvent(session, "online", seconds);
            }
        }

        /// <summary>
        /// Marks the achievement got now and pushes FinishAchievement (id, time, parameter).
        /// </summary>
        internal void FinishAchievement(ClientSession session, SAchievementInfo a)
        {
            ulong now = Wire.UnixSeconds();
            session.Account.Achieved[a.m_dwAchieveID] = now;
            session.Account.AchieveProgress[a.m_dwAchieveID] = a.m_dwAchieveParameter;
            session.Send(NetPacketDef.FinishAchievement, Wire.NewBody().UInt(a.m_dwAchieveID).ULong(now).UInt(a.m_dwAchieveParameter));
        }

        /// <summary>
        /// How far an achievement has got, as the lists show it.
        /// </summary>
        internal static uint AchieveProgressOf(Account account, SAchievementInfo a)
        {
            uint got;
            if (account.Achieved.ContainsKey(a.m_dwAchieveID))
            {
                return a.m_dwAchieveParameter;
            }
            account.AchieveProgress.TryGetValue(a.m_dwAchieveID, out got);
            return got;
        }

        /// <summary>
        /// After the achievement list on entering the game: the titles (SynchChengHao: the ones
        /// given besides achievements, the worn one, their colour) and the ranking categories
        /// (SortList), which the client only ever receives.
        /// </summary>
        internal void SendTitlesAndSorts(ClientSession session)
        {
            SerialStream titles = Wire.NewBody().Int(session.Account.Titles.Count);
            foreach (string title in session.Account.Titles)
            {
                titles.Str(title);
            }
            titles.Str(session.Character != null ? session.Character.strTitle : string.Empty);
            titles.Byte(255).Byte(215).Byte(0);
            session.Send(NetPacketDef.SynchChengHao, titles);

            List<SortDef> sorts = World.Data.Sorts;
            List<uint> categories = new List<uint>();
            foreach (SortDef s in sorts)
            {
                if (!categories.Contains(s.SortID))
                {
                    categories.Add(s.SortID);
                }
            }
            SerialStream list = Wire.NewBody().Int(categories.Count);
            foreach (uint id in categories)
            {
                List<SortDef> children = sorts.FindAll(s => s.SortID == id);
                list.UInt(id).Str(children[0].CategoryTitle).Int(children.Count);
                foreach (SortDef child in children)
                {
                    list.UInt(child.SortID).Byte(child.ChildType).Str(child.BoardTitle);
                }
            }
            session.Send(NetPacketDef.SortList, list);
        }

        /// <summary>
        /// The first scene entered counts for the "enter" achievements.
        /// </summary>
        internal void OnEnteredScene(ClientSession session)
        {
            AchievementEvent(session, "enter");
        }

        /// <summary>
        /// Whether the account may wear the title: "无称号", one given to it, or the title of an
        /// achievement it has got.
        /// </summary>
        internal bool HoldsTitle(Account account, string title)
        {
            if (title == "无称号" || account.Titles.Contains(title))
            {
                return true;
            }
            foreach (SAchievementInfo a in World.Data.Achievements)
            {
                if (a.m_strTitle == title && title != string.Empty && account.Achieved.ContainsKey(a.m_dwAchieveID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The ranking screen: IntInt(sort id, child type) -> the board, with the asker's place
        /// (0-based, -1 = not on it).
        /// </summary>
        [Handles(NetPacketDef.SortInfo)]
        private void OnSortInfo(ClientSession session, SerialStream body)
        {
            SendBoard(session, NetPacketDef.SortInfo, body, false);
        }

        /// <summary>
        /// UISortSingle, the board at a game: as SortInfo.
        /// </summary>
        [Handles(NetPacketDef.SortSingleList)]
        private void OnSortSingleList(ClientSession session, SerialStream body)
        {
            SendBoard(session, NetPacketDef.SortSingleList, body, false);
        }

        /// <summary>
        /// UIHistorySortMgr, the turning board: the same rows, but the last field is the asker's
        /// own record (0 = none), which HistorySortList shows.
        /// </summary>
        [Handles(NetPacketDef.SortHistoryList)]
        private void OnSortHistoryList(ClientSession session, SerialStream body)
        {
            SendBoard(session, NetPacketDef.SortHistoryList, body, true);
        }

        private void SendBoard(ClientSession session, NetPacketDef id, SerialStream body, bool ownValue)
        {
            NetPacket_IntInt request = new NetPacket_IntInt();
            request.OnRead(body);
            if (session.Character == null)
            {
                return;
            }
            SortDef def = World.Data.Sorts.Find(s => s.SortID == (uint)request.nFirst && s.ChildType == (byte)request.nSecond);
            SerialStream reply = Wire.NewBody().UInt((uint)request.nFirst).Byte((byte)request.nSecond);
            if (def == null)
            {
                reply.Str(string.Empty).Byte(1).Str(string.Empty).Int(0).Int(ownValue ? 0 : -1);
                session.Send(id, reply);
                return;
            }
            List<KeyValuePair<Account, uint>> rows = World.Board(def);
            int shown = Math.Min(rows.Count, SortRows);
            reply.Str(def.BoardTitle).Byte(def.NoteType).Str(def.NoteName).Int(shown);
            int place = -1;
            uint own = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                CharacterInfo c = rows[i].Key.Character;
                if (i < shown)
                {
                    reply.Str(c.strCharacterName).UInt(rows[i].Value).Str(string.Empty).Str(c.strIcon).Str(c.strImageUrl);
                }
                if (rows[i].Key == session.Account)
                {
                    place = i;
                    own = rows[i].Value;
                }
            }
            reply.Int(ownValue ? (int)own : place);
            session.Send(id, reply);
        }
    }
}
