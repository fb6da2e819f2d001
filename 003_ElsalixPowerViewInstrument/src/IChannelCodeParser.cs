using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Decodes the channel code that alarm entries and waveform triggers carry: system alarm or
    /// measured quantity, its phase, ranges and wiring.
    /// </summary>
    public interface IChannelCodeParser
    {
        bool IsChannelCodeSystem(ushort channelCode);

        AlarmType GetAlarmType(ushort channelCode);

        QuantityInfo GetAlarmQuantityInfo(ushort channelCode);

        QuantityInfo GetQuantityInfo(ushort channelCode, PhaseType phaseType);

        double GetVoltageRangeFromChannelCode(ushort channelCode);

        double GetCurrentRangeFromChannelCode(ushort channelCode);

        WiringConfiguration GetWiringConfigurationFromChannelCode(ushort channelCode);
    }
}
