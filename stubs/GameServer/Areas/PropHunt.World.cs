// The game server stand-in, the prop-hunt round (躲猫猫, SydeNo) state: its rounds, their players (hunters,
// hiders, observers), forms, hit points and the round's clock.
using System;
using System.Collections.Generic;
using System.Threading;
using GarviTor.Common;

namespace GarviTor.GameServer
{
    /// <summary>
    /// One player of a round: a logged-in player, or a player the server adds itself (no session;
    /// shown to the others, shot at or shooting like anyone else, e.g. set up by a test).
    /// Node: name, group (0 hider, 1 hunter, 2 observer), hit points, locked, form, gender.
    /// InLevel: since when the player's level is up; Synced: it has had the round's state.
    /// </summary>
    public class DmmMember
    {
        public Account Account;
        public bool Bot;
        public bool Synced;
        public DateTime? InLevel;
        public SydeNoCharacterProperty.CharacterNode Node = new SydeNoCharacterProperty.CharacterNode();

        public string Name
        {
            get { return Node.Name; }
        }

        public ClientSession Session
        {
            get { return Bot ? null : Account.Session; }
        }
    }

    /// <summary>
    /// One round: its players, its state (SydeNoGameManage.GameState: None 0 waiting, Ready 1 the hiders
    /// hide, Start 2 the hunters seek, End 5) and when that state ends.
    /// </summary>
    public class DmmRound
    {
        public int Id;
        public int State = World.DmmNone;
        public DateTime? StateEnds;
        public readonly List<DmmMember> Members = new List<DmmMember>();

        /// <summary>
        /// The scene id of the round: 300000 + the number (between the client's chat room and player
        /// room ranges; the client maps the scene by its name "DmmScene_<n>").
        /// </summary>
        public uint SceneType
        {
            get { return (uint)(300000 + Id); }
        }

        public string Key
        {
            get { return World.PublicSceneKey(SceneType); }
        }

        public string SceneName
        {
            get { return "DmmScene_" + Id; }
        }

        public DmmMember Find(string name)
        {
            return Members.Find(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public int Count(int group)
        {
            return Members.FindAll(m => m.Node.GroupN == group).Count;
        }
    }

    public partial class World
    {
        public const int DmmNone = 0, DmmReady = 1, DmmStart = 2, DmmEnd = 5;
        public const int DmmHider = 0, DmmHunter = 1, DmmObserver = 2;

        /// <summary>
        /// Seconds (wall clock) the hiders have to hide, the hunters to seek, and of the end before
        /// the round closes; hit points of a hider and what one hit takes.
        /// </summary>
        public double DmmHideSeconds = 5;
        public double DmmSeekSeconds = 60;
        public double DmmEndSeconds = 5;
        public int DmmHp = 100;
        public int DmmDamage = 50;

        /// <summary>
        /// Seconds (wall clock) a player's level has been up before it gets the round: the client shows
        /// the other players first (NormalScene loads them one by one, dummies, then models).
        /// </summary>
        public double DmmSyncSeconds = 2;

        /// <summary>
        /// The forms offered to a hider (DmmSelectArray; CharacterType XiangZi 2, LunTai 3, ShouZhi 4).
        /// </summary>
        public int[] DmmForms = { 2, 3, 4 };

        private readonly List<DmmRound> dmmRounds = new List<DmmRound>();
        private int nextDmmRound = 1;
        private Timer dmmTimer;

        /// <summary>
        /// The round's clock, run every 0.1 s under the world's lock (set by the server).
        /// </summary>
        internal Action<DmmRound> DmmTick;

        public List<DmmRound> DmmRounds
        {
            get { return new List<DmmRound>(dmmRounds); }
        }

        /// <summary>
        /// Where the n-th player of a round arrives (never the origin, which the client reads as
        /// "the spawn point"): in a row along x, 4 ahead.
        /// </summary>
        public static UnityEngine.Vector3 DmmPlace(int n)
        {
            return new UnityEngine.Vector3(2f * n, 0f, 4f);
        }

        public DmmRound DmmRoundOf(string name)
        {
            return dmmRounds.Find(r => r.Find(name) != null);
        }

        /// <summary>
        /// The round still waiting or hiding, or a new one.
        /// </summary>
        internal DmmRound OpenDmmRound()
        {
            DmmRound round = dmmRounds.Find(r => r.State == DmmNone || r.State == DmmReady);
            if (round == null)
            {
                round = new DmmRound();
                round.Id = nextDmmRound++;
                dmmRounds.Add(round);
            }
            if (dmmTimer == null)
            {
                dmmTimer = new Timer(delegate { lock (this) { foreach (DmmRound r in DmmRounds) { if (DmmTick != null) DmmTick(r); } } }, null, 100, 100);
            }
            return round;
        }

        /// <summary>
        /// A removed round's players still placed in it go back to the main city.
        /// </summary>
        internal void RemoveDmmRound(DmmRound round)
        {
            dmmRounds.Remove(round);
            round.Members.ForEach(m => DmmToMainCity(round, m));
            if (dmmRounds.Count == 0 && dmmTimer != null)
            {
                dmmTimer.Dispose();
                dmmTimer = null;
            }
        }

        /// <summary>
        /// A character still placed in the round's level goes back to the main city's spawn point,
        /// as name-tag players go back to the cliff (ExitTofb).
        /// </summary>
        internal static void DmmToMainCity(DmmRound round, DmmMember member)
        {
            CharacterInfo c = member.Account.Character;
            if (c.nSceneID == round.SceneType)
            {
                c.nSceneID = (uint)Manager.GameSceneType.SquareMainCity;
                c.bResetPos = true;
            }
        }

        /// <summary>
        /// Adds a player to a round in the group given, or (-1) as a hunter when the round has none,
        /// else as a hider; in character form with full hit points.
        /// </summary>
        internal DmmMember JoinDmm(DmmRound round, Account account, bool bot, int group)
        {
            DmmMember member = new DmmMember();
            member.Account = account;
            member.Bot = bot;
            member.Node.Name = account.Character.strCharacterName;
            member.Node.GroupN = group >= 0 ? group : (round.Count(DmmHunter) == 0 ? DmmHunter : DmmHider);
            member.Node.Hp = DmmHp;
            member.Node.Type = SydeNoCharacterProperty.CharacterType.Character;
            member.Node.Gender = account.Character.nSexTypeID == 1 ? 1 : 0;
            round.Members.Add(member);
            return member;
        }

        /// <summary>
        /// Test and console set-up: a player of an account (with a character, not logged in) in the
        /// open round, in the group given (DmmHider / DmmHunter), at the given place facing +z.
        /// </summary>
        public DmmMember AddDmmPlayer(Account account, int group, float x, float z)
        {
            lock (this)
            {
                DmmRound round = OpenDmmRound();
                CharacterInfo c = account.Character;
                c.nSceneID = round.SceneType;
                c.fPosX = x;
                c.fPosY = 0f;
                c.fPosZ = z;
                c.fRotateX = 0f;
                c.fRotateY = 0f;
                c.fRotateZ = 1f;
                c.bResetPos = false;
                return JoinDmm(round, account, true, group);
            }
        }
    }
}
