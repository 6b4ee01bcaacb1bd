// The game server stand-in, the name-tag tearing activity (TOFB) state: its houses (arenas), their players and camps, the match clock and the chests.
using System;
using System.Collections.Generic;
using System.Threading;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    /// <summary>
    /// One player of a TOFB house: a logged-in player, or a player the server adds itself (no
    /// session; shown to the others and torn like anyone else, e.g. set up by a test).
    /// </summary>
    public class TofbMember
    {
        public Account Account;
        public TofbPlayerInfo Info = new TofbPlayerInfo();
        public bool Bot;

        /// <summary>
        /// Boss mode: when this player last tore each target (by target name).
        /// </summary>
        public Dictionary<string, DateTime> LastTears = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

        public string Name
        {
            get { return Info.strPlayerName; }
        }

        public ClientSession Session
        {
            get { return Bot ? null : Account.Session; }
        }
    }

    /// <summary>
    /// One arena of the activity: its players, the house state (LogicDefine.TOFBGameStatus: Prepare 0,
    /// Waiting 1, Racing 2, Confirm 3, Ending 4), when that state ends, the chests standing and the
    /// results of its last match.
    /// </summary>
    public class TofbHouse
    {
        public int Id;
        public int Mode;
        public int State = World.TofbWaiting;
        public DateTime? StateEnds;
        public readonly List<TofbMember> Members = new List<TofbMember>();
        public readonly List<uint> Chests = new List<uint>();
        public List<TofbPlayerInfo> LastResults = new List<TofbPlayerInfo>();
        public int LastWinner = -1;

        /// <summary>
        /// The scene id of the house (GameSceneType.TOFB_DynamicScene 10000 / boss mode 50000, plus the number).
        /// </summary>
        public uint SceneType
        {
            get { return (uint)((Mode == 1 ? 50000 : 10000) + Id); }
        }

        public string Key
        {
            get { return World.PublicSceneKey(SceneType); }
        }

        public string SceneName
        {
            get { return (Mode == 1 ? "TOFBBossModeScene_" : "TOFBScene_") + Id; }
        }

        public TofbMember Find(string name)
        {
            return Members.Find(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public int Count(uint camp)
        {
            return Members.FindAll(m => m.Info.uCampID == camp).Count;
        }

        public int Alive(uint camp)
        {
            return Members.FindAll(m => m.Info.uCampID == camp && m.Info.uState != World.TofbDie).Count;
        }
    }

    public partial class World
    {
        public const int TofbPrepare = 0, TofbWaiting = 1, TofbRacing = 2, TofbEnding = 4;
        public const uint TofbRed = 0, TofbBlue = 1, TofbKey = 2, TofbDie = 3;

        /// <summary>
        /// Whether the normal activity and the boss mode are open (TOFBActivityIsOpen / BossModeIsOpen).
        /// </summary>
        public bool TofbOpen = true;
        public bool TofbBossModeOpen = true;

        /// <summary>
        /// Players a house takes, and players it needs before a match starts.
        /// </summary>
        public int TofbMaxPlayers = 8;
        public int TofbMinPlayers = 2;

        /// <summary>
        /// Seconds (wall clock) of the countdown to a start, of preparing, of a match, and of the end before the next.
        /// </summary>
        public double TofbWaitSeconds = 3;
        public double TofbPrepareSeconds = 2;
        public double TofbRaceSeconds = 60;
        public double TofbEndSeconds = 4;

        /// <summary>
        /// Chest places of the arena level (children of its chest generator's GOChestPos) and how
        /// many chests stand during a normal match.
        /// </summary>
        public int TofbChestPlaces = 4;
        public int TofbChestCount = 2;

        public int TofbBossLives = 3;
        public double TofbBossTearInterval = 5;

        private readonly List<TofbHouse> tofbHouses = new List<TofbHouse>();
        private int nextTofbHouse = 1;
        private Timer tofbTimer;

        /// <summary>
        /// Pushes of the activity, sent by the clock (set by the server).
        /// </summary>
        internal Action<TofbHouse> TofbTick;

        public List<TofbHouse> TofbHouses
        {
            get { return new List<TofbHouse>(tofbHouses); }
        }

        /// <summary>
        /// Where the n-th player of a house arrives in the arena (never the origin, which the client
        /// reads as "the spawn point").
        /// </summary>
        public static UnityEngine.Vector3 TofbPlace(int n)
        {
            return new UnityEngine.Vector3(2f * n, 0f, 4f);
        }

        public TofbHouse TofbHouseOf(string name)
        {
            return tofbHouses.Find(h => h.Find(name) != null);
        }

        /// <summary>
        /// The first house of the mode with room, or a new one.
        /// </summary>
        internal TofbHouse OpenTofbHouse(int mode)
        {
            TofbHouse house = tofbHouses.Find(h => h.Mode == mode && h.Members.Count < TofbMaxPlayers);
            if (house == null)
            {
                house = new TofbHouse();
                house.Id = nextTofbHouse++;
                house.Mode = mode;
                tofbHouses.Add(house);
            }
            if (tofbTimer == null)
            {
                tofbTimer = new Timer(delegate { lock (this) { foreach (TofbHouse h in TofbHouses) { if (TofbTick != null) TofbTick(h); } } }, null, 100, 100);
            }
            return house;
        }

        internal void RemoveTofbHouse(TofbHouse house)
        {
            tofbHouses.Remove(house);
            if (tofbHouses.Count == 0 && tofbTimer != null)
            {
                tofbTimer.Dispose();
                tofbTimer = null;
            }
        }

        /// <summary>
        /// Adds a player to a house: the camp with fewer players (boss mode: the first is the red
        /// boss, the rest blue), in play.
        /// </summary>
        internal TofbMember JoinTofb(TofbHouse house, Account account, bool bot)
        {
            TofbMember member = new TofbMember();
            member.Account = account;
            member.Bot = bot;
            member.Info.strPlayerName = account.Character.strCharacterName;
            member.Info.uHouseID = (uint)house.Id;
            if (house.Mode == 1)
            {
                member.Info.uCampID = house.Count(TofbRed) == 0 ? TofbRed : TofbBlue;
            }
            else
            {
                member.Info.uCampID = house.Count(TofbRed) <= house.Count(TofbBlue) ? TofbRed : TofbBlue;
            }
            member.Info.uState = member.Info.uCampID;
            member.Info.uLife = house.Mode == 1 && member.Info.uCampID == TofbRed ? (uint)TofbBossLives : 0u;
            house.Members.Add(member);
            return member;
        }

        /// <summary>
        /// Test and console set-up: a player of an account (with a character, not logged in) that
        /// stands in the next house of the mode at the given place, facing +z.
        /// </summary>
        public TofbMember AddTofbPlayer(Account account, int mode, float x, float z)
        {
            lock (this)
            {
                TofbHouse house = OpenTofbHouse(mode);
                CharacterInfo c = account.Character;
                c.nSceneID = house.SceneType;
                c.fPosX = x;
                c.fPosY = 0f;
                c.fPosZ = z;
                c.fRotateX = 0f;
                c.fRotateY = 0f;
                c.fRotateZ = 1f;
                c.bResetPos = false;
                return JoinTofb(house, account, true);
            }
        }
    }
}
