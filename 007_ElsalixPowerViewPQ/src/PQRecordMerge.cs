/*
 * Combines several PQ records covering consecutive, non-overlapping time spans into one record, or
 * reports the total timestamp count such a merge would hold. Both public methods first order the
 * input with CompareByRecordTime and then run RecordsCanBeMerged, which compares every record
 * against the earliest one and throws a specific merge exception on the first mismatch.
 * MergeIpRecords builds the result from copies of the earliest record's properties, time axis,
 * events, energy settings and channels, then appends each later record's timestamps, measurement
 * samples and events in time order, and finally rewrites the summary properties from the combined
 * time axis.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    public class PQRecordMerge
    {
        /// <summary>
        /// Calculates the count of the total samples of the input records
        /// </summary>
        /// <param name="records">The input records</param>
        /// <returns>The total size of the input records.</returns>
        public static int GetMergedRecordsTotalSize(PQDataSingleRecord[] records)
        {
            IComparer<PQDataSingleRecord> comparer = new CompareByRecordTime();
            // Later steps rely on this order: records[0] is treated as the earliest record and the
            // overlap check compares each record with its predecessor.
            Introsort.Sort(records, comparer);
            int totalSize = 0;
            if (PQRecordMerge.RecordsCanBeMerged(records))
            {
                foreach (PQDataSingleRecord pqr in records)
                {
                    // Sums timestamps only; records with 96 and 48 timestamps give 144.
                    totalSize += pqr.PQTimeAxis.ActualDateTime.Length;
                }
            }

            return totalSize;
        }

        /// <summary>
        /// An empty array throws IndexOutOfRangeException at records[0] inside RecordsCanBeMerged;
        /// mismatched settings, channels or overlapping times surface as that method's merge
        /// exceptions.
        /// </summary>
        public static PQDataSingleRecord MergeIpRecords(PQDataSingleRecord[] records)
        {
            IComparer<PQDataSingleRecord> comparer = new CompareByRecordTime();
            Introsort.Sort(records, comparer);
            if (PQRecordMerge.RecordsCanBeMerged(records))
            {

                // create the new merged record;
                PQDataSingleRecord mergedRecord = new PQDataSingleRecord();
                PQRecord mergedPqRecord = mergedRecord.PQRecord;

                // merge the properties
                PQRecordProperties mergedProperties = records[0].PQRecordProperties.GetShallowCopy();
                mergedRecord.PQRecordProperties = mergedProperties;
                // Temporary name on the record itself; only the properties' Name is later set to
                // "(Merged)".
                mergedRecord.Name = "(started merging)";

                // merge the PQTimeAxis
                PQTimeAxis mergedPQTimeAxis = records[0].PQTimeAxis.GetUniqueDeepCopy();
                // Later records' timestamps are appended to this copy in the loop below.
                mergedRecord.PQTimeAxis = mergedPQTimeAxis;

                // merge the Power on/off events 
                foreach (PQEvent item in records[0].PQRecord.PQEventGroups)
                {
                    PQEvent evt = item.GetUniqueDeepCopy();
                    mergedPqRecord.PQEventGroups.Add(evt);
                }

                // merge the Energy calculation settings
                if (records[0].PQRecord.PQRecordEnergy != null)
                {
                    // Energy settings come from the earliest record only; later records'
                    // PQRecordEnergy is not read.
                    mergedPqRecord.PQRecordEnergy = records[0].PQRecord.PQRecordEnergy.GetShallowCopy();
                }
                // merge the Channel settings
                for (int i = 0; i < records[0].PQRecord.PQChannels.Count; i++)
                {
                    //merge settings
                    PQChannel mergedPQCh = records[0].PQRecord.PQChannels[i].GetUniqueDeepCopy();
                    // Channel settings come from the earliest record; later records' samples are
                    // appended to these channels by position.
                    mergedPqRecord.PQChannels.Add(mergedPQCh);
                }

                // merge measurements
                // add them in the order of their StartIntervalTime
                for (int j = 1; j < records.Length; j++)
                {
                    DateTime[] dts;
                    dts = records[j].PQTimeAxis.ActualDateTime;
                    mergedRecord.PQTimeAxis.AppendRange(dts);

                    for (int c = 0; c < records[j].PQRecord.PQChannels.Count; c++)
                    {
                        // Channels are paired by index, which RecordsCanBeMerged has checked
                        // through equal channel counts and CanBeMergedWith for each index pair.
                        PQChannel mchn = mergedPqRecord.PQChannels[c];
                        PQChannel ipchn = records[j].PQRecord.PQChannels[c];
                        for (int msure = 0; msure < ipchn.PQMeasurements.Count; msure++)
                        {
                            // Measurements are also paired by position, with the loop bounded by
                            // the later record's measurement count.
                            mchn.PQMeasurements[msure].AppendRange(ipchn.PQMeasurements[msure]);
                        }
                    }
                    // Events from every record are kept, added in record order after the earliest
                    // record's events.
                    foreach (PQEvent item in records[j].PQRecord.PQEventGroups)
                    {

                        PQEvent evt = item.GetUniqueDeepCopy();
                        mergedPqRecord.PQEventGroups.Add(evt);
                    }
                }

                // Counts come from the combined axis: 96 + 48 timestamps give NumberOfSamples and
                // NumberOfIntervals of 144, start from the earliest record's first timestamp and
                // stop from the latest record's last one.
                mergedRecord.PQTimeAxis.NumberOfSamples = (ulong)mergedRecord.PQTimeAxis.ActualDateTime.Length;
                mergedProperties.NumberOfIntervals = mergedRecord.PQTimeAxis.NumberOfSamples;
                mergedProperties.ActualStartTime = mergedRecord.PQTimeAxis.ActualDateTime[0];
                mergedProperties.ActualStopTime = mergedRecord.PQTimeAxis.ActualDateTime[mergedRecord.PQTimeAxis.ActualDateTime.Length - 1];

                // Creation time is the local time of the merge, not any source record's value.
                mergedProperties.DateCreated = DateTime.Now;
                StringBuilder sb = new StringBuilder("Merged from several records: ");
                foreach (PQDataSingleRecord item in records)
                {
                    sb.Append(item.PQRecordProperties.Name);
                    sb.Append("; ");
                }

                // Drops the trailing "; ". With names A and B the summary reads "Merged from
                // several records: A; B. Merged by <user>, on <now>".
                sb.Length = sb.Length - 2;
                sb.Append(". Merged by ");
                sb.Append(Environment.UserName);
                sb.Append(", on ");
                sb.Append(DateTime.Now);

                // The same summary is stored both as an advanced property and as the description.
                string summary = Common.Utility.GetXmlSafeString(sb.ToString());
                mergedProperties.AdvancedProperties.Add("MergedRecord", summary);
                mergedProperties.Description = summary;
                mergedProperties.Name = "(Merged)";



                return mergedRecord;
            }

            return null;
        }

        /// <summary>
        /// Returns true or throws; a single-element array skips the loop and returns true. Each
        /// later record is checked against ipRecords[0] for settings and channels, and against its
        /// predecessor for time overlap.
        /// </summary>
        private static bool RecordsCanBeMerged(PQDataSingleRecord[] ipRecords)
        {
            PQDataSingleRecord mergedIpRecord = ipRecords[0];
            PQRecord mergedIpPQRecord = (PQRecord)mergedIpRecord.PQRecord;
            for (int i = 1; i < ipRecords.Length; i++)
            {
                if (!mergedIpRecord.PQRecordProperties.CanBeMergedWith(ipRecords[i].PQRecordProperties))
                {
                    throw new PQMergeMeasurementSettingsNotEqualException();
                }
                if (mergedIpPQRecord.PQChannels.Count != ipRecords[i].PQRecord.PQChannels.Count)
                {
                    throw new PQMergeChannelsNotEqualException();
                }

                // The first channel that cannot be merged stops the scan and raises the same
                // exception as a channel-count mismatch.
                bool canBeMerged = true;
                for (int j = 0; j < mergedIpPQRecord.PQChannels.Count; j++)
                {
                    if (!mergedIpPQRecord.PQChannels[j].CanBeMergedWith(ipRecords[i].PQRecord.PQChannels[j]))
                    {
                        canBeMerged = false;
                        break;
                    }
                }
                if (!canBeMerged)
                {
                    throw new PQMergeChannelsNotEqualException();
                }

                // The next record must start strictly after the previous one ends, so a shared
                // boundary timestamp counts as overlap. Every record needs at least one timestamp,
                // otherwise the index throws.
                if (ipRecords[i].PQTimeAxis.ActualDateTime[0] <= ipRecords[i - 1].PQTimeAxis.ActualDateTime[ipRecords[i - 1].PQTimeAxis.ActualDateTime.Length - 1])
                {
                    throw new PQMergeRecordsOverlapException();
                }

            }
            return true;
        }

    }
}
