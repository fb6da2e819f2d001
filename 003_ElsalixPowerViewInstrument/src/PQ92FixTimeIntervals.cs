/*
 * Repairs the time axis of interval records by moving each timestamp one slot earlier and
 * rebuilding the last one from the interval duration, capped by the record's stop time.
 * PQ100FixTimeIntervals reuses this behaviour unchanged.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ92FixTimeIntervals : IPostProcessing
    {
        public void Process(PQDataSingleRecord pqDataSingleRecord)
        {
            // Snapshot, triggered and trend-snapshot records are left unchanged; PQ has no
            // trend-snapshot subtype, so records of unknown subtype are left unchanged too.
            if (pqDataSingleRecord.IsRecordWaveformSnapshot || pqDataSingleRecord.IsRecordTriggered)
            {
                return;
            }
            if (pqDataSingleRecord.PQRecordProperties.SubType == RecordSubType.Unknown)
            {
                return;
            }
            if (pqDataSingleRecord.PQTimeAxis == null)
            {
                return;
            }
            var axis = pqDataSingleRecord.PQTimeAxis.ActualDateTime;
            if (axis == null)
            {
                return;
            }
            var len = axis.Length;
            // Axes of one or two points are left alone. Example: [t0, t1, t2, t3] becomes [t1, t2,
            // t3, t3], then the last slot is set to t3 plus the duration.
            if (len > 2)
            {
                for (var i = 0; i < (len - 1); i++)
                {
                    axis[i] = axis[i + 1];
                }
                var duration = pqDataSingleRecord.PQRecordProperties.ActualSettingsUsed.IntervalDuration;
                //INTEG-543
                var newDuration = duration;
                // Only a stop time above both minimum values can shorten the last interval: a 60 s
                // duration with the stop time 20 s after axis[len-2] puts the last point 20 s
                // after it.
                if (pqDataSingleRecord.PQRecordProperties.ActualStopTime != UnixTime.MinUnixDateTime && 
                    pqDataSingleRecord.PQRecordProperties.ActualStopTime > System.DateTime.MinValue)
                {
                    //INTEG-543
                    var span = pqDataSingleRecord.PQRecordProperties.ActualStopTime - axis[len - 2];
                    if (span.TotalSeconds < duration)
                    {
                        newDuration = span.TotalSeconds;
                    }
                }
                axis[len - 1] = axis[len - 2].AddSeconds(newDuration);
            }
        }
    }

    internal class PQ100FixTimeIntervals : PQ92FixTimeIntervals
    {        
    }
}
