/*
 * Checks PQRecordMerge.MergeIpRecords on pairs of six-interval voltage records. A later record
 * after a time gap is appended to the earlier one, even when the pair is passed later-first. Pairs
 * that differ in their channels, differ in their settings or overlap in time are refused, each
 * with its own exception type.
 */
using System;
using System.Linq;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.PQ
{
    public class PQRecordMergeTests
    {
        private static readonly DateTime Start = new DateTime(2022, 3, 1, 8, 0, 0);

        /// <summary>
        /// Six 10-minute intervals from the start, the value of interval i being first + i.
        /// </summary>
        private static PQDataSingleRecord Record(DateTime start, float first)
        {
            var record = PQRecordFactory.CreateRecord(start, 6, QuantityType.Voltage, Unit.Volts, (phase, i) => first + i);
            // Every record gets the same nominal voltage, so each refusal test differs from a
            // valid pair only in the one property it changes.
            record.PQRecordProperties.ActualSettingsUsed = new PQRecordSetting { NominalVoltage = 230 };
            return record;
        }

        [Fact]
        public void LaterRecordIsAppendedToEarlierOne()
        {
            var earlier = Record(Start, 200f);
            var later = Record(Start.AddHours(2), 300f);

            // The pair is given later-first, yet the expected result starts at the earlier
            // record's start. Traced: 6 + 6 intervals give 12, and the stop time is 10:50, the
            // later record's last interval. Phase 2's averages run 200 to 205, then 300 to 305,
            // with nothing filled into the gap from 08:50 to 10:00.
            var merged = PQRecordMerge.MergeIpRecords(new[] { later, earlier });

            Assert.Equal(12, merged.PQTimeAxis.ActualDateTime.Length);
            Assert.Equal(Start, merged.PQRecordProperties.ActualStartTime);
            Assert.Equal(Start.AddHours(2).AddMinutes(50), merged.PQRecordProperties.ActualStopTime);
            Assert.Equal(new[] { 200f, 201f, 202f, 203f, 204f, 205f, 300f, 301f, 302f, 303f, 304f, 305f },
                merged.PQRecord.PQChannels[1].PQMeasurements[0].AsArray);
            // Merged records keep the three phase channels and take the name "(Merged)".
            Assert.Equal(3, merged.PQRecord.PQChannels.Count);
            Assert.Equal("(Merged)", merged.PQRecordProperties.Name);
        }

        [Fact]
        public void RecordsWithOtherChannelsAreRefused()
        {
            var later = Record(Start.AddHours(2), 300f);
            // Removing the phase 3 channel leaves two channels against the earlier record's three.
            later.PQRecord.PQChannels.RemoveAt(2);

            Assert.Throws<PQMergeChannelsNotEqualException>(() => PQRecordMerge.MergeIpRecords(new[] { Record(Start, 200f), later }));
        }

        [Fact]
        public void RecordsWithOtherSettingsAreRefused()
        {
            var later = Record(Start.AddHours(2), 300f);
            // A nominal voltage of 400 against 230 is the only difference between the two records'
            // settings.
            later.PQRecordProperties.ActualSettingsUsed = new PQRecordSetting { NominalVoltage = 400 };

            Assert.Throws<PQMergeMeasurementSettingsNotEqualException>(() => PQRecordMerge.MergeIpRecords(new[] { Record(Start, 200f), later }));
        }

        [Fact]
        public void OverlappingRecordsAreRefused()
        {
            // The later record starts at the earlier one's last interval.
            var later = Record(Start.AddMinutes(50), 300f);

            Assert.Throws<PQMergeRecordsOverlapException>(() => PQRecordMerge.MergeIpRecords(new[] { Record(Start, 200f), later }));
        }
    }
}
