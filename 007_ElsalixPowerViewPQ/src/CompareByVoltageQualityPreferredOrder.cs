/*
 * Orders PQCriteriaResult objects for the report. The keys are, in turn, a fixed rank per quantity
 * type, a rank per event type, phase number, percent of intervals considered and harmonic number.
 * Each later key is consulted only when all earlier ones tie. Ranks are spaced so that their
 * difference carries the sign of the intended order.
 */
namespace Elsalix.PowerView.PQ
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>    
    /// IComparer class for sorting criteria into structure analogous to paper EN50160 - page 9 order for the PQ Report 
    /// After sorting Interruptions and Voltage disturbances will not follow num txt order in .xml file
    /// because they have a different structure in paper EN 50160 (are NOT in a table)
    /// </summary>
    public class CompareByVoltageQualityPreferredOrder : IComparer
    {
        /// <summary>
        /// Ranks event types as dip, then swell, then interruption; any other event type gets 32768
        /// and sorts after them.
        /// </summary>
        private int NumberOf(EventType eType)
        {
            switch (eType)
            {
                case EventType.Dip:
                    return 10;
                case EventType.Swell:
                    return 30;
                case EventType.Interruption:
                    return 50;
            }

            return 32768;
        }

        /// <summary>
        /// Ranks quantity types, e.g. Voltage (10) before VoltageTHD (40) before Frequency (130);
        /// Frequency10s and Frequency10sDetailed share 140, and PST and PLT share 150. Unlisted
        /// types such as VoltageHarmonic get 32768, so two different unlisted types compare equal
        /// at the first key and no further keys are checked.
        /// </summary>
        private int NumberOf(QuantityType qType)
        {
            switch (qType)
            {
                case QuantityType.Voltage:
                    return 10;
                case QuantityType.Current:
                    return 30;
                case QuantityType.Frequency:
                    return 130;
                case QuantityType.Frequency10s:
                case QuantityType.Frequency10sDetailed:
                    return 140;
                case QuantityType.VoltageTHD:
                    return 40;
                case QuantityType.CurrentTHD:
                    return 60;
                case QuantityType.VoltageUnsymmetryNegative:
                    return 80;
                case QuantityType.VoltageUnsymmetryZero:
                    return 90;
                case QuantityType.CurrentUnsymmetryNegative:
                    return 110;
                case QuantityType.CurrentUnsymmetryZero:
                    return 120;
                case QuantityType.FlickerPST:
                case QuantityType.FlickerPLT:
                    return 150;
                case QuantityType.Events:
                    return 160;
                default:
                    break;
            }

            return 32768;
        }

        public int Compare(object x, object y)
        {
            PQCriteriaResult resultX = x as PQCriteriaResult;
            PQCriteriaResult resultY = y as PQCriteriaResult;

            if (resultX.QuantityInfo.QuantityType != resultY.QuantityInfo.QuantityType)
            {
                return NumberOf(resultX.QuantityInfo.QuantityType) - NumberOf(resultY.QuantityInfo.QuantityType);
            }

            // Reached only for equal quantity types, e.g. two Events results for dip and swell.
            if (resultX.EventType != resultY.EventType) // used to compare interruptions
            {
                return NumberOf(resultX.EventType) - NumberOf(resultY.EventType);
            }

            if (resultX.QuantityInfo.PhaseNumber != resultY.QuantityInfo.PhaseNumber)
            {
                // Same quantity and event type: phase 1 sorts before phase 2.
                return resultX.QuantityInfo.PhaseNumber - resultY.QuantityInfo.PhaseNumber;
            }

            if (resultX.PQCriteria.PercentOfIntervalsToConsider != resultY.PQCriteria.PercentOfIntervalsToConsider)
            {
                // Percentages are scaled by ten before truncating, so 95 against 100 gives -50;
                // gaps under a tenth truncate to 0 and fall through to the harmonic number.
                return (int)(10 * resultX.PQCriteria.PercentOfIntervalsToConsider - 10 * resultY.PQCriteria.PercentOfIntervalsToConsider);
            }

            // Last key, so the harmonics of one quantity, phase and percentage come out in
            // ascending order.
            return resultX.QuantityInfo.HarmonicNumber - resultY.QuantityInfo.HarmonicNumber;
        }
    }
}
