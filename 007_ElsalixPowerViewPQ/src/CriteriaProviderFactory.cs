using System.Linq;

namespace Elsalix.PowerView.PQ
{
	public class CriteriaProviderFactory
	{
		public static IPQCriteriaProvider CreateDefaultCriteriaProvider(PQStandard standard)
		{
			// Only the GOST standard gets a settings-dependent provider; every other value of the
			// enum falls back to the shared EN 50160 default.
			if (standard == PQStandard.GOST_P_54149_2010)
				return GOSTP54149DefaultCriteriaProvider.GetDefault(new AnalysisSettings());

			return EN50160DefaultCriteriaProvider.Default;
		}

		public static IPQCriteriaProvider CreateDefaultCriteriaProvider(PQDataSingleRecord rec)
		{
			if (rec.PQRecordProperties.MainType == RecordMainType.PowerQualityGOST)
			{
				// Isolated frequency is forced off here, so GOST defaults built from a record
				// always use the tighter non-isolated frequency bands.
				return GOSTP54149DefaultCriteriaProvider.GetDefault(new AnalysisSettings()
					{
						NominalVoltage = rec.PQRecordProperties.ActualSettingsUsed.NominalVoltage,
						NominalFrequency = rec.PQRecordProperties.ActualSettingsUsed.NominalFrequency,
						IsFrequencyIsolated = false,
					});
			}
			else
				return EN50160DefaultCriteriaProvider.Default;
		}

		/// <summary>
		/// 	Based on record type determine default analysis standard.
		/// </summary>
		/// <param name="rec"></param>
		/// <returns></returns>
		public static PQStandard GetDefaultAnalysisStandard(PQDataSingleRecord rec)
		{
			if (rec.PQRecordProperties.MainType == RecordMainType.PowerQualityGOST)
				return PQStandard.GOST_P_54149_2010;
			else
				return PQStandard.EN_50160;
		}

		/// <summary>
		/// 	Creates supported PQCriteriaProvider object from PQDataSingleRecord. If there is no criteria saved an
		/// 	appropriate default is created.
		/// </summary>
		/// <param name="rec">PQDataSingleRecord we create provider for.</param>
		/// <returns>Initialized providers.</returns>
		public static IPQCriteriaProvider GetOrCreateCriteriaProvider(PQDataSingleRecord rec)
		{
			var voltageData = rec.PQRecord.PQVoltageQualityData;
			// Saved criteria win over defaults; an empty list is treated the same as no saved
			// criteria, and the saved standard is kept rather than re-derived from the record
			// type.
			if (voltageData.CriteriaList.Count > 0)
				return new ListCriteriaProvider(voltageData.PQStandard, voltageData.CriteriaList, voltageData.LongInterruptionThreshold);
			else
				return CreateDefaultCriteriaProvider(rec);
		}
	}
}
