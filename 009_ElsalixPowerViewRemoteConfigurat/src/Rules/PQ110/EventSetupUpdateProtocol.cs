/*
 * Sends the event thresholds with the inherited VE rule and turns a rejection code into localized
 * text. Each key is its own bit, so an ErrorCode of 6 has the bits of the swell (2) and dip (4)
 * keys set.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class EventSetupUpdateProtocol : EventSetupQueryProtocol
	{
		public EventSetupUpdateProtocol(RemoteData setup) : base(setup) { }

		public override string GetCommand()
		{
			return Rule.Serialize(Instance);
		}

		protected override string GetErrorMessage(ErrorInfo info)
		{
			// Keys follow the field order of the VE string, from 1 for nominal voltage to 16 for
			// the enable flag.
			return FlagsToMessageMapper.Map(info.ErrorCode,
				Fmap.Get(1, Localization.GetString("RemConfErrorNominalVolt")),
				Fmap.Get(2, Localization.GetString("RemConfErrorSwell")),
				Fmap.Get(4, Localization.GetString("RemConfErrorDip")),
				Fmap.Get(8, Localization.GetString("RemConfErrorInterrupt")),
				Fmap.Get(16, Localization.GetString("RemConfErrorEventEnable")));
		}
	}
}
