/*
 * Removes channels after processing. In waveform snapshots recorded with ThreeWire wiring, it
 * drops every channel of Phase type; in other records, it drops Signaling channels whose frequency
 * is below 10.0. Each method's snapshot check means only one removal applies to a given record.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
	internal class BasePostCleanup : IPostProcessing
	{
		protected void RemoveCalculatedLineVoltageWaveforms(PQDataSingleRecord pqDataSingleRecord)
		{
			if (!pqDataSingleRecord.IsRecordWaveformSnapshot)
				return;

			// Remove calculated line voltages
			if (pqDataSingleRecord.PQRecordProperties.ActualSettingsUsed.WiringConfiguration == WiringConfiguration.ThreeWire)
				pqDataSingleRecord.PQRecord.RemoveChannels(qInfo => qInfo.PhaseType == PhaseType.Phase);
		}

		protected void RemoveInvalidSignalingChannels(PQDataSingleRecord pqDataSingleRecord)
		{
			if (pqDataSingleRecord.IsRecordWaveformSnapshot)
				return;

			// Remove signaling channels with non-updated information
			pqDataSingleRecord.PQRecord.RemoveChannels(
				qInfo => qInfo.QuantityType == QuantityType.Signaling &&
				qInfo.AdditionalInfo.SignalingFrequency < 10.0);
		}

		#region IPostProcessing Members

		public void Process(PQDataSingleRecord pqDataSingleRecord)
		{
			RemoveCalculatedLineVoltageWaveforms(pqDataSingleRecord);
			RemoveInvalidSignalingChannels(pqDataSingleRecord);
		}

		#endregion
	}
}
