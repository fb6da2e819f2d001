/*
 * Orders channel axes for display. They are compared first by the priority PQConversion gives
 * their quantity type, then by phase number with phase 0 placed after phase 3, then by harmonic
 * number. Last, an axis that is not a min/max range sorts before one that is. The object and
 * generic Compare overloads apply the same rules, and both report any null or non-ChannelAxis
 * operand as equal.
 */
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer
{
    class CompareByAxisDisplayOrder : IComparer<ChannelAxis>
    {
        public int Compare(object x, object y)
        {
            var i1 = x as ChannelAxis;
            var i2 = y as ChannelAxis;
            if (i1 == null || i2 == null) return 0;

            var qi1 = i1.Intervals.QuantityInfo;
            var qi2 = i2.Intervals.QuantityInfo;

            int pr1 = PQConversion.GetPriority(qi1.QuantityType);
            int pr2 = PQConversion.GetPriority(qi2.QuantityType);
            // Only the sign of the subtraction matters: priorities 2 and 5 give -3, so the first
            // axis sorts earlier.
            if (pr1 != pr2) return pr1 - pr2;

            if (qi1.PhaseNumber != qi2.PhaseNumber)
            {
                // Phase 0 is compared as 4, so phase 3 (3) comes before phase 0 (4), giving -1.
                int v1 = qi1.PhaseNumber == 0 ? 4 : qi1.PhaseNumber;
                int v2 = qi2.PhaseNumber == 0 ? 4 : qi2.PhaseNumber;
                return v1 - v2;
            }
            if (qi1.HarmonicNumber != qi2.HarmonicNumber) return qi1.HarmonicNumber - qi2.HarmonicNumber;

            // XOR is true only when exactly one of the two axes is a range; that axis is returned
            // as the greater one, so it sorts after.
            if (i1.IsMinMaxRange ^ i2.IsMinMaxRange)
            {
                return i1.IsMinMaxRange ? +1 : -1;
            }

            return 0;
        }
        #region IComparer<ChannelAxis> Members

        public int Compare(ChannelAxis eX, ChannelAxis eY)
        {
            var i1 = eX;
            var i2 = eY;
            if (i1 == null || i2 == null) return 0;

            var qi1 = i1.Intervals.QuantityInfo;
            var qi2 = i2.Intervals.QuantityInfo;

            int pr1 = PQConversion.GetPriority(qi1.QuantityType);
            int pr2 = PQConversion.GetPriority(qi2.QuantityType);
            if (pr1 != pr2) return pr1 - pr2;

            if (qi1.PhaseNumber != qi2.PhaseNumber)
            {
                int v1 = qi1.PhaseNumber == 0 ? 4 : qi1.PhaseNumber;
                int v2 = qi2.PhaseNumber == 0 ? 4 : qi2.PhaseNumber;
                return v1 - v2;
            }
            if (qi1.HarmonicNumber != qi2.HarmonicNumber) return qi1.HarmonicNumber - qi2.HarmonicNumber;

            if (i1.IsMinMaxRange ^ i2.IsMinMaxRange)
            {
                return i1.IsMinMaxRange ? +1 : -1;
            }
            return 0;
        }

        #endregion
    }
}
