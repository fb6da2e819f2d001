/*
 * Defines what one network hop reports (name, status, message, address, port and retry countdown)
 * and a change event typed to the node.
 */
using System;
using System.ComponentModel;

namespace Elsalix.PowerView.RemoteConnection
{
	public enum NetworkStatus { Idle, Waiting, Success, Error }

	public interface INetworkNode : IDisposable, INotifyPropertyChanged
	{
		string Name { get; }
		NetworkStatus Status { get; }
		string Message { get; }
		string IP { get; }
		int Port { get; }

		bool AutoRetrying { get; }
		int AutoRetryingSeconds { get; }
	}

	/// <summary>
	/// Passes the sender as INetworkNode, so handlers need no cast to tell nodes apart.
	/// </summary>
	public delegate void NodePropertyChanged(INetworkNode sender, PropertyChangedEventArgs args);

	public interface INodePropertyChanged
	{
		event NodePropertyChanged PropertyChanged;
	}
}
