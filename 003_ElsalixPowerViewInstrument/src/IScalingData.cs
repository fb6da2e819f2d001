using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// What scaling needs to turn one quantity's raw counts into a value: its ratios, clamp and
    /// wiring.
    /// </summary>
    public interface IScalingData
    {
        PQChannelRatio VoltageRatio { get; }

        PQChannelRatio CurrentRatio { get; }

        PQClampData ClampData { get; }

        QuantityInfo QuantityInfo { get; }

        WiringConfiguration WiringConfiguration { get; }
    }
}
