// Backend stand-in: starts the server (command line: [--port N] [--data DIR] [--store DIR]).
using System;
using System.IO;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public const int DefaultPort = 8765;

        public static int Main(string[] args)
        {
            int port = DefaultPort;
            string data = null, store = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--store") store = args[i + 1];
                else { Console.Error.WriteLine("usage: Server.exe [--port N] [--data DIR] [--store DIR]"); return 2; }
            }
            Backend b = Start(port, data, store);
            Console.WriteLine("Server listening on http://127.0.0.1:" + b.Port + "/ with data from " + Path.GetFullPath(data ?? DefaultDataDir()));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        public static Backend Start(int port, string dataDir)
        {
            return Start(port, dataDir, null);
        }

        public static Backend Start(int port, string dataDir, string storeDir)
        {
            Backend b = new Backend(dataDir ?? DefaultDataDir(), storeDir);
            b.Listen(port);
            return b;
        }

        public static string DefaultDataDir()
        {
            string exe = AppDomain.CurrentDomain.BaseDirectory;
            string dev = Path.GetFullPath(Path.Combine(exe, "../../../data"));
            return File.Exists(Path.Combine(dev, "catalog.json")) ? dev : Path.Combine(exe, "data");
        }
    }
}
