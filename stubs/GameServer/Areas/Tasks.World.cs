// The game server stand-in, tasks, achievements, titles and rankings: their state (titles held, achievement progress, game records) and data (Data/sorts.txt, Data/achievement_events.txt).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GarviTor.GameServer
{
    public class SortDef
    {
        public uint SortID;
        public byte ChildType;
        public string CategoryTitle;
        public string BoardTitle;
        public byte NoteType;
        public string NoteName;
        public bool LowerIsBetter;
        public string Value;
    }

    public partial class Account
    {
        /// <summary>
        /// Titles given by the server besides those of earned achievements (SynchChengHao).
        /// </summary>
        public List<string> Titles = new List<string>();

        /// <summary>
        /// Achievement id -> how far it has got (count achievements).
        /// </summary>
        public Dictionary<uint, uint> AchieveProgress = new Dictionary<uint, uint>();
    }

    public partial class ClientSession
    {
        /// <summary>
        /// The time online is counted up to here (CountTimeOnline); null before the first ping
        /// of the log-in.
        /// </summary>
        public DateTime? OnlineCountedTo;
    }

    public partial class World
    {
        private readonly Dictionary<string, Dictionary<string, uint>> records = new Dictionary<string, Dictionary<string, uint>>();

        private static string BoardKey(uint sortID, byte childType)
        {
            return sortID + ":" + childType;
        }

        /// <summary>
        /// A character's result on a "record" board (a game's time or score); the better of the
        /// old and new one is kept.
        /// </summary>
        public void SetRecord(uint sortID, byte childType, string characterName, uint value)
        {
            SortDef def = Data.Sorts.Find(s => s.SortID == sortID && s.ChildType == childType);
            Dictionary<string, uint> board;
            if (!records.TryGetValue(BoardKey(sortID, childType), out board))
            {
                board = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase);
                records[BoardKey(sortID, childType)] = board;
            }
            uint old;
            if (board.TryGetValue(characterName, out old) && def != null && (def.LowerIsBetter ? old <= value : old >= value))
            {
                return;
            }
            board[characterName] = value;
        }

        /// <summary>
        /// The board's rows, best first: (character, value).
        /// </summary>
        public List<KeyValuePair<Account, uint>> Board(SortDef def)
        {
            List<KeyValuePair<Account, uint>> rows = new List<KeyValuePair<Account, uint>>();
            Dictionary<string, uint> board;
            records.TryGetValue(BoardKey(def.SortID, def.ChildType), out board);
            foreach (Account account in accounts.Values)
            {
                if (account.Character == null)
                {
                    continue;
                }
                if (def.Value == "money")
                {
                    rows.Add(new KeyValuePair<Account, uint>(account, (uint)Math.Max(0, account.Money)));
                }
                else if (def.Value == "gold")
                {
                    rows.Add(new KeyValuePair<Account, uint>(account, (uint)Math.Max(0, account.Gold)));
                }
                else
                {
                    uint value;
                    if (board != null && board.TryGetValue(account.Character.strCharacterName, out value))
                    {
                        rows.Add(new KeyValuePair<Account, uint>(account, value));
                    }
                }
            }
            rows.Sort((a, b) =>
            {
                int byValue = def.LowerIsBetter ? a.Value.CompareTo(b.Value) : b.Value.CompareTo(a.Value);
                return byValue != 0 ? byValue : string.CompareOrdinal(a.Key.Character.strCharacterName, b.Key.Character.strCharacterName);
            });
            return rows;
        }
    }

    public partial class ServerData
    {
        private List<SortDef> sorts;
        private List<string[]> achievementEvents;

        public List<SortDef> Sorts
        {
            get
            {
                if (sorts == null)
                {
                    sorts = new List<SortDef>();
                    foreach (string[] f in Records("sorts.txt"))
                    {
                        SortDef s = new SortDef();
                        s.SortID = uint.Parse(f[0], CultureInfo.InvariantCulture);
                        s.ChildType = byte.Parse(f[1], CultureInfo.InvariantCulture);
                        s.CategoryTitle = f[2];
                        s.BoardTitle = f[3];
                        s.NoteType = byte.Parse(f[4], CultureInfo.InvariantCulture);
                        s.NoteName = f[5];
                        s.LowerIsBetter = f[6] == "asc";
                        s.Value = f[7];
                        sorts.Add(s);
                    }
                }
                return sorts;
            }
        }

        /// <summary>
        /// The achievement ids an event moves on.
        /// </summary>
        public List<uint> AchievementsFor(string gameEvent)
        {
            if (achievementEvents == null)
            {
                achievementEvents = Records("achievement_events.txt");
            }
            List<uint> ids = new List<uint>();
            foreach (string[] f in achievementEvents)
            {
                if (f[0] == gameEvent)
                {
                    ids.Add(uint.Parse(f[1], CultureInfo.InvariantCulture));
                }
            }
            return ids;
        }
    }
}
