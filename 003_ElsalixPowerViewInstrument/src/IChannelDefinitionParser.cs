using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Turns the channel bit positions of a record header into the quantity of each channel.
    /// </summary>
    internal interface IChannelDefinitionParser
    {
        QuantityInfo GetTotalsQuantityInfo(int bitIndex);

        QuantityInfo GetPhaseQuantityInfo(int bitIndex, int phaseNo);

        QuantityInfo GetVoltageHarmonicQuantityInfo(int phaseNo, int harmonicNo);

        QuantityInfo GetCurrentHarmonicQuantityInfo(int phaseNo, int harmonicNo);
    }
}
