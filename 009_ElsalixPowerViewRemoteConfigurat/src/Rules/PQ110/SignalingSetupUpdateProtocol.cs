/*
 * Writes both signaling frequencies with the inherited SI rule and maps a rejection code to
 * localized text: bit 1 for Freq1 and bit 2 for Freq2, so code 3 flags both.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class SignalingSetupUpdateProtocol : SignalingSetupQueryProtocol
	{
		public SignalingSetupUpdateProtocol(RemoteData setup) : base(setup) { }

		public override string GetCommand()
		{
			return Rule.Serialize(Instance);
		}

		protected override string GetErrorMessage(ErrorInfo info)
		{
			return FlagsToMessageMapper.Map(info.ErrorCode,
				Fmap.Get(1, Localization.GetString("RemConfErrorSigFreq1")),
				Fmap.Get(2, Localization.GetString("RemConfErrorSigFreq2")));
		}
	}
}
