/*
 * Repairs the time axis of interval recordings. Non-circular records are handed to the PQ100 fix.
 * Circular ones have their timestamps rotated left by one, and the timestamp at the latest-time
 * index is rebuilt from its predecessor plus one interval. Waveform snapshots, triggered and
 * transient records, and records without a time axis are left untouched.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using System;


namespace Elsalix.PowerView.Instrument
{
    internal class PQ110FixTimeIntervals : IPostProcessing
    {
        public void Process(PQDataSingleRecord pqDataSingleRecord)
        {
            if (pqDataSingleRecord.IsRecordWaveformSnapshot || pqDataSingleRecord.IsRecordTriggered) return;

            if (pqDataSingleRecord.PQRecordProperties.SubType == RecordSubType.Transient)
            {
                return;
            }

            if (pqDataSingleRecord.PQTimeAxis == null)
            {
                return;
            }

            if (!pqDataSingleRecord.PQRecordProperties.IsRecordCircular)
            {
                // apply pq100 function
                new PQ100FixTimeIntervals().Process(pqDataSingleRecord);
                return;
            }

            DateTime[] dateTimes = pqDataSingleRecord.PQTimeAxis.ActualDateTime;

            if (dateTimes == null)
            {
                return;
            }

            if (dateTimes.Length > 2)
            {
                int recordStart = dateTimes.Length;
                // recordEnd is taken before the rotation below; if the maximum is at index 0, its
                // predecessor wraps to the last index.
                int recordEnd = EnumerableHelper.IndexOfMax(dateTimes);
                int recordEndPlus1 = recordEnd - 1;
                if (recordEndPlus1 < 0) recordEndPlus1 = recordStart - 1;
                DateTime first = dateTimes[0];

                int i;
                // Rotates left by one: five stamps t0..t4 become t1, t2, t3, t4, t0.
                for (i = 0; i < recordStart - 1; i++)
                {
                    dateTimes[i] = dateTimes[i + 1];
                }

                dateTimes[recordStart - 1] = first;

                double intervalDuration = pqDataSingleRecord.PQRecordProperties.ActualSettingsUsed.IntervalDuration;

                /**
                 * If record stop time < interval duration, use residual record time as interval duration
                 **/
                double offsetInterval = intervalDuration;

                // The stop time only shortens the rebuilt interval when it is set; with 600 s
                // intervals and 120 s from the predecessor stamp to the stop, the offset becomes
                // 120 s.
                if (pqDataSingleRecord.PQRecordProperties.ActualStopTime != UnixTime.MinUnixDateTime)
                {
                    if (pqDataSingleRecord.PQRecordProperties.ActualStopTime > DateTime.MinValue)
                    {
                        TimeSpan actualTimeSpan = pqDataSingleRecord.PQRecordProperties.ActualStopTime - dateTimes[recordEndPlus1];
                        if (actualTimeSpan.TotalSeconds < intervalDuration)
                        {
                            offsetInterval = actualTimeSpan.TotalSeconds;
                        }
                    }
                }

                dateTimes[recordEnd] = dateTimes[recordEndPlus1].AddSeconds(offsetInterval);
            }
        }
    }
}
