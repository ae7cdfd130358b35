// Stand-in for the game's server process: runs the ApiServer on loopback until stdin closes or Ctrl+C.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 8765;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] != "--port" || i + 1 >= args.Length || !int.TryParse(args[++i], out port))
                {
                    Console.Error.WriteLine("usage: GameServer [--port N]");
                    return 2;
                }
            }

            ApiServer server = new ApiServer(port);
            server.Start();
            Console.WriteLine("[GameServer] listening on " + server.BaseUrl + " (api: " + server.BaseUrl + "api/)");

            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                done.Set();
            };
            // A terminal is not read (a background job reading it would be stopped), nor /dev/null
            // (a script's `&` job has it as stdin): only a pipe or file closing ends the server.
            if (Console.IsInputRedirected && !StdinIsNullDevice())
            {
                new Thread(() =>
                {
                    while (Console.In.ReadLine() != null)
                    {
                    }
                    done.Set();
                }) { IsBackground = true }.Start();
            }
            done.WaitOne();
            server.Stop();
            return 0;
        }

        private static bool StdinIsNullDevice()
        {
            try
            {
                FileSystemInfo target = File.ResolveLinkTarget("/proc/self/fd/0", false);
                return target != null && target.FullName == "/dev/null";
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
