using System.Linq;
using System.Threading;
using Task = System.Threading.Tasks.Task;
using GarviTor.GameServer;
using GarviTor.Manager;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// The prop-hunt round (躲猫猫, SydeNo). Alice starts on the main city square, where the
    /// round's NPC stands behind the spawn area; OK on it takes her into a round (level
    /// DuoMaoMao_LuoMa01). The other player of the round is a player the server holds
    /// (World.AddDmmPlayer), standing 3 m straight ahead of where the server puts Alice, or a
    /// player on a second start.
    /// The round's texts are the game's OnGUI label, printed by "show" as "[GUI] ...".
    /// </summary>
    public class PropHuntTests
    {
        static readonly string[] ToRound = { "key LeftArrow 2.25", "wait 1", "key K", "wait 5" };

        static string[] OnSquare(params string[] then)
        {
            return OnSquareAs("alice", then);
        }

        static string[] OnSquareAs(string account, params string[] then)
        {
            return new[] { "type UserName " + account, "type Password pw", "click Login/Panel/OK", "wait 6" }.Concat(ToRound).Concat(then).ToArray();
        }

        static GameRun Run()
        {
            GameRun run = new GameRun();
            run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1).Character.nSceneID = (uint)GameSceneType.SquareMainCity;
            run.Server.World.DmmSyncSeconds = 1;
            run.Server.World.DmmHideSeconds = 1;
            return run;
        }

        /// <summary>
        /// A player the server holds in the open round; Alice arrives as the round's second player.
        /// </summary>
        static DmmMember Other(GameRun run, string name, int group)
        {
            Account a = run.Server.World.AddAccountWithCharacter(name.ToLowerInvariant(), "pw", name, 2);
            UnityEngine.Vector3 place = World.DmmPlace(1);
            return run.Server.World.AddDmmPlayer(a, group, place.x, place.z + 3);
        }

        [Fact]
        public void NpcTakesTheHunterIntoARoundWhereTwoHitsPutTheHiderOutAndEndTheRound()
        {
            using (GameRun run = Run())
            {
                DmmMember bob = Other(run, "Bob", World.DmmHider);
                bob.Node.Type = SydeNoCharacterProperty.CharacterType.XiangZi;
                DmmRound round = run.Server.World.DmmRoundOf("Bob");
                string output = run.Play(OnSquare("wait 3", "show", "key K", "wait 1", "key K", "wait 2", "show"));
                string[] shows = output.Split("> show");
                Assert.Contains("level DuoMaoMao_LuoMa01", output);
                Assert.Contains("[GUI] 玩家人数 2\n怪物们开始躲藏\n人们开始寻找", shows[1]);
                Assert.Contains("Alice 开枪\nAlice 击中 Bob\nAlice 开枪\nAlice 击中 Bob\nBob 出局\n玩家人数 1\n弹出结算界面", shows[2]);
                Assert.Equal(World.DmmObserver, bob.Node.GroupN);
                Assert.Equal(0, bob.Node.Hp);
                Assert.Equal(World.DmmEnd, round.State);
                // Alice has quit: the round is removed, and Bob goes back to the main city.
                SpinWait.SpinUntil(() => !run.Server.World.DmmRounds.Contains(round), 5000);
                Assert.Equal((uint)GameSceneType.SquareMainCity, bob.Account.Character.nSceneID);
            }
        }

        [Fact]
        public void HiderWhoJoinsAWaitingHunterTakesAFormFromTheMenuLocksItsPlaceAndIsShotUntilOut()
        {
            using (GameRun run = Run())
            using (GameRun.Game hunter = run.Start())
            {
                // Bob, on a start of his own, is the round's hunter and has it before Alice enters.
                run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2).Character.nSceneID = (uint)GameSceneType.SquareMainCity;
                hunter.Type(OnSquareAs("bob"));
                hunter.Until(() =>
                {
                    lock (run.Server.World)
                    {
                        DmmRound r = run.Server.World.DmmRoundOf("Bob");
                        return r != null && r.Find("Bob").Synced;
                    }
                });
                DmmRound round = run.Server.World.DmmRoundOf("Bob");
                DmmMember alice = null;
                Task shots = Task.Run(() =>
                {
                    while (alice == null)
                    {
                        Thread.Sleep(50);
                        lock (run.Server.World)
                        {
                            DmmMember a = round.Find("Alice");
                            alice = round.State == World.DmmStart && a != null && a.Node.IsLock ? a : null;
                        }
                    }
                    Assert.Equal(SydeNoCharacterProperty.CharacterType.LunTai, alice.Node.Type);
                    run.Server.DmmShot("Bob", "Alice");
                    Thread.Sleep(500);
                    run.Server.DmmShot("Bob", "Alice");
                });
                string output = run.Play(OnSquare("wait 2", "show", "key RightArrow", "wait 1", "key K", "wait 2", "key K", "wait 3", "show"));
                string[] shows = output.Split("> show");
                Assert.Contains("PropMenu/Title] 选择变身", shows[1]);
                Assert.Contains("PropMenu/LunTai/Label] 轮胎", shows[1]);
                Assert.DoesNotContain("选择变身", shows[2]);
                Assert.Contains("人们开始寻找\nBob 开枪\n被 Bob 击中,生命 50\nBob 开枪\n被 Bob 击中,生命 0\nAlice 出局\n玩家人数 1\n弹出结算界面", shows[2]);
                shots.Wait();
                Assert.Equal(World.DmmObserver, alice.Node.GroupN);
                Assert.Equal(World.DmmEnd, round.State);
            }
        }

        [Fact]
        public void ALonePlayerEntersAsTheHunterAndWaits()
        {
            using (GameRun run = Run())
            {
                string output = run.Play(OnSquare("wait 2", "key C", "show"));
                Assert.Contains("GroupN:1", output);
                Assert.Contains("[GUI] 玩家人数 1", output.Split("> show")[1]);
                Assert.DoesNotContain("怪物们开始躲藏", output);
                // She quit in the round: log-in lands in the main city.
                Assert.Contains("level GC_ZhuChangJing", run.Play(OnSquare().Take(4).ToArray()));
            }
        }

        [Fact]
        public void AShotWhileTheHidersHideCountsForNothingAndTheTimeUpEndsTheRoundWithTheHiderIn()
        {
            using (GameRun run = Run())
            {
                run.Server.World.DmmHideSeconds = 5;
                run.Server.World.DmmSeekSeconds = 1;
                DmmMember bob = Other(run, "Bob", World.DmmHider);
                bob.Node.Type = SydeNoCharacterProperty.CharacterType.ShouZhi;
                DmmRound round = run.Server.World.DmmRoundOf("Bob");
                string output = run.Play(OnSquare("wait 1", "key K", "wait 7", "show"));
                Assert.Contains("怪物们开始躲藏\nAlice 开枪\nAlice 击中 Bob\n人们开始寻找\n弹出结算界面", output.Split("> show")[1]);
                Assert.Equal(100, bob.Node.Hp);
                Assert.Equal(World.DmmHider, bob.Node.GroupN);
                Assert.Equal(World.DmmEnd, round.State);
            }
        }
    }
}
