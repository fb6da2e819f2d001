using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Maps recorded channel bit positions to quantity, phase type and phase number using the
    /// supplied lookup tables.
    /// </summary>
    internal class BaseChannelDefinitionParser : IChannelDefinitionParser
    {
        protected readonly PQRecordSetting _recordSettings;
        protected readonly IQuantityLookupTables _lookupTables;
        protected readonly PhaseType _phaseType;

        public BaseChannelDefinitionParser(PQRecordSetting recordSettings, IQuantityLookupTables lookupTables)
        {
            _recordSettings = recordSettings;
            _lookupTables = lookupTables;
            // W1 wiring uses Normal phase types; every other wiring uses Neutral, which sends
            // phase lookups through the table instead.
            _phaseType = (_recordSettings.WiringConfiguration == WiringConfiguration.W1) ? PhaseType.Normal : PhaseType.Neutral;
        }

        public virtual QuantityInfo GetTotalsQuantityInfo(int bitIndex)
        {
            return new QuantityInfo(_lookupTables.Totals[bitIndex], PhaseType.Total);
        }

        public virtual QuantityInfo GetPhaseQuantityInfo(int bitIndex, int phaseNo)
        {
            QuantityType qType = _lookupTables.PhaseQuantity[bitIndex];
            PhaseType pType;

            if (_phaseType == PhaseType.Normal)
            {
                // In W1 only phase currents are reported as Neutral; all other phase quantities
                // stay Normal.
                pType = (qType == QuantityType.CurrentUL) ? PhaseType.Neutral : PhaseType.Normal;
            }
            else
            {
                pType = _lookupTables.PhaseType[bitIndex];
            }

            // One-wire quantities belong to no phase, so they become Total with phase number 0
            // whatever bit or phase was passed.
            if (PQConversion.GetQuantityCategory(qType) == QuantityCategory.OneWire)
            {
                pType = PhaseType.Total;
                phaseNo = 0;
            }

            return new QuantityInfo(qType, pType, phaseNo);
        }

        public virtual QuantityInfo GetVoltageHarmonicQuantityInfo(int phaseNo, int harmonicNo)
        {
            return new QuantityInfo(QuantityType.VoltageHarmUL, _phaseType, phaseNo, IntervalType.Default, harmonicNo);
        }

        public virtual QuantityInfo GetCurrentHarmonicQuantityInfo(int phaseNo, int harmonicNo)
        {
            // Current harmonics are always Neutral, unlike voltage harmonics, which follow the
            // wiring-derived phase type.
            return new QuantityInfo(QuantityType.CurrentHarmUL, PhaseType.Neutral, phaseNo, IntervalType.Default, harmonicNo);
        }
    }
}
