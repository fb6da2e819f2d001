using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// A measurement with the conversion constants its raw samples were scaled with.
    /// </summary>
    public interface ISingleMeasurement
    {
        IPQMeasurement Measurement { get; }

        ConversionConstants ConversionConstants { get; }
    }
}
