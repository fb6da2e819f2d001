namespace Elsalix.PowerView.Connections {
	/// <summary>
	/// Available instrument connections.
	/// </summary>
	public enum ConnectionType {
		/// <summary>
		/// Unknown connection.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Device connected through RS-232, RS-485, USB port.
		/// Usually uses <see cref="CommunicationParameters.DLMS_RS485_HDLC_IEC1107"/> as communication protocol.
		/// </summary>
		Serial,

		/// <summary>
		/// Device connected through RS-232, RS-485, USB port.
		/// </summary>
		UsbToSerial,

		/// <summary>
		/// Device connected as USB mass storage class.
		/// Uses <see cref="CommunicationParameters.CIII"/> communication protocol.
		/// </summary>
		UsbFileSystem,

		/// <summary>
		/// LCD display in a separate application.
		/// Uses <see cref="CommunicationParameters.CIII"/> communication protocol.
		/// </summary>
		LcdSimulator,

		/// <summary>
		/// Binary log file.
		/// Uses <see cref="CommunicationParameters.CIII"/> communication protocol.
		/// </summary>
		BinaryLog,

		/// <summary>
		/// Fieldbus, Hex assistant...
		/// Uses <see cref="CommunicationParameters.NONE"/> communication protocol.
		/// </summary>
		HexAssistant,

		/// <summary>
		/// Device connected tot Ethernet port or USB-Ethernet module.
		/// Uses <see cref="CommunicationParameters.CIII"/> communication protocol.
		/// </summary>
		TcpIp,

		/// <summary>
		/// Handheld SSH gateway, device connected to the internet through login credentials.
		/// Uses <see cref="CommunicationParameters.CIII"/> communication protocol.
		/// </summary>
		SSHGateway
	}
}
