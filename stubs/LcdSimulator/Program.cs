// Stands in for the LCD simulator (the maker's separate program simulating one instrument): starts
// the simulated instrument and offers it over .NET Remoting.
using System;
using System.Collections;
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
    }
}
