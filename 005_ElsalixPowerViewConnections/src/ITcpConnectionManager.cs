using System;
using System.ComponentModel;

namespace Elsalix.PowerView.Connections {
	/// <summary>
	/// Connection state
	/// </summary>
	public enum TcpManagerState {
		/// <summary>
		/// Not started yet
		/// </summary>
		Idle,
		/// <summary>
		/// Listening thread has been activated
		/// </summary>
		Listening,
		/// <summary>
		/// Socket connection has been created and is now connected
		/// </summary>
		Connected,
		/// <summary>
		/// SocketException was thrown while receiving or sending data
		/// </summary>
		ReceiveError
	}

	/// <summary>
	/// Handles all the details that deal with communication using sockets
	/// </summary>
	public interface ITcpConnectionManager : IDisposable, INotifyPropertyChanged {
		/// <summary>
		/// Open socket and wait for client
		/// </summary>
		/// <remarks>Will throw exception if no data has been received in 10s</remarks>
		void Open();

		/// <summary>
		/// Open connection asynchronously
		/// </summary>
		/// <remarks>No timeout, will block application forever, use only with Instrument Explorer.</remarks>
		void OpenAsync();

		/// <summary>
		/// Close connetion or connection attempt
		/// </summary>
		void Close();

		/// <summary>
		/// Send connected client bytes
		/// </summary>
		/// <param name="data">Bytes</param>
		void SendToClient(byte[] data);

		/// <summary>
		/// Port in use by an incoming connection.
		/// Used when instrument is acting as server, else stays zero.
		/// </summary>
		int Port { get; set; }

		/// <summary>
		/// Client IP:Port in string format
		/// </summary>
		string ClientIP { get; }
		
		/// <summary>
		/// Returns true if port forwarding is successful and socket has been created
		/// </summary>
		bool LinkActive { get; }
		
		/// <summary>
		/// Does this NAT router support UPnP (firmware hack)?
		/// </summary>
		bool RouterSupportsUPnP { get; }
		
		/// <summary>
		/// Was TCP/IP forwarding successful?
		/// </summary>
		bool PortForwardedSuccessfully { get; }

		/// <summary>
		/// Link state
		/// </summary>
		TcpManagerState State { get; }
		
		/// <summary>
		/// Last received response from the Elsalix servers
		/// </summary>
		ResultType LastServerCallbackResult { get; }
		
		/// <summary>
		/// Event fires when bytes are received.
		/// </summary>
		event EventHandler<TcpDataEventArgs> DataReceived;

		/// <summary>
		/// Event fires when new client connects.
		/// Used when instrument is server.
		/// </summary>
		event EventHandler<TcpSocketEventArgs> NewClientConnected;
		
		/// <summary>
		/// Called when the server sends an update regarding the port mapping
		/// </summary>
		event EventHandler<ServerCallbackEventArgs> ServerCallbackSuccess;
	}
}
