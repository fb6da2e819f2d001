/*
 * Sends the clear request itself by overriding the rule, so the same "CL0" three-flag format is
 * written from the DoClear fields of GeneralSetup rather than the CanClear ones that the query
 * fills.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class ClearMemoryUpdateProtocol : ClearMemoryQueryProtocol
	{
		public ClearMemoryUpdateProtocol(RemoteData setup) : base(setup) { }

		protected override ParserRule<GeneralSetup> CreateRule()
		{
			return new ParserRule<GeneralSetup>(Name, "CL0{1}{1}{1}",
				Map.Field("DoClearAlarmList").Bool(),
				Map.Field("DoClearEventList").Bool(),
				Map.Field("DoClearRecordList").Bool());
		}

		public override string GetCommand()
		{
			return Rule.Serialize(Instance);
		}
	}
}
