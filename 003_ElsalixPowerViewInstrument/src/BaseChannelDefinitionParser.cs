/*
 * Maps bit positions to QuantityInfo descriptors through the injected lookup tables. The
 * constructor stores the record settings and tables and fixes the phase type that the per-phase
 * and voltage-harmonic methods use. Each virtual method builds one QuantityInfo, so a subclass can
 * override a single mapping and keep the rest.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class BaseChannelDefinitionParser : IChannelDefinitionParser
    {
        protected readonly PQRecordSetting _recordSettings;
        protected readonly IQuantityLookupTables _lookupTables;
        protected readonly PhaseType _phaseType;

        public BaseChannelDefinitionParser(PQRecordSetting recordSettings, IQuantityLookupTables lookupTables)
        {
            _recordSettings = recordSettings;
            _lookupTables = lookupTables;
            _phaseType = (_recordSettings.WiringConfiguration == WiringConfiguration.Unknown) ? PhaseType.Phase : PhaseType.Phase;
        }

        public virtual QuantityInfo GetTotalsQuantityInfo(int bitIndex)
        {
            // bitIndex indexes the Totals table directly, with no range check here, and the result
            // is always tagged as a totals quantity.
            return new QuantityInfo(_lookupTables.Totals[bitIndex], PhaseType.Totals);
        }

        /// <summary>
        /// Looks up the quantity type for the bit, picks a phase type, then demotes quantities of
        /// unknown category.
        /// </summary>
        public virtual QuantityInfo GetPhaseQuantityInfo(int bitIndex, int phaseNo)
        {
            QuantityType qType = _lookupTables.PhaseQuantity[bitIndex];
            PhaseType pType;

            if (_phaseType == PhaseType.Phase)
            {
                pType = (qType == QuantityType.Current) ? PhaseType.Phase : PhaseType.Phase;
            }
            else
            {
                pType = _lookupTables.PhaseType[bitIndex];
            }

            // A quantity of unknown category is reported as a totals quantity with phase number 0,
            // whatever phaseNo the caller passed.
            if (PQConversion.GetQuantityCategory(qType) == QuantityCategory.Unknown)
            {
                pType = PhaseType.Totals;
                phaseNo = 0;
            }

            return new QuantityInfo(qType, pType, phaseNo);
        }

        /// <summary>
        /// Harmonic descriptors carry no interval type (Undefined), only the phase and harmonic
        /// numbers. Voltage harmonics take the parser's phase type, while current harmonics are
        /// fixed to Phase.
        /// </summary>
        public virtual QuantityInfo GetVoltageHarmonicQuantityInfo(int phaseNo, int harmonicNo)
        {
            return new QuantityInfo(QuantityType.VoltageHarmonic, _phaseType, phaseNo, IntervalType.Undefined, harmonicNo);
        }

        public virtual QuantityInfo GetCurrentHarmonicQuantityInfo(int phaseNo, int harmonicNo)
        {
            return new QuantityInfo(QuantityType.CurrentHarmonic, PhaseType.Phase, phaseNo, IntervalType.Undefined, harmonicNo);
        }
    }
}
