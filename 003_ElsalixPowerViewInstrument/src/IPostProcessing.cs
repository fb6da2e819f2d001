using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// One step that PostProcessActions runs on a parsed record.
    /// </summary>
    public interface IPostProcessing
    {
        void Process(PQDataSingleRecord pqDataSingleRecord);
    }
}
