// Stands in for the LCD simulator (the maker's separate program simulating one instrument): the
// object it offers over .NET Remoting, through which PowerView's SimulatorPortWrapper talks to
// the simulated instrument.
using System;
using Elsalix.PowerView.LcdSimulatorCommunication;

namespace LcdSimulator
{
    /// <summary>
    /// Passes the program's bytes to the instrument and hands back what it answered.
    /// </summary>
    public class SimulatedHandshake : MarshalByRefObject, IPQSimulatedHandshake
    {
        private readonly SimulatedInstrument _instrument;

        public SimulatedHandshake(SimulatedInstrument instrument)
        {
            _instrument = instrument;
        }

        public PQSimulatedConnectionData ReadBuffer()
        {
            byte[] reply = _instrument.TakeOutput();
            return reply.Length == 0 ? null : new PQSimulatedConnectionData(reply);
        }

        public void ClearBuffers()
        {
            _instrument.ClearBuffers();
        }

        public void ExecuteCommand(byte[] buffer)
        {
            _instrument.Receive(buffer);
        }

        /// <summary>
        /// The object lives as long as the simulator runs, however long the program stays away.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
