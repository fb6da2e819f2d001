namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Uses the base RMS calculators unchanged; the PQ92 type exists for the PQ92 chains.
    /// </summary>
    internal class PQ92RmsValues : BaseRmsValues
    {
        public PQ92RmsValues(BaseScaling scaling)
            : base(scaling)
        {
        }
    }
}
