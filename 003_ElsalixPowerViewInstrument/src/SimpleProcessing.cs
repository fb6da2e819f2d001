using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// This is a simple way to obtain Data Processing object for an instrument.
    /// </summary>
    public static class SimpleProcessing
    {
        /// <summary>
        /// Passes the instrument to DataProcessing.CreateFrom and returns its result.
        /// </summary>
        public static IDataProcessing From(PQInstrument instrument)
        {
            return DataProcessing.CreateFrom(instrument);
        }
    }
}
