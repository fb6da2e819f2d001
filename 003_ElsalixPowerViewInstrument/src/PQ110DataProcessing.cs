/*
 * Supplies the PQ110 scaling, RMS calculator and post-processing chain to the shared
 * DataProcessing pipeline; the RMS and post-processing factories both receive a scaling object and
 * pass it to their constructors.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ110DataProcessing : DataProcessing
    {
        #region Implementation of abstract methods

        protected override BaseRmsValues GetRmsCalcInstance(BaseScaling scaling)
        {
            return new PQ110RmsValues(scaling);
        }
                
        protected override BaseScaling GetScalingInstance()
        {
            return new PQ110Scaling();
        }

        protected override PostProcessActions GetPostProcInstance(BaseScaling scaling)
        {
            return new PQ110PostProcessing(scaling);
        }

        #endregion

    }
}
