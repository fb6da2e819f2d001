/*
 * Turns the alarm query into an update: it keeps the inherited rule and serializes the current
 * alarm settings with it, so both directions share one format.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class AlarmSetupUpdateProtocol : AlarmSetupQueryProtocol
	{
		public AlarmSetupUpdateProtocol(RemoteData setup) : base(setup) { }

		public override string GetCommand()
		{
			return Rule.Serialize(Instance);
		}
	}
}
