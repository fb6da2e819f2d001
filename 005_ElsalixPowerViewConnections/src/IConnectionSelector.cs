/*
 * Groups selectors for connection type, port name and baud rate with a container and a type-change
 * event.
 */
using System;
using System.ComponentModel;

namespace Elsalix.PowerView.Connections {
	public interface IConnectionSelector {
		IContainer ParentContainer { get; }

		IItemSelector ConnectionType { get; }
		IItemSelector PortName { get; }
		IItemSelector BaudRate { get; }

		event EventHandler ConnectionTypeChanged;
	}
}
