using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.IO;
using System.Text.RegularExpressions;
using GarviTor.GameServer;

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
        static readonly string root = FindRoot();

        public GameRun()
        {
            Server.Start(0);
            Media.Start(0);
            string assets = Path.Combine(folder, "StreamingAssets");
            CopyFolder(Path.Combine(root, "Assets", "StreamingAssets"), assets);
            string settings = File.ReadAllText(Path.Combine(assets, "settings.xml"));
            settings = Regex.Replace(settings, "port=\"\\d+\"", "port=\"" + Server.Port + "\"");
            settings = settings.Replace("http://127.0.0.1:4538/", Media.BaseAddress);
            File.WriteAllText(Path.Combine(assets, "settings.xml"), settings);
        }

        /// <summary>
        /// Starts the game, types the lines, quits, and gives back all it printed. Each call is a
        /// new start of the game with the same player files.
        /// </summary>
        public string Play(params string[] lines)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
            start.ArgumentList.Add(Path.Combine(folder, "StreamingAssets"));
            start.ArgumentList.Add(Path.Combine(folder, "Player"));
            start.WorkingDirectory = root;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process game = Process.Start(start))
            {
                var error = game.StandardError.ReadToEndAsync();
                var output = game.StandardOutput.ReadToEndAsync();
                foreach (string line in lines)
                {
                    game.StandardInput.WriteLine(line);
                }
                game.StandardInput.WriteLine("quit");
                if (!game.WaitForExit(180000))
                {
                    game.Kill();
                }
                return output.Result + error.Result;
            }
        }

        public void Dispose()
        {
            Server.Stop();
            Media.Stop();
        }

        static string FindRoot([CallerFilePath] string source = null)
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
        }

        static void CopyFolder(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
