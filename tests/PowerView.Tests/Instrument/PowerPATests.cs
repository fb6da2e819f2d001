using System.Collections.Generic;
using System.Threading;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument.Instruments.PowerPA;
using Xunit;

namespace PowerView.Tests.Instrument
{
    public class PowerPATests
    {
        /// <summary>
        /// The PowerPA properties code the record request from the models' shared table ('DL',
        /// record 1, block 0) and, returning no command echo, the connection hands the reply on
        /// as it comes.
        /// </summary>
        [Fact]
        public void PowerPAPropertiesSendTheRecordRequestAndTheReplyIsHandedOnRaw()
        {
            var reply = new byte[] { 0x3C, 0x50, 0x3E };
            var port = new FakeInstrumentPort { Answer = command => reply };
            var connection = new InstrumentConnection(port, new PAInstrumentProperties());
            var received = new List<byte>();
            var done = new ManualResetEventSlim();
            connection.NewRawDataReceived += (s, e) =>
            {
                lock (received) received.AddRange(e.DataReceived);
                if (received.Count >= reply.Length) done.Set();
            };

            Assert.True(connection.TrySendRecordRequest(0, 0));
            Assert.True(done.Wait(5000));

            Assert.Equal(new byte[] { 0x44, 0x4C, 0, 1, 0, 0 }, port.Commands[port.Commands.Count - 1]);
            Assert.Equal(reply, received.ToArray());
            connection.Dispose();
            port.Close();
        }
    }
}
