/*
 * Builds small in-memory PQ records and data sets for the PQ tests. CreateRecord lays out a time
 * axis of 10-minute intervals and three phase channels whose values come from the caller's
 * function. CreateData wraps one such record in a PQData with an author and a site that the record
 * points back to. Tests change the record first and call CreateData last when they need a whole
 * data set to serialize or compare.
 */
using System;
using System.Linq;
using Elsalix.PowerView.PQ;

namespace PowerView.Tests.PQ
{
    /// <summary>
    /// Builds small made-up records the way the instrument parsers do.
    /// </summary>
    internal static class PQRecordFactory
    {
        /// <summary>
        /// A record of <paramref name="count"/> 10-minute intervals from <paramref name="start"/>,
        /// with one channel of the quantity per phase holding average, min and max measurements.
        /// </summary>
        public static PQDataSingleRecord CreateRecord(DateTime start, int count, QuantityType quantity, Unit unit, Func<int, int, float> value)
        {
            var record = new PQDataSingleRecord();
            // Interval i starts 10 * i minutes after start, so six intervals from 08:00 end at
            // 08:50. count must be at least 1, because both times[0] and times[count - 1] are
            // read.
            var times = Enumerable.Range(0, count).Select(i => start.AddMinutes(10 * i)).ToArray();
            record.PQRecordProperties.ActualStartTime = times[0];
            record.PQRecordProperties.ActualStopTime = times[count - 1];
            record.PQRecordProperties.NumberOfIntervals = (ulong)count;
            record.PQTimeAxis = new PQTimeAxis(times);
            record.PQTimeAxis.Representation = Representation.ActualValues;
            record.PQRecord = new PQRecord();
            for (int phase = 1; phase <= 3; phase++)
            {
                // The value function gets the phase number, 1 to 3, and the interval index. Min
                // and max are the average shifted down and up by 1. Measurements are added in the
                // order average, min, max, which is why tests read PQMeasurements[0] as the
                // average.
                var values = Enumerable.Range(0, count).Select(i => value(phase, i)).ToArray();
                var channel = new PQChannel(new QuantityInfo(quantity, PhaseType.Phase, phase));
                channel.AddMeasurement(new PQMeasurement(IntervalType.RmsAvg, unit, values));
                channel.AddMeasurement(new PQMeasurement(IntervalType.RmsMin, unit, values.Select(v => v - 1).ToArray()));
                channel.AddMeasurement(new PQMeasurement(IntervalType.RmsMax, unit, values.Select(v => v + 1).ToArray()));
                record.PQRecord.PQChannels.Add(channel);
            }
            return record;
        }

        public static PQData CreateData(PQDataSingleRecord record)
        {
            var data = new PQData();
            data.PQDataProperties.Author = "test";
            data.PQDataRecords.Add(record);
            // The same site object is listed in the data and set as the record's used site, which
            // links the record to its site.
            var site = new PQSite();
            data.PQSites.Add(site);
            record.PQRecordProperties.ActualSiteUsed = site;
            return data;
        }
    }
}
