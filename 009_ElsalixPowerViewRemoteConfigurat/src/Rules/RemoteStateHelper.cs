/*
 * Builds a text dump with one "Name: command" line per update protocol, using each protocol's own
 * GetCommand.
 */
using System.Text;

namespace Elsalix.PowerView.RemoteConfiguration.Rules
{
	public class RemoteStateHelper
	{
		public static string GetDebugState(IProtocolPackage state)
		{
			var sb = new StringBuilder();

			foreach (var prot in state.GetUpdateProtocols())
			{
				sb.Append(prot.Name);
				sb.Append(": ");
				sb.AppendLine(prot.GetCommand());
			}

			return sb.ToString();
		}
	}
}
