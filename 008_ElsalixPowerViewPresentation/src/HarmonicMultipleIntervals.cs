/*
 * Exposes a MultipleIntervals source with its measurements wrapped as HarmonicValueMeasurement
 * through the base projection.
 */
namespace Elsalix.PowerView.Presentation
{
    public class HarmonicMultipleIntervals : ProjectionMultipleIntervals
    {
        public HarmonicMultipleIntervals(MultipleIntervals src) :
            base(src, delegate(ValueMeasurement meas) { return new HarmonicValueMeasurement(meas); })
        {
        }
    }
}
