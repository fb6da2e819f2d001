/*
 * Reads which lists the instrument allows clearing: the "CL0" reply carries three one-character
 * flags, each read as true for "1" and false for "0", into the shared GeneralSetup.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class ClearMemoryQueryProtocol : RemoteProtocol<GeneralSetup>
	{
		public ClearMemoryQueryProtocol(RemoteData setup) : base(setup) { }

		protected override ParserRule<GeneralSetup> CreateRule()
		{
			return new ParserRule<GeneralSetup>(Name, "CL0{1}{1}{1}",
				Map.Field("CanClearAlarmList").Bool("1", "0"),
				Map.Field("CanClearEventList").Bool("1", "0"),
				Map.Field("CanClearRecordList").Bool("1", "0"));
		}

		protected override GeneralSetup Instance
		{
			get { return RemoteData.Settings.General; }
		}
	}
}
