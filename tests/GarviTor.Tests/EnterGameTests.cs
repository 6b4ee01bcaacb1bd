/*
 * Tests that log in from the login screen and check where the game lands, the loading and download
 * screens on the way, and the daily login gift popup. InHouse builds the typed script the other
 * test classes also use to log in, and DownloadMode rewrites this run's copy of buildall.xml
 * before the game is started. Each test makes a GameRun, adds accounts to the server's world and
 * plays typed lines. It then checks the printed output, such as "level X" lines and the UI text
 * printed at each "show", together with the account's state on the server. The last test plays
 * line by line, so it can change the account while the game is still running.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using GarviTor.Manager;
using Xunit;

namespace GarviTor.Tests
{
    public class EnterGameTests
    {
        /// <summary>
        /// Typed lines that log in as an account that already has a character (set up with
        /// run.Server.World.AddAccountWithCharacter) and wait until its house has loaded, then
        /// the given lines.
        /// </summary>
        public static string[] InHouse(string account, string password, params string[] then)
        {
            // The fixed 6-second wait after the login click must cover the loading level and the
            // house, so lines passed in then run inside the house; InHouse("alice", "pw", "show")
            // gives five lines.
            List<string> lines = new List<string> { "type UserName " + account, "type Password " + password, "click Login/Panel/OK", "wait 6" };
            lines.AddRange(then);
            return lines.ToArray();
        }

        [Fact]
        public void LoggingInWithACharacterLandsInItsHouse()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2);
                Assert.Contains("level HomeGirl_001", run.Play(InHouse("alice", "pw")));
                Assert.Contains("level HomeMan_001", run.Play(InHouse("bob", "pw")));
            }
        }

        [Fact]
        public void LoggingInOutsideAHouseLandsInTheLastLevel()
        {
            using (GameRun run = new GameRun())
            {
                // A character whose scene is set to the main city before the run logs in there, so
                // the game loads GC_ZhuChangJing and never the house.
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1).Character.nSceneID = (uint)GameSceneType.SquareMainCity;
                string output = run.Play(InHouse("alice", "pw"));
                Assert.Contains("level GC_ZhuChangJing", output);
                Assert.DoesNotContain("level HomeGirl_001", output);
            }
        }

        [Fact]
        public void TheLoadingLevelShowsProgressThenLoadsTheTarget()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // The show at 2.5 s falls while the loading level is up, so its label text is
                // printed between the LoadScene_01 and HomeGirl_001 lines.
                string output = run.Play("type UserName alice", "type Password pw", "click Login/Panel/OK", "wait 2.5", "show", "wait 4");
                int shown = output.IndexOf("UI_Loading/LabelDownloadInfo] 加载中...");
                Assert.True(output.IndexOf("level LoadScene_01") < shown);
                Assert.True(shown < output.IndexOf("level HomeGirl_001"));
            }
        }

        /// <summary>
        /// Download mode for the run's starts: its copy of buildall.xml names the media service's
        /// download site (Data/downloads.txt), looked at every second.
        /// </summary>
        public static void DownloadMode(GameRun run)
        {
            // buildall.xml is found beside the Player folder, in the run's own StreamingAssets
            // copy, so only starts of this run are affected.
            string table = Path.Combine(Path.GetDirectoryName(run.PlayerFolder), "StreamingAssets", "Tables", "buildall.xml");
            // The whole attribute text must match exactly; if the copied table differs, the file
            // is written back unchanged and download mode stays off.
            File.WriteAllText(table, File.ReadAllText(table).Replace("download=\"false\" downloadUrl=\"\" downloadbackend=\"false\" waitseconds=\"30\"",
                "download=\"true\" downloadUrl=\"" + run.Media.BaseAddress + "media/download/\" downloadbackend=\"true\" waitseconds=\"1\""));
        }

        [Fact]
        public void InDownloadModeTheMissingSceneBundleIsFetchedWithProgressFirst()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                DownloadMode(run);
                string output = run.Play("type UserName alice", "type Password pw", "click Login/Panel/OK", "wait 2", "show", "wait 1.5", "show", "wait 1.5", "show", "wait 3");
                // The house's bundle (2 MB) is fetched with its progress shown, then the house loads.
                Match progress = Regex.Match(output, @"UI_Loading/LabelDownloadInfo\] [01]\.\d\dM/2M");
                Assert.True(progress.Success);
                Assert.True(progress.Index < output.IndexOf("level HomeGirl_001"));
                // 2097152 bytes is 2 × 1024 × 1024, the 2M shown in the progress.
                Assert.Equal(2097152, new FileInfo(Path.Combine(run.PlayerFolder, "HomeGirl_001.scenebundle")).Length);
                Assert.Contains("HomeGirl_001.scenebundle,0,2097152,1", File.ReadAllText(Path.Combine(run.PlayerFolder, "localversion.txt")));
            }
        }

        [Fact]
        public void TheLoginRewardPopupOpensAndClaimingGivesTodaysGift()
        {
            using (GameRun run = new GameRun())
            {
                GarviTor.GameServer.Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // With no gift taken date, today's gift is open; LoginDays 2 makes this the third
                // day, so Day3's 300 is offered and claimed.
                alice.LoginGiftTakenOn = null;
                alice.LoginDays = 2;
                int money = alice.Money;
                string output = run.Play(InHouse("alice", "pw", "wait 1", "show", "key Return", "wait 4", "show"));
                // shows[1] holds what the first show printed, and shows[2] what the second printed
                // after Return claimed the gift.
                string[] shows = output.Split("> show");
                Assert.Contains("LoginTask(Clone)/Root/Grid/Day3/Gift] 300", shows[1]);
                Assert.DoesNotContain("LoginTask(Clone)/Root", shows[2]);
                Assert.Contains("FloatingText(Clone)/Text] +300", shows[2]);
                Assert.DoesNotContain("FloatingText(Clone)/Friend", shows[2]);
                Assert.Equal(3u, alice.LoginDays);
                Assert.Equal(money + 300, alice.Money);
            }
        }

        [Fact]
        public void TheLoginRewardPopupStaysShutOnceTodaysGiftIsTaken()
        {
            using (GameRun run = new GameRun())
            {
                GarviTor.GameServer.Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                alice.LoginGiftTakenOn = null;
                // The first start claims with Return; the second start, on the same day, must not
                // open the popup again.
                Assert.Contains("LoginTask(Clone)/Root", run.Play(InHouse("alice", "pw", "wait 1", "show", "key Return", "wait 2")));
                Assert.DoesNotContain("LoginTask(Clone)/Root", run.Play(InHouse("alice", "pw", "wait 1", "show")));
                // LoginDays goes from its starting value of 0 to 1 after the single claim.
                Assert.Equal(1u, alice.LoginDays);
            }
        }

        [Fact]
        public void ARefusedLoginGiftIsNotAskedForAgain()
        {
            using (GameRun run = new GameRun())
            {
                GarviTor.GameServer.Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                alice.LoginGiftTakenOn = null;
                // Started by hand rather than with Play, so the test can change the account
                // between typed lines.
                using (GameRun.Game game = run.Start())
                {
                    // Today's gift is taken elsewhere while the popup is open, so the claim is refused.
                    game.Type(InHouse("alice", "pw", "wait 1", "show"));
                    // Blocks until the first show has been echoed, meaning the popup is open, or
                    // fails after 120 s.
                    game.WaitFor("> show");
                    lock (run.Server.World) { alice.LoginGiftTakenOn = System.DateTime.Today; }
                    game.Type("key Return", "wait 1", "show");
                    // Waits for the second show, so the refused claim has been answered before the
                    // date is cleared.
                    game.WaitFor("> show", 2);
                    // A claim made after this point would be given.
                    lock (run.Server.World) { alice.LoginGiftTakenOn = null; }
                    game.Type("wait 2", "quit");
                    // Waits up to 600000 ms (ten minutes) for the game to quit, then kills it.
                    game.Exit(600000);
                }
                Assert.Equal(0u, alice.LoginDays);
            }
        }
    }
}
