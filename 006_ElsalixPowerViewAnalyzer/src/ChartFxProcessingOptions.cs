/*
 * Adapts the chart's processing options: dummy values are always inserted when an interval's time
 * span is too long, and a NaN display value is replaced by the hidden-point value given to the
 * constructor.
 */
using System;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    public class ChartFxProcessingOptions : ProcessingOptions
    {
        private double _hidden;

        public override bool InsertDummyValueIfIntervalTimeSpanTooLong { get { return true; } }

        public override double GetSafeDisplayValue(double originalValue)
        {
            if (!Double.IsNaN(originalValue))
                return originalValue;
            return _hidden;
        }

        public ChartFxProcessingOptions(double valueToUseForHiddenPoints)
        {
            _hidden = valueToUseForHiddenPoints;
        }
    }
}
