// The game server stand-in: console entry. Usage: GameServer [game port (0 = free)] [media port (0 = free)] [media folder] [--trace]; then typed lines (Command).
using System;
using System.Collections.Generic;
using System.Threading;

namespace GarviTor.GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            List<string> plain = new List<string>();
            bool trace = false;
            foreach (string arg in args)
            {
                if (arg == "--trace")
                {
                    trace = true;
                }
                else if (arg == "-h" || arg == "--help")
                {
                    Console.WriteLine("usage: GameServer [game port (0 = free)] [media port (0 = free)] [media folder] [--trace]");
                    return 0;
                }
                else
                {
                    plain.Add(arg);
                }
            }
            int gamePort;
            int mediaPort;
            if (!ParsePort(plain, 0, out gamePort) || !ParsePort(plain, 1, out mediaPort))
            {
                Console.Error.WriteLine("ports must be numbers from 0 to 65535");
                return 2;
            }
            string folder = plain.Count > 2 ? plain[2] : null;

            GameServer server = new GameServer();
            server.Trace = trace;
            MediaService media = new MediaService(folder);
            int boundGame = server.Start(gamePort);
            int boundMedia = media.Start(mediaPort);
            server.World.MediaAddress = media.BaseAddress;
            Console.WriteLine("game server on 127.0.0.1:" + boundGame);
            Console.WriteLine("media service on " + media.BaseAddress + "media/ (files in " + media.Folder + ")");
            Console.WriteLine("PORTS " + boundGame + " " + boundMedia);
            Console.Out.Flush();

            // Typed lines act as the server; the end of the input (as under run.sh) leaves it running.
            Thread typed = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    Console.WriteLine(Command(server, line));
                }
            });
            typed.IsBackground = true;
            typed.Start();

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            stop.WaitOne();
            server.Stop();
            media.Stop();
            return 0;
        }

        /// <summary>
        /// A typed line: "notice <text>" to everyone online, "award <character> <item> <icon>" (a
        /// system award), "card <viewer> <owner>" (the owner's card shown to the viewer). What was
        /// done, to print.
        /// </summary>
        public static string Command(GameServer server, string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 1 && words[0] == "notice")
            {
                server.SendNotice(line.Trim().Substring("notice".Length).Trim());
                return "notice sent";
            }
            if (words.Length == 4 && words[0] == "award")
            {
                return server.GiveSystemAward(words[1], words[2], words[3]) ? "award sent" : words[1] + " is not online";
            }
            if (words.Length == 3 && words[0] == "card")
            {
                return server.PushPlayerCard(words[1], words[2]) ? "card sent" : "no such characters, or " + words[1] + " is not online";
            }
            return "commands: notice <text> | award <character> <item> <icon> | card <viewer> <owner>";
        }

        private static bool ParsePort(List<string> args, int index, out int port)
        {
            port = 0;
            if (args.Count <= index)
            {
                return true;
            }
            return int.TryParse(args[index], out port) && port >= 0 && port <= 65535;
        }
    }
}
