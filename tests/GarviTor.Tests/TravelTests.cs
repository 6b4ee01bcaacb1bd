/*
 * Tests each seed an account whose character stands in a chosen scene, play a scripted client
 * session against the server in GameRun, then check both the printed output and the account's
 * state afterwards. LogIn builds the command script and Player builds the account; Play must run
 * after Player, because the account has to exist before the script logs in. Most scripts press K
 * to open the holo map, step through it with the arrow keys, and press K again to confirm. The
 * "show" command is what puts the on-screen text into the output that the Contains asserts search.
 */
using System.Linq;
using GarviTor.GameServer;
using GarviTor.Manager;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// Travel with the holo map, portals and carnival doors, going home and visiting
    /// houses, and who the server shows where.
    /// </summary>
    public class TravelTests
    {
        /// <summary>
        /// Fills the login form with the given account and the fixed password "pw", clicks OK and
        /// waits 6, so the extra commands start only once login has had time to finish.
        /// </summary>
        static string[] LogIn(string account, params string[] then)
        {
            return new[] { "type UserName " + account, "type Password pw", "click Login/Panel/OK", "wait 6" }.Concat(then).ToArray();
        }

        /// <summary>
        /// A scene of 0 leaves the character wherever AddAccountWithCharacter put it; otherwise a
        /// null possession is stored as the empty string.
        /// </summary>
        static Account Player(GameRun run, string account, string name, uint scene = 0, string possession = null)
        {
            Account a = run.Server.World.AddAccountWithCharacter(account, "pw", name, 1);
            if (scene != 0)
            {
                a.Character.nSceneID = scene;
                a.Character.strScenePossession = possession ?? string.Empty;
            }
            return a;
        }

        [Fact]
        public void HoloMapTravelsToTheChosenSquare()
        {
            using (GameRun run = new GameRun())
            {
                // In the main city the carousel is home, cliff, kingdom gate, air island.
                Account alice = Player(run, "alice", "Alice", (uint)GameSceneType.SquareMainCity);
                // The first K opens the map on home, RightArrow moves one entry to the cliff, and
                // the second K confirms it.
                string output = run.Play(LogIn("alice", "key K", "wait 1", "key RightArrow", "wait 1", "show", "key K", "wait 5"));
                Assert.Contains("] 悬崖广场", output);
                Assert.Contains("level XuanYaGC", output);
                Assert.Equal((uint)GameSceneType.SquareCliff, alice.Character.nSceneID);
            }
        }

        [Fact]
        public void LockedSquareOpensOnlyWhenItsCostCanBePaid()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", (uint)GameSceneType.SquareMainCity);
                // Air island wants 1000 gold (alice has 100): OK does nothing. Kingdom gate wants
                // 500 money (alice has 1000): OK takes it, opens it and goes there.
                string output = run.Play(LogIn("alice", "key K", "wait 1", "key RightArrow", "key RightArrow", "key RightArrow",
                    "wait 1", "show", "key K", "wait 1", "key LeftArrow", "wait 1", "show", "key K", "wait 5"));
                // Both messages must appear: the first after OK on the third step right, the
                // second after stepping back left one.
                Assert.Contains("] 开启条件未达成", output);
                Assert.Contains("] 开启条件已达成,按OK键开启并进入场景", output);
                Assert.Equal((uint)GameSceneType.SquareKingdomGate, alice.Character.nSceneID);
                Assert.Contains("WangGuoDaMenGC", alice.OpenScenes);
                Assert.DoesNotContain("KongDaoGC", alice.OpenScenes);
                Assert.Equal(500, alice.Money);
                Assert.Equal(100, alice.Gold);
            }
        }

        [Fact]
        public void HoloMapHomeEntryGoesToTheOwnHouse()
        {
            using (GameRun run = new GameRun())
            {
                // In a square the carousel starts with the home entry.
                Account alice = Player(run, "alice", "Alice", (uint)GameSceneType.SquareMainCity);
                // No arrow key is pressed, so K confirms the first entry.
                string output = run.Play(LogIn("alice", "key K", "wait 1", "show", "key K", "wait 5"));
                Assert.Contains("] 我的家", output);
                Assert.Contains("level HomeGirl_001", output);
                Assert.Equal((uint)GameSceneType.HomeGirl1, alice.Character.nSceneID);
                // The house is tagged with Alice's own character name, which marks it as hers.
                Assert.Equal("Alice", alice.Character.strScenePossession);
            }
        }

        [Fact]
        public void PortalTakesThePlayerToItsScene()
        {
            using (GameRun run = new GameRun())
            {
                // The carnival hall's portal to the main city is behind the spawn area (turn 180 degrees).
                Account alice = Player(run, "alice", "Alice", (uint)GameSceneType.SquareCarnivalHall);
                // The D hold makes the turn described above and W walks into the portal; the
                // durations decide how far she turns and moves.
                run.Play(LogIn("alice", "key D 2.25", "key W 4", "wait 5"));
                Assert.Equal((uint)GameSceneType.SquareMainCity, alice.Character.nSceneID);
            }
        }

        [Fact]
        public void CarnivalDoorShowsItsGamesAndPayingEntersOne()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", (uint)GameSceneType.SquareCarnivalHall);
                // Walking forward 4 reaches the carnival door, "show" prints its game list, and
                // clicking Game2 pays and enters that game.
                string output = run.Play(LogIn("alice", "key W 4", "wait 1", "show", "click Game2", "wait 5"));
                Assert.Contains("] 夺命迷宫", output);
                Assert.Contains("] 困难: 四分钟内逃出迷宫", output);
                // Starting from the 1000 money the account is seeded with, 800 left means this
                // entry cost 200.
                Assert.Equal(800, alice.Money);
                Assert.Equal((uint)GameSceneType.GameMazeRunNormal, alice.Character.nSceneID);
            }
        }

        [Fact]
        public void CarnivalGameRefusedWithoutMoney()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, "alice", "Alice", (uint)GameSceneType.SquareCarnivalHall);
                // 150 is below that price, so the click is refused and neither the money nor the
                // scene changes.
                alice.Money = 150;
                string output = run.Play(LogIn("alice", "key W 4", "wait 1", "click Game2", "wait 0.5", "show", "wait 1"));
                Assert.Contains("] 金钱不足！", output);
                Assert.Equal(150, alice.Money);
                Assert.Equal((uint)GameSceneType.SquareCarnivalHall, alice.Character.nSceneID);
            }
        }

        [Fact]
        public void VisitorInAHouseIsAnnouncedToTheOwnerThere()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, "bob", "Bob");
                Account alice = Player(run, "alice", "Alice", (uint)GameSceneType.HomeGirl1, "bob");
                // Bob's session runs on a worker task so that both clients play at once; waiting
                // 10 after login keeps him connected until Alice arrives.
                System.Threading.Tasks.Task<string> host = System.Threading.Tasks.Task.Run(() => run.Play(LogIn("bob", "wait 10")));
                // Alice logs in once Bob is at home, and lands in Bob's house: Bob is told that
                // she came (PlayerEnterScene).
                run.Play(new[] { "wait 4" }.Concat(LogIn("alice", "wait 1")).ToArray());
                // Result blocks until Bob's script ends, so his full output is there to be
                // checked.
                string hostOutput = host.Result;
                // The possession was seeded as the account name "bob" and reads as the owner's
                // character name after login, just as with Alice's own house above.
                Assert.Equal("Bob", alice.Character.strScenePossession);
                Assert.Contains("NormalSceneEnterScene", hostOutput);
            }
        }
    }
}
