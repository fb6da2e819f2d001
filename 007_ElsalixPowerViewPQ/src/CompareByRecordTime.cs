/*
 * Orders PQ records chronologically by the actual start time from their properties, falling back
 * to the first timestamp of their time axes.
 */
namespace Elsalix.PowerView.PQ
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Used sorting PQ records by date and time.
    /// </summary>
    public class CompareByRecordTime : IComparer<PQDataSingleRecord>
    {
        public int Compare(PQDataSingleRecord eX, PQDataSingleRecord eY)
        {
            // A null on either side compares as equal instead of throwing.
            if (eX == null || eY == null)
                return 0;

            if (eX.PQRecordProperties != null && eY.PQRecordProperties != null)
                return eX.PQRecordProperties.ActualStartTime.CompareTo(eY.PQRecordProperties.ActualStartTime);

            else
                if (eX.PQTimeAxis != null && eY.PQTimeAxis != null && eX.PQTimeAxis.ActualDateTime.Length > 0 && eY.PQTimeAxis.ActualDateTime.Length > 0)
                    return eX.PQTimeAxis.ActualDateTime[0].CompareTo(eY.PQTimeAxis.ActualDateTime[0]);
            // Mixed cases also compare equal, e.g. one record with properties and one without, or
            // a time axis with no timestamps.
            return 0;
        }
    }
}
