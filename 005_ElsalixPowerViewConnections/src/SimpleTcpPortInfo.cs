/*
 * Fixed id and port set once in the constructor; the protocol is always TCP, which NatHelper
 * passes on when mapping.
 */
namespace Elsalix.PowerView.Connections {
	public class SimpleTcpPortInfo : IPortInfo {
		#region Properties

		private readonly string _id;
		public string ID {
			get {
				return _id;
			}
		}

		private readonly int _port;
		public int Port {
			get {
				return _port;
			}
		}

		public string Protocol {
			get {
				return "TCP";
			}
		}

		#endregion // Properties

		public SimpleTcpPortInfo(string id, int port) {
			_id = id;
			_port = port;
		}
	}
}
