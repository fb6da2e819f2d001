namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Differs from PQ92DataProcessing only in the overridden method, which supplies
    /// the scaling used to calculate current RMS values.
    /// </summary>
    internal class PQ92_529DataProcessing : PQ92DataProcessing
    { 
        /// <summary>
        /// Called by the base class to choose the scaling, so the 529 clamp calculator is used for
        /// current values.
        /// </summary>
        protected override BaseScaling GetScalingInstance()
        {
            return new PQ92_529Scaling();
        }
    }
}
