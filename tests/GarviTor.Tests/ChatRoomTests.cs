using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GarviTor.GameServer;
using GameSceneType = GarviTor.Manager.GameSceneType;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// The chat room, between clients that play at the same time: Alice walks into the
    /// chat-room portal of the kingdom gate square, gazes at the free chair and presses OK to invite.
    /// </summary>
    public class ChatRoomTests
    {
        static readonly string[] ToTheChair = { "key W 2", "wait 5", "key K", "wait 2" };

        static string[] Shows(string output)
        {
            return Regex.Split(output, "\n> show\r?\n");
        }

        static Account Player(GameRun run, string name, uint sex, bool atTheGate)
        {
            Account account = run.Server.World.AddAccountWithCharacter(name.ToLowerInvariant(), "pw", name, sex);
            if (atTheGate)
            {
                account.Character.nSceneID = (uint)GameSceneType.SquareKingdomGate;
            }
            return account;
        }

        /// <summary>
        /// A player who, once in the house, clicks the button each second for a while (until the
        /// invitation comes; "show" after each click when watching), then the given lines.
        /// </summary>
        static Task<string> Invitee(GameRun run, string name, string button, bool watching, params string[] then)
        {
            List<string> lines = new List<string>();
            for (int i = 0; i < 25; i++)
            {
                lines.Add("wait 1");
                lines.Add("click " + button);
                if (watching)
                {
                    lines.Add("show");
                }
            }
            lines.AddRange(then);
            return Task.Run(() => run.Play(EnterGameTests.InHouse(name.ToLowerInvariant(), "pw", lines.ToArray())));
        }

        static string Alice(GameRun run, params string[] then)
        {
            List<string> lines = new List<string>(ToTheChair);
            lines.AddRange(then);
            return run.Play(EnterGameTests.InHouse("alice", "pw", lines.ToArray()));
        }

        [Fact]
        public void AnInvitedFriendTakesTheSeatAndIsHeard()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "Alice", 1, true);
                Account bob = Player(run, "Bob", 2, false);
                alice.Friends.Add("Bob");
                bob.Friends.Add("Alice");
                Task<string> bobPlay = Invitee(run, "Bob", "InviteYes", false, "show", "key Return", "wait 1", "key K", "wait 6");
                List<string> lines = new List<string> { "show", "click InviteFriend", "wait 8", "show" };
                for (int i = 0; i < 10; i++)
                {
                    lines.AddRange(new[] { "wait 2", "show" });
                }
                string output = Alice(run, lines.ToArray());
                string[] shows = Shows(output);
                string[] bobShows = Shows(bobPlay.Result);
                Assert.Contains("level CJ_LiaoTianShi_01", shows[0]);
                Assert.Contains("/Chair/Sign] 邀请好友来聊天", shows[1]);
                Assert.Contains("Players/Unit1/Button] Bob", shows[1]);
                Assert.Contains("Friends/Unit1/Button] Bob", shows[1]);
                // Each sees the other on the chair with the status bar; the sign is gone.
                Assert.Contains("level CJ_LiaoTianShi_01", bobShows[0]);
                Assert.Contains("[/Alice/StatusBar(Clone)/NameUI/Name] Alice", bobShows[1]);
                Assert.Contains("[/Bob/StatusBar(Clone)/NameUI/Name] Bob", shows[2]);
                Assert.DoesNotContain("Chair/Sign", shows[2]);
                // Bob spoke: Alice hears it, and is shown who speaks.
                Assert.Matches("=================StartPlay.*\\.wav", output);
                Assert.Contains("Head/UIPos/SendVoice/Name] Bob", output);
                // Both quit in the room: log-in lands in the gate square, where the room's Leave goes.
                Assert.Contains("level WangGuoDaMenGC", run.Play(EnterGameTests.InHouse("bob", "pw")));
            }
        }
    

        [Fact]
        public void ADeclinedOrBusyInviteeIsReported()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, "Alice", 1, true);
                Player(run, "Bob", 2, false);
                Player(run, "Carol", 1, true);
                Task<string> bobPlay = Invitee(run, "Bob", "InviteNo", false);
                // Carol sits in a chat room of her own, so she answers "busy" by herself.
                Task<string> carolPlay = Task.Run(() => run.Play(EnterGameTests.InHouse("carol", "pw", "key W 2", "wait 25")));
                string[] shows = Shows(Alice(run, "wait 2", "click InvitePlayer", "wait 3", "show", "wait 1", "key DownArrow", "key DownArrow",
                    "click InvitePlayer", "wait 2", "show"));
                Assert.Contains("Players/Unit2/Button] Carol", shows[1]);
                Assert.Contains("RedMessage(Clone)/Root/Text] Bob拒绝了你的邀请！", shows[1]);
                Assert.Contains("RedMessage(Clone)/Root/Text] Carol正忙，无法接受聊天邀请", shows[2]);
                Assert.Contains("level CJ_LiaoTianShi_01", carolPlay.Result);
                Assert.DoesNotContain("level CJ_LiaoTianShi_01", bobPlay.Result);
            }
        }

        [Fact]
        public void TheSecondToAcceptFindsTheRoomFull()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, "Alice", 1, true);
                Player(run, "Bob", 2, false);
                Player(run, "Carol", 1, false);
                Task<string> bobPlay = Invitee(run, "Bob", "InviteYes", true);
                Task<string> carolPlay = Invitee(run, "Carol", "InviteYes", true);
                Alice(run, "wait 2", "key DownArrow", "click InvitePlayer", "key DownArrow", "click InvitePlayer", "wait 10");
                string bob = bobPlay.Result;
                string carol = carolPlay.Result;
                // One of them took the seat; the other was told the room is full and stayed home.
                Assert.NotEqual(bob.Contains("level CJ_LiaoTianShi_01"), carol.Contains("level CJ_LiaoTianShi_01"));
                Assert.Contains("房间已满！", bob.Contains("level CJ_LiaoTianShi_01") ? carol : bob);
            }
        }

        [Fact]
        public void TheBackKeyPausesTheChatRoomAndLeavesForTheGate()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "Alice", 1, true);
                string[] shows = Shows(run.Play(EnterGameTests.InHouse("alice", "pw", "key W 2", "wait 5", "key L", "wait 0.5", "show",
                    "click Continue", "wait 0.5", "key L", "wait 0.5", "click Continue", "wait 0.5", "key Return", "wait 0.5", "show", "key K", "wait 1",
                    "key L", "wait 0.5", "click Leave", "wait 5")));
                Assert.Contains("ChatRoomPause(Clone)/Root/Text] 暂停", shows[1]);
                Assert.Contains("/Chair/Sign] 邀请好友来聊天", shows[2]);
                Assert.DoesNotContain("ChatRoomPause", shows[2]);
                // Closing screens leaves Talk selected: Return records.
                Assert.Contains("/Talk/Speaking] 说话中…", shows[2]);
                // Left: the gate square is loaded after the second pause.
                Assert.Contains("level WangGuoDaMenGC", shows[2]);
                Assert.Equal((uint)GameSceneType.SquareKingdomGate, alice.Character.nSceneID);
            }
        }
    }
}
