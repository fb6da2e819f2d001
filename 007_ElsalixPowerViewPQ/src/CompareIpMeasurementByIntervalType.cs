/*
 * Orders PQ measurements by the numeric value of their interval type enum, smallest first.
 */
namespace Elsalix.PowerView.PQ
{
    using System.Collections.Generic;

    public class CompareIpMeasurementByIntervalType : IComparer<PQMeasurement>
    {
        public int Compare(PQMeasurement x, PQMeasurement y)
        {
            return (int)x.IntervalType - (int)y.IntervalType;
        }
    }
}
