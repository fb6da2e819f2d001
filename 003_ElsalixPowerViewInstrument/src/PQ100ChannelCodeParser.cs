using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Decodes the PQ100 channel code of an alarm entry or a waveform trigger. Bit 7 marks a
    /// system entry whose bits 6..0 hold an ALARM_INFO code, as in the voltage event table.
    /// Otherwise bits 4..0 index the PQ100 quantity lookup tables, bits 6..5 give the phase
    /// (0 for a total), bits 9..8 the voltage range index, bit 10 the current range index and
    /// bit 11 the wiring (set for 2-wire, as bit 0 of meastype).
    /// </summary>
    internal class PQ100ChannelCodeParser : IChannelCodeParser
    {
        private const ushort SYSTEM_FLAG = PQ100Constants.VE_TYPE_INFO;
        private const ushort SYSTEM_INFO_MASK = PQ100Constants.VE_INFO_MASK;
        private const ushort QUANTITY_MASK = 0x001F;
        private const int PHASE_SHIFT = 5;
        private const ushort PHASE_MASK = 0x0003;
        private const int URANGE_SHIFT = 8;
        private const ushort URANGE_MASK = 0x0003;
        private const int IRANGE_SHIFT = 10;
        private const ushort IRANGE_MASK = 0x0001;
        private const ushort WIRING_2W = 0x0800;

        private readonly BaseScaling _scaling;

        public PQ100ChannelCodeParser(BaseScaling scaling)
        {
            _scaling = scaling;
        }

        public bool IsChannelCodeSystem(ushort channelCode)
        {
            return (channelCode & SYSTEM_FLAG) == SYSTEM_FLAG;
        }

        /// <summary>
        /// Codes without a name in the alarm table give Unknown.
        /// </summary>
        public AlarmType GetAlarmType(ushort channelCode)
        {
            switch (channelCode & SYSTEM_INFO_MASK)
            {
                case PQ100Constants.ALARM_INFO_FREE:
                    return AlarmType.FreeEntry;
                case PQ100Constants.ALARM_INFO_TURNON:
                    return AlarmType.InstrumentTurnedOn;
                case PQ100Constants.ALARM_INFO_TURNOFF:
                    return AlarmType.InstrumentTurnedOff;
                case PQ100Constants.ALARM_INFO_ENABLE:
                    return AlarmType.AlarmsEnabled;
                case PQ100Constants.ALARM_INFO_DISABLE:
                    return AlarmType.AlarmsDisabled;
                case PQ100Constants.ALARM_INFO_LAST:
                    return AlarmType.LastEntry;
                case PQ100Constants.ALARM_INFO_MISSED:
                    return AlarmType.MissedEvents;
                case PQ100Constants.ALARM_INFO_ERRFLAG:
                    return AlarmType.ErrorFlag;
                case PQ100Constants.ALARM_INFO_RESET:
                    return AlarmType.MemoryReset;
                case PQ100Constants.ALARM_INFO_TIME:
                    return AlarmType.InstrumentTimeChanged;
                default:
                    return AlarmType.Unknown;
            }
        }

        /// <summary>
        /// The phase type of a phase quantity comes from the lookup table.
        /// </summary>
        public QuantityInfo GetAlarmQuantityInfo(ushort channelCode)
        {
            int phaseNo = GetPhaseNo(channelCode);
            if (phaseNo == 0)
            {
                return GetQuantityInfo(channelCode, PhaseType.Totals);
            }
            return GetQuantityInfo(channelCode, PQ100Constants.QuantityLookupTables.PhaseType[channelCode & QUANTITY_MASK]);
        }

        /// <summary>
        /// Phase 0 reads the totals table, phases 1..3 the phase table.
        /// </summary>
        public QuantityInfo GetQuantityInfo(ushort channelCode, PhaseType phaseType)
        {
            IQuantityLookupTables tables = PQ100Constants.QuantityLookupTables;
            int quantityCode = channelCode & QUANTITY_MASK;
            int phaseNo = GetPhaseNo(channelCode);
            if (phaseNo == 0)
            {
                return new QuantityInfo(tables.Totals[quantityCode], PhaseType.Totals, 0);
            }
            return new QuantityInfo(tables.PhaseQuantity[quantityCode], phaseType, phaseNo);
        }

        public double GetVoltageRangeFromChannelCode(ushort channelCode)
        {
            int rangeIndex = (channelCode >> URANGE_SHIFT) & URANGE_MASK;
            if (GetWiringConfigurationFromChannelCode(channelCode) == WiringConfiguration.Unknown)
            {
                return _scaling.RangeU[rangeIndex];
            }
            return _scaling.RangeU3W[rangeIndex];
        }

        public double GetCurrentRangeFromChannelCode(ushort channelCode)
        {
            return _scaling.RangeI[(channelCode >> IRANGE_SHIFT) & IRANGE_MASK];
        }

        public WiringConfiguration GetWiringConfigurationFromChannelCode(ushort channelCode)
        {
            return (channelCode & WIRING_2W) == WIRING_2W ? WiringConfiguration.Unknown : WiringConfiguration.FourWire;
        }

        private static int GetPhaseNo(ushort channelCode)
        {
            return (channelCode >> PHASE_SHIFT) & PHASE_MASK;
        }
    }
}
