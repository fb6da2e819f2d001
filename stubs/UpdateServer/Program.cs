// Stands in for the update server: starts the replacement from the command line.
using System;
using System.Threading;

namespace UpdateServer
{
    static class Program
    {
        /// <summary>
        /// UpdateServer.exe &lt;release folder&gt; [port]; listens on 127.0.0.1 until Ctrl+C.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: UpdateServer.exe <release folder> [port]");
                return 2;
            }

            int port = args.Length > 1 ? int.Parse(args[1]) : 8731;
            using (var server = new GForgeServer(args[0], port))
            {
                server.Log = Console.Out;
                server.Start();
                Console.WriteLine("Update server on {0}, releases from {1}", server.BaseUrl, args[0]);

                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
