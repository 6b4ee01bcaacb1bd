/*
 * Drives the game client through registration, log-in, lost connections and refused reconnects
 * against an in-process game server, checking the client's printed output and the server's world.
 * Accounts are seeded straight into run.Server.World before the client acts. Most tests script a
 * whole session with GameRun.Play and read the returned output. The connection tests instead start
 * a live game with run.Start, typing commands and polling with Until or WaitFor while they stop
 * and restart the server. Checks on the final screen use After, which keeps only the text from the
 * last marker, so earlier screens cannot satisfy them.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using GarviTor.GameServer;
using Xunit;

namespace GarviTor.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// The click on the login panel's OK button, shared by every test that types credentials
        /// first.
        /// </summary>
        const string LogIn = "click Login/Panel/OK";

        [Fact]
        public void EmptyNameOrPasswordIsTold()
        {
            using (GameRun run = new GameRun())
            {
                // Only the user name is typed, so the password stays empty and the client must
                // refuse before connecting; the connect log must be absent.
                string output = run.Play("type UserName alice", LogIn, "wait 0.5", "show");
                Assert.Contains("] 请输入用户名、密码！", output);
                Assert.DoesNotContain("net=============Connect", output);
                // Starting makes no recording, which would pause the music.
                Assert.DoesNotContain("=================StartRecorder", output);
            }
        }

        [Fact]
        public void RegisterAnAccountGoesToRoleCreation()
        {
            using (GameRun run = new GameRun())
            {
                string output = run.Play("click Login/Panel/Register", "type Register/UserName bob",
                    "type Register/Password pw1", "type Register/Confirm pw1", "click Register/OK", "wait 1", "show");
                // Matching passwords store the typed password on the new server account and leave
                // it without a character, which is why the client goes on to role creation.
                Assert.Equal("pw1", run.Server.World.FindAccount("bob").Password);
                Assert.Null(run.Server.World.FindAccount("bob").Character);
                Assert.Contains("level Chuangjianjiaose2", output);
                // Only the final screen is checked, so login panel lines printed before
                // registering don't count; no LoginUI element may remain.
                Assert.DoesNotContain("[/LoginUI/", After(output, "> show"));
            }
        }

        [Fact]
        public void RegisterErrorsAreTold()
        {
            using (GameRun run = new GameRun())
            {
                // The first attempt fails on the mismatched confirmation before reaching the
                // server; the second, with matching passwords, reaches the server and fails on the
                // existing name.
                run.Server.World.AddAccount("bob", "old");
                string output = run.Play("click Login/Panel/Register", "type Register/UserName bob",
                    "type Register/Password pw1", "type Register/Confirm pw2", "click Register/OK", "wait 0.5", "show",
                    "click Box/Close", "type Register/Confirm pw1", "click Register/OK", "wait 1", "show");
                Assert.Contains("] 两次输入的密码不一致! 请重新输入.", output);
                Assert.Contains("[/LoginUI/MessageBox/Box/Text] 账号已存在", After(output, "> show"));
                // The refused registration left the stored password of the existing account
                // unchanged.
                Assert.Equal("old", run.Server.World.FindAccount("bob").Password);
            }
        }

        [Fact]
        public void NewAccountLogsInToRoleCreation()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccount("bob", "pw");
                // The account has no character, so log-in connects but skips EnterLastScene and
                // opens role creation.
                string output = run.Play("type UserName bob", "type Password pw", LogIn, "wait 2", "show");
                Assert.Contains("Login=============ConnectServer ok", output);
                Assert.DoesNotContain("-----------EnterLastScene-----------", output);
                Assert.Contains("level Chuangjianjiaose2", output);
                Assert.DoesNotContain("[/LoginUI/", After(output, "> show"));
            }
        }

        [Fact]
        public void AccountWithRoleEntersItsLastScene()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // A seeded character makes the client enter its last scene, the house level; 6 s
                // leaves time for that level to load.
                string output = run.Play("type UserName alice", "type Password pw", LogIn, "wait 6", "show");
                Assert.Contains("-----------EnterLastScene---Login-----------", output);
                Assert.Contains("level HomeGirl_001", output);
                Assert.DoesNotContain("[/LoginUI/", After(output, "> show"));
                // The analytics session: opened at the start, closed on quitting.
                Assert.Contains("Umeng onResume(YOUR_UMENG_APP_KEY,MJ_", output);
                // The close must be logged after the last "> quit" in the output, so it belongs to
                // shutdown and not to an earlier moment.
                Assert.Contains("Umeng onKillProcess()", After(output, "> quit"));
            }
        }

        [Fact]
        public void WrongPasswordOrUnknownAccountIsTold()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccount("bob", "pw");
                string output = run.Play("type UserName bob", "type Password nope", LogIn, "wait 2", "show",
                    "click Box/Close", "type UserName carol", LogIn, "wait 2", "show");
                // Everything before the last show belongs to the first attempt, so the
                // wrong-password message is looked for there and the unknown-account one only
                // after it.
                string first = output.Substring(0, output.LastIndexOf("> show", StringComparison.Ordinal));
                Assert.Contains("[/LoginUI/Login/Info] 密码错误", first);
                Assert.Contains("[/LoginUI/Login/Info] 账号不存在", After(output, "> show"));
            }
        }

        [Fact]
        public void PingsKeepTheConnection()
        {
            // A live game is needed here because the test sleeps and counts pings while the client
            // keeps running.
            using (GameRun run = new GameRun())
            using (GameRun.Game game = run.Start())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                // Idle on the login screen first: no pings pile up there to arrive stale later.
                Thread.Sleep(12000);
                game.Type("type UserName alice", "type Password pw", LogIn);
                // Log-in is complete once a server session is in the character's house scene.
                game.Until(() => run.Server.Sessions.Exists(s => s.Scene == World.HouseSceneKey("Alice")));
                // Only one client is connected, so the first session is this game's.
                ClientSession session = run.Server.Sessions[0];
                int before = session.Pings;
                // The log-in (about 5 s) sends two or three; stale ones would add about three more.
                Assert.InRange(before, 0, 3);
                // 10 s at one ping per 3 s gives about three; the range below allows for timer
                // drift.
                Thread.Sleep(10000);
                // One ping every 3 s of the clock, each answered with the server time.
                Assert.InRange(session.Pings - before, 2, 4);
                Assert.False(session.IsClosed);
                Assert.DoesNotContain("net=============Cut", game.Output);
            }
        }

        [Fact]
        public void LostConnectionIsNoticedAndConnectedAgain()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Game game = run.Start())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                game.Type("type UserName alice", "type Password pw", LogIn);
                game.Until(() => run.Server.Sessions.Exists(s => s.Scene == World.HouseSceneKey("Alice")));
                // The port is kept so the restarted server listens where the client reconnects.
                int port = run.Server.Port;
                run.Server.Stop();
                // Blocks until the client logs the cut, so the server is only restarted once the
                // loss has been noticed.
                game.WaitFor("net=============Cut");
                run.Server.Start(port);
                game.Type("wait 1", "show");
                game.WaitFor("] 网络连接断开，点确定重新连接！");
                // Confirming the prompt makes the client reconnect, which the next Until sees as a
                // session back in the house.
                game.Type("click Root/Close");
                game.Until(() => run.Server.Sessions.Exists(s => s.Scene == World.HouseSceneKey("Alice")));
                game.Type("wait 1", "show");
                game.WaitFor("> show", 2);
                // The final screen no longer shows the disconnection prompt.
                Assert.DoesNotContain("网络连接断开", After(game.Output, "> show"));
            }
        }

        [Fact]
        public void ServerDownAtLoginIsToldAndLoginRetried()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Game game = run.Start())
            {
                run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                int port = run.Server.Port;
                // The server is down before log-in, so the first connect fails and the retry box
                // is shown.
                run.Server.Stop();
                game.Type("type UserName alice", "type Password pw", LogIn, "wait 2", "show");
                game.WaitFor("[/LoginUI/MessageBox/Box/Text] 连接服务器失败，点确定重新连接！");
                run.Server.Start(port);
                // The server is back, so confirming retries the log-in, which now reaches the
                // house level.
                game.Type("click Box/Close");
                game.WaitFor("level HomeGirl_001");
            }
        }

        [Fact]
        public void ReconnectRefusedIsToldAndQuits()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Game game = run.Start())
            {
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                game.Type("type UserName alice", "type Password pw", LogIn);
                game.Until(() => run.Server.Sessions.Exists(s => s.Scene == World.HouseSceneKey("Alice")));
                int port = run.Server.Port;
                run.Server.Stop();
                // A server started afresh no longer knows the reconnect guid it gave.
                alice.ReconnectGuid = string.Empty;
                game.WaitFor("net=============Cut");
                run.Server.Start(port);
                // The wait lets the client show the disconnection prompt; closing it tries a
                // reconnect the server refuses.
                game.Type("wait 1", "click Root/Close", "wait 1", "show");
                game.WaitFor("Root/Text] 重新连接失败，请重新登录");
                game.Type("click Root/Close");
                // Confirming the refusal quits the client, and the server then holds no session
                // for the account.
                game.Until(() => game.HasExited);
                Assert.Null(alice.Session);
            }
        }

        static string After(string output, string marker)
        {
            // Returns the text from the last occurrence of marker to the end, marker included: for
            // "a> show x> show y" and "> show" it gives "> show y". A missing marker gives -1, and
            // Substring then throws, failing the test.
            return output.Substring(output.LastIndexOf(marker, StringComparison.Ordinal));
        }
    }
}
