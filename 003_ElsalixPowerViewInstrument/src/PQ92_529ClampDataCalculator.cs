namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Differs from the base calculator only in ShouldMultiply_mA_x10: the clamp values
    /// already correspond to the absolute clamp range, so they are not multiplied by 10.
    /// </summary>
    internal class PQ92_529ClampDataCalculator : BaseClampDataCalculator
    {
        /// <summary>
        /// Returning false makes the base calculator skip the multiply-by-10 step for mA values.
        /// </summary>
        protected override bool ShouldMultiply_mA_x10
        {
            get
            {
                return false;
            }
        }
    }
}
