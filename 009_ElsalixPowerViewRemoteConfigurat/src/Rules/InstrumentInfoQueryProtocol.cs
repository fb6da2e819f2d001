/*
 * Describes the instrument identification reply: a rule that reads an "II" string into
 * Settings.InstrumentInfo, including the FwVersion that ProtocolPackageFactory.CreateFor checks.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;

namespace Elsalix.PowerView.RemoteConfiguration.Rules
{
	class InstrumentInfoQueryProtocol : RemoteProtocol<InstrumentInfo>
	{
		public InstrumentInfoQueryProtocol(RemoteData data) : base(data) { }

		protected override ParserRule<InstrumentInfo> CreateRule()
		{
			// Eight hex digits hold a full 32-bit uint for LastInstTimeUnix, and Functionality
			// gets four.
			return new ParserRule<InstrumentInfo>(Name, "II{3},{3},{5},{4},{8}",
				Map.Field("HwVersion"),
				Map.Field("FwVersion"),
				Map.Field("BuildNo"),
				Map.Field("Functionality").Hex(),
				Map.Field("LastInstTimeUnix").Hex<uint>());
		}

		protected override InstrumentInfo Instance
		{
			get { return RemoteData.Settings.InstrumentInfo; }
		}
	}
}
