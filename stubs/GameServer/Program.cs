// The stand-in for the game's server (a game's server can't be had here): the console start.
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        /// <summary>Args: [--port N] (default 18080, 0 = a free port) [--maintenance] [--ban LOGIN_ID_OR_NAME]... [--latest-version V]. Runs until Ctrl-C or SIGTERM.</summary>
        static int Main(string[] args)
        {
            int port = 18080;
            bool maintenance = false;
            string version = null;
            var banned = new HashSet<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                {
                    port = int.Parse(args[++i]);
                }
                else if (args[i] == "--maintenance")
                {
                    maintenance = true;
                }
                else if (args[i] == "--ban" && i + 1 < args.Length)
                {
                    banned.Add(args[++i]);
                }
                else if (args[i] == "--latest-version" && i + 1 < args.Length)
                {
                    version = args[++i];
                }
            }
            using var server = new Server(port) { Maintenance = maintenance, Banned = banned };
            server.Version = version ?? server.Version;
            server.Start();
            Console.WriteLine("GameServer on http://127.0.0.1:" + server.Port + "/" + (maintenance ? " (maintenance)" : ""));
            var quit = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                quit.Set();
            };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
            quit.Wait();
            return 0;
        }
    }
}
