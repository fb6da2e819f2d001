/*
 * Maps each measurement slot of a channel to an interval type, such as average, maximum or
 * minimum, chosen by record main type and quantity kind. It also maps an interval type back to its
 * slot and gives units and the slot count per channel. The lookup arrays and the index map are
 * static and shared with subclasses such as PQ100ChannelDefinition. The first instance built fills
 * them: InitIntervalTypes first, then InitIntervalIndexes, which reads those arrays.
 * GetMeasurementsPerChannel returns 1, 3 or 4, which bounds the measurementNumber used against the
 * four-entry arrays.
 */
namespace Elsalix.PowerView.Instrument {
    using System.Collections.Generic;
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.PQ;

    internal class PQ92ChannelDefinition : PQChannelDefinition {
        protected static IntervalType[] ipIntervalsRms;
        protected static IntervalType[] ipIntervalsHarm;
        protected static IntervalType[] ipIntervalsTHD;
        protected static Dictionary<IntervalType, int> intervalIndex;

        public PQ92ChannelDefinition()
            : base() {
            // Only the first construction builds the tables, and later instances reuse them. The
            // types must be built before the indexes, because the index map is read from the three
            // arrays.
            if (ipIntervalsRms == null) {
                InitIntervalTypes();
                InitIntervalIndexes();
            }
        }

        private static void InitIntervalIndexes() {
            IntervalType maxIntervalType = (IntervalType)Utility.GetMaxEnumValue(typeof(IntervalType));
            intervalIndex = new Dictionary<IntervalType, int>();
            // The loop uses the Rms array's length for all three arrays, so they must stay the
            // same length. The first occurrence of a type wins. The twelve types here are all
            // distinct, so each gets its own position: HarmAvgOn gets 3, THDpercAvg gets 1.
            for (int i = 0; i < ipIntervalsRms.Length; i++) {
                if (!intervalIndex.ContainsKey(ipIntervalsRms[i])) {
                    intervalIndex.Add(ipIntervalsRms[i], i);
                }
                if (!intervalIndex.ContainsKey(ipIntervalsHarm[i])) {
                    intervalIndex.Add(ipIntervalsHarm[i], i);
                }
                if (!intervalIndex.ContainsKey(ipIntervalsTHD[i])) {
                    intervalIndex.Add(ipIntervalsTHD[i], i);
                }
            }
        }

        /// <summary>
        /// Position i in every array is measurement number i, which keeps the Rms, Harm and THD
        /// entries lined up by slot.
        /// </summary>
        protected static void InitIntervalTypes() {
            ipIntervalsRms = new IntervalType[] { 
                IntervalType.RmsAvg,
                IntervalType.RmsMax,
                IntervalType.RmsMin,
                IntervalType.RmsAvgOn
            };
            ipIntervalsHarm = new IntervalType[] {
                IntervalType.HarmMaxPerc,
                IntervalType.HarmAvgPerc,
                IntervalType.HarmMax,
                IntervalType.HarmAvgOn
            };
            ipIntervalsTHD = new IntervalType[] {
                IntervalType.THDpercMax,
                IntervalType.THDpercAvg,
                IntervalType.THDabsMax,
                IntervalType.THDabsAvg
            };
        }

        /// <summary>
        /// measurementNumber must be 0 to 3, or the array index throws. For a Standard record with
        /// three slots, an RMS quantity yields RmsAvg, RmsMax and RmsMin.
        /// </summary>
        protected virtual IntervalType GetIpIntervalType(int measurementNumber) {
            if (QuantityInfo.IsHarmonic || QuantityInfo.IsInterharmonic) {
                return ipIntervalsHarm[measurementNumber];
            } else if (QuantityInfo.QuantityCategory == QuantityCategory.THD) {
                return ipIntervalsTHD[measurementNumber];
            } else {
                return ipIntervalsRms[measurementNumber];
            }
        }

        /// <summary>
        /// This matches GetIpIntervalType here, but the two are separate virtual methods, so a
        /// subclass can change the EN mapping alone.
        /// </summary>
        protected virtual IntervalType GetEnIntervalType(int measurementNumber) {
            if (QuantityInfo.IsHarmonic || QuantityInfo.IsInterharmonic) {
                return ipIntervalsHarm[measurementNumber];
            } else if (QuantityInfo.QuantityCategory == QuantityCategory.THD) {
                return ipIntervalsTHD[measurementNumber];
            } else {
                return ipIntervalsRms[measurementNumber];
            }
        }

        /// <summary>
        /// For these three main types, crest factor has no unit and unsymmetry is in percent; every
        /// other case falls back to the quantity's default unit.
        /// </summary>
        public override Unit GetUnit(RecordMainType recordMainType) {
            switch (recordMainType) {
                case RecordMainType.IP:
                case RecordMainType.PowerQualityEN50160:
                case RecordMainType.GeneralRecording:
                    switch (QuantityInfo.QuantityType) {
                        case QuantityType.VoltageCrestFactor:
                            return Unit.None;
                        case QuantityType.VoltageUnsymmetry:
                            return Unit.Percent;
                        default:
                            return PQConversion.GetDefaultUnit(QuantityInfo.QuantityType);
                    }
                default:
                    return PQConversion.GetDefaultUnit(QuantityInfo.QuantityType);
            }
        }

        /// <summary>
        /// These three interval types always give Percent, whatever the quantity; all other
        /// interval types use the record-level unit.
        /// </summary>
        public override Unit GetUnit(RecordMainType recordMainType, IntervalType intervalType) {
            switch (intervalType) {
                case IntervalType.HarmAvgOn:
                case IntervalType.THDabsAvg:
                case IntervalType.THDabsMax:
                    return Unit.Percent;
                default:
                    return GetUnit(recordMainType);
            }
        }

        public override IntervalType GetIntervalType(IntermediateData intermediateData, int measurementNumber) {
            switch (intermediateData.Properties.MainType) {
                case RecordMainType.IP:
                    return GetIpIntervalType(measurementNumber);
                case RecordMainType.PowerQualityEN50160:
                case RecordMainType.GeneralRecording:
                    return GetEnIntervalType(measurementNumber);
                // Other main types give Undefined.
                default:
                    return IntervalType.Undefined;
            }
        }

        public override int GetMeasurementIndex(IntervalType intervalType) {
            // An interval type outside the twelve, such as Undefined, throws KeyNotFoundException.
            return intervalIndex[intervalType];
        }

        public override int GetMeasurementsPerChannel(IntermediateData pqIntermediateData) {
            int multi = 1;
            switch (pqIntermediateData.Properties.MainType) {
                case RecordMainType.IP:
                case RecordMainType.PowerQualityEN50160:
                case RecordMainType.GeneralRecording:
                    // Simple stays at 1, Standard uses 3 slots and Extended uses all 4. An unknown
                    // complexity is logged and stays at 1, and so do other main types.
                    switch (pqIntermediateData.Properties.RecordComplexity) {
                        case RecordComplexity.Simple:
                            break;
                        case RecordComplexity.Standard:
                            multi = 3;
                            break;
                        case RecordComplexity.Extended:
                            multi = 4;
                            break;
                        default:
                            Log.DebugWriteLine(this, "Error, unknown IP channel complexity: ", pqIntermediateData.Properties.RecordComplexity.ToString());
                            break;
                    }
                    break;
            }

            return multi;
        }

    }
}
