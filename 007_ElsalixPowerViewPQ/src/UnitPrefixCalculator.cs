using System;
using System.Collections.Generic;
using System.Collections;
using Elsalix.PowerView.PQ;
using System.Linq;
#pragma warning disable 1591

namespace Elsalix.PowerView.PQ
{

    /// <summary>
    /// Calculates the maximum number representation prefix for all variables.
    /// </summary>
    public class UnitPrefixCalculator
    {
          
        /// <summary>
        /// Peak and since-reset quantities are kept out of the prefix search, so their extremes do
        /// not drive the shared prefix.
        /// </summary>
        List<QuantityType> quantitiesToExclude;
        
        /// <summary>
        /// Default ctor.
        /// </summary>
        public UnitPrefixCalculator()
        {
            this.quantitiesToExclude = new List<QuantityType>();
            this.quantitiesToExclude.Add(QuantityType.VoltageMaxPeak);
            this.quantitiesToExclude.Add(QuantityType.VoltageMaxPeakRmsSincePeakReset);
            this.quantitiesToExclude.Add(QuantityType.VoltageMaxRmsSincePeakReset);
            this.quantitiesToExclude.Add(QuantityType.VoltageMinPeak);
            this.quantitiesToExclude.Add(QuantityType.VoltageMinRmsSincePeakReset);
            this.quantitiesToExclude.Add(QuantityType.CurrentMaxPeak);
            this.quantitiesToExclude.Add(QuantityType.CurrentMaxPeakRmsSincePeakReset);
            this.quantitiesToExclude.Add(QuantityType.CurrentMaxRmsSincePeakReset);
            this.quantitiesToExclude.Add(QuantityType.CurrentMinPeak);
            this.quantitiesToExclude.Add(QuantityType.CurrentMinRmsSincePeakReset);
        }

        /// <summary>
        /// Processes the <see cref="PQDataSingleRecord"/>
        /// </summary>
        /// <param name="pqDataSingleRecord"></param>      
        public void Process(PQDataSingleRecord pqDataSingleRecord)
        {            
            GetPrefixes(pqDataSingleRecord.PQRecord.GetAllQuantitiesWhichSupportScalingFiltered(
                qInfo => !quantitiesToExclude.Contains(qInfo.QuantityType)));
        }

        /// <summary>
        /// Two passes. The first finds the largest absolute value per unit, with every power unit
        /// pooled together. The second rescales every channel of that unit to the one prefix chosen
        /// for it.
        /// </summary>
        private void GetPrefixes(IList scaledValues)
        {
            var values = new InternalCalculator();
            
            foreach (ISupportUnitPrefixScaling channel in scaledValues)
            {
                // Alarms and events are skipped in both passes, so they keep their own prefixes.
                if (channel is PQAlarm || channel is PQEvent)
                {
                    continue;

                }

                UnitInfo ui = channel.UnitInfo;
                if (ui.Unit != Unit.None && ui.Unit != Unit.Percent && ui.Unit != Unit.Unknown)
                {
                    // The maximum is converted to base units first. For example, 2.5 with a kilo
                    // prefix contributes 2500.
                    values.FindMaxAbsoluteValueForThisUnit(ui.Unit, (channel.MaxAbsoluteValue * PQConversion.GetRatioFromUnitPrefix(channel.UnitInfo.UnitPrefix)));
                }
            }

            // Must run after all maxima are gathered and only once, because Dictionary.Add throws
            // on a repeated unit.
            values.GetDivisorRatioAndUnitPrefix();
            foreach (ISupportUnitPrefixScaling channel in scaledValues)
            {
                UnitInfo ui = channel.UnitInfo;
                if (ui.Unit == Unit.None || ui.Unit == Unit.Percent
                    || ui.Unit == Unit.Unknown || channel is PQAlarm
                    || channel is PQEvent)
                {
                    continue;
                }
                double initialPrefix = PQConversion.GetRatioFromUnitPrefix(channel.UnitInfo.UnitPrefix);
                channel.ChangePrefix(values.GetUnitPrefix(ui.Unit));
                // Multiplying by the old prefix ratio undoes the existing prefix before the new
                // scale applies. With kilo data and a mega scale, 1000 × 0.001 gives a factor of
                // 1.
                channel.Rescale(values.GetUnitScale(ui.Unit) * initialPrefix);
            }

        }

        // OUR INTERNAL CALCULATION CLASS.
        protected class InternalCalculator
        {
            /// <summary>
            /// Watts, VA and VAr share one prefix, and so do their hour units, so related power
            /// values appear at a common scale.
            /// </summary>
            bool TreatAllPowerUnitsAsOne = true;
            Dictionary<Unit, double> dictMaxValue = new Dictionary<Unit, double>();
            Dictionary<Unit, double> dictScale = new Dictionary<Unit, double>();
            Dictionary<Unit, UnitPrefix> dictUnitPrefix = new Dictionary<Unit, UnitPrefix>();

            /// <summary>
            /// Normalize unit
            /// </summary>
            /// <param name="unit">Measurement unit</param>
            /// <returns>Normalized unit.</returns>
            private Unit Adjust(Unit unit)
            {
                if (TreatAllPowerUnitsAsOne)
                {
                    if (unit == Unit.Watts || unit == Unit.VoltAmps || unit == Unit.VoltAmpsReactive)
                    {
                        return Unit.Watts;
                    }
                    else if (unit == Unit.WattHours || unit == Unit.VAHours || unit == Unit.VArHours)
                    {
                        return Unit.WattHours;
                    }
                }

                return unit;
            }

            /// <summary>
            /// Gets the divisor ratio and unit prefix for all the saved units.
            /// </summary>
            public void GetDivisorRatioAndUnitPrefix()
            {
                UnitPrefixInfo ui;
                foreach (KeyValuePair<Unit, double> unit in dictMaxValue)
                {
                    // The tolerance is one and there is no milli limit, so the prefix follows the
                    // largest value alone.
                    ui = new UnitPrefixInfo(unit.Value, 1d, false);
                    dictScale.Add(unit.Key, ui.Ratio);
                    dictUnitPrefix.Add(unit.Key, ui.UnitPrefix);
                }
            }

            /// <summary>
            /// Finds the max absolute value for the specified unit
            /// </summary>
            /// <param name="unit">Measurement unit</param>
            /// <param name="max">The input variable.</param>
            public void FindMaxAbsoluteValueForThisUnit(Unit unit, double max)
            {
                double outMax = 0d;
                unit = Adjust(unit);

                if (!dictMaxValue.TryGetValue(unit, out outMax))
                {
                    dictMaxValue.Add(unit, 0d);
                }

                // NaN and infinite values are ignored, but the unit still gets an entry with a
                // maximum of 0.
                if (!double.IsNaN(max) && max < double.MaxValue && max > double.MinValue)
                {

                    if (Math.Abs(max) > outMax)
                    {
                        outMax = Math.Abs(max);
                    }
                }

               dictMaxValue[unit] = outMax;
            }

            /// <summary>
            /// Gets the <see cref="UnitPrefix"/> for the given unit
            /// </summary>
            /// <param name="unit">Measurement unit</param>
            /// <returns>The unit prefix</returns>
            public UnitPrefix GetUnitPrefix(Unit unit)
            {
                unit = Adjust(unit);

                UnitPrefix unitPrefix;
                if (dictUnitPrefix.TryGetValue(unit, out unitPrefix))
                {
                    return unitPrefix;
                }


                // Units never seen in the first pass get no prefix and a scale of 1.
                return UnitPrefix.None;
            }

            /// <summary>
            /// Gets the unit scale
            /// </summary>
            /// <param name="unit">Measurement unit</param>
            /// <returns>The scaling factor</returns>
            public double GetUnitScale(Unit unit)
            {
                unit = Adjust(unit);
                double factor;
                if (dictScale.TryGetValue(unit, out factor))
                {
                    return factor;
                }

                return 1d;
            }
        }

    }

    /// <summary>
    /// Convenience class for grouping 2 related properties Unit Prefix and a Ratio (Divisor value for unit to compensate for prefix)
    /// </summary>
    public class UnitPrefixInfo
    {
        /// <summary>
        /// Constructs a UnitPrefixInfo from value and tolerance.
        /// </summary>
        /// <param name="value">The input value</param>
        /// <param name="tolerance">The tolerance value</param>
        /// <param name="limitToMilli">Whether the ratio is limited to the milli prefix</param>
        public UnitPrefixInfo(double value, double tolerance, bool limitToMilli)
        {
            ratio = PQConversion.GetThousandsWithTolerance(value, tolerance);
            // A limit to milli stops prefixes smaller than milli from being chosen.
            if (limitToMilli && ratio < 0.001)
            {
                ratio = 0.001;
            }

            unitPrefix = PQConversion.GetUnitPrefixFromRatio(ratio);
            // The ratio is inverted into a divisor. A thousands ratio of 1000 becomes 0.001. A
            // zero ratio is left as 0.
            if (ratio != 0)
            {
                ratio = 1 / ratio;
            }
        }

        /// <summary>
        /// Constructs a UnitPrefixInfo from value alone: the prefix is the power of 1000 at or
        /// below the value.
        /// </summary>
        /// <param name="value">The input value</param>
        public UnitPrefixInfo(double value)
            : this(value, 1d, false)
        {
        }

        /// <summary>
        /// Constructs a UnitPrefixInfo using a unit prefix and a ratio
        /// </summary>
        /// <param name="unitPrefix">The unit prefix</param>
        /// <param name="ratio">The ratio value</param>
        [System.Diagnostics.DebuggerStepThrough]
        public UnitPrefixInfo(UnitPrefix unitPrefix, double ratio)
        {
            this.unitPrefix = unitPrefix;
            this.ratio = ratio;           
        }

        readonly UnitPrefix unitPrefix;
        /// <summary>
        /// Gets the unit prefix
        /// </summary>
        [System.ComponentModel.Description("Indicates the unit prefix.")]
        public UnitPrefix UnitPrefix
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return unitPrefix; }            
        }

        readonly double ratio;
        /// <summary>
        /// Gets the ratio
        /// </summary>
        [System.ComponentModel.Description("Indicates the ratio.")]
        public double Ratio
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return ratio; }
        }

        /// <summary>
        /// Checks whether we can calculate prefixes for the given unit type.
        /// </summary>
        /// <param name="defaultUnit">The input unit</param>
        /// <returns>True if quantity can have a prefix and false otherwise</returns>
        public static bool CanCalculateUnitPrefix(Unit defaultUnit)
        {
            // Unlike the calculator, this check still accepts Unit.Unknown.
            return defaultUnit != Unit.None && defaultUnit != Unit.Percent; 
        }
    }
}
