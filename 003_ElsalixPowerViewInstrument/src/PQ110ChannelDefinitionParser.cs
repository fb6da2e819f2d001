/*
 * Maps the channel bit flags of a PQ110 record to quantity descriptions. It adds two per-phase
 * frequency channels and renumbers harmonics according to the record's channel groups. It keeps
 * the record properties passed at construction and reads SelectedChannelGroups and
 * OnlyVoltageHarmonicsIncludedInRecording on every harmonic lookup, so those properties must be
 * filled before channel definitions are built. Anything not handled here falls through to the
 * PQ100 parser.
 */
using Elsalix.PowerView.PQ;
using System;


namespace Elsalix.PowerView.Instrument
{
    internal class PQ110ChannelDefinitionParser : PQ100ChannelDefinitionParser
    {
        /// <summary>
        /// Record properties whose channel-group flags steer the harmonic lookups below.
        /// </summary>
        private readonly PQRecordProperties _properties;
        
        public PQ110ChannelDefinitionParser(PQRecordProperties properties, PQRecordSetting settings, IQuantityLookupTables lookupTables)
            : base(settings, lookupTables)
        {
            _properties = properties;
        }

        #region Override methods

        /// <summary>
        /// Resolves the quantity type for the given bit index
        /// </summary>
        ///
        /// <param name="bitIndex">The position of the bit flag</param>
        /// <param name="phaseNo">The zero based phase number. Which phase this bit flag represents</param>
        ///
        /// <returns></returns>
        public override QuantityInfo GetPhaseQuantityInfo(int bitIndex, int phaseNo)
        {
            // Bits 12 and 13 are per-phase frequency channels; the frequency index is bitIndex
            // minus 11, so bit 12 gives index 1 and bit 13 gives index 2.
            if (bitIndex == 12 || bitIndex == 13)
            {
                int frequencyIndex = bitIndex - 11;
                AdditionalQuantityInfo extra = new AdditionalQuantityInfo().SetFrequencyIndex(frequencyIndex);

                return new QuantityInfo(QuantityType.Frequency, _phaseType, phaseNo, extra);
            }
            else
            {
                return base.GetPhaseQuantityInfo(bitIndex, phaseNo);
            }
        }

        public override QuantityInfo GetVoltageHarmonicQuantityInfo(int phaseNo, int harmonicNo)
        {
            //// 01.06.15 Version is too old, has support for just all harmonics (1-50) included, or none (Separated)
            RecordSubType subTypeEx = RecordSubType.General;
            RecordSubType subType = RecordSubType.Harmonics;

            // Checked first: when the voltage-harmonics-only flag is set, the PQ100 numbering is
            // used whatever the channel groups are.
            if (_properties.OnlyVoltageHarmonicsIncludedInRecording)
            {
                return base.GetVoltageHarmonicQuantityInfo(phaseNo, harmonicNo);
            }
            else if ((_properties.SelectedChannelGroups & subTypeEx) == subTypeEx)
            {
                //// 1-50 harmonics, so first lowest 1-32 are Regular, and next (33 - 50) Extra
                if (harmonicNo <= 32)
                {
                    return base.GetVoltageHarmonicQuantityInfo(phaseNo, harmonicNo);
                }
                else
                {
                    // Harmonics above 32 become the extra block, numbered from 1 again: harmonic
                    // 33 maps to 1 and 50 maps to 18, all as RmsAvg values.
                    return new QuantityInfo(QuantityType.VoltageHarmonic, _phaseType, phaseNo, IntervalType.RmsAvg, harmonicNo - 32);
                }
            }
            else if ((_properties.SelectedChannelGroups & subType) == subType)
            {
                // Reached only when the General bit is absent but the Harmonics bit is set; the
                // harmonic number is passed on unchanged as an RmsAvg value.
                return new QuantityInfo(QuantityType.VoltageHarmonic, _phaseType, phaseNo, IntervalType.RmsAvg, harmonicNo);
            }

            // With no relevant group flag set, the PQ100 mapping is used.
            return base.GetVoltageHarmonicQuantityInfo(phaseNo, harmonicNo);
        }

        public override QuantityInfo GetCurrentHarmonicQuantityInfo(int phaseNo, int harmonicNo)
        {
            //// 01.06.15 Version is too old, has support for just all harmonics (1-50) included, or none (Separated)
            RecordSubType subTypeEx = RecordSubType.General;
            RecordSubType subType = RecordSubType.Harmonics;

            if (_properties.OnlyVoltageHarmonicsIncludedInRecording)
            {
                return new QuantityInfo(QuantityType.VoltageHarmonic, _phaseType, phaseNo, IntervalType.RmsAvg, harmonicNo); 
            }
            else if ((_properties.SelectedChannelGroups & subTypeEx) == subTypeEx)
            {
                //// 1-50 harmonics, so first lowest 1-32 are Regular, and next (33 - 50) Extra
                if (harmonicNo <= 32)
                {
                    return base.GetCurrentHarmonicQuantityInfo(phaseNo, harmonicNo);

                }
                else
                {
                    // Same split as for voltage: harmonic 40 becomes extra current harmonic 8.
                    return new QuantityInfo(QuantityType.CurrentHarmonic, _phaseType, phaseNo, IntervalType.RmsAvg, harmonicNo - 32);
                }
            }
            else if ((_properties.SelectedChannelGroups & subType) == subType)
            {
                // Harmonics group without General keeps the harmonic number as it is, so 7 stays
                // 7.
                return new QuantityInfo(QuantityType.CurrentHarmonic, _phaseType, phaseNo, IntervalType.RmsAvg, harmonicNo);
            }

            return base.GetCurrentHarmonicQuantityInfo(phaseNo, harmonicNo);
        }

        #endregion
    }
}
