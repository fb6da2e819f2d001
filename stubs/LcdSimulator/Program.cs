// Stands in for the LCD simulator (the maker's separate program simulating one instrument): starts
// the simulated instrument and offers it over .NET Remoting, or dials out to a host as a remote
// instrument does.
using System;
using System.Collections;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;

namespace LcdSimulator
{
    public static class Program
    {
        /// <summary>
        /// Port and object URI named by Elsalix.PowerView.Connections.dll.config beside the Analyzer.
        /// </summary>
        public const int Port = 8741;
        public const string ObjectUri = "PQSimulatedHandshake";

        static int Main(string[] args)
        {
            var instrument = new SimulatedInstrument(DateTime.Now);

            if (args.Length == 3 && args[0] == "--dial")
            {
                Dial(instrument, args[1], int.Parse(args[2]));
                return 0;
            }
            if (args.Length != 0)
            {
                Console.Error.WriteLine("usage: LcdSimulator.exe [--dial HOST PORT]");
                return 2;
            }

            Serve(instrument);
            Console.WriteLine("{0} {1} (serial {2}) on tcp://127.0.0.1:{3}/{4}, {5} records; stop with Ctrl+C",
                SimulatedInstrument.Model, SimulatedInstrument.FirmwareText, SimulatedInstrument.SerialNumber,
                Port, ObjectUri, instrument.RecordCount);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// Registers the instrument's handshake object on a TCP channel bound to 127.0.0.1.
        /// </summary>
        public static TcpChannel Serve(SimulatedInstrument instrument)
        {
            IDictionary properties = new Hashtable();
            properties["name"] = "LcdSimulator";
            properties["port"] = Port;
            properties["bindTo"] = "127.0.0.1";
            var channel = new TcpChannel(properties, null, null);
            ChannelServices.RegisterChannel(channel, false);
            RemotingServices.Marshal(new SimulatedHandshake(instrument), ObjectUri);
            return channel;
        }
    
        /// <summary>
        /// Connects to HOST:PORT as a remote instrument does and answers the instrument protocol
        /// over that socket; dials again 2 s after the connection fails or closes.
        /// </summary>
        public static void Dial(SimulatedInstrument instrument, string host, int port)
        {
            var buffer = new byte[4096];
            while (true)
            {
                try
                {
                    using (var client = new TcpClient(host, port))
                    {
                        NetworkStream stream = client.GetStream();
                        Console.WriteLine("{0} connected to {1}:{2}", SimulatedInstrument.Model, host, port);
                        instrument.ClearBuffers();
                        while (true)
                        {
                            // Polls 20 ms for bytes; a readable socket with none has closed.
                            if (client.Client.Poll(20000, SelectMode.SelectRead))
                            {
                                int read = stream.Read(buffer, 0, buffer.Length);
                                if (read == 0)
                                {
                                    break;
                                }
                                var command = new byte[read];
                                Buffer.BlockCopy(buffer, 0, command, 0, read);
                                instrument.Receive(command);
                            }
                            byte[] reply = instrument.TakeOutput();
                            stream.Write(reply, 0, reply.Length);
                        }
                    }
                }
                catch (Exception e) when (e is SocketException || e is System.IO.IOException)
                {
                    Console.WriteLine("{0}:{1}: {2}", host, port, e.Message);
                }
                Thread.Sleep(2000);
            }
        }
    }
}
