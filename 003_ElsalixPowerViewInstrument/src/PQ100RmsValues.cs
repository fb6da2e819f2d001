namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Uses the base RMS calculators unchanged; PQ110 derives from it.
    /// </summary>
    internal class PQ100RmsValues : BaseRmsValues
    {
        public PQ100RmsValues(BaseScaling scaling)
            : base(scaling)
        {
        }
    }
}
