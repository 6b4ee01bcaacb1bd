using System.Linq;
using GarviTor.GameServer;
using GarviTor.Manager;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// The fight-undead shooter (level JNH_DaJiangShi_001, the Mn* scripts). In the
    /// level OK (K) starts the round and fires, Back (L) pauses; the player faces the spawn point,
    /// where a zombie comes (the next one a few seconds after the last one died) and walks to the
    /// player. Weapon: 10 damage, 2 shots a second, 6 a clip (WeaponData.xml); zombie: 30 health,
    /// 25 damage a second, 50 score; the eye-height head box counts twice and gives 10 extra.
    /// </summary>
    public class ShooterTests
    {
        static string[] LogIn(params string[] then)
        {
            return new[] { "type UserName alice", "type Password pw", "click Login/Panel/OK", "wait 6" }.Concat(then).ToArray();
        }

        /// <summary>
        /// Log-in in the carnival hall, through the shooter's door (300 paid) into the level, then the lines.
        /// </summary>
        static string[] ThroughTheDoor(params string[] then)
        {
            return LogIn(new[] { "key D 1.5", "key W 4", "wait 1", "click Game1", "wait 6" }.Concat(then).ToArray());
        }

        static Account InShooter(GameRun run)
        {
            Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
            alice.Character.nSceneID = (uint)GameSceneType.SquareCarnivalHall;
            return alice;
        }

        /// <summary>What each "show" printed, in order.</summary>
        static string[] Shows(string output)
        {
            return output.Split("> show").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
        }

        [Fact]
        public void CarnivalDoorEntersTheShooter()
        {
            using (GameRun run = new GameRun())
            {
                // The shooter's door is behind-right of the hall's spawn area (turn 120 degrees).
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                alice.Character.nSceneID = (uint)GameSceneType.SquareCarnivalHall;
                string output = run.Play(LogIn("key D 1.5", "key W 4", "wait 1", "show", "click Game1", "wait 5", "show"));
                string[] shows = Shows(output);
                Assert.Contains("] 生化危机", shows[0]);
                Assert.Contains("Game1/Desc] 消灭僵尸", shows[0]);
                Assert.Contains("level JNH_DaJiangShi_001", output);
                Assert.Contains("UI_Start(Clone)/Hint] 按OK键开始游戏", shows[1]);
                Assert.Equal(700, alice.Money);
                Assert.Equal((uint)GameSceneType.GameFightUnDead, alice.Character.nSceneID);
            }
        }

        [Fact]
        public void KillingTheZombiesClearsTheRoundAndTheServerKeepsTheScore()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = InShooter(run);
                // Two head shots kill a zombie (2 x 10 + 50); the next comes ~6 s after.
                string output = run.Play(ThroughTheDoor("key K", "wait 2", "key K", "wait 0.6", "key K", "wait 7",
                    "key K", "wait 0.6", "key K", "wait 1", "show", "click Ranking", "wait 1", "show"));
                string result = Shows(output)[0];
                Assert.Contains("UI_End(Clone)/Win] 任务完成", result);
                Assert.Contains("UI_End(Clone)/Score] 140", result);
                Assert.Contains("UI_End(Clone)/History] 历史最高纪录:140", result);
                Assert.Contains("GameResult(Clone)/Root/Description] 消灭僵尸, 完成任务", result);
                Assert.Equal(140, alice.ShooterBest);
                // The result's ranking: the best score is on the shooter's board.
                Assert.Contains("SortInfo(Clone)/Title] 生化危机榜", Shows(output)[1]);
                Assert.Contains("Row1/Row/Record] 140", Shows(output)[1]);
                // Each kill is reported when the zombie dies, before that shot's head bonus.
                Assert.Equal(130, alice.ShooterScore);
            }
        }

        [Fact]
        public void ZombiesKillThePlayerAndTheBestScoreStays()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = InShooter(run);
                alice.ShooterBest = 500;
                string output = run.Play(ThroughTheDoor("key K", "wait 12", "show"));
                string result = Shows(output)[0];
                Assert.Contains("State/Hp] 0", result);
                Assert.Contains("UI_End(Clone)/Lose] 任务失败", result);
                Assert.Contains("UI_End(Clone)/History] 历史最高纪录:500", result);
                // Lost: the last health the client reported (Ping3_DJS_Hp) was 0.
                Assert.Contains("GameResult(Clone)/Root/Description] 被僵尸打败了", result);
                Assert.Equal(500, alice.ShooterBest);
            }
        }

        [Fact]
        public void WeaponTakesItsDamageClipAndFireRateFromWeaponData()
        {
            using (GameRun run = new GameRun())
            {
                InShooter(run);
                // The weapon prefab's own numbers (20 damage, 4 shots/s, 20 a clip, 1 s reload) would
                // kill with one shot, fire 5 shots in 1.2 s and reload in 1 s (here 1.5 s).
                string output = run.Play(ThroughTheDoor("key K", "wait 2", "show", "key K", "wait 0.1", "show", "wait 0.5", "key K 1.2", "show",
                    "key K 1.2", "wait 1.2", "show", "wait 0.6", "show"));
                string[] shows = Shows(output);
                Assert.Contains("State/Ammo] 6", shows[0]);
                Assert.Contains("State/Ammo] 5", shows[1]);
                Assert.Contains("State/Score] 10\n", shows[1]);
                Assert.Contains("State/Ammo] 2", shows[2]);
                Assert.Contains("State/Score] 70", shows[2]);
                // Emptied, the clip reloads by itself once OK is let go.
                Assert.Contains("State/Ammo] 0", shows[3]);
                Assert.Contains("State/Ammo] 6", shows[4]);
            }
        }

        [Fact]
        public void PauseMenuGoesOnOrLeavesForTheCarnivalHall()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = InShooter(run);
                string output = run.Play(ThroughTheDoor("key K", "wait 1", "key L", "wait 0.5", "show", "key K", "wait 0.5", "show",
                    "key L", "wait 0.5", "key RightArrow", "key K", "wait 5"));
                string[] shows = Shows(output);
                Assert.Contains("UI_Pause(Clone)/Leave/Label] 退出游戏", shows[0]);
                Assert.DoesNotContain("UI_Pause", shows[1]);
                Assert.Contains("UI_Fight(Clone)/State/Hp] 100", shows[1]);
                Assert.True(output.LastIndexOf("level JiaNianHua_001") > output.IndexOf("level JNH_DaJiangShi_001"));
                Assert.Equal((uint)GameSceneType.SquareCarnivalHall, alice.Character.nSceneID);
            }
        }
    }
}
