/*
 * Adapts a TCP connection manager to the PortWrapper read and write contract. Chunks arrive
 * through the manager's DataReceived event and are queued under a read lock. The next read drains
 * the queue and joins the chunks into one array. Writes go straight to SendToClient under a
 * separate lock, so a read and a write do not wait on each other. OpenDevice must run first with
 * TcpCommunicationParameters to pick up the manager, and the port counts as open only while that
 * manager reports Connected.
 */
using System;
using System.Collections.Generic;

using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections {
	internal class TcpPortWrapper : PortWrapper {
		#region Fields

		private readonly object _readLock = new object();
		private readonly object _writeLock = new object();
		private readonly Queue<byte[]> _queue = new Queue<byte[]>();

		private ITcpConnectionManager _manager;
		private bool _isOpen;

		#endregion // Fields

		#region PortWrapper implementation

		protected override byte[] ReadInputBytes() {
			List<byte[]> list;

			lock (_readLock) {
				// Snapshot and clear under the lock, so chunks arriving during the copy below go
				// to the next read instead of being lost.
				list = new List<byte[]>(_queue);
				_queue.Clear();
			}

			var totalLength = GetTotalBufferLength(list);

			// Nothing queued, so the base's EmptyBuffer is returned and no array is allocated.
			if (totalLength == 0) {
				return EmptyBuffer;
			}

			var result = new byte[totalLength];
			var pos = 0;

			// Chunks keep arrival order: 3 bytes then 5 bytes give an 8-byte result, with the
			// second chunk starting at offset 3.
			foreach (var actArr in list) {
				Array.Copy(actArr, 0, result, pos, actArr.Length);
				pos += actArr.Length;
			}

			return result;
		}

		protected int GetTotalBufferLength(IEnumerable<byte[]> list) {
			var result = 0;

			foreach (var actArr in list) {
				result += actArr.Length;
			}

			return result;
		}

		protected override void ClosePort() {
			if (!_isOpen) {
				return;
			}

			_isOpen = false;

			if (_manager != null) {
				// Unsubscribing stops new chunks from being queued; data already queued stays
				// until ClearBuffers or the next read.
				_manager.DataReceived -= _manager_DataReceived;
			}
		}

		protected override bool IsOpen {
			get {
				if (_manager == null || _manager.State != TcpManagerState.Connected) {
					return false;
				}

				return _isOpen;
			}
		}

		protected override void ClearBuffers() {
			lock (_readLock) {
				_queue.Clear();
			}
		}

		protected override bool WriteToPort(byte[] buffer) {
			lock (_writeLock) {
				_manager.SendToClient(buffer);
			}

			return true;
		}

		protected override bool OpenDevice(CommunicationParameters commParameters) {
			// Already open with a live link: the current manager and handler are kept, so no
			// second DataReceived handler is added.
			if (_isOpen && _manager.LinkActive) {
				return true;
			}

			var tcpParams = commParameters as TcpCommunicationParameters;

			if (tcpParams == null) {
				const string message = "Expected TcpCommunicationParameters in OpenDevice";
				throw new ArgumentException(message);
			}

			_manager = tcpParams.ConnectionManager;

			// The handler is attached only when the link is active; otherwise false is returned
			// and the port stays closed.
			if (_manager.LinkActive) {
				_manager.DataReceived += _manager_DataReceived;
				_isOpen = true;
			}

			return _manager.LinkActive;
		}

		public override int WatchdogTime {
			get {
				return 30000;
			}
		}

		#endregion // PortWrapper implementation

		#region Document events

		private void _manager_DataReceived(object sender, TcpDataEventArgs e) {
			lock (_readLock) {
				_queue.Enqueue(e.Data);
				Log.WriteLine(this, "data enqueued, current queue length is ", GetTotalBufferLength(_queue).ToString());
			}
		}

		#endregion // Document events
	}
}
