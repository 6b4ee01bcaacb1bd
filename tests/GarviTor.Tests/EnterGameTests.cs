using System.Collections.Generic;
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
                string output = run.Play("type UserName alice", "type Password pw", "click Login/Panel/OK", "wait 2.5", "show", "wait 4");
                int shown = output.IndexOf("UI_Loading/LabelDownloadInfo] 加载中...");
                Assert.True(output.IndexOf("level LoadScene_01") < shown);
                Assert.True(shown < output.IndexOf("level HomeGirl_001"));
            }
        }

        [Fact]
        public void TheLoginRewardPopupOpensAndClaimingGivesTodaysGift()
        {
            using (GameRun run = new GameRun())
            {
                GarviTor.GameServer.Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                alice.LoginGiftTakenOn = null;
                alice.LoginDays = 2;
                int money = alice.Money;
                string output = run.Play(InHouse("alice", "pw", "wait 1", "show", "key Return", "wait 3", "show"));
                string[] shows = output.Split("> show");
                Assert.Contains("LoginTask(Clone)/Root/Grid/Day3/Gift] 300", shows[1]);
                Assert.DoesNotContain("LoginTask(Clone)/Root", shows[2]);
                Assert.Contains("] +300", shows[2]);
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
                Assert.Contains("LoginTask(Clone)/Root", run.Play(InHouse("alice", "pw", "wait 1", "show", "key Return", "wait 3")));
                Assert.DoesNotContain("LoginTask(Clone)/Root", run.Play(InHouse("alice", "pw", "wait 1", "show")));
                Assert.Equal(1u, alice.LoginDays);
            }
        }
    }
}
