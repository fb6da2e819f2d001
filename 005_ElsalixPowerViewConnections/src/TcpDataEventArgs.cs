using System;

namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Carries one chunk of bytes received on a TCP connection.
    /// </summary>
    public class TcpDataEventArgs : EventArgs
    {
        private readonly byte[] _data;

        public byte[] Data
        {
            get { return _data; }
        }

        public TcpDataEventArgs(byte[] data)
        {
            _data = data;
        }
    }
}
