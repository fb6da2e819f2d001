/*
 * Registers a client port with a server, exposes the configuration and latest registration result,
 * and raises DataReceived carrying such results.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using System.ComponentModel;

namespace Elsalix.PowerView.RemoteConnection
{
	public interface IServerNotifier : INotifyPropertyChanged
	{
		void RegisterClient(int port);
		void Stop();
        IRemoteServerConfiguration Config { get; }
        IServerRegistrationResult State { get; }
        event EventHandlerExt<IServerNotifier, IServerRegistrationResult> DataReceived;
	}
}
