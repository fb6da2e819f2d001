using System;
using System.Net.Sockets;

namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Carries the socket of a client that has just connected.
    /// </summary>
    public class TcpSocketEventArgs : EventArgs
    {
        private readonly Socket _socket;

        public Socket Socket
        {
            get { return _socket; }
        }

        public TcpSocketEventArgs(Socket socket)
        {
            _socket = socket;
        }
    }
}
