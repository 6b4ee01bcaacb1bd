/*
 * Plays Alice's account through the main menu, inbox, friend list and house board, and checks both
 * the printed UI and the Account and Mail objects on the server afterwards. Accounts, friendships
 * and mails are seeded in run.Server.World before run.Play. Befriend writes the friendship on both
 * accounts, and Upload puts a silent WAV on the media service so voice mails carry a playable
 * address. Menu builds on EnterGameTests.InHouse to log Alice in and open the menu, and Shows cuts
 * the output at each show so an assertion can target one moment of the session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GarviTor.GameServer;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// Friends, the inbox and voice messages: Alice in her house opens the main menu (J).
    /// </summary>
    public class FriendTests
    {
        static string[] Menu(params string[] then)
        {
            // Two extra slots hold the J key and the half-second wait that come before the
            // caller's lines. Array.Copy places the caller's lines from index 2 on.
            string[] lines = new string[then.Length + 2];
            lines[0] = "key J";
            lines[1] = "wait 0.5";
            Array.Copy(then, 0, lines, 2, then.Length);
            // Always logs in as alice with password pw, so every test that uses Menu must create
            // that account first.
            return EnterGameTests.InHouse("alice", "pw", lines);
        }

        static string[] Shows(string output)
        {
            // Splits only where a show stands on a line of its own, with \n or \r\n after it.
            // Element 0 is what came before the first show, and element n is what the n-th show
            // printed up to the next one.
            return Regex.Split(output, "\n> show\r?\n");
        }

        static Account Befriend(GameRun run, Account a, string name, int sex = 2)
        {
            // The login is the character name lower-cased with password pw, so Befriend(run,
            // alice, "Bob") creates login bob. Sex defaults to 2.
            Account b = run.Server.World.AddAccountWithCharacter(name.ToLowerInvariant(), "pw", name, (uint)sex);
            // Each list takes the other's character name, so either side sees the other as a
            // friend without any request.
            a.Friends.Add(name);
            b.Friends.Add(a.Character.strCharacterName);
            return b;
        }

        /// <summary>
        /// A voice file on the media service, as an upload leaves it.
        /// </summary>
        static string Upload(GameRun run, string name)
        {
            // A unique temporary path for the WAV that WriteSilentWav writes.
            string wav = Path.Combine(Path.GetTempPath(), "voice-" + Guid.NewGuid().ToString("N") + ".wav");
            com.mojing.smgmedia.SmgCommon.WriteSilentWav(wav, 1f);
            try
            {
                using (HttpClient http = new HttpClient())
                {
                    // Posts the raw bytes under the given name and blocks on the reply. The
                    // trimmed reply becomes the voice mail's message, which later shows up in
                    // StartPlay lines with that name.
                    return http.PostAsync(run.Media.BaseAddress + "media/media.php?name=" + name, new ByteArrayContent(File.ReadAllBytes(wav))).Result.Content.ReadAsStringAsync().Result.Trim();
                }
            }
            finally
            {
                // The local file is removed even if the upload throws. The copy on the media
                // service stays.
                File.Delete(wav);
            }
        }

        [Fact]
        public void FriendListShowsAPageOfFriends()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Befriend(run, alice, "Bob");
                Befriend(run, alice, "Carol");
                // A second after opening, the friend page is shown; both friends fit on page 1 of
                // 1.
                string output = run.Play(Menu("click MenuFriends", "wait 1", "show"));
                Assert.Contains("/Unit1/Button] Bob", output);
                Assert.Contains("/Unit2/Button] Carol", output);
                Assert.Contains("/Root/Page] (1/1)", output);
            }
        }

        [Fact]
        public void VisitingTheSelectedFriendLoadsTheirHouse()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Befriend(run, alice, "Bob");
                // Visits the friend selected when the list opens. The man's house must load after
                // Alice's own.
                string output = run.Play(Menu("click MenuFriends", "wait 1", "click FriendVisit", "wait 5"));
                Assert.True(output.IndexOf("level HomeMan_001") > output.IndexOf("level HomeGirl_001"));
                // strScenePossession records whose house the character is in after the visit.
                Assert.Equal("Bob", alice.Character.strScenePossession);
            }
        }

        [Fact]
        public void TheSenderOfAVoiceMessageIsVisitedFromTheInbox()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Account bob = run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2);
                // Mail type "1" with an uploaded file and Bob as sender makes a voice row that has
                // a Visit button.
                run.Server.World.AddMail(alice, "1", "Bob给你留言了", Upload(run, "bob.wav"), bob);
                string output = run.Play(Menu("click MenuMail", "wait 1", "click Item1/Voice/Visit", "wait 5"));
                Assert.True(output.IndexOf("level HomeMan_001") > output.IndexOf("level HomeGirl_001"));
                Assert.Equal("Bob", alice.Character.strScenePossession);
            }
        }

        [Fact]
        public void DeletingAFriendAsksFirstAndEndsItOnBothSides()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Account bob = Befriend(run, alice, "Bob");
                Account carol = Befriend(run, alice, "Carol");
                // The first delete is started from the keyboard and declined with DeleteNo. It is
                // then started with FriendDelete and confirmed, and a second confirmed delete
                // removes the last friend.
                string[] shows = Shows(run.Play(Menu("click MenuFriends", "wait 1", "key RightArrow", "key DownArrow", "key DownArrow", "key Return", "wait 0.5",
                    "show", "click DeleteNo", "wait 0.5", "click FriendDelete", "wait 0.5", "click DeleteYes", "wait 1", "show",
                    "click FriendDelete", "wait 0.5", "click DeleteYes", "wait 1", "show")));
                Assert.Contains("ConfirmDelete(Clone)/Root/Text] 确定删除该好友吗？", shows[1]);
                // The list asks for its page again and shows who is left.
                Assert.Contains("/Unit1/Button] Carol", shows[2]);
                Assert.DoesNotContain("Bob", shows[2]);
                // Deleting also removes Alice from Bob's list.
                Assert.Empty(bob.Friends);
                // The emptied list shows no rows and its empty page.
                Assert.DoesNotContain("/Unit1/Button]", shows[3]);
                Assert.Contains("/Root/Page] (1/1)", shows[3]);
                Assert.Empty(alice.Friends);
                Assert.Empty(carol.Friends);
            }
        }

        [Fact]
        public void TheInboxTurnsPagesAndReadingClearsTheNewMailMark()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Account bob = Befriend(run, alice, "Bob");
                // Four system mails plus the voice mail make five rows, one more than the four a
                // page holds, so the inbox has two pages.
                for (int i = 1; i <= 4; i++)
                {
                    run.Server.SendSystemMail("Alice", "通知" + i, string.Empty);
                }
                Mail voice = run.Server.World.AddMail(alice, "1", "Bob给你留言了", Upload(run, "bob.wav"), bob);
                // The first show is the menu before the inbox opens. Four Downs walk past row 4 of
                // page 1 onto page 2, and one Up comes back.
                string[] shows = Shows(run.Play(Menu("show", "click MenuMail", "wait 1", "show", "key DownArrow", "key DownArrow", "key DownArrow",
                    "key DownArrow", "wait 0.5", "show", "key UpArrow", "wait 0.5", "show", "key RightArrow", "key Return", "wait 1", "key L", "wait 0.5", "show")));
                Assert.Contains("MainPage/NewMail] 新邮件", shows[1]);
                Assert.Contains("FriendUnread] 好友新消息", shows[1]);
                Assert.Contains("Root/Page] (1/2)", shows[2]);
                // Rows run newest first. The voice mail, added last, is Item1; the system mails
                // follow in reverse, with 通知2 on row 4 and 通知1 alone on page 2.
                Assert.Contains("Item1/Voice/Text] Bob给你留言了", shows[2]);
                Assert.Contains("Item4/Info/Text] 通知2", shows[2]);
                Assert.Contains("Root/Page] (2/2)", shows[3]);
                Assert.Contains("Item1/Info/Text] 通知1", shows[3]);
                Assert.DoesNotContain("Item2/", shows[3]);
                // Up on the first row goes back to page 1; Right reaches the row's Play.
                Assert.Contains("Root/Page] (1/2)", shows[4]);
                Assert.Matches("=================StartPlay.*bob\\.wav", shows[4]);
                Assert.True(voice.Read);
                // Everything has been read: the menu shows no mark any more.
                Assert.DoesNotContain("NewMail", shows[5]);
                Assert.DoesNotContain("FriendUnread", shows[5]);
                // Every mail ends up read, the system ones included, not only the played voice
                // mail.
                Assert.True(alice.Mails.TrueForAll(m => m.Read));
            }
        }

        [Fact]
        public void AcceptingAFriendRequestInTheInboxMakesBothFriends()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Account bob = Befriend(run, alice, "Bob");
                Account carol = run.Server.World.AddAccountWithCharacter("carol", "pw", "Carol", 1);
                Account dave = run.Server.World.AddAccountWithCharacter("dave", "pw", "Dave", 2);
                // Carol has asked Alice, Bob is already a friend, and Dave never asked. The mails
                // go in as Carol, Bob, Dave, so Dave's is Item1 and Carol's is Item3.
                carol.AskedFriends.Add("Alice");
                run.Server.World.AddMail(alice, "0", "Carol想加你为好友", string.Empty, carol);
                run.Server.World.AddMail(alice, "0", "Bob想加你为好友", string.Empty, bob);
                run.Server.World.AddMail(alice, "0", "Dave想加你为好友", string.Empty, dave);
                string[] shows = Shows(run.Play(Menu("click MenuMail", "wait 1", "show", "click Item3/Request/Accept", "click Item1/Request/Accept", "wait 1")));
                // Bob already is a friend: his request offers no accept button.
                Assert.Contains("Item2/Request/Text] Bob想加你为好友", shows[1]);
                Assert.DoesNotContain("Item2/Request/Accept", shows[1]);
                Assert.Contains("Item3/Request/Accept] 加为好友", shows[1]);
                // Accepting Carol's kept request makes the friendship on both sides.
                Assert.Contains("Carol", alice.Friends);
                Assert.Equal(new[] { "Alice" }, carol.Friends);
                // Dave's request had not been made by Dave (no asking kept): accepting asks him in turn.
                Assert.DoesNotContain("Dave", alice.Friends);
                Assert.Equal(new[] { "Dave" }, alice.AskedFriends);
                // Dave's first mail is the request sent from Alice.
                Assert.Equal("Alice想加你为好友", dave.Mails[0].Title);
            }
        }

        [Fact]
        public void AFriendsVoiceMessageIsPlayedAndAnswered()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Account bob = Befriend(run, alice, "Bob");
                Mail mail = run.Server.World.AddMail(alice, "1", "Bob给你留言了", Upload(run, "hello.wav"), bob);
                // Opens chat with Bob from the friend list. Down and Return play his message, then
                // Up and Return start a recording that the K key ends and sends.
                string[] shows = Shows(run.Play(Menu("click MenuFriends", "wait 1", "click FriendChat", "wait 1", "key DownArrow", "key Return", "wait 1",
                    "key UpArrow", "key Return", "wait 1", "show", "key K", "wait 1")));
                Assert.Contains("FriendMessage(Clone)/Root/Name] Bob", shows[1]);
                // The StartPlay line is printed before the only show, so it is searched for in
                // shows[0].
                Assert.Matches("=================StartPlay.*hello\\.wav", shows[0]);
                Assert.True(mail.Read);
                Assert.Contains("Root/Recording] 录音中，松开发送", shows[1]);
                // Assert.Single checks that Bob got exactly one mail and returns it.
                Mail answer = Assert.Single(bob.Mails);
                Assert.Equal("1", answer.Type);
                Assert.Equal("Alice", answer.Sender);
                // The answer's message is an address under media/uploads/ on the media service.
                Assert.StartsWith(run.Media.BaseAddress + "media/uploads/", answer.Msg);
            }
        }
    

        [Fact]
        public void BackFromAFriendOnTheShortLastPageFillsOnlyItsRows()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // Five friends at four per page put Friend5 alone on page 2.
                for (int i = 1; i <= 5; i++)
                {
                    Befriend(run, alice, "Friend" + i);
                }
                // Four Downs move the selection to Friend5 on page 2. Chatting and coming back
                // with L must refill only that short page.
                string[] shows = Shows(run.Play(Menu("click MenuFriends", "wait 1", "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow",
                    "wait 0.5", "click FriendChat", "wait 1", "key L", "wait 1", "show")));
                Assert.Contains("Root/Page] (2/2)", shows[1]);
                Assert.Contains("Unit1/Button] Friend5", shows[1]);
                Assert.DoesNotContain("Unit2/", shows[1]);
                // shows[0] holds everything before the single show, including the return from the
                // chat.
                Assert.DoesNotContain("NullReferenceException", shows[0]);
            }
        }

        [Fact]
        public void AFriendOnlineIsToldOfTheVoiceMessageAtOnce()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Befriend(run, alice, "Bob");
                List<string> watching = new List<string>();
                // Twelve one-second waits, each followed by a show, keep Bob's session watching
                // while Alice sends.
                for (int i = 0; i < 12; i++)
                {
                    watching.AddRange(new[] { "wait 1", "show" });
                }
                // Bob's session runs on another task at the same time as Alice's, both against the
                // same run's server. Result waits for it to finish.
                Task<string> bobPlay = Task.Run(() => run.Play(EnterGameTests.InHouse("bob", "pw", watching.ToArray())));
                // Alice records from the chat and sends with K while Bob is still in his house.
                run.Play(Menu("click MenuFriends", "wait 1", "click FriendChat", "wait 1", "key Return", "wait 1", "key K", "wait 1"));
                // Bob's own output must show the new-message popup with Alice's title during his
                // session.
                Assert.Contains("GetMessage(Clone)/Root/MailTitle] Alice给你留言了", bobPlay.Result);
            }
        }

        [Fact]
        public void FromAMailTheSendersBoardAsksToBeFriendsAndTakesAMessage()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Account carol = run.Server.World.AddAccountWithCharacter("carol", "pw", "Carol", 1);
                // Carol is not Alice's friend, so her board offers AddFriend.
                run.Server.World.AddMail(alice, "1", "Carol给你留言了", Upload(run, "carol.wav"), carol);
                // Board on the voice row opens Carol's board. AddFriend sends a request, then
                // Return and K record and send a voice message.
                string[] shows = Shows(run.Play(Menu("click MenuMail", "wait 1", "click Item1/Voice/Board", "wait 0.5", "show", "click AddFriend",
                    "key Return", "wait 1", "key K", "wait 1")));
                Assert.Contains("ViewBoard(Clone)/Root/Buttons/AddFriend] 加为好友", shows[1]);
                Assert.DoesNotContain("MessageInfo(Clone)", shows[1]);
                Assert.Equal(new[] { "Carol" }, alice.AskedFriends);
                // Carol receives two mails in order: the request from Alice, then the voice
                // message of type "1".
                Assert.Equal(2, carol.Mails.Count);
                Assert.Equal("Alice想加你为好友", carol.Mails[0].Title);
                Assert.Equal("1", carol.Mails[1].Type);
                Assert.StartsWith(run.Media.BaseAddress + "media/uploads/", carol.Mails[1].Msg);
            }
        }
    

        [Fact]
        public void TheOwnerLeavesAMessageOnTheHouseBoardAndPlaysItBack()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // After the LeftArrow line the board is shown. Return starts a recording, K saves
                // it, and Right then Return play it back.
                string[] shows = Shows(run.Play(EnterGameTests.InHouse("alice", "pw", "key LeftArrow 0.5", "wait 0.5", "show", "key Return", "wait 1", "show",
                    "key K", "wait 1", "key RightArrow", "key Return", "wait 1")));
                Assert.Contains("[/Board/UI/HostName] Alice的家", shows[1]);
                // On her own board Alice gets no AddFriend button.
                Assert.DoesNotContain("AddFriend", shows[1]);
                Assert.Contains("[/Board/UI/Recording] 录音中，松开发送", shows[2]);
                // The owner's recording becomes OwnerVoiceUrl under media/uploads/, and the
                // playback line names that file.
                Assert.StartsWith(run.Media.BaseAddress + "media/uploads/", alice.OwnerVoiceUrl);
                Assert.Matches("=================StartPlay.*" + Regex.Escape(Path.GetFileName(alice.OwnerVoiceUrl)), shows[2]);
            }
        }

        [Fact]
        public void AVisitorHearsTheOwnersMessageAndLeavesOneOnTheBoard()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Account bob = run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2);
                bob.OwnerVoiceUrl = Upload(run, "welcome.wav");
                // Copying Bob's scene and setting strScenePossession to Bob makes Alice log in
                // already inside Bob's house.
                alice.Character.nSceneID = bob.Character.nSceneID;
                alice.Character.strScenePossession = "Bob";
                string[] shows = Shows(run.Play(EnterGameTests.InHouse("alice", "pw", "key LeftArrow 0.5", "wait 0.5", "show", "click Board/UI/ViewBoard/Buttons/Play",
                    "wait 1", "click Board/UI/ViewBoard/Buttons/AddFriend", "key Return", "wait 1", "key K", "wait 1")));
                // The board names Bob as host, offers AddFriend, and plays his welcome recording.
                Assert.Contains("[/Board/UI/HostName] Bob的家", shows[1]);
                Assert.Contains("Buttons/AddFriend] 加为好友", shows[1]);
                Assert.Matches("=================StartPlay.*welcome\\.wav", shows[1]);
                // The visitor's recording is a voice message to the owner, not the owner's message.
                Assert.Equal(2, bob.Mails.Count);
                Assert.Equal("Alice想加你为好友", bob.Mails[0].Title);
                Assert.Equal("1", bob.Mails[1].Type);
                Assert.EndsWith("welcome.wav", bob.OwnerVoiceUrl);
            }
        }
    }
}
