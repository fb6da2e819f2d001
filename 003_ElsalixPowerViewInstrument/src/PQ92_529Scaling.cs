namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Differs from BaseScaling only in the overridden method, which supplies
    /// the clamp data calculator used to calculate current RMS values.
    /// </summary>
    internal class PQ92_529Scaling : BaseScaling
    {
        /// <summary>
        /// Called by BaseScaling to obtain the calculator that turns clamp data into current RMS
        /// values.
        /// </summary>
        protected override IClampDataCalculator GetClampDataCalculator()
        {
            return new PQ92_529ClampDataCalculator();
        }
    }
}
