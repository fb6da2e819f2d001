using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Shows another measurement's values as percentages of a fixed reference value; the unit is
    /// always percent.
    /// </summary>
    public class PercentValueMeasurement : ProjectionValueMeasurement
    {
        /// <summary>
        /// Calculator of relative values (so that I don't have to do closures, which
        /// I would have to do in any of the constructors).
        /// </summary>
        private class RelativeCalculator
        {
            private readonly double _relativeValue;

            /// <summary>
            /// Initializes a relative calculator for specific relative value.
            /// </summary>
            /// <param name="relativeValue">Value that we take as "100%". The calculation is performed as:
            /// output = input / relativeValue * 100.</param>
            public RelativeCalculator(double relativeValue)
            {
                _relativeValue = relativeValue;
            }

            /// <summary>
            /// Computes the array of relative values. Rounds the values to 6 decimal places.
            /// </summary>
            /// <param name="values">Array of input values.</param>
            /// <returns>Array of relative values, rounded to 6 decimal places.</returns>
            public double[] GetRelativeValues(double[] values)
            {
                double[] ret = new double[values.Length];

                for (int i = 0; i < values.Length; ++i)
                {
                    // Example: 230.5 / 230 * 100 = 100.2173913... which becomes 100.217391. A
                    // reference of zero gives infinity or NaN rather than an exception.
                    ret[i] = Math.Round(values[i] / _relativeValue * 100, 6);
                }
                return ret;
            }
        }

        /// <summary>
        /// The calculator's method is passed to the base class as a delegate, so each instance
        /// keeps its own reference value.
        /// </summary>
        public PercentValueMeasurement(ValueMeasurement meas, double relativeValue) :
            base(meas, new RelativeCalculator(relativeValue).GetRelativeValues)
        { }

        public override UnitInfo UnitInfo
        {
            get { return new UnitInfo( Unit.Percent); }
        }

        public override string Name
        {
            get { return Localization.GetSymbolPhaseUnitInterval(this); }
        }
    }
}
