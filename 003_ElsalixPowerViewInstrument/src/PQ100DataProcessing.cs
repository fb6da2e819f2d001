/*
 * Supplies the PQ100 scaling, RMS and post-processing objects that DataProcessing builds lazily;
 * CreateFrom picks this class for firmware 100 to 109.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class PQ100DataProcessing:DataProcessing
    {
        protected override BaseScaling GetScalingInstance()
        {
            return new PQ100Scaling();
        }
        protected override BaseRmsValues GetRmsCalcInstance(BaseScaling scaling)
        {
            return new PQ100RmsValues(scaling);
        }
        protected override PostProcessActions GetPostProcInstance(BaseScaling scaling)
        {
            return new PQ100PostProcessing(scaling);
        }
    }
}
