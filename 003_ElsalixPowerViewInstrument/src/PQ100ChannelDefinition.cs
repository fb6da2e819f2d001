/*
 * Changes only the EN50160 and general-recording interval choice inherited from PQ92: each
 * quantity kind maps to one averaged interval, and measurementNumber is ignored.
 */
namespace Elsalix.PowerView.Instrument {
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.PQ;

    internal class PQ100ChannelDefinition : PQ92ChannelDefinition {

        protected override IntervalType GetEnIntervalType(int measurementNumber) {

            if (QuantityInfo.IsHarmonic || QuantityInfo.IsInterharmonic) {
                return IntervalType.HarmAvgOn;
            }
            if (QuantityInfo.QuantityCategory == QuantityCategory.THD) {
                return IntervalType.THDabsAvg;
            }
            return IntervalType.RmsAvg;
        }

    }
}
