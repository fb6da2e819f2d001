/*
 * Classifies power-quality quantity types along several independent axes: category, sign,
 * inductive or capacitive qualifier, energy direction, default unit and priority. It also converts
 * between a signed or qualified type and its base type. GetComplexQuantityType goes one way by
 * joining base, qualifier and sign texts and looking the result up in a name dictionary that is
 * filled on its first call, the only state the class keeps. GetQuantityTypeWithoutQualifierAndSign
 * goes back the other way. Energy direction, priority and line eligibility are all derived from
 * the sign, qualifier, base-type, category and phase switches, and the unit-prefix and
 * power-of-thousand helpers supply scaling factors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// All members are static and many are extension methods on QuantityType, so a call such as
    /// quantityType.GetQuantitySign() reads as a property of the enum value. The mappings are
    /// explicit switches, so adding a QuantityType member means going through the switches here one
    /// by one.
    /// </summary>
    public static class PQConversion
    {
        /// <summary>
        /// Picks the category by naming each type in a case. Types named in the last group get
        /// None, while any value not named anywhere in the switch falls to Unknown, so the two
        /// results stay distinguishable.
        /// </summary>
        public static QuantityCategory GetQuantityCategory(this QuantityType quantityType)
        {
            switch (quantityType)
            {
                // Harmonics, interharmonics, peaks, since-reset values, the symmetry components
                // and the current custom quantity all count as Current. THD, crest factor and
                // unsymmetry of current get their own categories further down, so CurrentTHD is
                // not Current here.
                case QuantityType.CurrentHarmonic:
                case QuantityType.CurrentInterHarmonic:
                case QuantityType.Current:
                case QuantityType.CurrentMaxPeak:
                case QuantityType.CurrentMinPeak:
                case QuantityType.CurrentMaxPeakRmsSincePeakReset:
                case QuantityType.CurrentMaxRmsSincePeakReset:
                case QuantityType.CurrentMinRmsSincePeakReset:

                case QuantityType.CurrentSymmetryPositive:
                case QuantityType.CurrentSymmetryNegative:
                case QuantityType.CurrentSymmetryZero:
                case QuantityType.CurrentSymmetry:

                case QuantityType.CurrentRelatedCustomQuantity:
                    return QuantityCategory.Current;

                // The voltage group mirrors the current group one for one, plus the three
                // deviation percentages.
                case QuantityType.VoltageHarmonic:
                case QuantityType.VoltageInterHarmonic:
                case QuantityType.Voltage:
                case QuantityType.VoltageMaxPeak:
                case QuantityType.VoltageMinPeak:
                case QuantityType.VoltageMaxPeakRmsSincePeakReset:
                case QuantityType.VoltageMaxRmsSincePeakReset:
                case QuantityType.VoltageMinRmsSincePeakReset:

                case QuantityType.VoltageSymmetryPositive:
                case QuantityType.VoltageSymmetryNegative:
                case QuantityType.VoltageSymmetryZero:
                case QuantityType.VoltageSymmetry:

                case QuantityType.VoltageRelatedCustomQuantity:

                // Voltage deviation percentages count as Voltage even though GetDefaultUnit gives
                // them Percent.
                case QuantityType.VoltageNegativeDeviationPerc:
                case QuantityType.VoltagePositiveDeviationPerc:
                case QuantityType.VoltageDeviationPerc:
                    return QuantityCategory.Voltage;

                case QuantityType.Frequency:
                case QuantityType.Frequency10s:
                case QuantityType.Frequency10sDetailed:
                    return QuantityCategory.Frequency;

                // Capacitance is grouped with the power quantities rather than given a category of
                // its own.
                case QuantityType.ApparentPowerPositive:
                case QuantityType.ApparentPowerNegative:
                case QuantityType.ActivePowerPositive:
                case QuantityType.ActivePowerNegative:
                case QuantityType.ReactivePowerInductivePositive:
                case QuantityType.ReactivePowerCapacitivePositive:
                case QuantityType.ReactivePowerInductiveNegative:
                case QuantityType.ReactivePowerCapacitiveNegative:
                case QuantityType.ApparentPower:
                case QuantityType.ActivePower:
                case QuantityType.ReactivePower:
                case QuantityType.Capacitance:
                    return QuantityCategory.Power;

                case QuantityType.ActiveEnergyPositive:
                case QuantityType.ActiveEnergyNegative:
                case QuantityType.ReactiveEnergyInductivePositive:
                case QuantityType.ReactiveEnergyInductiveNegative:
                case QuantityType.ReactiveEnergyCapacitivePositive:
                case QuantityType.ReactiveEnergyCapacitiveNegative:
                case QuantityType.ApparentEnergyPositive:
                case QuantityType.ApparentEnergyNegative:
                    return QuantityCategory.Energy;

                // BatteryVoltage is the only type classed as System, which keeps it apart from
                // measured Voltage.
                case QuantityType.BatteryVoltage:
                    return QuantityCategory.System;

                case QuantityType.DisplacementFactor:
                case QuantityType.DisplacementFactorInductive:
                case QuantityType.DisplacementFactorInductivePositive:
                case QuantityType.DisplacementFactorInductiveNegative:
                case QuantityType.DisplacementFactorCapacitive:
                case QuantityType.DisplacementFactorCapacitivePositive:
                case QuantityType.DisplacementFactorCapacitiveNegative:
                    return QuantityCategory.DisplacementFactor;

                case QuantityType.PowerFactorInductivePositive:
                case QuantityType.PowerFactorCapacitivePositive:
                case QuantityType.PowerFactorInductiveNegative:
                case QuantityType.PowerFactorCapacitiveNegative:
                case QuantityType.PowerFactorCapacitive:
                case QuantityType.PowerFactorInductive:
                    return QuantityCategory.PowerFactor;

                // CurrentTDD shares the THD category with both THD types.
                case QuantityType.VoltageTHD:
                case QuantityType.CurrentTHD:
                case QuantityType.CurrentTDD:
                    return QuantityCategory.THD;

                case QuantityType.VoltageCrestFactor:
                case QuantityType.CurrentCrestFactor:
                    return QuantityCategory.CrestFactor;

                // FlickerFlags sits in Flicker even though GetDefaultUnit gives it no unit.
                case QuantityType.FlickerPST1min:
                case QuantityType.FlickerPST:
                case QuantityType.FlickerPLT:
                case QuantityType.FlickerFlags:
                    return QuantityCategory.Flicker;

                // All unsymmetry variants, including the two base types, share one category across
                // voltage and current.
                case QuantityType.VoltageUnsymmetryNegative:
                case QuantityType.VoltageUnsymmetryZero:
                case QuantityType.CurrentUnsymmetryNegative:
                case QuantityType.CurrentUnsymmetryZero:
                case QuantityType.VoltageUnsymmetry:
                case QuantityType.CurrentUnsymmetry:
                case QuantityType.VoltageUnsymmetryPositive:
                case QuantityType.CurrentUnsymmetryPositive:
                    return QuantityCategory.Unsymmetry;

                // Unsigned base types such as ActiveEnergy and PowerFactor land in None here,
                // while their signed variants get Energy or PowerFactor. For example,
                // ActiveEnergyPositive gives Energy but ActiveEnergy gives None.
                case QuantityType.None:
                case QuantityType.ZeroCurrent:
                case QuantityType.MultipleHarmonicsAnalysis:
                case QuantityType.DateTime:
                case QuantityType.ReactiveEnergy:
                case QuantityType.ApparentEnergy:
                case QuantityType.ActiveEnergy:
                case QuantityType.PowerFactor:
                case QuantityType.Temperature:
                case QuantityType.Events:
                case QuantityType.Alarms:
                case QuantityType.Signaling:
                case QuantityType.IpFlags:
                    return QuantityCategory.None;

                // Unknown marks a value missing from every case above.
                default:
                    return QuantityCategory.Unknown;
            }
        }

        /// <summary>
        /// Reads the sign from the Positive or Negative variant of each family. Zero-sequence
        /// variants, unsigned base types and everything unlisted get Unknown, never None. The
        /// Positive symmetry, unsymmetry and deviation variants count as signed too, which is why
        /// GetEnergyDirection filters those families out before using this result.
        /// </summary>
        public static QuantitySign GetQuantitySign(this QuantityType quantityType)
        {
            switch (quantityType)
            {
                case QuantityType.VoltageSymmetryPositive:
                case QuantityType.CurrentSymmetryPositive:
                case QuantityType.ApparentPowerPositive:
                case QuantityType.ActivePowerPositive:
                case QuantityType.PowerFactorInductivePositive:
                case QuantityType.PowerFactorCapacitivePositive:
                case QuantityType.ReactivePowerInductivePositive:
                case QuantityType.ReactivePowerCapacitivePositive:
                case QuantityType.DisplacementFactorInductivePositive:
                case QuantityType.DisplacementFactorCapacitivePositive:
                case QuantityType.ActiveEnergyPositive:
                case QuantityType.ReactiveEnergyInductivePositive:
                case QuantityType.ReactiveEnergyCapacitivePositive:
                case QuantityType.ApparentEnergyPositive:
                case QuantityType.VoltageUnsymmetryPositive:
                case QuantityType.CurrentUnsymmetryPositive:
                case QuantityType.VoltagePositiveDeviationPerc:
                    return QuantitySign.Positive;

                case QuantityType.VoltageSymmetryNegative:
                case QuantityType.CurrentSymmetryNegative:
                case QuantityType.VoltageUnsymmetryNegative:
                case QuantityType.CurrentUnsymmetryNegative:
                case QuantityType.ApparentPowerNegative:
                case QuantityType.ActivePowerNegative:
                case QuantityType.PowerFactorInductiveNegative:
                case QuantityType.PowerFactorCapacitiveNegative:
                case QuantityType.ReactivePowerInductiveNegative:
                case QuantityType.ReactivePowerCapacitiveNegative:
                case QuantityType.DisplacementFactorInductiveNegative:
                case QuantityType.DisplacementFactorCapacitiveNegative:
                case QuantityType.ActiveEnergyNegative:
                case QuantityType.ReactiveEnergyInductiveNegative:
                case QuantityType.ReactiveEnergyCapacitiveNegative:
                case QuantityType.ApparentEnergyNegative:
                case QuantityType.VoltageNegativeDeviationPerc:
                    return QuantitySign.Negative;

                // VoltageSymmetryZero and ActivePower both end up here, for example.
                default:
                    return QuantitySign.Unknown;
            }
        }

        /// <summary>
        /// Reports whether a type is the capacitive or the inductive variant. All other types,
        /// including unqualified PowerFactor, ReactivePower and ReactiveEnergy, give Unknown, which
        /// GetComplexQuantityType treats like None when rebuilding a name.
        /// </summary>
        public static Qualifier GetQualifier(this QuantityType quantityType)
        {
            switch (quantityType)
            {
                // Reactive power, reactive energy, power factor and displacement factor are the
                // families with capacitive variants.
                case QuantityType.PowerFactorCapacitivePositive:
                case QuantityType.PowerFactorCapacitiveNegative:
                case QuantityType.ReactivePowerCapacitivePositive:
                case QuantityType.ReactivePowerCapacitiveNegative:
                case QuantityType.DisplacementFactorCapacitive:
                case QuantityType.DisplacementFactorCapacitivePositive:
                case QuantityType.DisplacementFactorCapacitiveNegative:
                case QuantityType.ReactiveEnergyCapacitivePositive:
                case QuantityType.ReactiveEnergyCapacitiveNegative:
                case QuantityType.PowerFactorCapacitive:
                    return Qualifier.Capacitive;

                case QuantityType.PowerFactorInductivePositive:
                case QuantityType.PowerFactorInductiveNegative:
                case QuantityType.ReactivePowerInductivePositive:
                case QuantityType.ReactivePowerInductiveNegative:
                case QuantityType.DisplacementFactorInductive:
                case QuantityType.DisplacementFactorInductivePositive:
                case QuantityType.DisplacementFactorInductiveNegative:
                case QuantityType.ReactiveEnergyInductivePositive:
                case QuantityType.ReactiveEnergyInductiveNegative:
                case QuantityType.PowerFactorInductive:
                    return Qualifier.Inductive;

                default:
                    return Qualifier.Unknown;
            }
        }

        /// <summary>
        /// Maps a positive sign to Motor and a negative sign to Generator, and returns None for
        /// unsigned types and for the symmetry, unsymmetry and deviation families. For example,
        /// ActivePowerNegative reduces to ActivePower, misses the first switch, has sign Negative
        /// and so gives Generator, while ReactiveEnergyInductivePositive gives Motor.
        /// </summary>
        public static EnergyDirection GetEnergyDirection(this QuantityType quantityType)
        {
            // This check has to run before the sign switch. Without it, VoltageSymmetryPositive or
            // VoltagePositiveDeviationPerc would be reported as Motor. It works on the base type,
            // and the positive unsymmetry variants, which keep their own type there, are listed
            // directly, so every signed variant of these families is caught.
            switch (GetQuantityTypeWithoutQualifierAndSign(quantityType))
            {
                case QuantityType.VoltageUnsymmetry:
                case QuantityType.CurrentUnsymmetry:
                case QuantityType.VoltageUnsymmetryPositive:
                case QuantityType.CurrentUnsymmetryPositive:
                case QuantityType.VoltageSymmetry:
                case QuantityType.CurrentSymmetry:
                case QuantityType.VoltageDeviationPerc:
                    return EnergyDirection.None;
            }

            // Zero-sequence variants and unsigned types have sign Unknown, match neither case and
            // drop through to None.
            switch (GetQuantitySign(quantityType))
            {
                case QuantitySign.Positive:
                    return EnergyDirection.Motor;

                case QuantitySign.Negative:
                    return EnergyDirection.Generator;
            }

            return EnergyDirection.None;
        }

        /// <summary>
        /// Whitelist of types that can be given per phase; CanBeLine narrows it further. Active,
        /// reactive and apparent power and energy, frequency, symmetry and unsymmetry types are
        /// absent and give false.
        /// </summary>
        public static bool CanBePhase(QuantityType quantityType)
        {
            switch (quantityType)
            {
                case QuantityType.VoltageHarmonic:
                case QuantityType.CurrentHarmonic:
                case QuantityType.VoltageInterHarmonic:
                case QuantityType.CurrentInterHarmonic:
                case QuantityType.Voltage:
                case QuantityType.Current:
                case QuantityType.VoltageMaxPeak:
                case QuantityType.CurrentMaxPeak:
                case QuantityType.VoltageMinPeak:
                case QuantityType.CurrentMinPeak:
                case QuantityType.VoltageMaxPeakRmsSincePeakReset:
                case QuantityType.CurrentMaxPeakRmsSincePeakReset:
                case QuantityType.VoltageMaxRmsSincePeakReset:
                case QuantityType.CurrentMaxRmsSincePeakReset:
                case QuantityType.VoltageMinRmsSincePeakReset:
                case QuantityType.CurrentMinRmsSincePeakReset:
                case QuantityType.VoltageTHD:
                case QuantityType.CurrentTHD:
                case QuantityType.CurrentTDD:
                case QuantityType.FlickerPST1min:
                case QuantityType.FlickerPST:
                case QuantityType.FlickerPLT:
                // Power and displacement factors may be per phase even though plain active,
                // reactive and apparent power may not.
                case QuantityType.PowerFactorInductivePositive:
                case QuantityType.PowerFactorCapacitivePositive:
                case QuantityType.PowerFactorInductiveNegative:
                case QuantityType.PowerFactorCapacitiveNegative:
                case QuantityType.DisplacementFactor:
                case QuantityType.DisplacementFactorInductivePositive:
                case QuantityType.DisplacementFactorInductiveNegative:
                case QuantityType.DisplacementFactorCapacitivePositive:
                case QuantityType.DisplacementFactorCapacitiveNegative:
                case QuantityType.PowerFactorCapacitive:
                case QuantityType.PowerFactorInductive:
                case QuantityType.Capacitance:

                // Deviation percentages are allowed per phase in all three sign forms.
                case QuantityType.VoltageNegativeDeviationPerc:
                case QuantityType.VoltagePositiveDeviationPerc:
                case QuantityType.VoltageDeviationPerc:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps each type to a unit. Types named near the end return None, and any unlisted type
        /// returns Unknown, in the same way as GetQuantityCategory.
        /// </summary>
        public static Unit GetDefaultUnit(this QuantityType quantityType)
        {
            switch (quantityType)
            {
                // ZeroCurrent carries Amps here although GetQuantityCategory places it in None.
                case QuantityType.ZeroCurrent:
                case QuantityType.CurrentHarmonic:
                case QuantityType.CurrentInterHarmonic:
                case QuantityType.Current:
                case QuantityType.CurrentMaxPeak:
                case QuantityType.CurrentMinPeak:
                case QuantityType.CurrentMaxPeakRmsSincePeakReset:
                case QuantityType.CurrentMaxRmsSincePeakReset:
                case QuantityType.CurrentMinRmsSincePeakReset:
                // CurrentTHD and VoltageTHD are given Amps and Volts, while CurrentTDD further
                // down is Percent. ShouldScaleByCurrent and ShouldScaleByVoltage scale THD only
                // when its actual unit is Amps or Volts, so a THD given in Percent is left alone.
                case QuantityType.CurrentTHD:

                case QuantityType.CurrentSymmetryPositive:
                case QuantityType.CurrentSymmetryNegative:
                case QuantityType.CurrentSymmetryZero:
                case QuantityType.CurrentSymmetry:

                    return Unit.Amps;

                case QuantityType.BatteryVoltage:
                case QuantityType.VoltageHarmonic:
                case QuantityType.VoltageInterHarmonic:
                case QuantityType.Voltage:
                case QuantityType.VoltageMaxPeak:
                case QuantityType.VoltageMinPeak:
                case QuantityType.VoltageMaxPeakRmsSincePeakReset:
                case QuantityType.VoltageMaxRmsSincePeakReset:
                case QuantityType.VoltageMinRmsSincePeakReset:
                case QuantityType.VoltageTHD:

                case QuantityType.VoltageSymmetryPositive:
                case QuantityType.VoltageSymmetryNegative:
                case QuantityType.VoltageSymmetryZero:
                case QuantityType.VoltageSymmetry:
                // Signaling is reported in Volts.
                case QuantityType.Signaling:

                    return Unit.Volts;

                case QuantityType.Frequency:
                case QuantityType.Frequency10s:
                case QuantityType.Frequency10sDetailed:
                    return Unit.Hertz;

                case QuantityType.ActivePowerPositive:
                case QuantityType.ActivePowerNegative:
                case QuantityType.ActivePower:
                    return Unit.Watts;

                case QuantityType.ApparentPowerPositive:
                case QuantityType.ApparentPowerNegative:
                case QuantityType.ApparentPower:
                    return Unit.VoltAmps;

                case QuantityType.ReactivePowerInductivePositive:
                case QuantityType.ReactivePowerCapacitivePositive:
                case QuantityType.ReactivePowerInductiveNegative:
                case QuantityType.ReactivePowerCapacitiveNegative:
                case QuantityType.ReactivePower:
                    return Unit.VoltAmpsReactive;

                // TDD, all unsymmetry variants and the deviation percentages return Percent.
                case QuantityType.CurrentTDD:
                case QuantityType.VoltageUnsymmetryNegative:
                case QuantityType.VoltageUnsymmetryZero:
                case QuantityType.CurrentUnsymmetryNegative:
                case QuantityType.CurrentUnsymmetryZero:
                case QuantityType.VoltageUnsymmetry:
                case QuantityType.CurrentUnsymmetry:
                case QuantityType.VoltageUnsymmetryPositive:
                case QuantityType.CurrentUnsymmetryPositive:

                case QuantityType.VoltageNegativeDeviationPerc:
                case QuantityType.VoltagePositiveDeviationPerc:
                case QuantityType.VoltageDeviationPerc:
                    return Unit.Percent;

                case QuantityType.ActiveEnergyPositive:
                case QuantityType.ActiveEnergyNegative:
                case QuantityType.ActiveEnergy:
                    return Unit.WattHours;

                case QuantityType.ReactiveEnergyInductivePositive:
                case QuantityType.ReactiveEnergyInductiveNegative:
                case QuantityType.ReactiveEnergyCapacitivePositive:
                case QuantityType.ReactiveEnergyCapacitiveNegative:
                case QuantityType.ReactiveEnergy:
                    return Unit.VArHours;

                case QuantityType.ApparentEnergyPositive:
                case QuantityType.ApparentEnergyNegative:
                case QuantityType.ApparentEnergy:
                    return Unit.VAHours;

                case QuantityType.Temperature:
                    return Unit.Celsius;

                case QuantityType.Capacitance:
                    return Unit.Farad;

                // These types are given no unit at all, including flicker, the power and
                // displacement factors, the custom quantities and the event-style types.
                case QuantityType.None:
                case QuantityType.MultipleHarmonicsAnalysis:
                case QuantityType.VoltageCrestFactor:
                case QuantityType.CurrentCrestFactor:
                case QuantityType.FlickerPST1min:
                case QuantityType.FlickerPST:
                case QuantityType.FlickerPLT:
                case QuantityType.FlickerFlags:
                case QuantityType.PowerFactorInductivePositive:
                case QuantityType.PowerFactorCapacitivePositive:
                case QuantityType.PowerFactorInductiveNegative:
                case QuantityType.PowerFactorCapacitiveNegative:
                case QuantityType.DisplacementFactor:
                case QuantityType.DisplacementFactorInductive:
                case QuantityType.DisplacementFactorInductivePositive:
                case QuantityType.DisplacementFactorInductiveNegative:
                case QuantityType.DisplacementFactorCapacitive:
                case QuantityType.DisplacementFactorCapacitivePositive:
                case QuantityType.DisplacementFactorCapacitiveNegative:
                case QuantityType.PowerFactorCapacitive:
                case QuantityType.PowerFactorInductive:
                case QuantityType.DateTime:
                case QuantityType.PowerFactor:
                case QuantityType.VoltageRelatedCustomQuantity:
                case QuantityType.CurrentRelatedCustomQuantity:
                case QuantityType.Events:
                case QuantityType.Alarms:
                case QuantityType.IpFlags:
                    return Unit.None;

                default:
                    return Unit.Unknown;
            }
        }

        /// <summary>
        /// True only for VoltageHarmonic and CurrentHarmonic. Interharmonics are tested by
        /// IsSingleInterHarmonic and collapsed to harmonics by GetHarmonicFromInterharmonic.
        /// </summary>
        public static bool IsSingleHarmonic(this QuantityType quantityType)
        {
            return quantityType == QuantityType.VoltageHarmonic || quantityType == QuantityType.CurrentHarmonic;
        }

        /// <summary>
        /// True only for the voltage and current interharmonic types.
        /// </summary>
        public static bool IsSingleInterHarmonic(this QuantityType quantityType)
        {
            return quantityType == QuantityType.VoltageInterHarmonic || quantityType == QuantityType.CurrentInterHarmonic;
        }

        /// <summary>
        /// Returns true for the six symmetry component types and for the Negative and Zero
        /// unsymmetry variants. VoltageUnsymmetry, CurrentUnsymmetry and the Positive unsymmetry
        /// variants give false.
        /// </summary>
        public static bool IsUnsymmetry(QuantityType quantityType)
        {
            return
                quantityType == QuantityType.CurrentUnsymmetryNegative ||
                quantityType == QuantityType.CurrentUnsymmetryZero ||
                quantityType == QuantityType.VoltageUnsymmetryNegative ||
                quantityType == QuantityType.VoltageUnsymmetryZero ||
                quantityType == QuantityType.CurrentSymmetryPositive ||
                quantityType == QuantityType.CurrentSymmetryNegative ||
                quantityType == QuantityType.CurrentSymmetryZero ||
                quantityType == QuantityType.VoltageSymmetryPositive ||
                quantityType == QuantityType.VoltageSymmetryNegative ||
                quantityType == QuantityType.VoltageSymmetryZero;
        }

        /// <summary>
        /// Turns an SI prefix into its multiplier, which is a power of 1000 in every listed case;
        /// GetUnitPrefixFromRatio maps these values back. Any prefix not listed, such as an integer
        /// cast to UnitPrefix outside the named members, throws instead of returning a ratio.
        /// </summary>
        public static double GetRatioFromUnitPrefix(UnitPrefix unitPrefix)
        {
            switch (unitPrefix)
            {
                case UnitPrefix.Kilo:
                    return 1e3;
                case UnitPrefix.Mega:
                    return 1e6;
                case UnitPrefix.Giga:
                    return 1e9;
                case UnitPrefix.Tera:
                    return 1e12;
                case UnitPrefix.Peta:
                    return 1e15;
                case UnitPrefix.Exa:
                    return 1e18;
                case UnitPrefix.Zetta:
                    return 1e21;
                case UnitPrefix.Yotta:
                    return 1e24;

                // None means no scaling, a factor of 1.
                case UnitPrefix.None:
                    return 1;

                case UnitPrefix.Milli:
                    return 1e-3;
                case UnitPrefix.Micro:
                    return 1e-6;
                case UnitPrefix.Nano:
                    return 1e-9;
                case UnitPrefix.Pico:
                    return 1e-12;
                case UnitPrefix.Femto:
                    return 1e-15;
                case UnitPrefix.Atto:
                    return 1e-18;
                case UnitPrefix.Zepto:
                    return 1e-21;
                case UnitPrefix.Yocto:
                    return 1e-24;

                default:
                    throw new ArgumentOutOfRangeException("Unknown unit prefix");
            }
        }

        public static UnitPrefix GetUnitPrefixFromRatio(double ratio)
        {
            // Log10 gives the decimal exponent, and the int cast truncates toward zero. A ratio of
            // 1000 gives 3, which is Kilo. A ratio between steps is truncated: 2000 (log about
            // 3.30) still gives Kilo, while 500 (about 2.70) gives 2 and 0.002 (about -2.70) gives
            // -2, and both of those throw.
            int dec = (int)Math.Log10(ratio);

		    // Only multiples of three from -24 to 24 are mapped, so any other exponent reaches
		    // default and throws.
		    switch (dec)
            {
            case 24:
                return UnitPrefix.Yotta;

            case 21:
                return UnitPrefix.Zetta;

            case 18:
                return UnitPrefix.Exa;

            case 15:
                return UnitPrefix.Peta;

            case 12:
                return UnitPrefix.Tera;

            case 9:
                return UnitPrefix.Giga;

            case 6:
                return UnitPrefix.Mega;

            case 3:
                return UnitPrefix.Kilo;

            case 0:
                return UnitPrefix.None;

            case -3:
                return UnitPrefix.Milli;

            case -6:
                return UnitPrefix.Micro;

            case -9:
                return UnitPrefix.Nano;

            case -12:
                return UnitPrefix.Pico;

            case -15:
                return UnitPrefix.Femto;

            case -18:
                return UnitPrefix.Atto;

            case -21:
                return UnitPrefix.Zepto;

            case -24:
                return UnitPrefix.Yocto;

            // The message carries both the input ratio and the exponent computed from it.
            default:
                throw new ArgumentOutOfRangeException("Unknown ratio (" + ratio + ", got dec=" + dec);
            }
        }

        /// <summary>
        /// Map from each QuantityType's EnumHelper text to the value itself. It stays null until
        /// the first GetComplexQuantityType call and is not rebuilt afterwards.
        /// </summary>
        private static Dictionary<string, QuantityType> _quantityNames = null;

        /// <summary>
        /// Builds the text base + qualifier + sign and returns the QuantityType whose EnumHelper
        /// text equals it. If EnumHelper renders member names, PowerFactor with Positive and
        /// Inductive gives PowerFactorInductivePositive and so that member. The qualifier always
        /// goes before the sign. If the text matches no value, the simple type is returned
        /// unchanged rather than raising an error.
        /// </summary>
        public static QuantityType GetComplexQuantityType(QuantityType simpleQuantityType, QuantitySign sign, Qualifier qualifier)
        {
            // The first call fills the lookup; later calls skip this step.
            if (_quantityNames == null)
            {
                GenerateQuantityNames();
            }

            // The builder starts with the base text, and the suffixes are appended in a fixed
            // order after it.
            var nameBuilder = new StringBuilder(EnumHelper<QuantityType>.ToString(simpleQuantityType));

            // None and Unknown add no text, so an unqualified request looks up only base + sign.
            // For example, ActiveEnergy with Qualifier.Unknown and Positive looks up the
            // ActiveEnergy text followed by the Positive text.
            switch (qualifier)
            {
                case Qualifier.None:
                case Qualifier.Unknown:
                    break;
                default:
                    nameBuilder.Append(EnumHelper<Qualifier>.ToString(qualifier));
                    break;
            }

            // The sign suffix goes last. If sign and qualifier both add nothing, the lookup is for
            // the base text alone and returns the simple type itself when it is present.
            switch (sign)
            {
                case QuantitySign.None:
                case QuantitySign.Unknown:
                    break;
                default:
                    nameBuilder.Append(EnumHelper<QuantitySign>.ToString(sign));
                    break;
            }

            var name = nameBuilder.ToString();

            QuantityType complexQuantityType;

            // A miss is not an error. The caller gets back simpleQuantityType exactly as passed,
            // so asking for a combination the enum lacks yields the input type.
            if (_quantityNames.TryGetValue(name, out complexQuantityType))
                return complexQuantityType;
            else
                return simpleQuantityType;
        }

        /// <summary>
        /// Registers every QuantityType value under its EnumHelper text. Dictionary.Add throws
        /// ArgumentException on a repeated key, so two values rendering to the same text would stop
        /// the build.
        /// </summary>
        private static void GenerateQuantityNames()
        {
            _quantityNames = new Dictionary<string, QuantityType>();

            foreach (QuantityType quantityType in Enum.GetValues(typeof(QuantityType)))
                _quantityNames.Add(EnumHelper<QuantityType>.ToString(quantityType), quantityType);
        }

        /// <summary>
        /// Strips the sign, the qualifier and the 10-second frequency variants, giving the family
        /// base used by GetEnergyDirection and GetPriorityFromBasicType. Types not listed, such as
        /// the plain peak and harmonic types, are returned as they are.
        /// </summary>
        public static QuantityType GetQuantityTypeWithoutQualifierAndSign(this QuantityType quantityType)
        {
            switch (quantityType)
            {
                // Both 10-second frequency variants collapse to Frequency.
                case QuantityType.Frequency10s:
                case QuantityType.Frequency10sDetailed:
                    return QuantityType.Frequency;

                case QuantityType.VoltageUnsymmetryNegative:
                case QuantityType.VoltageUnsymmetryZero:
                    return QuantityType.VoltageUnsymmetry;
                case QuantityType.CurrentUnsymmetryNegative:
                case QuantityType.CurrentUnsymmetryZero:
                    return QuantityType.CurrentUnsymmetry;

                // All three symmetry components, Positive included, map to the symmetry base. For
                // unsymmetry, only the Negative and Zero variants are collapsed above.
                case QuantityType.VoltageSymmetryPositive:
                case QuantityType.VoltageSymmetryNegative:
                case QuantityType.VoltageSymmetryZero:
                    return QuantityType.VoltageSymmetry;
                case QuantityType.CurrentSymmetryPositive:
                case QuantityType.CurrentSymmetryNegative:
                case QuantityType.CurrentSymmetryZero:
                    return QuantityType.CurrentSymmetry;

                case QuantityType.ApparentPowerPositive:
                case QuantityType.ApparentPowerNegative:
                    return QuantityType.ApparentPower;

                case QuantityType.ActivePowerPositive:
                case QuantityType.ActivePowerNegative:
                    return QuantityType.ActivePower;

                case QuantityType.PowerFactorInductivePositive:
                case QuantityType.PowerFactorCapacitivePositive:
                case QuantityType.PowerFactorInductiveNegative:
                case QuantityType.PowerFactorCapacitiveNegative:
                case QuantityType.PowerFactorCapacitive:
                case QuantityType.PowerFactorInductive:
                    return QuantityType.PowerFactor;

                case QuantityType.ReactivePowerInductivePositive:
                case QuantityType.ReactivePowerCapacitivePositive:
                case QuantityType.ReactivePowerInductiveNegative:
                case QuantityType.ReactivePowerCapacitiveNegative:
                    return QuantityType.ReactivePower;

                case QuantityType.DisplacementFactorInductive:
                case QuantityType.DisplacementFactorInductivePositive:
                case QuantityType.DisplacementFactorInductiveNegative:
                case QuantityType.DisplacementFactorCapacitive:
                case QuantityType.DisplacementFactorCapacitivePositive:
                case QuantityType.DisplacementFactorCapacitiveNegative:
                    return QuantityType.DisplacementFactor;

                case QuantityType.ActiveEnergyPositive:
                case QuantityType.ActiveEnergyNegative:
                    return QuantityType.ActiveEnergy;

                case QuantityType.ReactiveEnergyInductivePositive:
                case QuantityType.ReactiveEnergyInductiveNegative:
                case QuantityType.ReactiveEnergyCapacitivePositive:
                case QuantityType.ReactiveEnergyCapacitiveNegative:
                    return QuantityType.ReactiveEnergy;

                case QuantityType.ApparentEnergyPositive:
                case QuantityType.ApparentEnergyNegative:
                    return QuantityType.ApparentEnergy;

                // The signed deviations collapse to VoltageDeviationPerc, which is already the
                // base and maps to itself.
                case QuantityType.VoltageNegativeDeviationPerc:
                case QuantityType.VoltagePositiveDeviationPerc:
                case QuantityType.VoltageDeviationPerc:
                    return QuantityType.VoltageDeviationPerc;

                default:
                    return quantityType;
            }
        }

        /// <summary>
        /// Returns the largest power of 1000 that is not above number. For example, 45,000 has a
        /// log10 of about 4.65, which is floored to 4; dividing by 3 gives 1.33, floored to 1, so
        /// the result is 1000. For 0.02 the log is about -1.70, floored to -2; dividing gives
        /// -0.67, floored to -1, so the result is 0.001.
        /// </summary>
        public static double GetThousands(double number)
        {
            // Only a positive number has a finite logarithm, so zero, negatives and NaN all take
            // the else branch and get 1.
            if (number > 0)
            {
                // Get rid of all decimals, divide by 3
                double result = Math.Floor(Math.Log10(number)) / 3.0;

                // Round down
                result = Math.Floor(result);

                // Calculate thousands
                result = Math.Pow(1000, result);

                return result;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Works like GetThousands, but number is first divided by tolerance, so a tolerance below
        /// 1 promotes values just short of a boundary. For example, 950 with tolerance 0.9 becomes
        /// about 1055.6, with a log10 of about 3.02, floored to 3 and then to 1, giving 1000 where
        /// GetThousands(950) gives 1. A tolerance above 1 demotes in the same way.
        /// </summary>
        public static double GetThousandsWithTolerance(double number, double tolerance)
        {
            // Only the sign of number is tested here. With a tolerance of 0 the quotient is
            // infinite and so is the result, and a negative tolerance yields NaN.
            if (number > 0)
            {
                // Divide by 3, rounding down
                double result = Math.Floor(Math.Floor(Math.Log10(number / tolerance)) / 3.0);

                // Calculate thousands
                result = Math.Pow(1000, result);

                return result;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Answers whether a value should be scaled by voltage, working on the base type held by
        /// quantityInfo. Voltage and its peaks always scale, harmonics, interharmonics and THD
        /// scale only when expressed in Volts, and the power and energy types always scale.
        /// </summary>
        public static bool ShouldScaleByVoltage(QuantityInfo quantityInfo, UnitInfo unitInfo)
        {
            switch (quantityInfo.QuantityTypeWithoutQualifierAndSign)
            {
                case QuantityType.Voltage:
                case QuantityType.VoltageMaxPeak:
                case QuantityType.VoltageMinPeak:
                    return true;
                // The unit decides here: VoltageHarmonic in Volts gives true, while the same
                // quantity in any other unit gives false.
                case QuantityType.VoltageHarmonic:
                case QuantityType.VoltageInterHarmonic:
                case QuantityType.VoltageTHD:
                    return unitInfo.Unit == Unit.Volts;

                // Power and energy answer true in both this method and ShouldScaleByCurrent.
                case QuantityType.ApparentPower:
                case QuantityType.ActivePower:
                case QuantityType.ReactivePower:
                case QuantityType.ReactiveEnergy:
                case QuantityType.ApparentEnergy:
                case QuantityType.ActiveEnergy:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Current counterpart of ShouldScaleByVoltage with the same three groups, keyed on Amps
        /// for harmonics, interharmonics and THD.
        /// </summary>
        public static bool ShouldScaleByCurrent(QuantityInfo quantityInfo, UnitInfo unitInfo)
        {
            switch (quantityInfo.QuantityTypeWithoutQualifierAndSign)
            {
                case QuantityType.Current:
                case QuantityType.CurrentMaxPeak:
                case QuantityType.CurrentMinPeak:
                    return true;
                case QuantityType.CurrentHarmonic:
                case QuantityType.CurrentInterHarmonic:
                case QuantityType.CurrentTHD:
                    return unitInfo.Unit == Unit.Amps;

                case QuantityType.ApparentPower:
                case QuantityType.ActivePower:
                case QuantityType.ReactivePower:
                case QuantityType.ReactiveEnergy:
                case QuantityType.ApparentEnergy:
                case QuantityType.ActiveEnergy:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Sums three independent scores: base type (0 to 7000), sign (0, 20 or 40) and qualifier
        /// (0, 2 or 4). For example, PowerFactorInductiveNegative gives 1610 + 20 + 2 = 1632,
        /// PowerFactorCapacitivePositive gives 1610, and plain PowerFactor gives 1610 + 40 + 4 =
        /// 1654. Because sign and qualifier together can add 44 while some base types are only 10
        /// apart, plain PowerFactor (1654) scores above DisplacementFactorCapacitivePositive
        /// (1620).
        /// </summary>
        public static int GetPriority(QuantityType quantityType)
        {
            return GetPriorityFromBasicType(quantityType) + GetPriorityFromSign(quantityType) + GetPriorityFromQualifier(quantityType);
        }

        /// <summary>
        /// Gives fixed ranks to interval types in steps of ten, with HarmPercMaxTHDrms at 75
        /// between HarmMax and HarmMaxTHDrms. Any unlisted interval type gets 1000.
        /// </summary>
        public static int GetPriority(IntervalType intervalType)
        {
            switch (intervalType)
            {
            case IntervalType.RmsMin:
                return 0;
            case IntervalType.RmsAvg:
                return 10;
            case IntervalType.RmsAvgOn:
                return 20;
            case IntervalType.RmsMax:
                return 30;
            case IntervalType.HarmAvgPerc:
                return 40;
            case IntervalType.HarmAvgOn:
                return 50;
            case IntervalType.HarmMaxPerc:
                return 60;
            case IntervalType.HarmMax:
                return 70;
            case IntervalType.HarmPercMaxTHDrms:
                return 75;
            case IntervalType.HarmMaxTHDrms:
                return 80;
            case IntervalType.THDabsAvg:
                return 90;
            case IntervalType.THDpercAvg:
                return 100;
            case IntervalType.THDabsMax:
                return 110;
            case IntervalType.THDpercMax:
                return 120;
            default:
                return 1000;
            }
        }

        /// <summary>
        /// Ranks Phase before Line before Totals; any other phase type gets 300.
        /// </summary>
        public static int GetPriorityFromPhaseType(PhaseType phaseType)
        {
            switch (phaseType)
            {
                case PhaseType.Phase:
                    return 0;
                case PhaseType.Line:
                    return 10;
                case PhaseType.Totals:
                    return 20;
                default:
                    return 300;
            }
        }

        /// <summary>
        /// Capacitive scores 0, Inductive 2 and everything else 4, the smallest of the three parts
        /// summed by GetPriority.
        /// </summary>
        private static int GetPriorityFromQualifier(QuantityType quantityType)
        {
            switch (GetQualifier(quantityType))
            {
                case Qualifier.Capacitive:
                    return 0;
                case Qualifier.Inductive:
                    return 2;
                default:
                    return 4;
            }
        }

        /// <summary>
        /// Positive scores 0, Negative 20, and Unknown or anything else 40.
        /// </summary>
        private static int GetPriorityFromSign(QuantityType quantityType)
        {
            switch (GetQuantitySign(quantityType))
            {
                case QuantitySign.Positive:
                    return 0;
                case QuantitySign.Negative:
                    return 20;
                default:
                    return 40;
            }
        }

        /// <summary>
        /// Works on the base type, so all signed and qualified variants of a family share one base
        /// score and differ only through the sign and qualifier parts. DateTime ranks first at 0,
        /// and unlisted types get 5000.
        /// </summary>
        private static int GetPriorityFromBasicType(QuantityType quantityType)
        {
            switch (GetQuantityTypeWithoutQualifierAndSign(quantityType))
            {
                case QuantityType.DateTime:
                    return 0;

                case QuantityType.Voltage:
                    return 100;
                case QuantityType.VoltageDeviationPerc:
                    return 150;

                case QuantityType.Current:
                    return 300;

                case QuantityType.Frequency:
                    return 400;
                case QuantityType.Frequency10s:
                case QuantityType.Frequency10sDetailed:
                    return 450;

                case QuantityType.VoltageTHD:
                    return 500;
                case QuantityType.CurrentTHD:
                    return 600;
                case QuantityType.CurrentTDD:
                    return 610;

                case QuantityType.VoltageHarmonic:
                    return 700;
                case QuantityType.CurrentHarmonic:
                    return 750;
                case QuantityType.VoltageInterHarmonic:
                    return 800;
                case QuantityType.CurrentInterHarmonic:
                    return 850;

                case QuantityType.ActivePower:
                    return 900;
                case QuantityType.ReactivePower:
                    return 1000;
                case QuantityType.ApparentPower:
                    return 1100;
                
                case QuantityType.ActiveEnergy:
                    return 1200;
                case QuantityType.ReactiveEnergy:
                    return 1300;
                case QuantityType.ApparentEnergy:
                    return 1400;

                case QuantityType.VoltageUnsymmetry:
                    return 1500;
                case QuantityType.CurrentUnsymmetry:
                    return 1550;

                case QuantityType.PowerFactor:
                    return 1610;
                case QuantityType.DisplacementFactor:
                    return 1620;

                case QuantityType.VoltageCrestFactor:
                    return 1700;
                case QuantityType.CurrentCrestFactor:
                    return 1720;

                case QuantityType.FlickerPLT:
                    return 2010;
                case QuantityType.FlickerPST:
                    return 2020;
                case QuantityType.FlickerPST1min:
                    return 2030;
                
                case QuantityType.VoltageMinPeak:
                    return 2210;
                case QuantityType.VoltageMaxPeak:
                    return 2220;
                case QuantityType.VoltageMinRmsSincePeakReset:
                    return 2230;
                case QuantityType.VoltageMaxRmsSincePeakReset:
                    return 2240;
                case QuantityType.VoltageMaxPeakRmsSincePeakReset:
                    return 2250;

                case QuantityType.CurrentMinPeak:
                    return 2410;
                case QuantityType.CurrentMaxPeak:
                    return 2420;
                case QuantityType.CurrentMinRmsSincePeakReset:
                    return 2430;
                case QuantityType.CurrentMaxRmsSincePeakReset:
                    return 2440;
                case QuantityType.CurrentMaxPeakRmsSincePeakReset:
                    return 2450;

                // ZeroCurrent, at 7000, is placed after every unlisted type.
                case QuantityType.ZeroCurrent:
                    return 7000;

                default:
                    return 5000;
            }
        }

        /// <summary>
        /// True for the six since-reset types; the plain MaxPeak and MinPeak types give false.
        /// </summary>
        public static bool IsCumulativePeakQuantity(this QuantityType quantityType)
        {
            switch (quantityType)
            {
                case QuantityType.VoltageMaxPeakRmsSincePeakReset:
                case QuantityType.CurrentMaxPeakRmsSincePeakReset:
                case QuantityType.VoltageMaxRmsSincePeakReset:
                case QuantityType.CurrentMaxRmsSincePeakReset:
                case QuantityType.VoltageMinRmsSincePeakReset:
                case QuantityType.CurrentMinRmsSincePeakReset:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Three-wire wiring gives Line, and every other wiring configuration gives Phase.
        /// </summary>
        public static PhaseType GetPhaseType(WiringConfiguration wiringConfiguration)
        {
            if (wiringConfiguration == WiringConfiguration.ThreeWire)
                return PhaseType.Line;
            else
                return PhaseType.Phase;
        }

        /// <summary>
        /// Collapses an interharmonic to the harmonic of the same voltage or current family and
        /// leaves a harmonic as it is.
        /// </summary>
        public static QuantityType GetHarmonicFromInterharmonic(QuantityType quantityType)
        {
            switch (quantityType)
            {
                case QuantityType.VoltageHarmonic:
                case QuantityType.VoltageInterHarmonic:
                    return QuantityType.VoltageHarmonic;

                case QuantityType.CurrentHarmonic:
                case QuantityType.CurrentInterHarmonic:
                    return QuantityType.CurrentHarmonic;

                // Any other type throws, so callers passing arbitrary types must test
                // IsSingleHarmonic or IsSingleInterHarmonic first.
                default:
                    throw new ArgumentOutOfRangeException("QuantityType must be harmonic or interharmonic");
            }
        }

        /// <summary>
        /// Only the exact types Current and Voltage have a harmonic form. Everything else,
        /// including peaks and since-reset values, returns None.
        /// </summary>
        public static QuantityType GetHarmonicType(this QuantityType nonHarmonicType)
        {
            switch (nonHarmonicType)
            {
                case QuantityType.Current:
                    return QuantityType.CurrentHarmonic;
                case QuantityType.Voltage:
                    return QuantityType.VoltageHarmonic;
            }

            // Fall-through for every type other than Current and Voltage.
            return QuantityType.None;
        }

        /// <summary>
        /// Same rule as GetHarmonicType, giving the interharmonic type or None.
        /// </summary>
        public static QuantityType GetInterHarmonicType(this QuantityType nonHarmonicType)
        {
            switch (nonHarmonicType)
            {
                case QuantityType.Current:
                    return QuantityType.CurrentInterHarmonic;
                case QuantityType.Voltage:
                    return QuantityType.VoltageInterHarmonic;
            }

            return QuantityType.None;
        }

        /// <summary>
        /// A type qualifies for Line when CanBePhase allows it and its category is not Current. For
        /// example, Voltage gives true and Current gives false, while CurrentTHD gives true because
        /// GetQuantityCategory files it under THD, not Current.
        /// </summary>
        public static bool CanBeLine(QuantityType quantityType)
        {
            return CanBePhase(quantityType) && GetQuantityCategory(quantityType) != QuantityCategory.Current;
        }

        /// <summary>
        /// Compares two objects that each carry a QuantityInfo and a UnitInfo. When both are
        /// Signaling, only the unit, phase type, phase number and signaling index are compared, so
        /// other QuantityInfo fields may differ. Otherwise, including when just one of them is
        /// Signaling, the whole QuantityInfo and UnitInfo must be equal by their == operators. Both
        /// arguments are dereferenced at once, so neither may be null.
        /// </summary>
        public static bool AreEqualSignaling(ISupportQuantityUnit first, ISupportQuantityUnit second)
        {
            QuantityInfo firstQuantityInfo = first.QuantityInfo;
            QuantityInfo secondQuantityInfo = second.QuantityInfo;

            if (firstQuantityInfo.QuantityType == QuantityType.Signaling && secondQuantityInfo.QuantityType == QuantityType.Signaling)
            {
                if (first.UnitInfo != second.UnitInfo)
                    return false;

                if (firstQuantityInfo.PhaseType != secondQuantityInfo.PhaseType)
                    return false;

                if (firstQuantityInfo.PhaseNumber != secondQuantityInfo.PhaseNumber)
                    return false;

                // The signaling index is read from AdditionalInfo on both sides.
                if (firstQuantityInfo.AdditionalInfo.SignalingIndex != secondQuantityInfo.AdditionalInfo.SignalingIndex)
                    return false;

                return true;
            }
            else
            {
                return first.QuantityInfo == second.QuantityInfo && first.UnitInfo == second.UnitInfo;
            }
        }

        /// <summary>
        /// The GOST standard gives the GOST record type; every other standard value, including
        /// unlisted ones, gives EN50160.
        /// </summary>
        public static RecordMainType GetRecordTypeFromStandard(PQStandard pQStandard)
        {
            switch (pQStandard)
            {
                case PQStandard.GOST_P_54149_2010:
                    return RecordMainType.PowerQualityGOST;
                default:
                    return RecordMainType.PowerQualityEN50160;
            }
        }
    }
}
