// Stands in for the relay server: starts the replacement from the command line.
using System;
using System.Linq;
using System.Threading;

namespace RelayServer
{
    static class Program
    {
        /// <summary>
        /// RelayServer.exe [port [instrument port [serial number...]]]; listens on 127.0.0.1 until
        /// Ctrl+C. Defaults: 8735, 8736 and the LCD simulator's serial number 11500042.
        /// </summary>
        static int Main(string[] args)
        {
            int port, instrumentPort;
            if ((args.Length > 0 && !int.TryParse(args[0], out port)) || (args.Length > 1 && !int.TryParse(args[1], out instrumentPort)))
            {
                Console.Error.WriteLine("usage: RelayServer.exe [port [instrument port [serial number...]]]");
                return 2;
            }
            port = args.Length > 0 ? int.Parse(args[0]) : 8735;
            instrumentPort = args.Length > 1 ? int.Parse(args[1]) : 8736;
            string[] serials = args.Length > 2 ? args.Skip(2).ToArray() : new[] { "11500042" };

            using (var server = new RelayServer(port, instrumentPort, serials))
            {
                server.Log = Console.Out;
                server.Start();
                Console.WriteLine("Relay server: registrations on {0}, instruments call 127.0.0.1:{1}, known instruments {2}",
                                  server.BaseUrl, instrumentPort, string.Join(", ", serials));

                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
