using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using System;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Corrects the time axis of circular records
    /// </summary>
    public class PQ110CircularRecordCleanup : IPostProcessing
    {
        public void Process(PQDataSingleRecord pqDataSingleRecord)
        {
            //// Don't process waveform snapshots since they don't have a time axis
            if (pqDataSingleRecord.IsRecordWaveformSnapshot
                || !pqDataSingleRecord.PQRecordProperties.IsRecordCircular)
            {
                return;
            }

            // Unlike PQ110FixTimeIntervals there is no null check here, so the time axis must
            // exist.
            DateTime[] dateTimes = pqDataSingleRecord.PQTimeAxis.ActualDateTime;
            int indexOfHighestTime = EnumerableHelper.IndexOfMax(dateTimes);

            // A maximum already at the end means the ring buffer did not wrap.
            if (indexOfHighestTime == dateTimes.Length - 1)
            {
                return;
            }

            //// As measurements probably share the same quantity info as the time axis,
            //// perform time axis correction at the end.
            //// Correct the order for all measurements
            foreach (var meas in pqDataSingleRecord.PQRecord.GetMeasurements())
            {
                // Every measurement is rotated at the same split point as the time axis so samples
                // stay aligned with their stamps.
                Utility.SwapArrayParts(meas.AsArray, indexOfHighestTime);
            }

            //// Correct the time axis order
            Utility.SwapArrayParts(dateTimes, indexOfHighestTime);
        }
    }
}
