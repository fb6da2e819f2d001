using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Builds the clamp data of a channel from the clamp code and current ratio of a record.
    /// </summary>
    public interface IClampDataCalculator
    {
        PQClampData GetSingleClampData(ushort Iclamp, ushort ct, ushort hw_version, double currentRange);
    }
}
