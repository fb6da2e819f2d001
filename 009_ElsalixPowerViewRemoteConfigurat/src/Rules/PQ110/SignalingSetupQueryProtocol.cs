/*
 * Reads the signaling reply "SI" into Settings.Signaling: two five-character frequency fields,
 * Freq1 and Freq2, each converted with FixedPoint(1).
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class SignalingSetupQueryProtocol : RemoteProtocol<SignalingSetup>
	{
		public SignalingSetupQueryProtocol(RemoteData setup) : base(setup) { }

		protected override ParserRule<SignalingSetup> CreateRule()
		{
			// SignalingSetupUpdateProtocol reuses this rule to write its command.
			return new ParserRule<SignalingSetup>(Name, "SI{5},{5}",
				Map.Field("Freq1").FixedPoint(1),
				Map.Field("Freq2").FixedPoint(1));
		}

		protected override SignalingSetup Instance
		{
			get { return RemoteData.Settings.Signaling; }
		}
	}
}
