/*
 * Ties a property change reported by the parser to the protocol that produced it, copying the name
 * and the previous and new text from a PropertyDifference.
 */
using System.Collections.Generic;
using Elsalix.PowerView.RemoteConfiguration.Parser;

namespace Elsalix.PowerView.RemoteConfiguration.Rules
{
	public class ProtocolDifference : PropertyDifference
	{
		private readonly IRemoteProtocol _protocol;

		public IRemoteProtocol Protocol
		{
			get { return _protocol; }
		}

		public ProtocolDifference(IRemoteProtocol protocol, string propertyName, string prevString, string newString)
			: base(propertyName, prevString, newString)
		{
			_protocol = protocol;
		}

		/// <summary>
		/// Lazy: each enumeration of the result wraps the diffs again and creates new
		/// ProtocolDifference objects.
		/// </summary>
		internal static IEnumerable<ProtocolDifference> From(IRemoteProtocol protocol, IEnumerable<PropertyDifference> diffs)
		{
			foreach (var dif in diffs)
			{
				yield return From(protocol, dif);
			}
		}

		internal static ProtocolDifference From(IRemoteProtocol protocol, PropertyDifference dif)
		{
			return new ProtocolDifference(protocol, dif.PropertyName, dif.PreviousString, dif.NewString);
		}
	}
}
