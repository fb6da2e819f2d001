/*
 * Keeps UPnP router port mappings, one per string id, in a single process-wide instance.
 * StartForwarding replaces any mapping under the same id by removing the old router entry before
 * adding a TCP mapping to this host's first DNS address. StopForwarding removes every recorded
 * mapping. Router errors are logged and become false or are ignored, so callers only see the bool.
 * Both mutators take one lock, so changes for different ids never interleave.
 */
using System;
using System.Collections.Generic;
using System.Net;

using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections {
	public class NatHelper {
		#region Singleton

		private static readonly NatHelper _instance = new NatHelper();

		public static NatHelper Instance {
			get {
				return _instance;
			}
		}

		#endregion // Singleton

		#region Fields

		/// <summary>
		/// Mappings recorded by StartForwarding, keyed by id; StopForwarding walks these to remove
		/// each router entry.
		/// </summary>
		private readonly Dictionary<string, IPortInfo> _dict = new Dictionary<string, IPortInfo>();
		private readonly object _lock = new object();

		#endregion // Fields

		private NatHelper() {
		}

		#region Public methods

		public bool StartForwarding(string id, int port) {
			lock (_lock) {
				IPortInfo oldInfo;

				// The entry is dropped even if the router removal fails, because TryRemove only
				// logs.
				if (_dict.TryGetValue(id, out oldInfo)) {
					_dict.Remove(id);
					TryRemove(oldInfo);
				}

				// The id is recorded before TryAdd, so a failed add still leaves an entry that
				// StopForwarding will try to remove.
				var newInfo = new SimpleTcpPortInfo(id, port);
				_dict.Add(id, newInfo);

				return TryAdd(newInfo);
			}
		}

		public void StopForwarding() {
			lock (_lock) {
				foreach (var info in _dict.Values) {
					TryRemove(info);
				}

				_dict.Clear();
			}
		}

		public bool IsUPnPSupported {
			get {
				try {
					// Any exception while reading the mappings counts as no UPnP support.
					return UPnPNATHelper.StaticPortMappings != null;
				}
				catch (Exception ex) {
					Log.WriteException(this, ex);
					return false;
				}
			}
		}

		#endregion // Public methods

		#region Other methods

		private bool TryAdd(IPortInfo info) {
			try {
				return UPnPNATHelper.Add(info.Port, info.Protocol, info.Port, LocalIPAddress, true, info.ID);
			}
			catch (Exception ex) {
				Log.WriteException(this, ex);
				return false;
			}
		}

		private void TryRemove(IPortInfo info) {
			try {
				UPnPNATHelper.Remove(info.Port, info.Protocol);
			}
			catch (Exception ex) {
				Log.WriteException(this, ex);
			}
		}

		/// <summary>
		/// Takes the first address resolved for this host name, or an empty string when the list is
		/// empty.
		/// </summary>
		public static string LocalIPAddress {
			get {
				var result = "";

				//we will use simple method for now
				//all other methods seem to be harder to implement
				//and are more suitable for advanced ie tunneling techniques
				var hst = Dns.GetHostByName(Dns.GetHostName());

				if(hst.AddressList.Length > 0) {
					result = hst.AddressList[0].ToString();
				}

				return result;
			}
		}

		#endregion // Other methods
	}
}
