using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Task = System.Threading.Tasks.Task;
using GarviTor.Common;
using GarviTor.GameServer;
using GarviTor.Manager;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// Being in the world -- walking, the Menu and Back keys, the square's treasure chests,
    /// the daily-task board of the house.
    /// </summary>
    public class WorldTests
    {
        // "wait 3" more: the first-login achievement popup holds the player (UI state) for a while.
        static string[] InWorld(string account, params string[] then)
        {
            return EnterGameTests.InHouse(account, "pw", new[] { "wait 3" }.Concat(then).ToArray());
        }

        // A character who left the game in the square at (x, 0, z), facing +z.
        static Account InSquare(GameRun run, string account, string name, float x, float z)
        {
            Account a = run.Server.World.AddAccountWithCharacter(account, "pw", name, 1);
            a.Character.nSceneID = (uint)GameSceneType.SquareMainCity;
            a.Character.strScenePossession = string.Empty;
            a.Character.bResetPos = false;
            a.Character.fPosX = x;
            a.Character.fPosZ = z;
            return a;
        }

        static string[] Shows(string output)
        {
            return output.Split("> show");
        }

        [Fact]
        public void WalkingForwardIsSentToTheServer()
        {
            using (GameRun run = new GameRun())
            {
                CharacterInfo c = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1).Character;
                run.Play(InWorld("alice", "key UpArrow 1", "wait 2"));
                // The house's spawn point is the origin, facing +z; the last sync carried the place.
                Assert.True(c.fPosZ > 0.5f && System.Math.Abs(c.fPosX) < 0.1f, "at " + c.fPosX + " " + c.fPosZ);
                Assert.False(c.bResetPos);
            }
        }

        [Fact]
        public void MenuOpensTheMainMenuAndBackAsksToQuit()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                string[] shows = Shows(run.Play(InWorld("alice", "key J", "wait 1", "show", "key L", "wait 1", "show",
                    "key L", "wait 1", "show", "click Root/OK", "wait 1", "show")));
                Assert.Contains("MainMenu(Clone)/Root/Name] Alice", shows[1]);
                // Back first closes the open menu, then (nothing open) asks to quit; OK quits.
                Assert.DoesNotContain("MainMenu(Clone)", shows[2]);
                Assert.DoesNotContain("现在退出游戏么", shows[2]);
                Assert.Contains("现在退出游戏么？", shows[3]);
                Assert.Equal(4, shows.Length);
            }
        }

        [Fact]
        public void WalkingIntoAChestOfTheSquareOpensItForMoney()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = InSquare(run, "alice", "Alice", 15, -2);
                string[] shows = Shows(run.Play(InWorld("alice", "show", "key UpArrow 0.5", "wait 5", "show")));
                Assert.Equal(3, shows[1].Split("Gift(Clone)/Label] 宝箱").Length - 1);
                Assert.Equal(2, shows[2].Split("Gift(Clone)/Label] 宝箱").Length - 1);
                Assert.Equal(run.Server.World.Data.StartMoney + World.ActiveBoxMoney, alice.Money);
                // The rise floats up in front of the player.
                Assert.Contains("FloatingText(Clone)/Text] +10", shows[2]);
                Assert.Contains(0, run.Server.World.OpenedBoxes(World.PublicSceneKey((uint)GameSceneType.SquareMainCity)));
            }
        }

        [Fact]
        public void AnOpenedChestGoesForEveryoneAndStaysOpened()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = InSquare(run, "alice", "Alice", 15, -2);
                Account bob = InSquare(run, "bob", "Bob", 15, 10);
                System.Threading.Tasks.Task<string> watching = Task.Run(() => run.Play(InWorld("bob", "show", "wait 25", "show")));
                SpinWait.SpinUntil(() => InScene(run, "bob") || watching.IsCompleted, 60000);
                // Alice opens chest 0; walking through its place again gives nothing more.
                run.Play(InWorld("alice", "key UpArrow 0.5", "wait 3", "key DownArrow 0.5", "wait 1", "key UpArrow 0.5", "wait 3"));
                string[] shows = Shows(watching.Result);
                Assert.Equal(3, shows[1].Split("Gift(Clone)/Label] 宝箱").Length - 1);
                Assert.Equal(2, shows[2].Split("Gift(Clone)/Label] 宝箱").Length - 1);
                Assert.Equal(run.Server.World.Data.StartMoney + World.ActiveBoxMoney, alice.Money);
                Assert.Equal(run.Server.World.Data.StartMoney, bob.Money);
                // A later visit finds the two left.
                Assert.Equal(2, Shows(run.Play(InWorld("alice", "show")))[1].Split("Gift(Clone)/Label] 宝箱").Length - 1);
            }
        }

        [Fact]
        public void TwoStartsElevatorsCarryTheirPlayersUpAtTheSameMarksAndDownBetween()
        {
            using (GameRun run = new GameRun())
            {
                // Each stands in the cabin of his own start's elevator: it goes up (3 s) at the next
                // 30-second mark of server time, waits 5 s, comes down (3 s) and goes up again at
                // the following mark. Bob starts once Alice is in the square.
                Account[] riders = { InSquare(run, "alice", "Alice", -15, 0), InSquare(run, "bob", "Bob", -15, 0.5f) };
                using (GameRun.Game alice = run.Start())
                {
                    alice.Type(InWorld("alice"));
                    alice.Until(() => InScene(run, "alice"));
                    using (GameRun.Game bob = run.Start())
                    {
                        bob.Type(InWorld("bob"));
                        bob.Until(() => InScene(run, "bob"));
                        // The server's clock when each is seen leaving the ground, twice, and the
                        // height of the first ride.
                        List<double>[] rises = { new List<double>(), new List<double>() };
                        bool[] up = riders.Select(r => r.Character.fPosY > 0.1f).ToArray();
                        float[] top = { 0, 0 };
                        bob.Until(() =>
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                float y = riders[i].Character.fPosY;
                                if (y > 0.1f && !up[i])
                                {
                                    rises[i].Add(System.DateTime.Now.Ticks / (double)System.TimeSpan.TicksPerSecond);
                                }
                                up[i] = y > 0.1f;
                                if (rises[i].Count == 1)
                                {
                                    top[i] = System.Math.Max(top[i], y);
                                }
                            }
                            return rises[0].Count == 2 && rises[1].Count == 2;
                        });
                        // The client keeps server time in whole seconds and its countdown starts within
                        // one: a rise is seen up to 2 s after the mark, and a sync later. Both starts'
                        // rises are at the same marks, the second a mark after the first.
                        string seen = string.Join(" ", rises.SelectMany(r => r).Select(t => (t % 60).ToString("0.0")));
                        Assert.True(rises.SelectMany(r => r).All(t => t % 30 < 3.5), seen);
                        Assert.True((long)(rises[0][0] / 30) == (long)(rises[1][0] / 30), seen);
                        Assert.True((long)(rises[0][1] / 30) == (long)(rises[1][1] / 30), seen);
                        Assert.True((long)(rises[0][1] / 30) == (long)(rises[0][0] / 30) + 1, seen);
                        Assert.True(top.All(y => y > 4.9f), string.Join(" ", top));
                    }
                }
            }
        }

        [Fact]
        public void AnotherPlayerArrivesIsNamedOnGazeIsGreetedAndLeaves()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = InSquare(run, "alice", "Alice", 20, 0);
                InSquare(run, "bob", "Bob", 20, 4);
                // Yesterday's five greetings, nine in all so far.
                alice.DailyTaskNames[World.GreetTaskID] = new List<string> { "C1", "C2", "C3", "C4", "C5" };
                alice.DailyTaskDay = System.DateTime.Today.AddDays(-1);
                alice.AchieveProgress[2] = 9;
                // Bob, four steps ahead of Alice, is there first, steps forward a little later on, and goes.
                System.Threading.Tasks.Task<string> bob = Task.Run(() => run.Play(InWorld("bob", "wait 12", "key UpArrow 0.167", "wait 4")));
                SpinWait.SpinUntil(() => InScene(run, "bob") || bob.IsCompleted, 60000);
                string output = run.Play(InWorld("alice", "wait 2", "show", "key K", "wait 2", "key K", "wait 1", "show", "wait 10", "show"));
                bob.Wait();
                string[] shows = Shows(output);
                Assert.Contains("/Bob/StatusBar(Clone)/NameUI/Name] Bob", shows[1]);
                // Once the greeting is answered, OK again opens Bob's board.
                Assert.Contains("ViewBoard(Clone)/Root/Buttons/AddFriend] 加为好友", shows[2]);
                // The greeting counts for the daily task; Bob's step reaches Alice's copy of him.
                Assert.Equal(new[] { "Bob" }, alice.DailyTaskNames[World.GreetTaskID]);
                // Today's first greeting is the social medal's tenth.
                Assert.True(alice.Achieved.ContainsKey(2));
                Assert.Contains("SYNC! speed:4", output);
                Assert.DoesNotContain("/Bob/", shows[3]);
            }
        }

        [Fact]
        public void TheMaidGreetsHerOwnerAndVisitorsWithTheirLines()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("bob", "pw", "Bob", 1);
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // The maid stands ahead-right of the spawn point.
                string[] look = { "key RightArrow 0.167", "wait 1", "show" };
                string own = Shows(run.Play(InWorld("alice", look)))[1];
                Assert.True(own.Contains("MaidUI(Clone)/Mask/Text] 主人，欢迎回家！") || own.Contains("MaidUI(Clone)/Mask/Text] 主人，今天过得好吗？"), own);
                alice.Character.nSceneID = (uint)GameSceneType.HomeGirl1;
                alice.Character.strScenePossession = "bob";
                string visit = Shows(run.Play(InWorld("alice", look)))[1];
                Assert.True(visit.Contains("MaidUI(Clone)/Mask/Text] 欢迎光临！") || visit.Contains("MaidUI(Clone)/Mask/Text] 我家主人不在哦。"), visit);
            }
        }

        // A held Left/Right turns 80 degrees a second: 1.133 s faces the house's task board on the right.
        const string FaceTheBoard = "key RightArrow 1.133";

        [Fact]
        public void TheHouseBoardClaimsTheDailyTaskForThisHouse()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                string[] shows = Shows(run.Play(InWorld("alice", "show", FaceTheBoard, "key K", "wait 2", "show")));
                Assert.Contains("DailyTask/Board/Name] 寻宝", shows[1]);
                Assert.DoesNotContain("DailyTask/Board", shows[2]);
                Assert.Equal(new[] { "alice" }, alice.DailyTaskNames[1]);
            }
        }

        [Fact]
        public void ARefusedClaimStaysShownAndAClaimedBoardIsHidden()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // Claimed here meanwhile (another device): the server refuses this claim.
                string[] shows = Shows(PlayPushing(run, "alice", w => alice.DailyTaskNames[1] = new List<string> { "alice" },
                    InWorld("alice", FaceTheBoard, "key K", "wait 2", "show")));
                // The server's answer (refused) came, and the board still offers the claim.
                Assert.Contains("服务器确认日常任务", shows[0]);
                Assert.Contains("DailyTask/Board/Name] 寻宝", shows[1]);
                Assert.Single(alice.DailyTaskNames[1]);
                // Next time the task list says so and the board is not shown.
                Assert.DoesNotContain("DailyTask/Board", Shows(run.Play(InWorld("alice", "show")))[1]);
            }
        }

        [Fact]
        public void GazingAtAButtonOfAVRViewClicksItAfterItsTime()
        {
            using (GameRun run = new GameRun())
            {
                // In the cinema hall the controls' "reset view" opens the recentring view in VR mode;
                // its button is in the middle of the view, where the head looks.
                run.Server.World.MediaAddress = run.Media.BaseAddress;
                InSquare(run, "alice", "Alice", 9, -0.5f);
                string output = run.Play("type UserName alice", "type Password pw", "click Login/Panel/OK", "wait 10",
                    "click BuyTicket", "wait 8", "key L", "wait 0.5", "click ResetView", "wait 1", "show", "wait 2", "show");
                string[] shows = Shows(output);
                // Open after 1 s; clicked by the gaze after about 2 s, before its own 5 s countdown ends.
                Assert.Contains("ResetNow] 立即校正", shows[1]);
                Assert.DoesNotContain("立即校正", shows[2]);
            }
        }

        // Plays the lines; once the account is in a scene, changes the server's world.
        static string PlayPushing(GameRun run, string account, System.Action<World> push, params string[] lines)
        {
            System.Threading.Tasks.Task<string> play = Task.Run(() => run.Play(lines));
            SpinWait.SpinUntil(() => InScene(run, account) || play.IsCompleted, 60000);
            lock (run.Server.World)
            {
                push(run.Server.World);
            }
            return play.Result;
        }

        static bool InScene(GameRun run, string account)
        {
            lock (run.Server.World)
            {
                ClientSession session = run.Server.World.FindAccount(account).Session;
                return session != null && session.Scene != null;
            }
        }
    }

    /// <summary>
    /// Fewer models when the frame rate drops (realTime.CalcuateFPS, fpscontroldata.xml): the game
    /// loop, the player and his head camera are created in this process as a level holds them; the
    /// frames are stepped here, as long as a slow device takes (the start's frames are all 1/30 s).
    /// </summary>
    [Collection("ResetScreen")]
    public class FrameRateTests : System.IDisposable
    {
        public FrameRateTests()
        {
            UnityEngine.PlayerLoop.Reset();
            UnityEngine.Application.dataPath = System.IO.Path.Combine(GameRun.Root, "Assets");
            UnityEngine.Application.streamingAssetsPath = System.IO.Path.Combine(GameRun.Root, "Assets", "StreamingAssets");
        }

        public void Dispose()
        {
            UnityEngine.PlayerLoop.Reset();
            UnityEngine.Application.dataPath = null;
            UnityEngine.Application.streamingAssetsPath = null;
        }

        static UnityEngine.GameObject Child(string name, UnityEngine.GameObject parent, string tag = "Untagged")
        {
            UnityEngine.GameObject go = new UnityEngine.GameObject(name);
            go.tag = tag;
            go.transform.parent = parent == null ? null : parent.transform;
            return go;
        }

        [Fact]
        public void AtTenFramesASecondOnlyTheFiveNearestDummiesBecomeModels()
        {
            // The game controller of the first scene, and the table as the game loads it at its start
            // (the game may have been made by an earlier test with other paths).
            Child("GameController", null, "GameController");
            Game.Instance().TableManager.getLimitTable.Load();
            Child("GameLoop", null).AddComponent<realTime>();
            UnityEngine.GameObject head = Child("Head", Child("Player", null, "Player"), "Head");
            Child("Main Camera Left", Child("Main Camera", head)).AddComponent<UnityEngine.Camera>();
            // Eight others shown as dummies (as NormalScene adds them), 1 to 8 units ahead.
            CharacterManager characters = Game.Instance().CharacterManager;
            List<string> models = new List<string>();
            CharacterManager.Delegate_RefreshNpcShow asked = (info, model) => { if (model) models.Add(info.strCharacterName); };
            characters.EvnOnRefreshNpcShow += asked;
            try
            {
                for (int i = 1; i <= 8; i++)
                {
                    UnityEngine.GameObject dummy = Child("Other" + i, null);
                    dummy.transform.position = new UnityEngine.Vector3(0, 0, i);
                    dummy.AddComponent<NpcShowState>().info.strCharacterName = "Other" + i;
                    characters.AddCharacter_Before_Load("Other" + i);
                    characters.AddCharacter("Other" + i, dummy);
                }
                for (int i = 0; i < 25; i++)
                {
                    UnityEngine.PlayerLoop.Step(0.1f);
                }
                // Below 15 frames a second the table's first row shows 5, the nearest.
                Assert.Equal(new[] { "Other1", "Other2", "Other3", "Other4", "Other5" }, models);
                Assert.Equal(NpcShow.NpcShow_Dummy, characters.GetCharacter("Other6").GetComponent<NpcShowState>().showState);
            }
            finally
            {
                characters.EvnOnRefreshNpcShow -= asked;
                for (int i = 1; i <= 8; i++)
                {
                    characters.DeleteCharacter("Other" + i);
                }
            }
        }
    }
}
