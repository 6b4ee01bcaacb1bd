/*
 * Plays name-tag tearing matches. Each test puts Alice on the cliff square, seeds the activity's
 * settings and held rivals directly on World, and plays a script that walks her to an NPC and into
 * the arena. It then checks the UI dumps and the server's house and member state. Script pieces
 * are plain string arrays that OnCliff and OnCliffAs join after the login lines, and Lines turns
 * loose lines into one piece. Tests that need two live players, or must read state while a game
 * still runs, use run.Start() instead of run.Play.
 */
using System.Linq;
using System.Threading;
using Task = System.Threading.Tasks.Task;
using GarviTor.GameServer;
using GarviTor.Manager;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// The name-tag tearing activity (TOFB), normal and boss mode. Alice starts on the
    /// cliff square, where the activity's NPCs stand (left: normal mode, behind: boss mode). The
    /// other players of a match are players the server holds (World.AddTofbPlayer), placed 1 m in
    /// front of where the server puts Alice, with their back to her; a chest stands at her place.
    /// </summary>
    public class TofbTests
    {
        /// <summary>
        /// Turns to the left NPC, shows its enter panel, enters, and waits 6 s for the arena level.
        /// </summary>
        static readonly string[] ToNormalArena = { "key LeftArrow 1.2", "wait 0.5", "key K", "wait 0.5", "show", "click Root/Enter", "wait 6" };

        static string[] OnCliff(params string[][] then)
        {
            return OnCliffAs("alice", then);
        }

        /// <summary>
        /// Logs in as the given account, waits 6 s on the cliff, then appends the pieces in order.
        /// </summary>
        static string[] OnCliffAs(string account, params string[][] then)
        {
            return new[] { "type UserName " + account, "type Password pw", "click Login/Panel/OK", "wait 6" }.Concat(then.SelectMany(t => t)).ToArray();
        }

        static string[] Lines(params string[] lines)
        {
            return lines;
        }

        /// <summary>
        /// The caller disposes the run. Alice's scene is set before any script logs her in.
        /// </summary>
        static GameRun Run()
        {
            GameRun run = new GameRun();
            run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1).Character.nSceneID = (uint)GameSceneType.SquareCliff;
            return run;
        }

        /// <summary>
        /// A player the server holds, in the next house of the mode; the n-th player of a house
        /// (Alice comes after them) stands 1 m in front of the place of player n.
        /// </summary>
        static TofbMember Rival(GameRun run, string name, int mode, int inFrontOf)
        {
            // The account name is the lower-cased display name, with the password every script
            // types.
            Account a = run.Server.World.AddAccountWithCharacter(name.ToLowerInvariant(), "pw", name, 2);
            UnityEngine.Vector3 place = World.TofbPlace(inFrontOf);
            // A negative inFrontOf puts the rival 20 m behind the place that TofbPlace gives, out
            // of reach; otherwise the rival stands 1 m in front of it.
            return run.Server.World.AddTofbPlayer(a, mode, place.x, place.z + (inFrontOf < 0 ? -20 : 1));
        }

        static TofbMember Member(GameRun run, string name)
        {
            // Finds the member by name through the house that holds it.
            return run.Server.World.TofbHouseOf(name).Find(name);
        }

        [Fact]
        public void NpcTakesThePlayerToTheArenaWhereTearingTheRivalsTagWinsTheMatch()
        {
            using (GameRun run = Run())
            {
                TofbMember bob = Rival(run, "Bob", 0, 1);
                // The three arena shows come after the round starts, after one tear, and 4 s
                // later.
                string output = run.Play(OnCliff(ToNormalArena, Lines("wait 3", "show", "key K", "wait 1", "show", "wait 4", "show")));
                string[] shows = output.Split("> show");
                Assert.Contains("TOFBEnter(Clone)/Root/Enter] 进入活动", shows[1]);
                Assert.Contains("level CJ_SiMingPaiGC_001", output);
                Assert.Contains("State234/Blue/Text] 蓝方", shows[2]);
                Assert.Contains("/Bob/TearOfFamousBrand(Clone)/Icon/Red/Text] 红方", shows[2]);
                Assert.Contains("] 获得Buff,可以撕对方名牌了!", shows[2]);
                Assert.Contains("Blue/BlueName] 你", shows[3]);
                Assert.Contains("Blue/RedName] Bob", shows[3]);
                Assert.Contains("Success/Text] 胜利", shows[3]);
                Assert.DoesNotContain("TOFBGetBuffer", shows[4]);
                TofbHouse house = run.Server.World.TofbHouses.Single();
                // Alice tore one tag and Bob ends in TofbDie. LastWinner is 1 for this won match,
                // against -1 when time runs out.
                Assert.Equal(1, house.LastWinner);
                Assert.Equal(1u, house.LastResults.Single(r => r.strPlayerName == "Alice").uTeared);
                Assert.Equal(World.TofbDie, house.LastResults.Single(r => r.strPlayerName == "Bob").uState);
            }
        }

        [Fact]
        public void TwoPlayersWhoEnterAreInOtherCampsAndSeeEachOthersNameTag()
        {
            using (GameRun run = Run())
            {
                // With no chests, neither player gets a buff before the round.
                run.Server.World.TofbChestCount = 0;
                run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2).Character.nSceneID = (uint)GameSceneType.SquareCliff;
                string[] bobShows, aliceShows;
                using (GameRun.Game bob = run.Start())
                using (GameRun.Game alice = run.Start())
                {
                    bob.Type(OnCliffAs("bob", ToNormalArena));
                    bob.WaitFor("level CJ_SiMingPaiGC_001");
                    // Alice types only after Bob's game reports the arena level, so Bob is in the
                    // house first and she joins after him.
                    alice.Type(OnCliff(ToNormalArena));
                    // Both look once Alice has come into the arena after Bob and the round is on.
                    bob.Until(() => { lock (run.Server.World) { return run.Server.World.TofbHouses.Single().State == World.TofbRacing; } });
                    bob.Type("wait 1", "show", "wait 2", "quit");
                    alice.Type("wait 1", "show", "wait 2", "quit");
                    // Each game must quit and exit before its Output is read.
                    bob.Exit(600000);
                    alice.Exit(600000);
                    bobShows = bob.Output.Split("> show");
                    aliceShows = alice.Output.Split("> show");
                }
                Assert.Contains("State234/Red/Text] 红方", bobShows[2]);
                Assert.Contains("/Alice/TearOfFamousBrand(Clone)/Icon/Blue/Text] 蓝方", bobShows[2]);
                Assert.Contains("State234/Blue/Text] 蓝方", aliceShows[2]);
                Assert.Contains("/Bob/TearOfFamousBrand(Clone)/Icon/Red/Text] 红方", aliceShows[2]);
                Assert.Contains("NumAndTime/Red] 1", aliceShows[2]);
                Assert.Contains("NumAndTime/Blue] 1", aliceShows[2]);
            }
        }

        [Fact]
        public void BossModeTearTakesOneOfTheBossLivesAndTheSameBossNotAgainAtOnce()
        {
            using (GameRun run = Run())
            {
                // Mode 1 is the boss house, and the script turns farther left, to the NPC behind
                // Alice.
                TofbMember boss = Rival(run, "Bob", 1, 1);
                string output = run.Play(OnCliff(Lines("key LeftArrow 2.4", "wait 0.5", "key K", "wait 0.5", "show", "click Root/Enter", "wait 6",
                    "show", "key K", "wait 1", "show", "key K", "wait 1", "show")));
                string[] shows = output.Split("> show");
                Assert.Contains("TOFBBossModeEnter(Clone)/Root/Enter] 进入活动", shows[1]);
                Assert.Contains("level CJ_SiMingPaiGC_002", output);
                Assert.Contains("/Bob/TearOfFamousBrand(Clone)/Icon/Boss/Text] BOSS", shows[2]);
                Assert.Contains("Blue/RedName] Bob", shows[3]);
                Assert.Contains("Board/Life2/Text] 命", shows[3]);
                Assert.DoesNotContain("Board/Life3", shows[3]);
                Assert.Contains("] 短时间内不能连续撕同一个玩家!", shows[4]);
                // One tear takes the boss to 2 lives. The second K comes within the tear interval
                // and is refused, so no further life is lost.
                Assert.Equal(2u, boss.Info.uLife);
                Assert.Equal(World.TofbRed, boss.Info.uState);
            }
        }

        [Fact]
        public void TheBossIsOutAfterItsThirdTornTagAndTheBlueCampWins()
        {
            using (GameRun run = Run())
            {
                // An interval of 1 with 6 s between presses lets each of the three tears count.
                run.Server.World.TofbBossTearInterval = 1;
                TofbMember boss = Rival(run, "Bob", 1, 1);
                string output = run.Play(OnCliff(Lines("key LeftArrow 2.4", "wait 0.5", "key K", "wait 0.5", "click Root/Enter", "wait 6",
                    "key K", "wait 6", "key K", "wait 6", "key K", "wait 1", "show")));
                Assert.Contains("Success/Text] 胜利", output);
                Assert.Equal(World.TofbDie, boss.Info.uState);
                Assert.Equal(1, run.Server.World.TofbHouses.Single().LastWinner);
            }
        }

        [Fact]
        public void ALonePlayerWaitsForAnotherAndLeavesFromThePause()
        {
            using (GameRun run = Run())
            {
                // Without a second player the house waits. L opens the pause panel, whose Leave
                // takes Alice back to the cliff and empties the house list.
                string output = run.Play(OnCliff(ToNormalArena, Lines("show", "key L", "wait 1", "show", "click Root/Leave", "wait 5")));
                string[] shows = output.Split("> show");
                Assert.Contains("State1/WaitPlayer] 等待玩家加入,还需人数", shows[2]);
                Assert.Contains("State1/Num] 1", shows[2]);
                Assert.Contains("TOFBPause(Clone)/Root/Leave] 离开活动", shows[3]);
                Assert.True(output.LastIndexOf("level XuanYaGC") > output.IndexOf("level CJ_SiMingPaiGC_001"));
                Assert.Empty(run.Server.World.TofbHouses);
                Assert.Equal((uint)GameSceneType.SquareCliff, run.Server.World.FindAccount("alice").Character.nSceneID);
            }
        }

        [Fact]
        public void ClosedActivityShowsItsTipAndNoEnterButton()
        {
            using (GameRun run = Run())
            {
                // With the activity closed, the enter panel shows only its tip.
                run.Server.World.TofbOpen = false;
                string output = run.Play(OnCliff(Lines("key LeftArrow 1.2", "wait 0.5", "key K", "wait 0.5", "show")));
                Assert.Contains("TOFBEnter(Clone)/Root/Tip] 活动尚未开启", output);
                Assert.DoesNotContain("进入活动", output);
            }
        }

        /// <summary>
        /// The camp notice and the refusal close themselves (their tween's end calls CloseUI), so a later refusal shows again.
        /// </summary>
        [Fact]
        public void WithoutAChestBuffNoTagIsTornAndEachRefusalShowsAnew()
        {
            using (GameRun run = Run())
            {
                // With no chests no buff is given, so each K is refused and Bob stays red.
                run.Server.World.TofbChestCount = 0;
                TofbMember bob = Rival(run, "Bob", 0, 1);
                string output = run.Play(OnCliff(Lines("key LeftArrow 1.2", "wait 0.5", "key K", "wait 0.5", "click Root/Enter", "wait 5", "show", "wait 3",
                    "key K", "wait 1", "show", "wait 3", "show", "key K", "wait 1", "show")));
                string[] shows = output.Split("> show");
                Assert.Contains("TOFBCampConfirm(Clone)/Root/Blue] 你是蓝方", shows[1]);
                // The camp notice is gone by the second show, and the refusal from the second is
                // gone by the third, so the fourth show carries a new refusal.
                Assert.DoesNotContain("TOFBCampConfirm", shows[2]);
                Assert.Contains("TOFBFightFailed(Clone)/Root/Text] 没有获得Buff不能撕对方名牌!", shows[2]);
                Assert.DoesNotContain("TOFBFightFailed", shows[3]);
                Assert.Contains("TOFBFightFailed(Clone)/Root/Text] 没有获得Buff不能撕对方名牌!", shows[4]);
                Assert.DoesNotContain("撕掉了", output);
                Assert.Equal(World.TofbRed, bob.Info.uState);
            }
        }

        [Fact]
        public void ATagOfTheOwnCampIsNotTorn()
        {
            using (GameRun run = Run())
            {
                // Four chests let Alice get a buff, and the two rivals at -1 stand far off.
                run.Server.World.TofbChestCount = 4;
                // Red Bob and Dave far away, blue Carl in front of Alice's place (the fourth): Alice is blue.
                Rival(run, "Bob", 0, -1);
                TofbMember carl = Rival(run, "Carl", 0, 3);
                Rival(run, "Dave", 0, -1);
                string output;
                using (GameRun.Game game = run.Start())
                {
                    // Alice's state is read while she plays: once her game quits, the server drops her from the house.
                    game.Type(OnCliff(ToNormalArena, Lines("wait 3", "show", "key K", "wait 1", "show")));
                    // Waits for the third show the script prints, then reads Alice's state while
                    // she is still in the house.
                    game.WaitFor("> show", 3);
                    Assert.Equal(World.TofbKey, Member(run, "Alice").Info.uState);
                    game.Type("quit");
                    game.Exit(180000);
                    output = game.Output;
                }
                // The camp panel closes 3 s after it shows; the status board keeps the camp.
                Assert.Contains("State234/Blue/Text] 蓝方", output);
                Assert.DoesNotContain("没有获得Buff", output);
                Assert.DoesNotContain("撕掉了", output);
                Assert.Equal(World.TofbBlue, carl.Info.uState);
            }
        }

        [Fact]
        public void TheMatchEndsWhenTheTimeIsUpAndTheBackKeyListsItsResults()
        {
            using (GameRun run = Run())
            {
                run.Server.World.TofbChestCount = 0;
                // The 2 s round ends within the 5 s wait, and the 30 s ending phase keeps the
                // house for the checks.
                run.Server.World.TofbRaceSeconds = 2;
                run.Server.World.TofbEndSeconds = 30;
                Rival(run, "Bob", 0, 1);
                string output = run.Play(OnCliff(ToNormalArena, Lines("wait 5", "key L", "wait 1", "show")));
                string[] shows = output.Split("> show");
                Assert.Contains("TOFBGameResult(Clone)/Root/Title] 比赛结果", shows[2]);
                Assert.Contains("/Contains/Name] Alice", shows[2]);
                Assert.Contains("/Contains/Name] Bob", shows[2]);
                Assert.Contains("Page] (1/1)", shows[2]);
                TofbHouse house = run.Server.World.TofbHouses.Single();
                // LastWinner is -1 here, unlike the 1 of a match won by tearing.
                Assert.Equal(-1, house.LastWinner);
                Assert.Equal(World.TofbEnding, house.State);
            }
        }
    }
}
