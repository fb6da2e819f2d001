/*
 * Plugs PQ92 types into the shared DataProcessing pipeline, supplying PQ92Scaling and building
 * PQ92RmsValues and PQ92PostProcessing around whichever scaling object the base passes in.
 */
namespace Elsalix.PowerView.Instrument
{
    class PQ92DataProcessing : DataProcessing
    {
        protected override BaseRmsValues GetRmsCalcInstance(BaseScaling scaling)
        {
            return new PQ92RmsValues(scaling);
        }

        protected override BaseScaling GetScalingInstance()
        {
            return new PQ92Scaling();
        }

        protected override PostProcessActions GetPostProcInstance(BaseScaling scaling)
        {
            return new PQ92PostProcessing(scaling);
        }
    }
}
