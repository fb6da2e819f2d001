/*
 * Reads the event thresholds reply "VE" into Settings.Events: nominal voltage, the swell, dip and
 * interruption percentages, and a global enable flag. The nominal voltage's FixedPoint setting
 * depends on the connection's voltage range when the rule is built, so caching of the rule is
 * turned off.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class EventSetupQueryProtocol : RemoteProtocol<EventSetup>
	{
		public EventSetupQueryProtocol(RemoteData setup) : base(setup) { }

		protected override ParserRule<EventSetup> CreateRule()
		{
			// VoltageRange 2 gives 2, and any other value gives 1.
			var digits = RemoteData.Settings.Connection.VoltageRange == 2 ? 2 : 1;


			var rule = new ParserRule<EventSetup>(Name, "VE{5},{3},{3},{3},{1}",
				Map.Field("NominalVoltage").FixedPoint(digits),
				Map.Field("SwellPercent").FixedPoint(1),
				Map.Field("DipPercent").FixedPoint(1),
				Map.Field("IntPercent").FixedPoint(1),
				Map.Field("GlobalEnable").Bool()
			);
			return rule;
		}

		protected override bool ShouldCacheRule
		{
			get { return false; }
		}

		protected override EventSetup Instance
		{
			get { return RemoteData.Settings.Events; }
		}
	}
}
