/*
 * Builds line-to-line voltage waveforms for waveform-snapshot records. Process gathers the phase
 * voltages for phase numbers 1 to 3 into an array indexed by phase number. GetLineChannels
 * subtracts them pairwise into three line channels that are added to the record; if any of the
 * three phases is missing, nothing is added.
 */
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
	internal class BaseLineValues : IPostProcessing
	{
		#region Internal
		protected virtual List<PQChannel> GetLineChannels(PQMeasurement[] pqRecordVoltageChannel)
		{
			// The quantity and unit of all three line channels come from phase 1. Slot 0 of the
			// array is not read, and phases 2 and 3 must be at least as long as phase 1.
			var lineVoltageQuantityInfo = pqRecordVoltageChannel[1].ParentChannel.QuantityInfo.SetPhaseType(PhaseType.Line);
			var lineVoltageUnitInfo = pqRecordVoltageChannel[1].UnitInfo;
			var v1 = pqRecordVoltageChannel[1].AsArray;
			var v2 = pqRecordVoltageChannel[2].AsArray;
			var v3 = pqRecordVoltageChannel[3].AsArray;

			var length = v1.Length;
			var l1 = new float[length]; // L1 = V1 - V2
			var l2 = new float[length]; // L2 = V2 - V3
			var l3 = new float[length]; // L3 = V3 - V1

			for (int i = 0; i < length; i++)
			{
				// For example, v1 = 230 and v2 = -115 give l1 = 345.
				l1[i] = v1[i] - v2[i];
				l2[i] = v2[i] - v3[i];
				l3[i] = v3[i] - v1[i];
			}

			return new List<PQChannel>(3)
				{
					new PQChannel(lineVoltageQuantityInfo.SetPhaseNumber(1), new PQMeasurement(IntervalType.Undefined, lineVoltageUnitInfo, l1)), 
					new PQChannel(lineVoltageQuantityInfo.SetPhaseNumber(2), new PQMeasurement(IntervalType.Undefined, lineVoltageUnitInfo, l2)), 
					new PQChannel(lineVoltageQuantityInfo.SetPhaseNumber(3), new PQMeasurement(IntervalType.Undefined, lineVoltageUnitInfo, l3))
				};
		}
		#endregion

		#region IPostProcessing Members

		public void Process(PQDataSingleRecord pqDataSingleRecord)
		{
			Log.DebugWriteLine(this, "Calculating line values");

			if (!pqDataSingleRecord.IsRecordWaveformSnapshot)
				return;

			// fill the voltage channels array
			var voltageChannels = new PQMeasurement[4];
			pqDataSingleRecord.PQRecord
				.GetMeasurements(QuantityType.Voltage, PhaseType.Phase)
				.ExecuteForAll (meas => voltageChannels[meas.ParentChannel.QuantityInfo.PhaseNumber] = meas);

			for (int i = 1; i < 4; i++)
			{
				var measurements = pqDataSingleRecord.PQRecord.GetMeasurements(
					QuantityType.Voltage, 
					PhaseType.Phase, 
					i);

				if (measurements.Count == 0)
					return;

				// The first measurement found for phase i is the one used.
				voltageChannels[i] = measurements[0];
			}

			GetLineChannels(voltageChannels).ForEach (pqChan => pqDataSingleRecord.PQRecord.AddChannel (pqChan));
		}

		#endregion
	}
}
