/*
 * Groups the computer, router, server and instrument nodes behind one disposable owner.
 */
using System;

namespace Elsalix.PowerView.RemoteConnection
{
	public interface IRemoteStatusManager : IDisposable
	{
		INetworkNode Computer { get; }
		INetworkNode Router { get; }
		INetworkNode Server { get; }
		INetworkNode Instrument { get; }
	}
}
