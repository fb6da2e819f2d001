/*
 * Reads the "VT" reply into Settings.Voltage as one four-character hexadecimal field, which spans
 * 0 to 65535 (0xFFFF). The package queries it but has no update counterpart for it.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class VoltageSetupQueryProtocol : RemoteProtocol<VoltageSetup>
	{
		public VoltageSetupQueryProtocol(RemoteData setup) : base(setup) { }

		protected override ParserRule<VoltageSetup> CreateRule()
		{
			return new ParserRule<VoltageSetup>(Name, "VT{4}",
				Map.Field("VT").Hex());
		}

		protected override VoltageSetup Instance
		{
			get
			{
				return RemoteData.Settings.Voltage;
			}
		}
	}
}
