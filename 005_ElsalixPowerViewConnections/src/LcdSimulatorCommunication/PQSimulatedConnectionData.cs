using System;

namespace Elsalix.PowerView.LcdSimulatorCommunication
{
    /// <summary>
    /// A chunk of bytes from the simulated instrument, copied across the remoting boundary.
    /// </summary>
    [Serializable]
    public class PQSimulatedConnectionData
    {
        private readonly byte[] _buffer;

        public byte[] Buffer
        {
            get { return _buffer; }
        }

        public PQSimulatedConnectionData(byte[] buffer)
        {
            _buffer = buffer;
        }
    }
}
