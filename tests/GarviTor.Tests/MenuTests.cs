/*
 * Drives the game client through scripted key presses, clicks, waits and "show" dumps, then checks
 * the captured output and the server-side account against the menu, profile, options, notice and
 * download flows. Menu puts the menu key in front of a script, and Shows cuts the output at each
 * "show" so that every assertion reads one moment of play. PlayPushing runs a script on a worker
 * task and runs server-side actions once the alice session reaches her house. ResetScreenTests
 * builds the recentring scene by hand and steps PlayerLoop frame by frame, so it shares static
 * state and runs in a collection that is never parallel.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using GarviTor.GameServer;
using UnityEngine;
using Xunit;
using Account = GarviTor.GameServer.Account;

namespace GarviTor.Tests
{
    /// <summary>
    /// Main menu, profile and options: the player in the house presses the menu key (J).
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Builds a script for the alice account that opens the main menu before any of the given
        /// steps. The array is two lines longer than the steps; with three steps, the key and the
        /// half-second wait fill slots 0 and 1 and the steps fill slots 2 to 4.
        /// EnterGameTests.InHouse then wraps the script with the login for that account.
        /// </summary>
        static string[] Menu(params string[] then)
        {
            string[] lines = new string[then.Length + 2];
            lines[0] = "key J";
            lines[1] = "wait 0.5";
            Array.Copy(then, 0, lines, 2, then.Length);
            return EnterGameTests.InHouse("alice", "pw", lines);
        }

        /// <summary>
        /// The output cut at each "show": part n begins with what the n-th show printed.
        /// </summary>
        static string[] Shows(string output)
        {
            // Part 0 holds everything printed before the first show, so a script with three shows
            // splits into four parts. The optional carriage return lets the split match both
            // line-ending styles.
            return Regex.Split(output, "\n> show\r?\n");
        }

        /// <summary>
        /// Plays while the test, once Alice is shown in her house, does what the server would push.
        /// </summary>
        static string PlayPushing(GameRun run, Action<GameServer.GameServer> push, params string[] lines)
        {
            // The script runs on a worker task so that this thread can watch the world and push
            // while play goes on.
            Task<string> play = Task.Run(() => run.Play(lines));
            // The watch gives up after 60 seconds of wall-clock time and then pushes anyway, so a
            // session that never reaches the house shows up as failed assertions rather than a
            // hung test.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (DateTime.Now < end)
            {
                // Reading under a lock on the World keeps this check from overlapping with any
                // other code that locks the same object.
                lock (run.Server.World)
                {
                    Account alice = run.Server.World.FindAccount("alice");
                    if (alice.Session != null && alice.Session.Scene == "house:alice")
                    {
                        break;
                    }
                }
                // Polls every 5 ms, so the push lands very soon after the session enters the house
                // scene.
                Thread.Sleep(5);
            }
            push(run.Server);
            // Result blocks until the script ends, and it rethrows any failure of the play task
            // wrapped in an AggregateException.
            return play.Result;
        }

        [Fact]
        public void TheMenuShowsMyCardFromTheServer()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                alice.Level = 22;
                alice.CurDayExp = 30;
                alice.Address = "广东-深圳";
                alice.Year = 2000;
                alice.Month = 2;
                alice.Day = 29;
                alice.Achieved[1] = 100;
                // There are three shows, so shows[1] is the menu itself, shows[2] is the first
                // opening of the page and shows[3] is the second.
                string[] shows = Shows(run.Play(Menu("show", "click MenuMyPage", "wait 0.5", "show", "click MenuMyPage", "wait 0.5", "show")));
                Assert.Contains("MainMenu(Clone)/Root/Name] Alice", shows[1]);
                Assert.Contains("Root/Title] 【点击更换称号】", shows[1]);
                Assert.Contains("MyPage/Level] 等级：22", shows[2]);
                Assert.Contains("MyPage/Exp] 30/100", shows[2]);
                Assert.Contains("MyPage/Hometown] 广东-深圳", shows[2]);
                Assert.Contains("MyPage/Birthday] 2000-2-29", shows[2]);
                Assert.Contains("MyPage/Achieve1] 初来乍到", shows[2]);
                // Showing the page again lists the achievement once (the list is rebuilt).
                Assert.DoesNotContain("MyPage/Achieve2]", shows[3]);
            }
        }

        [Fact]
        public void HomeFromTheMenuLeavesAnotherHouse()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Account bob = run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2);
                // Alice last was in Bob's house.
                Account alice = run.Server.World.FindAccount("alice");
                // Copying the other account's scene ID and owner starts this session in a house
                // that belongs to someone else.
                alice.Character.nSceneID = bob.Character.nSceneID;
                alice.Character.strScenePossession = "Bob";
                string output = run.Play(Menu("click MenuHome", "wait 5"));
                // IndexOf returns -1 for missing text, so the check fails if the second level
                // never loads, and it also fails if that level loads before the first.
                Assert.True(output.IndexOf("level HomeGirl_001") > output.IndexOf("level HomeMan_001"));
                // The owner field must switch back to the player's own name once the Home button
                // is used.
                Assert.Equal("Alice", alice.Character.strScenePossession);
            }
        }

        [Fact]
        public void ANewPhotoIsUploadedAndBecomesMyPicture()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                string output = run.Play(Menu("click MenuMyPage", "click MenuPhoto", "wait 0.5", "show", "click Root/OK", "wait 1"));
                Assert.Contains("Root/Text] 请摘下眼镜，拍照或选择想要上传的头像", output);
                // The URL is read straight from the server-side character, so the upload must have
                // reached the server within the final one-second wait.
                string url = alice.Character.strImageUrl;
                Assert.StartsWith(run.Media.BaseAddress + "media/uploadsimage/", url);
                using (HttpClient http = new HttpClient())
                {
                    // Fetching the URL proves that the media service stores real bytes at that
                    // address, not only that a string of the right form was saved.
                    Assert.NotEmpty(http.GetByteArrayAsync(url).Result);
                }
            }
        }

        [Fact]
        public void MyMoodNoteIsFetchedAndPlayed()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // The GUID in its "N" format (32 hex digits without dashes) gives each run its own
                // temporary file.
                string wav = Path.Combine(Path.GetTempPath(), "mood-" + Guid.NewGuid().ToString("N") + ".wav");
                com.mojing.smgmedia.SmgCommon.WriteSilentWav(wav, 1f);
                using (HttpClient http = new HttpClient())
                {
                    // The trimmed response body of the media upload becomes the account's mood URL
                    // before play starts, so the client must fetch the note from the server.
                    alice.FeelingUrl = http.PostAsync(run.Media.BaseAddress + "media/media.php?name=mood.wav", new ByteArrayContent(File.ReadAllBytes(wav))).Result.Content.ReadAsStringAsync().Result.Trim();
                }
                // The temporary file is deleted before play, so any sound the client plays must
                // come from the download.
                File.Delete(wav);
                string output = run.Play(Menu("click MenuMyPage", "click MenuMood", "wait 1"));
                Assert.Contains("=================DoDownload" + alice.FeelingUrl, output);
                Assert.Matches("=================StartPlay.*mood\\.wav", output);
            }
        }

        [Fact]
        public void MyMoodNoteIsRecordedAndHeardBack()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // Only one show is in the script, so shows[1] also holds everything printed after
                // it, including the later download and playback.
                string[] shows = Shows(run.Play(Menu("click MenuMyPage", "wait 0.5", "key Return", "wait 1", "show", "key K", "wait 1",
                    "click MenuMood", "wait 1")));
                Assert.Contains("MyPage/Recording] 录音中，松开发送", shows[1]);
                // The recorded note goes to the "uploads" path, while photos in the photo test go
                // to "uploadsimage".
                Assert.StartsWith(run.Media.BaseAddress + "media/uploads/", alice.FeelingUrl);
                Assert.Contains("=================DoDownload" + alice.FeelingUrl, shows[1]);
                Assert.Contains("=================StartPlay", shows[1]);
            }
        }

        [Fact]
        public void AnotherPlayersCardShowsTheirProfileAndCloses()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                Account bob = run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 2);
                bob.Address = "四川-成都";
                bob.Level = 5;
                bob.Character.strTitle = "交际花";
                bob.Achieved[2] = 200;
                // Typed on the console server.
                string said = null;
                // The push runs the console command that the server's console would run once the
                // session reaches the house, and it keeps the command's reply for the first
                // assertion.
                string output = PlayPushing(run, s => said = GameServer.Program.Command(s, "card Alice Bob"),
                    EnterGameTests.InHouse("alice", "pw", "wait 0.5", "show", "key L", "wait 0.5", "show"));
                Assert.Equal("card sent", said);
                // shows[1] is the card pushed to the client, and shows[2] follows the L key, after
                // which no part of the card may remain.
                string[] shows = Shows(output);
                Assert.Contains("OtherPlayerInfo(Clone)/Root/Name] Bob", shows[1]);
                Assert.Contains("OtherPlayerInfo(Clone)/Root/Title] 交际花", shows[1]);
                Assert.Contains("OtherPlayerInfo(Clone)/Root/Level] 等级：5", shows[1]);
                Assert.Contains("OtherPlayerInfo(Clone)/Root/Hometown] 四川-成都", shows[1]);
                // Entry 2 of the achievement list, set above, is expected in the card's first
                // achievement slot.
                Assert.Contains("OtherPlayerInfo(Clone)/Root/Achieve1] 社交达人", shows[1]);
                Assert.DoesNotContain("OtherPlayerInfo(Clone)", shows[2]);
            }
        }

        [Fact]
        public void TheHometownIsPickedFromTheServersListsAndKept()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // The arrow keys move between the two picker columns and change their values
                // before the first show; Return then confirms, and reopening the picker leads to
                // the third show.
                string[] shows = Shows(run.Play(Menu("click MenuMyPage", "click MenuHometown", "wait 0.5", "key DownArrow", "key RightArrow", "key UpArrow", "show",
                    "key Return", "wait 0.5", "show", "click MenuHometown", "wait 0.5", "show")));
                Assert.Contains("obj1/Current] 上海", shows[1]);
                Assert.Contains("obj2/Current] 浦东", shows[1]);
                Assert.Contains("MyPage/Hometown] 上海-浦东", shows[2]);
                // After Return, no object named after the hometown picker may remain on screen.
                Assert.DoesNotContain("SelectHome", shows[2]);
                // The second time the picker opens at once, on the kept hometown.
                Assert.Contains("obj2/Current] 浦东", shows[3]);
                Assert.Equal("上海-浦东", alice.Address);
            }
        }

        [Fact]
        public void AHeldTitleIsWornAndShownOnTheMenu()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                alice.Achieved[1] = 100;
                // shows[1] is the title list after one step down, and shows[2] is the menu after
                // Return has put the title on.
                string[] shows = Shows(run.Play(Menu("click MenuTitle", "wait 0.5", "key DownArrow", "wait 0.5", "show", "key Return", "wait 0.5", "show")));
                Assert.Contains("Unit2/Button/Title] 新人", shows[1]);
                Assert.Contains("MainMenu(Clone)/Root/Title] 【新人】", shows[2]);
                Assert.Equal("新人", alice.Character.strTitle);
            }
        }

        [Fact]
        public void TheBirthdayIsSentAndTheAgeComesBack()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // Down, then Right and Up twice, leaves the year, month and day columns at the
                // values checked in shows[1]; the final Up arrow comes after the picker has
                // closed.
                string[] shows = Shows(run.Play(Menu("click MenuMyPage", "click MenuBirthday", "wait 0.5", "key DownArrow", "key RightArrow", "key UpArrow",
                    "key RightArrow", "key UpArrow", "show", "click BirthdayOK", "wait 0.5", "show", "key UpArrow", "wait 0.5")));
                Assert.Contains("obj1/Current] 1991", shows[1]);
                Assert.Contains("obj2/Current] 12", shows[1]);
                Assert.Contains("obj3/Previous] 30", shows[1]);
                Assert.Contains("obj3/Current] 31", shows[1]);
                // The account stores the birthday as unsigned numbers, so the expected values
                // carry the u suffix.
                Assert.Equal(1991u, alice.Year);
                Assert.Equal(12u, alice.Month);
                Assert.Equal(31u, alice.Day);
                Assert.Contains("MyPage/Birthday] 1991-12-31", shows[2]);
                // The expected age comes from the same AgeOn method the server uses, so the check
                // shows that the server's value reaches the page, not how it is computed.
                Assert.Contains("MyPage/Age] " + alice.AgeOn(DateTime.Today), shows[2]);
                // The closed picker no longer takes the arrow keys.
                Assert.DoesNotContain("Exception", shows[2]);
            }
        }

        [Fact]
        public void ADayPastTheNewMonthsEndBecomesItsLastDay()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // The keys push the day to its top value of 31 and then move to a shorter month;
                // the day must then drop to that month's last day, here 28 in month 2, both on
                // screen and on the account.
                string[] shows = Shows(run.Play(Menu("click MenuMyPage", "click MenuBirthday", "wait 0.5", "key RightArrow", "key RightArrow",
                    "key UpArrow", "key LeftArrow", "key DownArrow", "show", "click BirthdayOK", "wait 0.5")));
                Assert.Contains("obj2/Current] 2", shows[1]);
                Assert.Contains("obj3/Current] 28", shows[1]);
                Assert.Equal(2u, alice.Month);
                Assert.Equal(28u, alice.Day);
            }
        }

        [Fact]
        public void OptionsAreKeptInThePlayersPrefs()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // The volume buttons and the camera and download toggles are clicked once each
                // before the resource pack page opens.
                string output = run.Play(Menu("click MenuOptions", "wait 0.5", "click SoundUp", "click MusicDown", "click MusicDown", "click Headset3", "click WifiDownload",
                    "click ResourcePacks", "wait 0.5", "show"));
                // The client writes its settings to a text file in the player folder, one line per
                // key, with a type letter, the key and the value separated by tabs.
                string prefs = File.ReadAllText(Path.Combine(run.PlayerFolder, "PlayerPrefs.txt"));
                // The last argument makes the comparison round to three decimal places, so
                // floating-point noise in the saved volume does not fail the test.
                Assert.Equal(0.4, Pref(prefs, "f\tPlayerSetting_SoundVolume"), 3);
                Assert.Equal(0.1, Pref(prefs, "f\tPlayerSetting_MusicVolume"), 3);
                Assert.Contains("i\tPlayerSetting_CameraType\t3", prefs);
                Assert.Contains("i\tPlayerSetting_AutoDownloadWithWifi\t0", prefs);
                // No pack is offered for download, so each shows as done.
                Assert.Contains("DownloadOptions(Clone)/Root/Sprite_1/LabelAction] 完成", output);
                Assert.Contains("DownloadOptions(Clone)/Root/Sprite_2/LabelAction] 完成", output);
            }
        }

        [Fact]
        public void AResourcePackDownloadsWithItsProgressShown()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // Switching on download mode before play makes resource bundles come from the
                // download service instead of local files.
                EnterGameTests.DownloadMode(run);
                // Wi-Fi auto download off, so the pack waits for the player.
                Directory.CreateDirectory(run.PlayerFolder);
                // The settings file is written before play starts, so the client reads Wi-Fi auto
                // download as off and leaves the pack waiting for the player.
                File.WriteAllText(Path.Combine(run.PlayerFolder, "PlayerPrefs.txt"), "i\tPlayerSetting_AutoDownloadWithWifi\t0\n");
                // The first two-second wait lets the house's own bundle arrive before the pack
                // page is read, which is why progress starts one bundle in.
                string[] shows = Shows(run.Play(EnterGameTests.InHouse("alice", "pw", "wait 2", "key J", "wait 0.5", "click MenuOptions", "wait 0.5", "click ResourcePacks", "wait 0.5", "show",
                    "click DownloadOptions(Clone)/Root/Sprite_1", "wait 1.5", "show", "wait 5", "show")));
                // The scene pack: three bundles of 2 MB, the house's fetched on entering it.
                Assert.Contains("DownloadOptions(Clone)/Root/Sprite_1/State1] 6M", shows[1]);
                Assert.Contains("DownloadOptions(Clone)/Root/Sprite_1/LabelAction] 下载", shows[1]);
                // One of three 2 MB bundles is already on disk, so 2/6 gives 33% with the fraction
                // dropped, and the info label shows 2.00M of 6M.
                Assert.Contains("DownloadOptions(Clone)/Root/Sprite_1/State2/LabelProgress] 33%", shows[2]);
                Assert.Contains("DownloadOptions(Clone)/Root/Sprite_1/State2/LabelInfo] 2.00M/6M", shows[2]);
                Assert.Contains("DownloadOptions(Clone)/Root/Sprite_1/LabelAction] 暂停", shows[2]);
                Assert.Contains("DownloadOptions(Clone)/Root/Sprite_1/LabelAction] 完成", shows[3]);
                // The finished pack must leave its scene bundle file in the player folder.
                Assert.True(File.Exists(Path.Combine(run.PlayerFolder, "GC_ZhuChangJing.scenebundle")));
            }
        }

        static double Pref(string prefs, string key)
        {
            // The key is used as a regex pattern, and the capture takes the rest of that line
            // because '.' stops at a newline. The invariant culture makes "0.4" parse the same
            // under any locale, and a missing key leaves an empty capture, which makes Parse throw
            // a FormatException.
            return double.Parse(Regex.Match(prefs, key + "\t(.*)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// In the dressing room (its door is on the left in the house) Alice wears face Item1
        /// (tou-000) and can put on Item2 (tou-001), and the menu opens over it. A click on a face of
        /// the menu's preview finds the face only while the preview wears it.
        /// </summary>
        [Fact]
        public void ThePreviewWearsTheFaceChangedBackTo()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // Appending "0" or "1" to this path gives the preview's two face objects, tou-000
                // and tou-001.
                string face = "MainMenu(Clone)/Root/Preview/jszjgirl001/jszjgirl001_tou-00";
                // The left and W key holds walk into the dressing room. Splitting at the Item1
                // click divides the output into the part where Item2 is worn and the part after
                // Item1 has been put back on.
                string[] parts = run.Play(EnterGameTests.InHouse("alice", "pw", "key LeftArrow 1.167", "key W 1.333", "wait 5",
                    "key J", "wait 0.5", "key J", "click Item2", "wait 1", "key J", "wait 0.5", "click " + face + "1",
                    "key J", "click Item1", "wait 1", "key J", "wait 0.5", "click " + face + "0", "click " + face + "1")).Split("> click Item1");
                // While Item2 is worn, the click on the tou-001 face of the preview must succeed.
                Assert.DoesNotContain("cannot click " + face, parts[0]);
                Assert.DoesNotContain("cannot click " + face + "0", parts[1]);
                // After the change back, only the tou-000 face can be clicked, so the preview must
                // have swapped its face object, not just added one.
                Assert.Contains("cannot click " + face + "1", parts[1]);
            }
        }

        [Fact]
        public void NoticesShowAndHideThemselves()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // A mail already marked read sits in the inbox before play, so the award should
                // arrive as a second, newer item.
                run.Server.World.AddMail(alice, "2", "通知", string.Empty, null).Read = true;
                // Typed on the console server: a notice to everyone, an award to Alice.
                string[] shows = Shows(PlayPushing(run, s =>
                    {
                        GameServer.Program.Command(s, "notice 今晚八点广场有活动");
                        GameServer.Program.Command(s, "award Alice 小红花 icon_item_001");
                    },
                    EnterGameTests.InHouse("alice", "pw", "wait 0.5", "show", "wait 7", "show", "key J", "wait 0.5", "show",
                        "click MenuMail", "wait 1", "show")));
                Assert.Contains("GetSystemMessage(Clone)/Root/Notice] 今晚八点广场有活动", shows[1]);
                Assert.Contains("GetItem(Clone)/Root/ItemName] 小红花", shows[1]);
                Assert.Contains("GetMessage(Clone)/Root/MailTitle] 系统奖励", shows[1]);
                // After the seven-second wait, all three popups must have closed without any
                // input.
                Assert.DoesNotContain("GetSystemMessage(Clone)", shows[2]);
                Assert.DoesNotContain("GetItem(Clone)", shows[2]);
                Assert.DoesNotContain("GetMessage(Clone)", shows[2]);
                // The new mail is marked on the menu, which still takes the keys.
                Assert.Contains("MainPage/NewMail] 新邮件", shows[3]);
                // The award is the newest mail of the inbox, beside the one read before.
                Assert.Contains("Root/Page] (1/1)", shows[4]);
                Assert.Contains("Item1/Info/Text] 系统奖励", shows[4]);
                Assert.Contains("Item2/Info/Text] 通知", shows[4]);
            }
        }
    }

    /// <summary>
    /// The tests in this collection change the static PlayerLoop and the Application paths, so
    /// parallel runs are switched off to keep them from clashing.
    /// </summary>
    [CollectionDefinition("ResetScreen", DisableParallelization = true)]
    public class ResetScreenCollection
    {
    }

    /// <summary>
    /// Recentring the view (UI_ResetScreen), opened by the cinema controls' UIEvent_ResetScreen
    /// button: the button, the player rig and the screen are created in this process as the cinema
    /// holds them, with the game controller of the first scene; the frames are stepped here.
    /// </summary>
    [Collection("ResetScreen")]
    public class ResetScreenTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a reset loop and
        /// from asset paths under the game root.
        /// </summary>
        public ResetScreenTests()
        {
            PlayerLoop.Reset();
            Application.dataPath = Path.Combine(GameRun.Root, "Assets");
            Application.streamingAssetsPath = Path.Combine(GameRun.Root, "Assets", "StreamingAssets");
        }

        /// <summary>
        /// Clearing the static paths and the loop after each test keeps this state from leaking
        /// into the next test.
        /// </summary>
        public void Dispose()
        {
            PlayerLoop.Reset();
            Application.dataPath = null;
            Application.streamingAssetsPath = null;
        }

        /// <summary>
        /// Makes an object carrying the given tag, under an optional parent, so that components
        /// looking objects up by tag can find it.
        /// </summary>
        static GameObject Tagged(string name, string tag, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            go.tag = tag;
            go.transform.parent = parent;
            return go;
        }

        [Fact]
        public void TheViewIsRecentredAfterTheCountdown()
        {
            GameObject controller = Tagged("GameController", "GameController");
            controller.AddComponent<GarviTor.UI.UIController>();
            // The UI camera sits under an object tagged as the main camera, so both lookups used
            // during the recentring can succeed.
            Tagged("UICamera", "Untagged", Tagged("MainCamera", "MainCamera").transform).AddComponent<UICamera>();
            GameObject player = Tagged("Player", "Player");
            GameObject head = Tagged("Head", "Head", player.transform);
            GameObject uiPos = Tagged("UIPos", "UIPos", head.transform);
            // The head controller receives its UI anchor directly, because no scene loading wires
            // it up here.
            head.AddComponent<HeadController>().uiPos = uiPos.transform;
            GameObject screen = Tagged("Screen", "Screen");
            GameObject controls = new GameObject("CinemaControls");
            GameObject button = new GameObject("ResetButton");
            button.AddComponent<GarviTor.UI.UIEvent_ResetScreen>().m_gCtrlUI = controls;
            // The head starts at 90 degrees of yaw relative to the player, with its pitch set to
            // 30.
            head.transform.localEulerAngles = new Vector3(30, 90, 0);
            // One frame lets the new components run their start-up code before the click.
            PlayerLoop.Step(1f / 30f);

            UICamera.Notify(button, "OnClick", null);
            // Forty-five frames at 1/30 s each add up to 1.5 s of countdown, at which point the
            // label reads 4 and the cinema controls are hidden.
            for (int i = 0; i < 45; i++)
            {
                PlayerLoop.Step(1f / 30f);
            }
            UILabel count = GameObject.Find("Count").GetComponent<UILabel>();
            Assert.Equal("4", count.text);
            Assert.False(controls.activeSelf);
            // A further 120 frames, or 4 s, carry the countdown to its end and let the recentring
            // take place.
            for (int i = 0; i < 120; i++)
            {
                PlayerLoop.Step(1f / 30f);
            }
            // The player turns so that the head faces the direction kept before (0), and the screen
            // takes the head's pitch, looking down giving the lowest screen pitch.
            Assert.Equal(270f, player.transform.eulerAngles.y, 2);
            Assert.Equal(0f, head.transform.eulerAngles.y, 2);
            Assert.Equal(359f, screen.transform.localEulerAngles.x, 2);
            Assert.Null(GameObject.Find("Count"));
            // The loop collects exceptions instead of throwing them, so this check is what catches
            // errors raised inside stepped frames.
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ThePlayerRecentresAtOnceAndOnlyOnce()
        {
            GameObject controller = Tagged("GameController", "GameController");
            controller.AddComponent<GarviTor.UI.UIController>();
            Tagged("UICamera", "Untagged", Tagged("MainCamera", "MainCamera").transform).AddComponent<UICamera>();
            GameObject player = Tagged("Player", "Player");
            GameObject head = Tagged("Head", "Head", player.transform);
            GameObject uiPos = Tagged("UIPos", "UIPos", head.transform);
            head.AddComponent<HeadController>().uiPos = uiPos.transform;
            GameObject screen = Tagged("Screen", "Screen");
            GameObject button = new GameObject("ResetButton");
            button.AddComponent<GarviTor.UI.UIEvent_ResetScreen>().m_gCtrlUI = new GameObject("CinemaControls");
            // A pitch of 300 on the head is kept here so it can be compared with the screen pitch
            // after the immediate recentring.
            head.transform.localEulerAngles = new Vector3(300, 90, 0);
            PlayerLoop.Step(1f / 30f);
            // The private static cursor counter is read by reflection to check that the
            // countdown's cursor hiding is undone.
            System.Reflection.FieldInfo cursorCount = typeof(GarviTor.RayCast).GetField("showCursorCount",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            object cursorsBefore = cursorCount.GetValue(null);

            UICamera.Notify(button, "OnClick", null);
            PlayerLoop.Step(1f / 30f);
            // The ResetNow button, created by the countdown, recentres straight away without
            // waiting for the count to end.
            UICamera.Notify(GameObject.Find("ResetNow"), "OnClick", null);
            // The head's local yaw is 90, so the player yaw of 270 again puts the head at world
            // yaw 0, and the screen takes the head's pitch of 300.
            Assert.Equal(270f, player.transform.eulerAngles.y, 2);
            Assert.Equal(300f, screen.transform.localEulerAngles.x, 2);
            // Turning the head to 45 degrees afterwards, followed by 180 frames (6 s), checks that
            // no second recentring follows from the countdown that has already been cut short.
            head.transform.localEulerAngles = new Vector3(300, 45, 0);
            for (int i = 0; i < 180; i++)
            {
                PlayerLoop.Step(1f / 30f);
            }
            Assert.Equal(270f, player.transform.eulerAngles.y, 2);
            // The cursor hidden for the countdown is shown again.
            Assert.Equal(cursorsBefore, cursorCount.GetValue(null));
            Assert.Empty(PlayerLoop.exceptions);
        }
    }
}
