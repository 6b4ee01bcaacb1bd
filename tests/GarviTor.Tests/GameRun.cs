using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using GarviTor.GameServer;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// The server stand-in and its media service on free loopback ports, and the start (example)
    /// run as a player would, with typed lines; the settings it reads point at this server.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public readonly GameServer.GameServer Server = new GameServer.GameServer();
        public readonly MediaService Media = new MediaService(null);
        readonly string folder = Path.Combine(Path.GetTempPath(), "garvitor-test-" + Guid.NewGuid().ToString("N"));

        /// <summary>The repository's root folder.</summary>
        public static readonly string Root = FindRoot();

        public GameRun()
        {
            Server.Start(0);
            Media.Start(0);
            string assets = Path.Combine(folder, "StreamingAssets");
            CopyFolder(Path.Combine(Root, "Assets", "StreamingAssets"), assets);
            string settings = File.ReadAllText(Path.Combine(assets, "settings.xml"));
            settings = Regex.Replace(settings, "port=\"\\d+\"", "port=\"" + Server.Port + "\"");
            settings = settings.Replace("http://127.0.0.1:4538/", Media.BaseAddress);
            File.WriteAllText(Path.Combine(assets, "settings.xml"), settings);
        }

        /// <summary>The player's own files (PlayerPrefs, downloads), kept between starts.</summary>
        public string PlayerFolder
        {
            get { return Path.Combine(folder, "Player"); }
        }

        /// <summary>
        /// Starts the game, types the lines, quits, and gives back all it printed. Each call is a
        /// new start of the game with the same player files.
        /// </summary>
        public string Play(params string[] lines)
        {
            using (Game game = Start())
            {
                game.Type(lines);
                game.Type("quit");
                game.Exit(600000);
                return game.Output;
            }
        }

        /// <summary>
        /// Starts the game to be played line by line, e.g. while the server is stopped and started.
        /// </summary>
        public Game Start()
        {
            return new Game(Path.Combine(folder, "StreamingAssets"), PlayerFolder);
        }

        public void Dispose()
        {
            Server.Stop();
            Media.Stop();
            Directory.Delete(folder, true);
        }

        static string FindRoot([CallerFilePath] string source = null)
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
        }

        internal static void CopyFolder(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        /// <summary>One start of the game, its input and all it has printed so far.</summary>
        public sealed class Game : IDisposable
        {
            readonly Process process;
            readonly StringBuilder output = new StringBuilder();

            /// <summary>
            /// The start in the repository's root, or with the level to start in and in a folder of
            /// its own (whose Assets is Application.dataPath).
            /// </summary>
            public Game(string assets, string playerFolder, string level = null, string folder = null)
            {
                ProcessStartInfo start = new ProcessStartInfo("dotnet");
                start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
                start.ArgumentList.Add(assets);
                start.ArgumentList.Add(playerFolder);
                if (level != null)
                {
                    start.ArgumentList.Add(level);
                }
                start.WorkingDirectory = folder ?? Root;
                start.RedirectStandardInput = true;
                start.RedirectStandardOutput = true;
                start.RedirectStandardError = true;
                process = Process.Start(start);
                process.OutputDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
                process.ErrorDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }

            public string Output
            {
                get { lock (output) { return output.ToString(); } }
            }

            public bool HasExited
            {
                get { return process.HasExited; }
            }

            public void Type(params string[] lines)
            {
                foreach (string line in lines)
                {
                    process.StandardInput.WriteLine(line);
                }
            }

            public void WaitFor(string text, int times = 1)
            {
                Until(() => Regex.Matches(Output, Regex.Escape(text)).Count >= times);
            }

            public void Until(Func<bool> done)
            {
                DateTime end = DateTime.Now.AddSeconds(120);
                while (!done())
                {
                    Assert.True(DateTime.Now < end, "timed out; the game printed:\n" + Output);
                    Thread.Sleep(100);
                }
            }

            public void Exit(int milliseconds)
            {
                if (!process.WaitForExit(milliseconds))
                {
                    process.Kill();
                }
                // The output is complete once the process has ended.
                process.WaitForExit();
            }

            public void Dispose()
            {
                if (!process.HasExited)
                {
                    Type("quit");
                }
                Exit(20000);
                process.Dispose();
            }
        }
    }
}
