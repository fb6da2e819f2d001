/*
 * Provides one shared ICommListener whose send and receive callbacks do nothing; the private
 * constructor makes Instance the only way to get it, so code needing a listener can pass it and
 * have reported bytes ignored.
 */
using DeviceManager;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.LcdSimulatorCommunication;
using Remoting;
using System.IO.Ports;

namespace Elsalix.PowerView.Connections
{
	/// <summary>
	/// Communication listener that ignores all traffic.
	/// </summary>
	public class DummyCommListener : ICommListener
	{
		private static readonly DummyCommListener _instance = new DummyCommListener();
		public static DummyCommListener Instance { get { return DummyCommListener._instance; } }

		#region Implementation of ICommListener
		public void BytesSent(byte[] bytes) { }
		public void BytesReceived(byte[] bytes) { }
		#endregion

		private DummyCommListener() { }
	}
}
