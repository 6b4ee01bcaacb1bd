using System.Linq;
using GarviTor.GameServer;
using GarviTor.Manager;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// The carnival games (mazes, hive maze, swing ride), the tower, the slot machine and
    /// the mystery cube.
    /// </summary>
    public class GamesTests
    {
        static string[] LogIn(string account, params string[] then)
        {
            return new[] { "type UserName " + account, "type Password pw", "click Login/Panel/OK", "wait 7" }.Concat(then).ToArray();
        }

        static Account Player(GameRun run, string account, GameSceneType? scene = null)
        {
            Account a = run.Server.World.AddAccountWithCharacter(account, "pw", account, 1);
            if (scene.HasValue)
            {
                a.Character.nSceneID = (uint)scene.Value;
            }
            return a;
        }

        /// <summary>
        /// From log-in in the own house to the tower square: the holo map's scene marker ahead, the
        /// tower last in the carousel (after main city, cliff, kingdom gate, air island).
        /// </summary>
        static string[] ToTower(params string[] then)
        {
            return LogIn("alice", new[] { "key K", "wait 1", "key RightArrow", "key RightArrow", "key RightArrow", "key RightArrow",
                "wait 1", "key K", "wait 6" }.Concat(then).ToArray());
        }

        /// <summary>
        /// Carnival hall: walk into a game door (held keys), pay the chosen game, wait for its level.
        /// </summary>
        static string[] IntoGame(string[] toDoor, string game, params string[] then)
        {
            return LogIn("alice", toDoor.Concat(new[] { "wait 1", "click " + game, "wait 6" }).Concat(then).ToArray());
        }

        // The hall's doors are on a ring 16 units out (turn 60 degrees = 0.75 s, walk 16 units = 4 s).
        static readonly string[] EscapeDoor = { "key W 4" };
        static readonly string[] TreasureDoor = { "key D 0.75", "key W 4" };
        static readonly string[] HiveDoor = { "key A 0.75", "key W 4" };
        static readonly string[] SwingDoor = { "key A 1.5", "key W 4" };
        static readonly string[] ShooterDoor = { "key D 1.5", "key W 4" };

        static uint? Record(GameRun run, uint sortID, byte childType, string name)
        {
            SortDef def = run.Server.World.Data.Sorts.Find(s => s.SortID == sortID && s.ChildType == childType);
            foreach (var row in run.Server.World.Board(def))
            {
                if (row.Key.Character.strCharacterName == name)
                {
                    return row.Value;
                }
            }
            return null;
        }

        [Fact]
        public void EscapeMazeReachingTheExitWinsAndKeepsTheTime()
        {
            using (GameRun run = new GameRun())
            {
                // Hard escape maze (101: 200 to pay, 400 reward, 4 minutes). The guide and the
                // countdown open; an arrow closes the guide; the exit is straight ahead.
                Account alice = Player(run, "alice", GameSceneType.SquareCarnivalHall);
                string output = run.Play(IntoGame(EscapeDoor, "Game2", "show", "key W", "key W 2.667", "wait 2", "show", "click Ranking", "wait 1", "show"));
                Assert.Contains("level MiGong_TaoSheng_2_001", output);
                Assert.Contains("MazeGuide2(Clone)/Root/Text] 逃生迷宫: 在时间内走到出口", output);
                Assert.Contains("MazeTime(Clone)/Root/Time] 03:5", output);
                Assert.Contains("GameResult(Clone)/Root/Title] 逃生迷宫", output);
                Assert.Contains("GameResult(Clone)/Root/Money] 400", output);
                Assert.Contains("SortInfo(Clone)/Title] 逃生迷宫榜", output);
                Assert.Contains("Row1/Row/Name] alice", output);
                Assert.Equal(1000 - 200 + 400, alice.Money);
                uint? time = Record(run, 1, 2, "alice");
                Assert.True(time.HasValue && time.Value < 60);
            }
        }

        [Fact]
        public void PursuerReachingThePlayerLosesTheRound()
        {
            using (GameRun run = new GameRun())
            {
                // Standing still: the pursuer (14 back) arrives; no reward, no record.
                Account alice = Player(run, "alice", GameSceneType.SquareCarnivalHall);
                string output = run.Play(IntoGame(EscapeDoor, "Game2", "key W", "wait 15", "show"));
                Assert.Contains("GameResult(Clone)/Root/Title] 逃生迷宫", output);
                Assert.DoesNotContain("GameResult(Clone)/Root/Money]", output);
                Assert.Equal(800, alice.Money);
                Assert.Null(Record(run, 1, 2, "alice"));
                // Quitting at the result: log-in lands in the hall, not in the maze that is over.
                Assert.Contains("level JiaNianHua_001", run.Play(LogIn("alice")));
            }
        }

        [Fact]
        public void QuittingInAPaidGameOrThePrivateCinemaLogsInOutsideIt()
        {
            using (GameRun run = new GameRun())
            {
                // Quitting in the shooter just paid: log-in lands in the hall, and no round is paid again.
                Account alice = Player(run, "alice", GameSceneType.SquareCarnivalHall);
                Assert.Contains("level JNH_DaJiangShi_001", run.Play(IntoGame(ShooterDoor, "Game1")));
                string output = run.Play(LogIn("alice"));
                Assert.Contains("level JiaNianHua_001", output);
                Assert.DoesNotContain("level JNH_DaJiangShi_001", output);
                Assert.Equal(700, alice.Money);
                // The private cinema, entered at its portal behind the main city's spawn area, is
                // left only by quitting: log-in lands in the main city.
                alice.Character.nSceneID = (uint)GameSceneType.SquareMainCity;
                alice.Character.bResetPos = false;
                alice.Character.fPosX = -0.5f;
                alice.Character.fPosZ = -11;
                Assert.Contains("level CJ_YingYuan_02", run.Play(LogIn("alice", "wait 5")));
                output = run.Play(LogIn("alice"));
                Assert.Contains("level GC_ZhuChangJing", output);
                Assert.DoesNotContain("level CJ_YingYuan_02", output);
            }
        }

        [Fact]
        public void TreasureMazeChestMoneyIsTheScore()
        {
            using (GameRun run = new GameRun())
            {
                // Easy treasure maze (200: 100 to pay, 200 reward): the chest ahead gives 50, the
                // exit behind it ends the round with 50 as the score.
                Account alice = Player(run, "alice", GameSceneType.SquareCarnivalHall);
                string output = run.Play(IntoGame(TreasureDoor, "Game1", "key W", "key W 3", "wait 3", "show"));
                Assert.Contains("level MiGong_DuoBao_1_001", output);
                Assert.Contains("GameResult(Clone)/Root/Title] 寻宝迷宫", output);
                Assert.Contains("Value/N0] 5", output);
                Assert.Contains("FloatingText(Clone)/Text] +50", output);
                Assert.DoesNotContain("FloatingText(Clone)/Friend", output);
                Assert.Equal(1000 - 100 + 50 + 200, alice.Money);
                Assert.Equal(50u, Record(run, 2, 2, "alice"));
            }
        }

        [Fact]
        public void PausedMazeCanBeLeftForTheHall()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", GameSceneType.SquareCarnivalHall);
                string output = run.Play(IntoGame(EscapeDoor, "Game2", "key W", "key L", "wait 1", "show", "click Leave", "wait 6"));
                Assert.Contains("CanivalGamePause(Clone)/Root/Text] 游戏暂停", output);
                Assert.Equal((uint)GameSceneType.SquareCarnivalHall, alice.Character.nSceneID);
            }
        }

        [Fact]
        public void TowerTrialTimesTheClimbAndStaysInTheTower()
        {
            using (GameRun run = new GameRun())
            {
                // The sign ahead: OK opens the trial, Start starts the timer and shows the goal
                // behind the spawn area; reaching it shows the time (sort 5), Return stays.
                Account alice = Player(run, "alice");
                string output = run.Play(ToTower("key K", "wait 1", "show", "click Start", "wait 3", "show", "key S 2.667", "wait 2", "show",
                    "click Return", "wait 2", "show"));
                Assert.Contains("TongTian(Clone)/Root/Title] 通天塔", output);
                Assert.Contains("TongTianTime(Clone)/Root/Time] 00:0", output);
                Assert.Contains("GameResult(Clone)/Root/Title] 通天塔", output);
                string[] shows = output.Split("> show");
                Assert.DoesNotContain("TongTianTime(Clone)", shows[3]);
                Assert.DoesNotContain("level LoadScene_01", shows[3]);
                uint? time = Record(run, 5, 1, "alice");
                Assert.True(time.HasValue && time.Value < 30);
                Assert.Equal((uint)GameSceneType.SquareGreatTower, alice.Character.nSceneID);
                // Log-in again in the goal, where the result stopped the walk: the sign is out of
                // reach there, so no trial starts around the player.
                string again = run.Play(LogIn("alice", "key K", "wait 1", "click Start", "wait 1", "show"));
                Assert.DoesNotContain("TongTian(Clone)", again);
                Assert.DoesNotContain("NullReferenceException", again);
            }
        }

        [Fact]
        public void SlowerClimbKeepsTheBestTime()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, "alice", GameSceneType.SquareGreatTower);
                run.Server.World.SetRecord(5, 1, "alice", 1);
                string output = run.Play(LogIn("alice", "key K", "wait 1", "click Start", "wait 1", "key S 2.667", "wait 2", "show"));
                Assert.Contains("History] 历史最高记录：00:00:01", output);
                Assert.Equal(1u, Record(run, 5, 1, "alice"));
            }
        }

        [Fact]
        public void SlotMachineRoundPaysTheServersResult()
        {
            using (GameRun run = new GameRun())
            {
                // Today's login gift (100) first: the machine shows the new coins. Start is ahead of
                // the spawn area; the result index 5 pays 5 times the stake (10), which floats up as
                // "+50" with no friend share. OK again while the reels turn starts no second round.
                Account alice = Player(run, "alice", GameSceneType.SquareCarnivalHall);
                alice.LoginGiftTakenOn = null;
                run.Server.World.GameDraws.Enqueue(5);
                string output = run.Play(LogIn("alice", "wait 1", "key Return", "wait 3", "show", "key K", "wait 1", "key K", "wait 14", "show"));
                string[] shows = output.Split("> show");
                Assert.Contains("SlotMachine/Coins/Text] 1100", shows[1]);
                Assert.Contains("SlotMachine/Stake/Text] 10", output);
                Assert.Contains("SlotMachine/Coins/Text] 1140", shows[2]);
                Assert.Contains("FloatingText(Clone)/Text] +50", shows[2]);
                Assert.DoesNotContain("FloatingText(Clone)/Friend", output);
                Assert.Equal(1000 + 100 - 10 + 50, alice.Money);
            }
        }

        [Fact]
        public void SlotMachineStakeDoublesAndIsTaken()
        {
            using (GameRun run = new GameRun())
            {
                // + on the right twice: 40; back to Start; a losing result (0) keeps the stake.
                Account alice = Player(run, "alice", GameSceneType.SquareCarnivalHall);
                run.Server.World.GameDraws.Enqueue(0);
                string output = run.Play(LogIn("alice", "key D 1.133", "key K", "wait 0.5", "key K", "wait 0.5", "key A 1.133", "key K", "wait 12", "show"));
                Assert.Contains("SlotMachine/Stake/Text] 40", output);
                Assert.Contains("SlotMachine/Coins/Text] 960", output);
                Assert.Equal(960, alice.Money);
            }
        }

        [Fact]
        public void SlotMachineWithoutCoinsIsRefused()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", GameSceneType.SquareCarnivalHall);
                alice.Money = 5;
                string output = run.Play(LogIn("alice", "key K", "wait 1", "show"));
                Assert.Contains("] 你的极乐币不足!", output);
                Assert.Equal(5, alice.Money);
            }
        }

        [Fact]
        public void HiveMazeOpensWithAllFourKeysAndShowsTheTime()
        {
            using (GameRun run = new GameRun())
            {
                // The hive door is ahead-left in the hall (500: 200 to pay). In the maze one key
                // lies behind the spawn area, three ahead, then the exit; Return goes to the hall.
                Account alice = Player(run, "alice", GameSceneType.SquareCarnivalHall);
                string output = run.Play(IntoGame(HiveDoor, "Game1", "show", "key W", "key S 2", "wait 1", "key W 5.667", "wait 1", "show",
                    "click Return", "wait 6"));
                Assert.Contains("level JNH_FengChaoMiGong_01", output);
                Assert.Contains("MazeGuide3(Clone)/Root/Text] 疯潮迷宫", output);
                Assert.Contains("CazyMazeGameResult(Clone)/Root/Time/S0]", output);
                Assert.Equal(800, alice.Money);
                Assert.Equal((uint)GameSceneType.SquareCarnivalHall, alice.Character.nSceneID);
            }
        }

        [Fact]
        public void HiveMazeExitStaysShutWithoutEveryKey()
        {
            using (GameRun run = new GameRun())
            {
                // Only the three keys ahead: walking on past the door ends nothing.
                Player(run, "alice", GameSceneType.SquareCarnivalHall);
                string output = run.Play(IntoGame(HiveDoor, "Game1", "key W", "key W 4.667", "wait 1", "show"));
                Assert.Contains("Hive/Board/Clock] 00:", output);
                Assert.DoesNotContain("CazyMazeGameResult(Clone)", output);
            }
        }

        [Fact]
        public void SwingRideRunsOnceAndReturnsToTheHall()
        {
            using (GameRun run = new GameRun())
            {
                // The swing door is behind-left of the hall (300: 50 to pay).
                Account alice = Player(run, "alice", GameSceneType.SquareCarnivalHall);
                string output = run.Play(IntoGame(SwingDoor, "Game1", "show", "click Start", "wait 6"));
                Assert.Contains("level JNH_DaBaiChui_001", output);
                Assert.Contains("Sway(Clone)/Root/Start] 开始", output);
                Assert.Contains("SwayStatus(Clone)/Root/Text] 大摆锤", output);
                int rideEnd = output.LastIndexOf("level JiaNianHua_001");
                Assert.True(rideEnd > output.IndexOf("> click Start"));
                Assert.Equal(950, alice.Money);
                Assert.Equal((uint)GameSceneType.SquareCarnivalHall, alice.Character.nSceneID);
            }
        }

        /// <summary>
        /// Tower square: turn right to the cube's face 1 (120 degrees), stake, turn on to Start (180).
        /// </summary>
        static string[] CubeRound(params string[] stakeKeys)
        {
            return LogIn("alice", new[] { "key D 1.5" }.Concat(stakeKeys).Concat(new[] { "key D 0.75", "key K", "wait 8", "show" }).ToArray());
        }

        // The cube's buttons stand on a circle round the middle of the spawn area: from its edges
        // a turn a little long or short misses them, so the player logs in in the middle.
        static Account AtCube(GameRun run)
        {
            Account a = Player(run, "alice", GameSceneType.SquareGreatTower);
            a.Character.bResetPos = false;
            a.Character.fPosX = -0.5f;
            a.Character.fPosZ = -0.5f;
            return a;
        }

        [Fact]
        public void MysteryCubeStopsOnTheServersFaceAndPays()
        {
            using (GameRun run = new GameRun())
            {
                // Face 1 twice: 20. The light stops on face 1, which pays 2 times its stake ("+40").
                Account alice = AtCube(run);
                run.Server.World.GameDraws.Enqueue(1);
                string output = run.Play(CubeRound("key K", "wait 0.5", "key K", "wait 0.5"));
                Assert.Contains("MysteryCube/Face1/Stake/Text] 20", output);
                Assert.Contains("MysteryCube/Play/Coins/Text] 1020", output);
                Assert.Contains("FloatingText(Clone)/Text] +40", output);
                Assert.Equal(1000 - 20 + 40, alice.Money);
            }
        }

        [Fact]
        public void MysteryCubeBonusFaceRunsTwiceMore()
        {
            using (GameRun run = new GameRun())
            {
                // Face 7 pays nothing but adds two runs: both stop on face 1 (10 staked).
                Account alice = AtCube(run);
                foreach (int face in new[] { 7, 1, 1 })
                {
                    run.Server.World.GameDraws.Enqueue(face);
                }
                string output = run.Play(CubeRound("key K", "wait 0.5"));
                Assert.Contains("MysteryCube/Play/Coins/Text] 1030", output);
                Assert.Equal(1000 - 10 + 20 + 20, alice.Money);
            }
        }

        [Fact]
        public void MysteryCubeWithoutCoinsIsRefused()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = AtCube(run);
                alice.Money = 5;
                string output = run.Play(LogIn("alice", "key D 1.5", "key K", "wait 0.5", "key D 0.75", "key K", "wait 1", "show"));
                Assert.Contains("] 你的极乐币不足!", output);
                Assert.Equal(5, alice.Money);
            }
        }

        // The runner door stands in the gap between the treasure and shooter doors, beyond them:
        // from a place in that gap, turn right and walk in.
        static readonly string[] RunnerDoor = { "key D 1.117", "key W 1.333" };

        static Account NearRunnerDoor(GameRun run)
        {
            Account a = Player(run, "alice", GameSceneType.SquareCarnivalHall);
            a.Character.bResetPos = false;
            a.Character.fPosX = 10;
            a.Character.fPosZ = -0.5f;
            return a;
        }

        static int[] Meters(string output)
        {
            return System.Text.RegularExpressions.Regex.Matches(output, @"RunnerStatus\(Clone\)/Root/Meter\] (\d+)")
                .Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        }

        [Fact]
        public void RunnerLoadsRunsPausesAndEndsAtTheObstacle()
        {
            using (GameRun run = new GameRun())
            {
                // Runner (400: 100 to pay). The track loads (5 s), then the runner goes 10 a second:
                // coins at 20, 25, 40, a magnet at 30, the obstacle at 150 takes the one life and
                // the run goes back to the hall.
                Account alice = NearRunnerDoor(run);
                string output = run.Play(LogIn("alice", RunnerDoor.Concat(new[] { "wait 1", "click Game1", "wait 7", "show",
                    "wait 6", "show", "key L", "wait 2", "show", "wait 2", "show", "click Continue", "wait 16", "show" }).ToArray()));
                Assert.Contains("level JNH_PaoKu", output);
                Assert.Contains("RunnerLoading(Clone)/Root/Tip] 小贴士", output);
                Assert.Contains("RunnerStatus(Clone)/Root/Magnet/Name] 吸铁石", output);
                Assert.Contains("RunnerPause(Clone)/Root/Text] 游戏暂停", output);
                int[] meters = Meters(output);
                Assert.Equal(3, meters.Length);
                Assert.True(meters[0] > 0 && meters[1] >= meters[0]);
                Assert.Equal(meters[1], meters[2]);
                Assert.Contains("RunnerStatus(Clone)/Root/Coin] 3", output);
                Assert.True(output.LastIndexOf("level JiaNianHua_001") > output.IndexOf("level JNH_PaoKu"));
                Assert.DoesNotContain("RunnerStatus(Clone)", output.Substring(output.LastIndexOf("> show")));
                Assert.Equal((uint)GameSceneType.SquareCarnivalHall, alice.Character.nSceneID);
                Assert.Equal(900, alice.Money);
            }
        }

        [Fact]
        public void RunLeftFromThePauseLeavesTheHallsGameTimeGoing()
        {
            using (GameRun run = new GameRun())
            {
                // The pause stops game time; leaving for the hall must start it again, or the slot
                // machine's reels (Start ahead of the spawn area) never stop and pay.
                Account alice = NearRunnerDoor(run);
                run.Server.World.GameDraws.Enqueue(5);
                string output = run.Play(LogIn("alice", RunnerDoor.Concat(new[] { "wait 1", "click Game1", "wait 12",
                    "key L", "wait 1", "click Leave", "wait 6", "key K", "wait 15", "show" }).ToArray()));
                Assert.Contains("SlotMachine/Coins/Text] 940", output);
                Assert.Equal(1000 - 100 - 10 + 50, alice.Money);
            }
        }
    }
}
