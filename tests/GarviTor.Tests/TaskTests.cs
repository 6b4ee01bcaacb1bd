/*
 * Drives the client through line scripts against an in-process server (GameRun) and asserts on the
 * UI dump that each "show" prints. It covers the daily task list and its paging, achievements and
 * their popup, the medal wall, titles, and the ranking boards in the menu and in the carnival
 * hall. Each test first seeds state directly on World and the Account objects, then plays.
 * Splitting the output at "> show" puts the text of the n-th show in element n; element 0 is the
 * text before the first show. Reads of session state lock World because a second game can run on
 * another thread.
 */
using System.Collections.Generic;
using System.Linq;
using GarviTor.GameServer;
using GarviTor.Manager;
using GarviTor.Net;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// Daily tasks, achievements, medals, titles and rankings, from the house the player logs in
    /// to (menu key J opens the main menu).
    /// </summary>
    public class TaskTests
    {
        /// <summary>
        /// Logs in as alice with the password that Alice() sets, then waits 8 s for the house
        /// before the caller's lines run.
        /// </summary>
        static string[] InHouse(params string[] then)
        {
            return new[] { "type UserName alice", "type Password pw", "click Login/Panel/OK", "wait 8" }.Concat(then).ToArray();
        }

        /// <summary>
        /// Every test calls this first, because the login lines in InHouse need this account and
        /// password.
        /// </summary>
        static Account Alice(GameRun run)
        {
            return run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
        }

        [Fact]
        public void DailyTaskListShowsCountsAndGold()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Alice(run);
                // Two names for task 1 give a progress of 2/3 against its count of 3.
                alice.DailyTaskNames[1] = new List<string> { "bob", "carol" };
                string[] lines = InHouse("key J", "wait 1", "click MenuMission", "wait 1", "show");
                string output = run.Play(lines);
                Assert.Contains("/Task1/Row/Desc] 在广场找到三个宝箱", output);
                Assert.Contains("/Task1/Row/Progress] 2/3", output);
                Assert.Contains("/Task1/Row/Reward] 50", output);
                Assert.Contains("/Task2/Row/Progress] 0/5", output);
                Assert.Contains("TaskList(Clone)/Page] (1/1)", output);
                // Those were yesterday's: a new day starts the tasks again.
                alice.DailyTaskDay = System.DateTime.Today.AddDays(-1);
                // The same script, played with the day moved back, shows 0/3. Progress is
                // therefore kept per day, not per login.
                Assert.Contains("/Task1/Row/Progress] 0/3", run.Play(lines));
            }
        }

        [Fact]
        public void DailyTasksPastOnePageTurnWithTheLastRow()
        {
            using (GameRun run = new GameRun())
            {
                Alice(run);
                // Ids 3 to 5 join the two tasks already listed, five rows in all. Page 1 holds
                // four rows, so the fourth DownArrow steps past its last row to page 2, whose only
                // row is task 5. Gold is 10 × id, e.g. 40 for task 4.
                for (uint id = 3; id <= 5; id++)
                {
                    run.Server.World.Data.DailyTasks.Add(new DailyTaskDef { ID = id, Count = 1, Gold = 10 * id, Name = "t" + id, Desc = "任务" + id, Icon = "" });
                }
                string output = run.Play(InHouse("key J", "wait 1", "click MenuMission", "wait 1", "show",
                    "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "wait 1", "show"));
                // Cutting at the last show separates the first page's dump from the second page's.
                string first = output.Substring(0, output.LastIndexOf("> show"));
                string second = output.Substring(output.LastIndexOf("> show"));
                Assert.Contains("/Task4/Row/Desc] 任务4", first);
                Assert.Contains("TaskList(Clone)/Page] (1/2)", first);
                Assert.Contains("/Task1/Row/Desc] 任务5", second);
                Assert.Contains("TaskList(Clone)/Page] (2/2)", second);
                Assert.DoesNotContain("/Task2/Row/", second);
            }
        }

        [Fact]
        public void AchievementsBrowseByCategoryAndReadOne()
        {
            using (GameRun run = new GameRun())
            {
                // A progress of 3 on achievement 2 is what its details later show as 3/10.
                Alice(run).AchieveProgress[2] = 3;
                // the "all" tab first, then category 1 (third tab), then the first row's details
                string output = run.Play(InHouse("key J", "wait 1", "click MenuAchievement", "wait 1", "show",
                    "key RightArrow", "key RightArrow", "wait 1", "show", "key DownArrow", "key Return", "wait 1", "show"));
                string[] shows = output.Split("> show");
                // The all tab's Points of 10 equal the points of the achievement that the first
                // entry finishes.
                Assert.Contains("/List/Unit1/Button/Name] 初来乍到", shows[1]);
                Assert.Contains("/List/Unit3/Button/Name] 常客", shows[1]);
                Assert.Contains("Achievement(Clone)/Points] 10", shows[1]);
                Assert.Contains("/List/Unit1/Button/Name] 社交达人", shows[2]);
                Assert.DoesNotContain("/List/Unit2/Button/Name]", shows[2]);
                Assert.Contains("AchieveInfo(Clone)/Name] 社交达人", shows[3]);
                Assert.Contains("AchieveInfo(Clone)/Progress] 当前进度:", shows[3]);
                Assert.Contains("AchieveInfo(Clone)/ProgressValue] 3/10", shows[3]);
            }
        }

        [Fact]
        public void FirstEntryFinishesAnAchievementOnce()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Alice(run);
                // There is no wait after OK: a show every second for ten seconds catches the
                // completion popup while it is up.
                List<string> lines = new List<string> { "type UserName alice", "type Password pw", "click Login/Panel/OK" };
                for (int i = 0; i < 10; i++)
                {
                    lines.Add("wait 1");
                    lines.Add("show");
                }
                string first = run.Play(lines.ToArray());
                Assert.Contains("AchieveComplete(Clone)/Name] 初来乍到", first);
                Assert.Contains("AchieveComplete(Clone)/Points] 10", first);
                Assert.True(alice.Achieved.ContainsKey(1));
                // The second login loads the house again, but achievement 1 is already in
                // Achieved, so no popup appears.
                string again = run.Play(lines.ToArray());
                Assert.Contains("level HomeGirl_001", again);
                Assert.DoesNotContain("AchieveComplete(Clone)/Name]", again);
            }
        }

        [Fact]
        public void MedalWallShowsTheMedalsTheOwnerHolds()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Alice(run);
                // Achievement 2 held is what the wall shows as its first medal.
                alice.Achieved[2] = 1700000000;
                // Twenty seconds (server clock) short of the ten hours online the regular medal wants;
                // the pings of every 3 s count them.
                alice.AchieveProgress[3] = 36000 - 20;
                // The first show comes before the twenty seconds pass and the second after, so
                // only the second has the regular medal.
                string[] shows = run.Play(InHouse("show", "wait 20", "show")).Split("> show");
                Assert.Contains("/MedalWall/Medals/Medal_001(Clone)/Name] 社交达人", shows[1]);
                Assert.DoesNotContain("常客", shows[1]);
                Assert.Contains("/MedalWall/Medals/Medal_002(Clone)/Name] 常客", shows[2]);
            }
        }

        [Fact]
        public void ChosenTitleIsWornAndShownOnTheMenu()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Alice(run);
                // Holding achievement 2 adds the third title row, after the no-title row and the
                // row earned on entry.
                alice.Achieved[2] = 1700000000;
                // "新人" comes from the achievement the first entry finishes
                string output = run.Play(InHouse("key J", "wait 1", "click MenuTitle", "wait 1", "show",
                    "key DownArrow", "key DownArrow", "key Return", "wait 1", "show"));
                // Two DownArrows reach row 3 and Return wears it. The menu then shows it in
                // brackets, and the server keeps it as strTitle.
                string[] shows = output.Split("> show");
                Assert.Contains("/List/Unit1/Button/Title] 无称号", shows[1]);
                Assert.Contains("/List/Unit2/Button/Title] 新人", shows[1]);
                Assert.Contains("/List/Unit3/Button/Title] 交际花", shows[1]);
                Assert.Contains("MainMenu(Clone)/Root/Title] 【交际花】", shows[2]);
                Assert.Equal("交际花", alice.Character.strTitle);
            }
        }

        [Fact]
        public void RankingBoardShowsRecordsAndOwnPlace()
        {
            using (GameRun run = new GameRun())
            {
                Alice(run);
                run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2);
                // These are times in seconds on category 1, board 2. Alice's later 120 does not
                // replace her 90, which row 2 shows as 00:01:30. Bob's 60 ranks above it, so a
                // lower time places higher.
                run.Server.World.SetRecord(1, 2, "Alice", 90);
                run.Server.World.SetRecord(1, 2, "Bob", 60);
                run.Server.World.SetRecord(1, 2, "Alice", 120);
                // the escape maze (second category) has one board
                string output = run.Play(InHouse("key J", "wait 1", "click MenuSort", "wait 1", "show",
                    "key DownArrow", "key Return", "wait 2", "show"));
                string[] shows = output.Split("> show");
                Assert.Contains("/Grid/Sort1/Row/Name] 财富榜", shows[1]);
                Assert.Contains("/Grid/Sort2/Row/Name] 逃生迷宫", shows[1]);
                Assert.Contains("SortInfo(Clone)/Title] 逃生迷宫榜", shows[2]);
                Assert.Contains("/Grid/Row1/Row/Name] Bob", shows[2]);
                Assert.Contains("/Grid/Row1/Row/Record] 00:01:00", shows[2]);
                Assert.Contains("/Grid/Row2/Row/Name] Alice", shows[2]);
                Assert.Contains("/Grid/Row2/Row/Record] 00:01:30", shows[2]);
                Assert.Contains("SortInfo(Clone)/MyPlace] 2", shows[2]);
            }
        }

        [Fact]
        public void RankingWithSeveralBoardsAsksForTheChosenOne()
        {
            using (GameRun run = new GameRun())
            {
                // Bob's 500 gold beats Alice's 300, so she is second on the gold board.
                Alice(run).Gold = 300;
                run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2).Gold = 500;
                // wealth (first category) has two boards: the second is gold, whose values are hidden
                string output = run.Play(InHouse("key J", "wait 1", "click MenuSort", "wait 1", "key Return", "wait 1", "show",
                    "key DownArrow", "key Return", "wait 2", "show"));
                string[] shows = output.Split("> show");
                // Return on the first category opens a board chooser instead of a ranking, because
                // that category has two boards.
                Assert.Contains("/Grid/Board1/Row/Name] 金币榜", shows[1]);
                Assert.Contains("/Grid/Board2/Row/Name] 金子榜", shows[1]);
                Assert.Contains("SortInfo(Clone)/Title] 金子榜", shows[2]);
                Assert.Contains("/Grid/Row1/Row/Name] Bob", shows[2]);
                Assert.Contains("/Grid/Row1/Row/Record] ***", shows[2]);
                Assert.Contains("SortInfo(Clone)/MyPlace] 2", shows[2]);
            }
        }

        [Fact]
        public void EmptyRankingBoardSaysNotRanked()
        {
            using (GameRun run = new GameRun())
            {
                Alice(run);
                // the tower (sixth category) has no records
                string output = run.Play(InHouse("key J", "wait 1", "click MenuSort", "wait 1",
                    "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key Return", "wait 2", "show"));
                // Five DownArrows from the first category reach the sixth, which holds no records.
                Assert.Contains("SortInfo(Clone)/Title] 通天塔榜", output);
                Assert.Contains("SortInfo(Clone)/MyPlace] 未入榜", output);
                Assert.Contains("SortInfo(Clone)/Page] (1/1)", output);
                Assert.DoesNotContain("/Grid/Row1/Row/Name]", output);
            }
        }

        [Fact]
        public void ClaimThatReachesTheCountShowsTaskCompleteAndTheListProgress()
        {
            using (GameRun run = new GameRun())
            {
                // Two others already count toward the 3 finders, so Alice's claim is the third and
                // completes the task.
                Alice(run).DailyTaskNames[1] = new List<string> { "bob", "carol" };
                // the house's daily-task board (寻宝, 3 finders) on the right: gaze + OK claims it
                string output = run.Play(InHouse("wait 1", "key RightArrow 1.133", "key K", "wait 0.5", "click Sound(Clone)", "show",
                    "wait 3", "key J", "wait 1", "click MenuMission", "wait 1", "show"));
                string[] shows = output.Split("> show");
                // the claim's effect makes its sound
                Assert.DoesNotContain("cannot click Sound(Clone)", output);
                // The popup names the task and its 50 gold; by the second show it has closed.
                Assert.Contains("MissionComplete(Clone)/Name] 寻宝", shows[1]);
                Assert.Contains("MissionComplete(Clone)/Gold] 50", shows[1]);
                // the popup has closed itself; the list counts the claim
                Assert.DoesNotContain("MissionComplete(Clone)/Name]", shows[2]);
                Assert.Contains("/Task1/Row/Progress] 3/3", shows[2]);
            }
        }

        [Fact]
        public void MedalWallPagesOnAndShowsAMedalsDetails()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Alice(run);
                alice.Achieved[2] = 1700000000;
                // Twelve more held medals, ids 10 to 21, together with achievement 2, fill more
                // than one wall page. The next-page arrow therefore leads to a page whose first
                // medal differs from the first page's.
                for (uint id = 10; id < 22; id++)
                {
                    run.Server.World.Data.Achievements.Add(new SAchievementInfo { m_dwAchieveID = id, m_strName = "勋章" + id, m_strDec = "", m_strIcon = "",
                        m_strTitle = "", m_strGiftName = "", m_yModelType = 1 });
                    alice.Achieved[id] = 1700000000;
                }
                // the wall behind: the fourth medal of the top row, OK for its details, Back; then the
                // next-page arrow at the row's right end
                string output = run.Play(InHouse("wait 3", "key RightArrow 1.883", "key K", "wait 1", "show",
                    "key L", "wait 1", "key RightArrow 0.283", "key K", "wait 1", "show"));
                string[] shows = output.Split("> show");
                Assert.Contains("AchieveInfo(Clone)/Name] 勋章12", shows[1]);
                Assert.Contains("/Medals/Medal_001(Clone)/Name] 勋章20", shows[1]);
                Assert.DoesNotContain("AchieveInfo(Clone)", shows[2]);
                Assert.Contains("/Medals/Medal_001(Clone)/Name] 勋章21", shows[2]);
                Assert.DoesNotContain("勋章20", shows[2]);
            }
        }

        [Fact]
        public void TheCarnivalHallsBoardsShowTheRankingsToWhoStandsByThem()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Alice(run);
                // in the middle of the carnival hall, where both boards stand
                alice.Character.nSceneID = (uint)GameSceneType.SquareCarnivalHall;
                alice.Character.strScenePossession = string.Empty;
                alice.Character.bResetPos = false;
                run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2);
                // Category 1 times show as clock time (75 gives 00:01:15) on the history board's
                // front face. Category 2's 300 appears as a plain number on the back face after
                // the turn. On category 4, board 0, Bob's 900 ranks over Alice's 500, so there a
                // higher value places higher and she is second.
                run.Server.World.SetRecord(1, 2, "Bob", 75);
                run.Server.World.SetRecord(2, 2, "Bob", 300);
                run.Server.World.SetRecord(4, 0, "Bob", 900);
                run.Server.World.SetRecord(4, 0, "Alice", 500);
                // the turning board shows the next ranking on its back face after 10 s; walking off hides both
                string output = run.Play(InHouse("show", "wait 11", "show", "key UpArrow 1.333", "wait 1", "show"));
                string[] shows = output.Split("> show");
                Assert.Contains("/HistoryBoard/Board/Face1/Grid/Row1/Row/Record] 00:01:15", shows[1]);
                Assert.Contains("/RunnerBoard/Board/Grid/Row1/Row/Name] Bob", shows[1]);
                Assert.Contains("/RunnerBoard/Board/Grid/Row2/Row/Record] 500", shows[1]);
                Assert.Contains("/RunnerBoard/Board/MyPlace] 2", shows[1]);
                Assert.Contains("/HistoryBoard/Board/Face2/Grid/Row1/Row/Record] 300", shows[2]);
                // After walking forward, neither board appears in the dump.
                Assert.DoesNotContain("Board/Board/", shows[3]);
            }
        }

        [Fact]
        public void OthersSeeTheChosenTitleOverThePlayer()
        {
            using (GameRun run = new GameRun())
            {
                // Bob stands in the square four steps ahead of Alice, who looks at him
                Account[] both = { Alice(run), run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2) };
                foreach (Account a in both)
                {
                    // Both characters start in the main square at x 20, at the stored position, as
                    // in the carnival hall test.
                    a.Character.nSceneID = (uint)GameSceneType.SquareMainCity;
                    a.Character.strScenePossession = string.Empty;
                    a.Character.bResetPos = false;
                    a.Character.fPosX = 20;
                }
                both[1].Character.fPosZ = 4;
                both[1].Achieved[2] = 1700000000;
                // once Alice is there too, Bob wears the title he holds (the third row of his titles)
                System.Threading.Tasks.Task<string> bob = System.Threading.Tasks.Task.Run(() => run.Play(new[] { "type UserName bob", "type Password pw",
                    "click Login/Panel/OK", "wait 20", "key J", "wait 1", "click MenuTitle", "wait 1", "key DownArrow", "key DownArrow", "key Return", "wait 12" }));
                // Alice logs in only once Bob's session has a scene, or once his run ends or 60 s
                // pass. Her first show comes before he chooses the title and her second comes
                // after.
                System.Threading.SpinWait.SpinUntil(() => InScene(run, both[1]) || bob.IsCompleted, 60000);
                string[] shows = run.Play(InHouse("wait 2", "show", "wait 14", "show")).Split("> show");
                // Bob's run must finish before the GameRun is disposed.
                bob.Wait();
                Assert.Contains("/Bob/StatusBar(Clone)/NameUI/Name] Bob", shows[1]);
                Assert.DoesNotContain("交际花", shows[1]);
                Assert.Contains("/Bob/StatusBar(Clone)/Title] 交际花", shows[2]);
            }
        }

        /// <summary>
        /// Reads the session under the World lock, because Bob's login changes it from another
        /// thread while Alice plays.
        /// </summary>
        static bool InScene(GameRun run, Account account)
        {
            lock (run.Server.World)
            {
                return account.Session != null && account.Session.Scene != null;
            }
        }
    }
}
