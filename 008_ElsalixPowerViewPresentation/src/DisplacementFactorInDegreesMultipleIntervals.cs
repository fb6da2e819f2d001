using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Shows the displacement power factor (cos phi) as the angle phi in degrees.
    /// </summary>
    public class DisplacementFactorInDegreesMultipleIntervals : ProjectionMultipleIntervals
    {
        private class DegreesValueMeasurement : ProjectionValueMeasurement
        {
            public DegreesValueMeasurement(ValueMeasurement meas) :
                base(meas, GetDegrees)
            {
            }

            public override UnitInfo UnitInfo
            {
                get { return new UnitInfo(Unit.Degrees); }
            }

            public override string Name
            {
                get { return Localization.GetSymbolPhaseUnitInterval(this); }
            }
        }

        public DisplacementFactorInDegreesMultipleIntervals(MultipleIntervals src) :
            base(src, delegate(ValueMeasurement meas) { return new DegreesValueMeasurement(meas); })
        {
        }

        /// <summary>
        /// The sign of the factor is kept: 0.5 gives 60 and -0.5 gives -60. Values outside
        /// -1..1 give NaN.
        /// </summary>
        public static double[] GetDegrees(double[] factors)
        {
            double[] ret = new double[factors.Length];

            for (int i = 0; i < factors.Length; ++i)
            {
                double angle = Math.Acos(Math.Abs(factors[i])) * 180.0 / Math.PI;
                ret[i] = Math.Round(factors[i] < 0 ? -angle : angle, 6);
            }
            return ret;
        }
    }
}
