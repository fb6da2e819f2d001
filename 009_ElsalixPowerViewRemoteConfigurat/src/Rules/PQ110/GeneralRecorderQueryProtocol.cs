/*
 * Reads the general recorder setup reply "RE" into Recorders.General through nested rules. An
 * items sub-rule says what is recorded, and a single harmonic range sub-rule is reused for four
 * ranges. Harmonics and interharmonics each arrive as one digit handled by a custom mapper pair,
 * and both pairs share the OnlyVoltageHarmonics flag.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Recorders;
using Elsalix.PowerView.RemoteConfiguration.Parser;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class GeneralRecorderQueryProtocol : RemoteProtocol<GeneralRecorder>
	{
		public GeneralRecorderQueryProtocol(RemoteData setup) : base(setup) { }

		protected override ParserRule<GeneralRecorder> CreateRule()
		{
			// The widths sum to 10, which matches {10} in the outer rule: "1,1:" is four
			// characters, plus six single flags.
			var items = ParserRule<GeneralRecorderItems>.Create("IncludedItems", "{1},{1}:{1}{1}{1}{1}{1}{1}",
				Map.Field("Events").Bool(),
				Map.Field("Alarms").Bool(),
				Map.Field("UIF").Bool(),
				Map.Field("Power").Bool(),
				Map.Field("Flicker").Bool(),
				Map.Field("Symmetry").Bool(),
				Map.Custom<GeneralRecorderItems>(MapHarmonicsFrom, MapHarmonicsTo),
				Map.Custom<GeneralRecorderItems>(MapInterHarmonicsFrom, MapInterHarmonicsTo)
			);

			// One range letter, then two-digit From and To, for example "O0240" is Odd from 02
			// to 40.
			var harmonics = ParserRule<HarmonicRangeSetup>.Create("HarmonicRange", "{1}{2}{2}",
				Map.Field("RangeType").Distinct("N", "O", "A").To(HarmonicRangeType.None, HarmonicRangeType.Odd, HarmonicRangeType.All),
				Map.Field("From"),
				Map.Field("To")
			);

			// The same harmonics rule serves all four ranges, and each {5} is its 1+2+2
			// characters.
			var rule = ParserRule<GeneralRecorder>.Create(Name, "RE{1},{1},{2},{10}:{5},{5},{5},{5},{8},{8},{4},{8}",
				Map.Field("RecordType"),
				Map.Field("MemoryType"),
				Map.Field("IpTimeIdx"),
				Map.Field("Items").Using(items),
				Map.Field("VoltageHarmonics").Using(harmonics),
				Map.Field("CurrentHarmonics").Using(harmonics),
				Map.Field("VoltageIHarmonics").Using(harmonics),
				Map.Field("CurrentIHarmonics").Using(harmonics),
				Map.Field("StartTimeUnix").Hex<uint>(),
				Map.Field("NumberOfIPs").Hex<uint>(),
				Map.Field("NumberOfChannels").Hex(),
				Map.Field("MaxNumberOfIPs").Hex<uint>()
			);

			return rule;
		}

		/// <summary>
		/// Any digit other than "1" or "2" clears both flags. "2" also sets OnlyVoltageHarmonics,
		/// which MapHarmonicsTo writes too.
		/// </summary>
		private void MapInterHarmonicsTo(string input, GeneralRecorderItems output)
		{
			output.InterHarmonics = input == "1" || input == "2";
			output.OnlyVoltageHarmonics = input == "2";
		}

		/// <summary>
		/// Inverse of MapInterHarmonicsTo: off gives "0", on with OnlyVoltageHarmonics gives "2",
		/// and otherwise "1".
		/// </summary>
		private string MapInterHarmonicsFrom(GeneralRecorderItems input)
		{
			if (input.InterHarmonics == false)
				return "0";
			if (input.OnlyVoltageHarmonics)
				return "2";
			return "1";
		}

		private void MapHarmonicsTo(string input, GeneralRecorderItems output)
		{
			output.Harmonics = input == "1" || input == "2";
			output.OnlyVoltageHarmonics = input == "2";
		}

		/// <summary>
		/// Reads the same OnlyVoltageHarmonics flag as MapInterHarmonicsFrom, so when both kinds
		/// are enabled the two digits come out equal, for example "2" and "2".
		/// </summary>
		private string MapHarmonicsFrom(GeneralRecorderItems input)
		{
			if (input.Harmonics == false)
				return "0";
			if (input.OnlyVoltageHarmonics)
				return "2";
			return "1";
		}

		protected override GeneralRecorder Instance
		{
			get { return RemoteData.Recorders.General; }
		}
	}
}
