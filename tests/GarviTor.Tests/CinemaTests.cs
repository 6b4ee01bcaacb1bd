/*
 * Runs the cinema end to end. Each test seeds accounts, the cinema programme and movie files on a
 * GameRun, feeds a scripted command list to the game client, then checks the text the client
 * printed and the server's state. The output is split at every "> show" echo, so element i holds
 * what the i-th show printed and element 0 holds everything before the first show. Player sets a
 * character's saved spot in the main city, so that the log-in lands at the portal, the preview
 * board or the private cinema. Tests with two clients run them on tasks, and they touch the shared
 * World only under a lock on it.
 */
using System;
using System.IO;
using System.Linq;
using GarviTor.GameServer;
using GarviTor.Manager;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// The public cinema (portal in the main city, card, ticket, the hall, adverts,
    /// previews, seats, invitations) and the private cinema (local movies, layout, play controls,
    /// resuming).
    /// </summary>
    public class CinemaTests
    {
        /// <summary>
        /// Every script starts with these steps: the account name, the shared password pw that
        /// Player and AddAccountWithCharacter give every account, OK, and 6 s for the scene to
        /// load, so the commands in then run in the saved scene.
        /// </summary>
        static string[] LogIn(string account, params string[] then)
        {
            return new[] { "type UserName " + account, "type Password pw", "click Login/Panel/OK", "wait 6" }.Concat(then).ToArray();
        }

        /// <summary>
        /// A player who logs in where they last stood in the main city (x, z); the cinema's movie
        /// files are on this run's media service.
        /// </summary>
        static Account Player(GameRun run, string account, string name, float x, float z)
        {
            // MovieLength writes its placeholder files to this run's media service, and this line
            // makes the world hand that service's address to clients.
            run.Server.World.MediaAddress = run.Media.BaseAddress;
            Account a = run.Server.World.AddAccountWithCharacter(account, "pw", name, 1);
            a.Character.nSceneID = (uint)GameSceneType.SquareMainCity;
            // With bResetPos false the saved x and z below are used on log-in, which is what puts
            // the character at the chosen spot.
            a.Character.bResetPos = false;
            a.Character.fPosX = x;
            a.Character.fPosZ = z;
            return a;
        }

        /// <summary>
        /// The three log-in spots in the main city: by the cinema portal, by the preview board and
        /// at the private cinema; the tests' first clicks or keys depend on standing there.
        /// </summary>
        const float PortalX = 9, PortalZ = -0.5f, PreviewX = 9, PreviewZ = 6, PrivateX = -0.5f, PrivateZ = -11;

        /// <summary>
        /// Makes the current movie's placeholder file (and its length on the server) this many
        /// seconds long.
        /// </summary>
        static void MovieLength(GameRun run, int seconds)
        {
            CinemaProgramme p = run.Server.World.Cinema;
            // The server's duration and the file's text are set together, so the server's schedule
            // and the client's playback agree on the length; the file's only content is the number
            // of seconds.
            p.Movie.nDuration = seconds;
            File.WriteAllText(Path.Combine(run.Media.Folder, "movies", p.Movie.strURL), seconds.ToString());
        }

        /// <summary>
        /// Local movie files of the player (the movie plug-in lists &lt;persistentDataPath&gt;/Movies).
        /// </summary>
        static void LocalMovie(GameRun run, string name, int seconds)
        {
            // One file per movie in the run's player folder, holding only its length in seconds as
            // text; the list shows the file name, extension included.
            string movies = Path.Combine(run.PlayerFolder, "Movies");
            Directory.CreateDirectory(movies);
            File.WriteAllText(Path.Combine(movies, name), seconds.ToString());
        }


        [Fact]
        public void TicketTakesThePlayerIntoTheMovieWhereTheHallIs()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", PortalX, PortalZ);
                // 30 s of the movie are left. The hall plays it from the server's position once it has
                // loaded (the loading screen's 100 frames, over 3 s): 8 s before the showing ends it
                // has not ended; 5 s after, its farewell (10 s) shows.
                CinemaProgramme p = run.Server.World.Cinema;
                // Show(0, start) starts programme entry 0 at start. With start = now + 30 −
                // duration the showing ends 30 s from now; for a 100 s movie, start is 70 s ago.
                p.Show(0, DateTime.Now.AddSeconds(30 - p.Movie.nDuration));
                // shows[1] is the card at the portal, shows[2] comes 14 s after buying and
                // shows[3] 13 s later; the last wait of 16 s outlasts the farewell, so the return
                // to the main city is in the output.
                string output = run.Play(LogIn("alice", "wait 2", "show", "click BuyTicket", "wait 14", "show", "wait 13", "show", "wait 16"));
                string[] shows = output.Split("> show");
                Assert.Contains("] 影片名称：星际旅行", output);
                Assert.DoesNotContain("播放完毕", shows[2]);
                Assert.Contains("] 亲！电影已经播放完毕，", shows[3]);
                // One ticket bought; InviterWhoCannotPayTheSecondTicketIsTold goes from 150 to 50
                // for one ticket, so a ticket costs 100.
                Assert.Equal(900, alice.Money);
                // Then back to the main city, asked for once.
                string after = output.Split("level CJ_YingYuan_01")[1];
                // Only lines after the hall level loaded count here, and Single fails on zero
                // matching lines as well as on two.
                Assert.Single(after.Split('\n'), l => l == "level LoadScene_01");
                Assert.Contains("level GC_ZhuChangJing", after);
            }
        }

        [Fact]
        public void WaitingHallPlaysAdvertsUntilTheServerStartsTheMovie()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", PortalX, PortalZ);
                MovieLength(run, 8);
                // The showing starts 30 s from now and lasts 8 s, so it is still to come when the
                // player enters the hall.
                run.Server.World.Cinema.Show(0, DateTime.Now.AddSeconds(30));
                string[] watch = Enumerable.Repeat(new[] { "wait 3", "show" }, 6).SelectMany(l => l).ToArray();
                // shows[2] falls about 24 s after Show (6 s log-in, 2 s, 16 s), before the 30 s
                // start; shows[3] to shows[8] follow every 3 s up to about 42 s, past the 38 s
                // end.
                string output = run.Play(LogIn("alice", new[] { "wait 2", "show", "click BuyTicket", "wait 16", "show" }.Concat(watch).ToArray()));
                Assert.Contains("] 放映时间：", output);
                Assert.Contains("level CJ_YingYuan_01", output);
                // Before the start only adverts run: the 8 s movie, played on entering, would have
                // ended by the second look. It is loaded when the server says it starts, and ends.
                string[] shows = output.Split("> show");
                Assert.DoesNotContain("播放完毕", shows[2]);
                Assert.Contains("] 亲！电影已经播放完毕，", string.Concat(shows.Skip(3)));
            }
        }

        [Fact]
        public void TicketRefusedWithoutEnoughMoney()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", PortalX, PortalZ);
                // 50 is below the 100 ticket, so the purchase is refused; no money moves and the
                // server has nobody in the cinema scene.
                alice.Money = 50;
                string output = run.Play(LogIn("alice", "wait 2", "click BuyTicket", "wait 1", "show", "wait 4"));
                Assert.Contains("] 你没有足够的金币！", output);
                Assert.DoesNotContain("level CJ_YingYuan_01", output);
                Assert.Equal(50, alice.Money);
                Assert.Empty(run.Server.World.InScene(World.CinemaSceneKey));
            }
        }

        [Fact]
        public void WithoutWiFiThePortalWarnsBeforeTheCard()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, "alice", "Alice", PortalX, PortalZ);
                string output;
                // The variable is process-wide, so the finally block clears it even if Play
                // throws, and later tests in the same process run without it.
                Environment.SetEnvironmentVariable("GARVITOR_NETWORK", "mobile");
                try
                {
                    output = run.Play(LogIn("alice", "wait 2", "show", "click WiFiGoOn", "wait 1", "show"));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("GARVITOR_NETWORK", null);
                }
                string[] shows = output.Split("> show");
                // shows[1] holds only the warning; the movie card appears in shows[2], after
                // WiFiGoOn.
                Assert.Contains("] 当前不是Wi-Fi网络", shows[1]);
                Assert.DoesNotContain("影片名称", shows[1]);
                Assert.Contains("] 影片名称：星际旅行", shows[2]);
            }
        }

        [Fact]
        public void PreviewBoardShowsTheComingMoviesAndTheirTimes()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, "alice", "Alice", PreviewX, PreviewZ);
                CinemaProgramme p = run.Server.World.Cinema;
                DateTime start = DateTime.Now.AddSeconds(-60);
                p.Show(0, start);
                // Entry 0 began 60 s ago, and the next one starts after its duration plus the
                // programme's gap: with 600 s and a 300 s gap it starts 840 s from now.
                DateTime next = start.AddSeconds(p.Movie.nDuration + p.GapSeconds);
                string output = run.Play(LogIn("alice", "wait 2", "show"));
                Assert.Contains("Movie0/Name] 星际旅行", output);
                // Times are shown to the minute as start-end; for Movie1 only the start is derived
                // here, so its end is not checked.
                Assert.Contains("Movie0/Time] " + start.ToString("HH:mm") + "-" + start.AddSeconds(p.Movie.nDuration).ToString("HH:mm"), output);
                Assert.Contains("Movie1/Name] 海底两万里", output);
                Assert.Contains("Movie1/Time] " + next.ToString("HH:mm") + "-", output);
                Assert.Contains("Movie2/Name] 城市之光", output);
                Assert.Contains("] 正在放映", output);
            }
        }

        [Fact]
        public void LocalMoviePlaysInTheChosenLayoutWithItsControls()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, "alice", "Alice", PrivateX, PrivateZ);
                // Two files are written so the list has Movie0 and Movie1; Holiday.mp4 is listed
                // first and is the one played.
                LocalMovie(run, "Holiday.mp4", 40);
                LocalMovie(run, "Zoo.mkv", 90);
                // Movie0 is Holiday.mp4 (40 s) and Play3DRB starts it in the red-blue 3D layout
                // named in shows[2]; Forward5s moves the paused position from 00:05 to 00:10, and
                // MovieType then Type2D switch the layout shown in shows[4].
                string output = run.Play(LogIn("alice", "wait 6", "key J", "wait 0.5", "click LocalMovies", "wait 1", "show",
                    "click Movie0", "click Play3DRB", "wait 5", "key J", "wait 0.5", "click PlayPause", "wait 2", "show",
                    "click Forward5s", "wait 0.5", "show", "click MovieType", "wait 0.5", "click Type2D", "wait 0.5", "show"));
                Assert.Contains("level CJ_YingYuan_02", output);
                string[] shows = output.Split("> show");
                Assert.Contains("Movie0/Name] Holiday.mp4", shows[1]);
                Assert.Contains("Movie1/Name] Zoo.mkv", shows[1]);
                // Paused at 5 s; 5 s on; the layout changed to 2D.
                Assert.Contains("CurrentSeek] 00:05", shows[2]);
                Assert.Contains("Duration] 00:40", shows[2]);
                Assert.Contains("PlayPause] 播放", shows[2]);
                Assert.Contains("MovieType] 影片类型(3D红蓝)", shows[2]);
                Assert.Contains("CurrentSeek] 00:10", shows[3]);
                Assert.Contains("MovieType] 影片类型(2D模式)", shows[4]);
            }
        }

        [Fact]
        public void LocalMovieContinuesWhereItStopped()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", PrivateX, PrivateZ);
                LocalMovie(run, "Holiday.mp4", 40);
                // Both runs use the same steps to pick the first local movie and play it in 2D.
                string[] pick = { "wait 6", "key J", "wait 0.5", "click LocalMovies", "wait 1", "click Movie0", "click Play2D" };
                // 12 s watched: quitting disables the player, which keeps the position. Next time (log-in
                // lands in the main city; at the portal again) the list is shown again (which keeps the
                // snapshot) and the prompt offers 12 s.
                run.Play(LogIn("alice", pick.Concat(new[] { "wait 12" }).ToArray()));
                // The first run's output is not needed, only what it leaves in the player folder
                // and on the server; that run saved the character elsewhere, so the spot is set
                // back as Player did.
                alice.Character.nSceneID = (uint)GameSceneType.SquareMainCity;
                alice.Character.bResetPos = false;
                alice.Character.fPosX = PrivateX;
                alice.Character.fPosZ = PrivateZ;
                string output = run.Play(LogIn("alice", pick.Concat(new[] { "wait 0.5", "show", "click ContinueMovie", "key J", "wait 0.5", "show" }).ToArray()));
                string[] shows = output.Split("> show");
                // [23] accepts 12 or 13 s, allowing for the time between the last wait and
                // quitting, and the \n stops a longer number from matching.
                Assert.Matches("] 您上次观看到0:1[23]\\n", shows[1]);
                Assert.Matches("CurrentSeek] 00:1[23]\\n", shows[2]);
            }
        }

        [Fact]
        public void LocalMovieWatchedToItsEndStartsAgainFromTheBeginning()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", PrivateX, PrivateZ);
                // A 5 s movie with 8 s of waiting reaches its end in the first run, so the second
                // run offers no resume prompt and playback restarts at 0 or 1 s.
                LocalMovie(run, "Short.mp4", 5);
                string[] pick = { "wait 6", "key J", "wait 0.5", "click LocalMovies", "wait 1", "click Movie0", "click Play2D" };
                run.Play(LogIn("alice", pick.Concat(new[] { "wait 8" }).ToArray()));
                alice.Character.nSceneID = (uint)GameSceneType.SquareMainCity;
                alice.Character.bResetPos = false;
                alice.Character.fPosX = PrivateX;
                alice.Character.fPosZ = PrivateZ;
                // With no prompt there is no ContinueMovie click; shows[2] reads the position just
                // after the movie starts again.
                string output = run.Play(LogIn("alice", pick.Concat(new[] { "wait 0.5", "show", "key J", "wait 0.5", "show" }).ToArray()));
                string[] shows = output.Split("> show");
                Assert.DoesNotContain("您上次观看到", shows[1]);
                Assert.Matches("CurrentSeek] 00:0[01]\\n", shows[2]);
            }
        }

        /// <summary>
        /// Alice in the hall invites the one player online, Bob, who is at home, accepts whatever
        /// comes and enters with the card that follows. Bob's output, and the most viewers seen in
        /// the hall at once.
        /// </summary>
        static string Invite(GameRun run, out int mostInHall)
        {
            // 25 rounds, about 25 s: every second Bob looks and presses CinemaYes and EnterHall,
            // so whichever prompt is up at that moment gets answered.
            string[] answer = Enumerable.Repeat(new[] { "wait 1", "show", "click CinemaYes", "click EnterHall" }, 25).SelectMany(l => l).ToArray();
            var bob = System.Threading.Tasks.Task.Run(() => run.Play(LogIn("bob", answer)));
            // Alice buys a ticket at the portal, waits 5 s in the hall, opens the menu with L,
            // invites, picks the player and then waits 12 s for Bob to come in.
            var alice = System.Threading.Tasks.Task.Run(() => run.Play(LogIn("alice", "wait 2", "click BuyTicket", "wait 5", "key L", "wait 0.5",
                "click Invite", "wait 2", "click CinemaInvitePlayer", "wait 12")));
            mostInHall = 0;
            // Polls the hall's occupants every 100 ms under the World lock and keeps the peak
            // count; the loop ends only when both clients have finished.
            while (!alice.IsCompleted || !bob.IsCompleted)
            {
                lock (run.Server.World)
                {
                    mostInHall = Math.Max(mostInHall, run.Server.World.InScene(World.CinemaSceneKey).Count);
                }
                System.Threading.Thread.Sleep(100);
            }
            // Result returns at once, because the loop above already waited for Bob's task to
            // complete.
            return bob.Result;
        }

        [Fact]
        public void InvitedPlayerIsPaidForAndSeatedBesideTheInviter()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", PortalX, PortalZ);
                // Bob is not placed with Player, so he does not log in by the portal.
                Account bob = run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2);
                int inHall;
                string bobOutput = Invite(run, out inHall);
                Assert.Contains("level CJ_YingYuan_01", bobOutput);
                // Alice paid for two tickets, 200 in all, while Bob's balance did not change;
                // inHall 2 shows both were in the hall at the same time.
                Assert.Equal(800, alice.Money);
                Assert.Equal(1000, bob.Money);
                Assert.Equal(2, inHall);
            }
        }

        [Fact]
        public void InviterWhoCannotPayTheSecondTicketIsTold()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", PortalX, PortalZ);
                // 150 pays for Alice's own ticket, leaving 50, which is too little for the second.
                alice.Money = 150;
                Account bob = run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2);
                int inHall;
                string bobOutput = Invite(run, out inHall);
                // The refusal reaches Bob, nobody is charged for his ticket, and the hall never
                // holds more than Alice.
                Assert.Contains("] Alice把钱挥霍光了！已经请不起电影票了！", bobOutput);
                Assert.DoesNotContain("level CJ_YingYuan_01", bobOutput);
                Assert.Equal(50, alice.Money);
                Assert.Equal(1000, bob.Money);
                Assert.Equal(1, inHall);
            }
        }

        [Fact]
        public void PauseScreenGoesOnWatchingOrLeavesForTheMainCity()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, "alice", "Alice", PortalX, PortalZ);
                // L and PauseMenu open the pause screen seen in shows[1]; Continue closes it, so
                // shows[2] has no button; the second time Leave goes to the main city, and the
                // final wait 6 lets it load.
                string output = run.Play(LogIn("alice", "wait 2", "click BuyTicket", "wait 5", "key L", "wait 0.5", "click PauseMenu",
                    "wait 0.5", "show", "click Continue", "wait 0.5", "show", "key L", "wait 0.5", "click PauseMenu", "wait 0.5",
                    "click Leave", "wait 6"));
                string[] shows = output.Split("> show");
                Assert.Contains("Text] 暂停", shows[1]);
                Assert.Contains("Continue] 继续观看", shows[1]);
                Assert.DoesNotContain("继续观看", shows[2]);
                // shows[2] runs to the end of the output, so the main-city level after the last
                // hall load shows that Leave worked.
                Assert.Contains("level GC_ZhuChangJing", shows[2].Split("level CJ_YingYuan_01").Last());
            }
        }

        [Fact]
        public void ChosenSeatMovesThePlayerThere()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", PortalX, PortalZ);
                // Seat 1 is at the front on the left (-4.5, 0); the saved seat at first is 8 (4.5, -2).
                // The position reaches the server with the movement sync (at least every 3 s).
                run.Play(LogIn("alice", "wait 2", "click BuyTicket", "wait 5", "key L", "wait 0.5", "click ChooseSeat", "wait 0.5",
                    "click Site0", "key L", "wait 6"));
                // A precision of 1 compares after rounding to one decimal place, so small drift
                // from the sync still passes.
                Assert.Equal(-4.5f, alice.Character.fPosX, 1);
                Assert.Equal(0f, alice.Character.fPosZ, 1);
            }
        }

        [Fact]
        public void InviteeAlreadyInAMovieAnswersBusy()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", PortalX, PortalZ);
                // Both start by the portal and buy a ticket; Bob's 18 looks, 1 s apart, keep him
                // watching in the hall while Alice invites him.
                Account bob = Player(run, "bob", "Bob", PortalX, PortalZ);
                string[] enter = { "wait 2", "click BuyTicket", "wait 5" };
                string[] watch = Enumerable.Repeat(new[] { "wait 1", "show" }, 18).SelectMany(l => l).ToArray();
                var bobPlay = System.Threading.Tasks.Task.Run(() => run.Play(LogIn("bob", enter.Concat(watch).ToArray())));
                // The leading wait 4 puts Alice behind Bob, so he is already in a movie when her
                // invitation arrives.
                string aliceOutput = run.Play(new[] { "wait 4" }.Concat(LogIn("alice", enter.Concat(new[] { "key L", "wait 0.5",
                    "click Invite", "wait 2", "click CinemaInvitePlayer", "wait 1", "show", "wait 3" }).ToArray())).ToArray());
                string bobOutput = bobPlay.Result;
                Assert.Contains("] Alice邀请了你看电影！", bobOutput);
                // Bob gets a notice naming Alice, but no invitation card is ever built for him.
                Assert.DoesNotContain("CinemaInvitation", bobOutput);
                Assert.Contains("] Bob正忙，无法接受邀请", aliceOutput);
                // Each paid only for their own ticket; inviting a busy player costs nothing extra.
                Assert.Equal(900, alice.Money);
                Assert.Equal(900, bob.Money);
            }
        }

        [Fact]
        public void UnansweredInvitationClosesAfterItsCountdownAndTheInviterIsTold()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", PortalX, PortalZ);
                run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2);
                // Bob only looks, 26 times 1 s apart, and never clicks, so the invitation can
                // close only through its countdown.
                string[] watch = Enumerable.Repeat(new[] { "wait 1", "show" }, 26).SelectMany(l => l).ToArray();
                var bobPlay = System.Threading.Tasks.Task.Run(() => run.Play(LogIn("bob", watch)));
                // After inviting, Alice waits 8 s and then looks 16 times, long enough for the
                // countdown to run out and the notice to reach her.
                string aliceOutput = run.Play(LogIn("alice", new[] { "wait 2", "click BuyTicket", "wait 5", "key L", "wait 0.5",
                    "click Invite", "wait 2", "click CinemaInvitePlayer", "wait 8" }.Concat(watch.Take(16)).ToArray()));
                string[] bobShows = bobPlay.Result.Split("> show");
                // Bob saw the invitation counting down, then it was gone without a click.
                Assert.Contains("CinemaInvitation(Clone)/Root/Name] Alice", bobPlay.Result);
                Assert.Contains("CinemaInvitation(Clone)/Root/Text] 请您看电影", bobPlay.Result);
                // The last show on Bob's side has no card left, so the card closed by itself.
                Assert.DoesNotContain("CinemaInvitation", bobShows[bobShows.Length - 1]);
                Assert.Contains("] Bob没有回应你的邀请", aliceOutput);
                Assert.DoesNotContain("level CJ_YingYuan_01", bobPlay.Result);
                // One ticket only: an unanswered invitation is not charged.
                Assert.Equal(900, alice.Money);
            }
        }

        [Fact]
        public void ComingBackToTheAppWatchesAgainFromTheServersPosition()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, "alice", "Alice", PortalX, PortalZ);
                CinemaProgramme p = run.Server.World.Cinema;
                // The showing began 60 s ago, so the hall starts playing from there.
                p.Show(0, DateTime.Now.AddSeconds(-60));
                string[] watch = Enumerable.Repeat(new[] { "wait 3", "show" }, 6).SelectMany(l => l).ToArray();
                string output;
                // Start drives the client step by step: Type sends commands while the test runs,
                // WaitFor holds until the hall level appears, and Output is read after quit and
                // Exit.
                using (GameRun.Game game = run.Start())
                {
                    game.Type(LogIn("alice", "wait 2", "click BuyTicket"));
                    game.WaitFor("level CJ_YingYuan_01");
                    // The start's game runs on while the app is away (the player's stops), so the showing
                    // moves on instead: it now ends in 10 s, while the movie, played on, would run for
                    // more than an hour. Watched again from the server's position, it ends with it.
                    lock (run.Server.World)
                    {
                        // The showing now ends 10 s from here: now + 10 − duration, which is 90 s
                        // ago for a 100 s movie.
                        p.Start = DateTime.Now.AddSeconds(10 - p.Movie.nDuration);
                    }
                    // shows[1], taken 5 s after resume, comes before the 10 s end; the six looks 3
                    // s apart that follow find the farewell.
                    game.Type(new[] { "wait 1", "resume", "wait 5", "show" }.Concat(watch).ToArray());
                    game.Type("quit");
                    game.Exit(600000);
                    output = game.Output;
                }
                string[] shows = output.Split("> show");
                Assert.DoesNotContain("播放完毕", shows[1]);
                Assert.Contains("] 亲！电影已经播放完毕，", string.Concat(shows.Skip(2)));
            }
        }

        [Fact]
        public void ComingBackDuringTheFarewellSaysFarewellAgainAndLeaves()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, "alice", "Alice", PortalX, PortalZ);
                CinemaProgramme p = run.Server.World.Cinema;
                // This showing ends 20 s after this line.
                p.Show(0, DateTime.Now.AddSeconds(20 - p.Movie.nDuration));
                string output;
                using (GameRun.Game game = run.Start())
                {
                    game.Type(LogIn("alice", "wait 2", "click BuyTicket"));
                    game.WaitFor("level CJ_YingYuan_01");
                    // Coming back to the app closes the farewell; the showing is over, so an advert
                    // is played in its place, and its end says farewell again.
                    game.Type("wait 12", "show", "resume", "wait 14");
                    game.Type("quit");
                    game.Exit(600000);
                    output = game.Output;
                }
                // The first farewell shows before resume; after it, the second farewell leads to
                // the main-city level.
                string[] parts = output.Split("> resume");
                Assert.Contains("] 亲！电影已经播放完毕，", parts[0]);
                Assert.Contains("level GC_ZhuChangJing", parts[1]);
            }
        }
    }
}
