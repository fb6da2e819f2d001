/*
 * Holds remote-server settings: server URL, selected instrument, socket port, UPnP flag and
 * connection type, with change notification.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.RemoteConnection
{
	public interface IRemoteServerConfiguration : INotifyPropertyChanged
	{
		string ServerUrl { get; }
		KnownInstrument SelectedInstrument { get; }
		int SocketPort { get; set; }
		bool EnableUPnP { get; set; }
		ConnectionType ConnectionType { get; set; }

		/// <summary>
		/// Marked to be skipped by XmlSerializer.
		/// </summary>
		[XmlIgnore]
		string ServerUrlViaConnectionType { get; }
	}
}
