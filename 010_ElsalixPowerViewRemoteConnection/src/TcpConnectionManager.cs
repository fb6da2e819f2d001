/*
 * Adapts the shared simple TCP connection manager to remote-server settings by handing the
 * configuration straight to its base, adding nothing else.
 */
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Connections.SimpleTCP;
using Elsalix.PowerView.Presentation;
using System.Windows.Forms;

namespace Elsalix.PowerView.RemoteConnection
{
	public class TcpConnectionManager : SimpleTcpConnectionManager
	{
		public TcpConnectionManager(IRemoteServerConfiguration options)
			: base(options)
		{
		}
	}
}
