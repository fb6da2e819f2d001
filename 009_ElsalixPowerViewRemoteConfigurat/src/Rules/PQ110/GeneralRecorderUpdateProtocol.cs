/*
 * Writes the general recorder setup with the inherited RE rule and maps the instrument's rejection
 * code to localized text, one bit per problem, from 1 for record type up to 8192 for memory.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Recorders;
using Elsalix.PowerView.RemoteConfiguration.Parser;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class GeneralRecorderUpdateProtocol : GeneralRecorderQueryProtocol
	{
		public GeneralRecorderUpdateProtocol(RemoteData setup) : base(setup) { }

		public override string GetCommand()
		{
			return Rule.Serialize(Instance);
		}

		protected override string GetErrorMessage(ErrorInfo info)
		{
			// The keys are powers of two from 1 through 8192, fourteen messages in all. An
			// ErrorCode of 3, for example, has the record type (1) and memory type (2) bits set.
			return FlagsToMessageMapper.Map(info.ErrorCode,
				Fmap.Get(1, Localization.GetString("RemConfErrorRecType")),
				Fmap.Get(2, Localization.GetString("RemConfErrorMemoryType")),
				Fmap.Get(4, Localization.GetString("RemConfErrorIntervalDur")),
				Fmap.Get(8, Localization.GetString("RemConfErrorRecEvents")),
				Fmap.Get(16, Localization.GetString("RemConfErrorRecAlarms")),
				Fmap.Get(32, Localization.GetString("RemConfErrorRecGroups")),
				Fmap.Get(64, Localization.GetString("RemConfErrorRecUH")),
				Fmap.Get(128, Localization.GetString("RemConfErrorRecIH")),
				Fmap.Get(256, Localization.GetString("RemConfErrorRecUIH")),
				Fmap.Get(512, Localization.GetString("RemConfErrorRecIIH")),
				Fmap.Get(1024, Localization.GetString("RemConfErrorRecChannels")),
				Fmap.Get(2048, Localization.GetString("RemConfErrorRecStartTime")),
				Fmap.Get(4096, Localization.GetString("RemConfErrorRecDuration")),
				Fmap.Get(8192, Localization.GetString("RemConfErrorRecMemory")));
		}
	}
}
