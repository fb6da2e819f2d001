namespace Elsalix.PowerView.Connections {
	/// <summary>
	/// Server response when client tries to register
	/// </summary>
	public enum ResultType {
		/// <summary>
		/// Response not available
		/// </summary>
		Unknown,

		/// <summary>
		/// IP is blacklisted
		/// </summary>
		IpBlacklisted,

		/// <summary>
		/// The arguments sent to the server are invalid
		/// </summary>
		InputValidationError,

		/// <summary>
		/// The operation is successful
		/// </summary>
		Success,

		/// <summary>
		/// Another instance of this client is already transmitting data
		/// </summary>
		AnotherInstanceActive,

		/// <summary>
		/// The client with the given username/password is not registered on the server
		/// </summary>
		ClientNotRegistered,

		/// <summary>
		/// The given port is already used by another service on the server, please reassign the port if possible
		/// </summary>
		PortUnavailable,

		/// <summary>
		/// Response from the server when the client is calling it (Success/Error/Warning)
		/// </summary>
		ServerCallback,

		/// <summary>
		/// Port unusable, but client was registered successfully
		/// </summary>
		ServerCallbackWarning,

		/// <summary>
		/// Values are numbered implicitly from zero. Inserting a member renumbers every later one,
		/// which matters wherever the numbers are stored or exchanged.
		/// </summary>
		InstrumentQuery,

		/// <summary>
		/// Everything OK, waiting idle
		/// </summary>
		Idle,
		
		/// <summary>
		/// Everything OK, waiting for DDNS to update
		/// </summary>
		Waiting,

		/// <summary>
		/// Could not connect to the server's ASMX service
		/// </summary>
		ServerOffline,

		/// <summary>
		/// No data reveived from the device and no error reported
		/// </summary>
		NoDataReceived,

		/// <summary>
		/// Exception while deserializing device response
		/// </summary>
		XmlError,

		/// <summary>
		/// The device did not respond withint the specified timeout
		/// </summary>
		Timeout,

		/// <summary>
		/// Server states and modem call steps that the remote connection shows; added after the
		/// stored values so that those keep their numbers.
		/// </summary>
		Ready,
		UnableToConnectToServer,
		FtpPasswordUsernameNotSpecified,
		PortNotForwardedSuccessfully,
		ProtocolError,
		ResponseValidationFailed,
		AlreadyLoggedIn,
		WaitingResponse,
		StartingRequest,
		Updating,
		NeedModemCall,
		NeedModemConnect,
		SuccessModemConnect,
		SuccessModemCall,
		ModemCallPending
	}

	/// <summary>
	/// Response object for manipulating user's port mapping on the Elsalix servers
	/// (used for TCP/IP connection)
	/// </summary>
	public interface IServerRegistrationResult {
		/// <summary>
		/// Server's response message
		/// </summary>
		ResultType Type { get; }

		/// <summary>
		/// Instrument's IP address
		/// </summary>
		string Ip { get; }

		/// <summary>
		/// Server response, don't know how to explain better
		/// </summary>
		string Message { get; }
	}
}
