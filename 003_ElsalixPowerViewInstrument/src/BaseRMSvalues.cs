/*
 * Derives scalar values for a power-quality record from its sampled waveforms and harmonic
 * spectra: RMS, peaks and peak-to-RMS ratio per measurement, THD, per-phase active, apparent and
 * reactive power with power and displacement factors, and totals. CalculateScalars runs the work
 * in a fixed order. Voltage/current and harmonics calculators come first, then per-phase power,
 * then totals, and each step reads the scalars that earlier steps appended to one shared list.
 * Calculators are nested classes built by virtual factory methods, so a subclass can replace any
 * step, and all of them reach the shared BaseScaling through their parent. Process applies this
 * only to waveform-snapshot records and replaces the record's scalars with the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common.Fourier;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Holds the BaseScaling shared by all calculators. Each factory method builds a fresh
    /// calculator bound to this instance, and the calculator reaches back into it for scaling,
    /// harmonics and totals-factor helpers.
    /// </summary>
    public class BaseRmsValues : IPostProcessing
    {
        #region RMS calculating interfaces

        /// <summary>
        /// Computes scalars for one measurement. The shown implementations return only the scalars
        /// they add, and the caller appends them to the same list it passed in as existingScalars.
        /// </summary>
        public abstract class QuantityRmsCalculator
        {
            protected QuantityRmsCalculator(){}
            public abstract SmartQUList<ScalarValue> GetRmsValues(ISingleMeasurement measurement, SmartQUList<ScalarValue> existingScalars);
        }

        /// <summary>
        /// Works across all measurements of a record to produce per-phase results; the protected
        /// constructor means only subclasses can be created.
        /// </summary>
        public abstract class PhaseRmsCalculator
        {
            protected PhaseRmsCalculator(){}
            public abstract SmartQUList<ScalarValue> GetRmsValues(IMeasurementData measurements, SmartQUList<ScalarValue> existingScalars);
        }

        /// <summary>
        /// Works across all measurements to produce totals; both BasePower3WRms and BaseTotalsRms
        /// fill this role, and BaseTotalsRms falls back to the former.
        /// </summary>
        public abstract class TotalsRmsCalculator
        {
            protected TotalsRmsCalculator(){}
            public abstract SmartQUList<ScalarValue> GetRmsValues(IMeasurementData measurements, SmartQUList<ScalarValue> existingScalars);
        }

        /// <summary>
        /// Reduces one sample array to a single RMS figure, using the scaling's square root and
        /// noise correction.
        /// </summary>
        public abstract class SimpleRmsCalculator
        {
            protected SimpleRmsCalculator() { }
            public abstract double GetRms(BaseScaling scaling, float[] meas, double noiseCorrection);
        }

        #endregion

        #region Default/base classes

        // default values, suitable for Quick40/CMP3
        public class BaseSimpleRms : SimpleRmsCalculator
        {
            /// <summary>
            /// Takes the mean of squares, then the root. Multiplying by 100 inside the root and
            /// dividing by 10 outside cancel for an exact square root: samples 3 and 4 give sum 25,
            /// 25*100/2 = 1250, root about 35.36, divided by 10 about 3.536, which is sqrt(12.5).
            /// The result then goes through the scaling's noise correction. An empty array makes
            /// the mean 0 / 0, so callers check for empty input first.
            /// </summary>
            public override double GetRms(BaseScaling scaling, float[] meas, double noiseCorrection)
            {
                double sum = 0;
                for (int i = 0; i < meas.Length; i++)
                {
                    // Each sample is widened to double before squaring, so the square is formed in
                    // double precision.
                    double val = meas[i];
                    sum += val * val;
                }
                
                return scaling.NoiseCorrectionRms(scaling.NativeSqrt(sum * 100 / meas.Length) / 10, noiseCorrection);
            }
        }

        protected class BaseVoltageCurrentRms : QuantityRmsCalculator
        {
            /// <summary>
            /// Parent gives access to the shared BaseScaling used for the fallback RMS.
            /// </summary>
            readonly BaseRmsValues _parent;

            public BaseVoltageCurrentRms(BaseRmsValues parent)
            {
                _parent = parent;
            }

            /// <summary>
            /// For a Voltage or Current measurement, returns peak maximum, peak minimum and the
            /// max/RMS ratio. It adds an RMS scalar only when existingScalars has none with the
            /// same quantity type, phase type and phase number; other quantity types get at most
            /// that RMS scalar.
            /// </summary>
            public override SmartQUList<ScalarValue> GetRmsValues(ISingleMeasurement measurement, SmartQUList<ScalarValue> existingScalars)
            {
                var returnScalarValues = new SmartQUList<ScalarValue>();
                var scaling = _parent.GetScaling();

                IPQMeasurement meas = measurement.Measurement;
                var conversionConstants = measurement.ConversionConstants;

                float[] allData = meas.AsArray;
                int numberOfItems = allData.Length;

                // Empty data yields no scalars, which also keeps the reads of allData[0] and the
                // RMS division below from running on nothing.
                if(numberOfItems == 0)
                    return returnScalarValues;

                QuantityType qt = meas.QuantityInfo.QuantityType;
                PhaseType phaseType = meas.QuantityInfo.PhaseType;
                UnitPrefix unitPrefix = meas.UnitInfo.UnitPrefix;
                int phaseNo = meas.QuantityInfo.PhaseNumber;

                double rms_value = 0;

                // Find max and min values //
                double max = allData[0];
                // Min and max start at the first sample; the else-if is enough because a sample
                // above max cannot also be below min.
                double min = max;

                for (int c = 0; c < numberOfItems; c++)
                {
                    double value = allData[c];

                    if (value > max)
                        max = value;
                    else if (value < min)
                        min = value;
                }

                // find existing RMS 
                List<ScalarValue> pqRmsScalar =
                    existingScalars.FindAll(s => s.QuantityInfo.QuantityType == qt
                                                 && s.QuantityInfo.PhaseType == phaseType
                                                 && s.QuantityInfo.PhaseNumber == phaseNo);

                // if no existing rms value is found
                if (pqRmsScalar.Count == 0)
                {
                    // When no RMS scalar matched, one is computed from the samples with the
                    // measurement's noise correction and added with the measurement's unit prefix.
                    // When several match, the first one's value is used and nothing is added.
                    rms_value = new BaseSimpleRms().GetRms(scaling, allData, conversionConstants.NoiseCorrection);
                    returnScalarValues.Add(new ScalarValue(
                                               new QuantityInfo(qt, phaseType, phaseNo), unitPrefix, rms_value));
                }
                else
                    rms_value = pqRmsScalar[0].Value;

                // calculate variation
                double variation = max / rms_value;

                // Variation is peak over RMS: a 325 peak against 230 RMS gives about 1.413, stored
                // under the MaxRmsSincePeakReset quantity without a unit prefix. An RMS of zero
                // gives infinity, or NaN when max is also zero, by double division.
                switch (qt)
                {
                    case QuantityType.Current:
                        returnScalarValues.Add(new ScalarValue(
                                                   new QuantityInfo(QuantityType.CurrentMaxRmsSincePeakReset, phaseType,
                                                                    phaseNo), variation));
                        returnScalarValues.Add(new ScalarValue(
                                                   new QuantityInfo(QuantityType.CurrentMaxPeak, phaseType, phaseNo),
                                                   unitPrefix, max));
                        returnScalarValues.Add(new ScalarValue(
                                                   new QuantityInfo(QuantityType.CurrentMinPeak, phaseType,
                                                                    phaseNo), unitPrefix, min));
                        break;

                    case QuantityType.Voltage:
                        returnScalarValues.Add(new ScalarValue(
                                                   new QuantityInfo(QuantityType.VoltageMaxRmsSincePeakReset, phaseType,
                                                                    phaseNo), variation));
                        returnScalarValues.Add(new ScalarValue(
                                                   new QuantityInfo(QuantityType.VoltageMaxPeak, phaseType, phaseNo),
                                                   unitPrefix, max));
                        returnScalarValues.Add(new ScalarValue(
                                                   new QuantityInfo(QuantityType.VoltageMinPeak, phaseType,
                                                                    phaseNo), unitPrefix, min));
                        break;
                }

                return returnScalarValues;
            }
        }

        protected class BaseVoltageCurrentHarmonicsRms : QuantityRmsCalculator
        {
            readonly BaseRmsValues _parent;

            public BaseVoltageCurrentHarmonicsRms(BaseRmsValues parent)
            {
                _parent = parent;
            }

            // Used per definition in harmonics standards - 50 for 50Hz and 60 for 60Hz
            protected virtual int NumberOfHarmonicsToConsiderForThd { get { return 40; } }

            /// <summary>
            /// Reads the array as a harmonic spectrum, with index 0 as DC and index 1 as the
            /// fundamental. Returns the root-sum-square of the higher harmonics both as an absolute
            /// value and as a percentage of the fundamental.
            /// </summary>
            public override SmartQUList<ScalarValue> GetRmsValues(ISingleMeasurement measurement, SmartQUList<ScalarValue> existingScalars)
            {
                var returnScalarValues = new SmartQUList<ScalarValue>();

                IPQMeasurement meas = measurement.Measurement;

                float[] allData = meas.AsArray;
                int numberOfItems = allData.Length;

                if (numberOfItems == 0)
                    return returnScalarValues;

                QuantityType qt = meas.QuantityInfo.QuantityType;
                PhaseType phaseType = meas.QuantityInfo.PhaseType;
                UnitPrefix unitPrefix = meas.UnitInfo.UnitPrefix;
                int phaseNo = meas.QuantityInfo.PhaseNumber;

                // Calculate RMS (THD) from the harmonics
                double rmsSum = 0;
                // Sums indices from 2 up to one less than the smaller of the array length and
                // NumberOfHarmonicsToConsiderForThd; with 51 entries and the default of 40 that is
                // indices 2 to 39. An array of one entry still reaches allData[1] below, so at
                // least two entries are expected.
                int loopEnd = allData.Length < NumberOfHarmonicsToConsiderForThd ?
                              allData.Length : NumberOfHarmonicsToConsiderForThd;
                for (int i = 2; i < loopEnd; i++) // loop from the (usually) 2nd harmonic - 0th DC, 1st Fundamental)
                {
                    double x = allData[i];
                    rmsSum += Math.Pow(x, 2);
                }

                double rmsValue = Math.Sqrt(rmsSum);
                // Example: a fundamental of 230 with harmonics 6.9 and 4.6 gives a root of
                // sqrt(47.61 + 21.16), about 8.293, and 8.293 / 230 * 100 is about 3.61 percent. A
                // zero fundamental gives infinity or NaN.
                double thdPercent = (rmsValue / allData[1]) * 100.0;

                // Both scalars share the same QuantityInfo and differ only in unit info, which the
                // final Distinct in CalculateScalars also compares, so each can survive. Other
                // quantity types get nothing.
                switch (qt)
                {
                    // total harmonic distortion voltage
                    case QuantityType.VoltageHarmonic:
                        returnScalarValues.Add(new ScalarValue(
                                                   new QuantityInfo(QuantityType.VoltageTHD, phaseType,
                                                                    phaseNo), unitPrefix, rmsValue));

                        returnScalarValues.Add(new ScalarValue(
                                                   new QuantityInfo(QuantityType.VoltageTHD, phaseType,
                                                                    phaseNo), new UnitInfo(Unit.Percent),
                                                                    thdPercent));
                        break;
                    // total harmonic distortion current
                    case QuantityType.CurrentHarmonic:
                        returnScalarValues.Add(new ScalarValue(
                                                   new QuantityInfo(QuantityType.CurrentTHD, phaseType,
                                                                    phaseNo), unitPrefix, rmsValue));

                        returnScalarValues.Add(new ScalarValue(
                                                   new QuantityInfo(QuantityType.CurrentTHD, phaseType,
                                                                    phaseNo), new UnitInfo(Unit.Percent),
                                                                    thdPercent));
                        break;
                }

                return returnScalarValues;
            }
        }

        protected class BasePower4WRms : PhaseRmsCalculator
        {
            private readonly BaseRmsValues _parent;

            public BasePower4WRms(BaseRmsValues parent)
            {
                _parent = parent;
            }

            /// <summary>
            /// For each of phases 1 to 3 that has both a Current and a Voltage measurement and
            /// matching existing RMS scalars, emits active, apparent and reactive power, a power
            /// factor and a displacement factor. The RMS scalars must already be in
            /// existingScalarValues, which CalculateScalars ensures by running the voltage/current
            /// step first. A phase missing any input is skipped without output.
            /// </summary>
            public override SmartQUList<ScalarValue> GetRmsValues(IMeasurementData measurementData, SmartQUList<ScalarValue> existingScalarValues)
            {
                var returnScalarValues = new SmartQUList<ScalarValue>();

                var scaling = _parent.GetScaling();

                for (int phase = 1; phase <= 3; phase++)
                {
                    var measurementsByPhase = measurementData.GetIPQMeasurements().FilterByPhase(phase);
                    if (measurementsByPhase.Count == 0)
                        continue;

                    var scaleValuesByPhase = existingScalarValues.FilterByPhase(phase);

                    var currMeasurement = measurementsByPhase.FindByQuantity(QuantityType.Current);
                    var voltMeasurement = measurementsByPhase.FindByQuantity(QuantityType.Voltage);

                    if (currMeasurement == null || voltMeasurement == null)
                        continue;


                    double vPhase = 0;
                    double iPhase = 0;

                    // Voltage RMS must have the Phase phase type, while current RMS is looked up
                    // by quantity alone.
                    var vScaling = scaleValuesByPhase.FindByQuantityPhaseType(QuantityType.Voltage, PhaseType.Phase);
                    var iScaling = scaleValuesByPhase.FindByQuantity(QuantityType.Current);

                    if (vScaling != null && iScaling != null)
                    {

                        // get phase voltage and phase current
                        vPhase = vScaling.Value;
                        iPhase = iScaling.Value;

                        // calculate P
                        var voltageData = voltMeasurement.AsArray;
                        // P is the mean of instantaneous products over the current array's length,
                        // so the voltage array must be at least that long.
                        var currentData = currMeasurement.AsArray;

                        double sum = 0;
                        // Each product is formed in float and then added to the double sum.
                        for (int i = 0; i < currentData.Length; i++)
                        {
                            sum += currentData[i] * voltageData[i];
                        }

                        double P = sum / currentData.Length;

                        // calculate S
                        double S = iPhase * vPhase * Math.Sign(P);

                        // S is Irms times Vrms with the sign of P, and Q comes from the power
                        // triangle: V 230, I 10 and P 1840 give S 2300 and Q = sqrt(2300² − 1840²)
                        // = 1380. Q stays 0 whenever |S| does not exceed |P|, including a P of 0,
                        // where Math.Sign also makes S 0.
                        double Q;
                        if (Math.Abs(S) > Math.Abs(P))
                            Q = Math.Sqrt((Math.Pow(S, 2.0) - Math.Pow(P, 2.0)));
                        else
                            Q = 0;

                        // The triangle yields only a magnitude; the scaling decides the sign of Q
                        // from the raw voltage and current samples.
                        if (scaling.GetQsign(voltMeasurement.AsArray, currMeasurement.AsArray) < 0)
                        {
                            Q = -Q;
                        }

                        returnScalarValues.Add(new ScalarValue(new QuantityInfo(QuantityType.ActivePower, PhaseType.Phase, phase), P));
                        returnScalarValues.Add(new ScalarValue(new QuantityInfo(QuantityType.ApparentPower, PhaseType.Phase, phase), S));
                        returnScalarValues.Add(new ScalarValue(new QuantityInfo(QuantityType.ReactivePower, PhaseType.Phase, phase), Q));

                        // Dividing by |S| keeps the sign of P; with the numbers above the power
                        // factor is 1840 / 2300 = 0.8. Zero apparent power gives NaN instead of a
                        // division by zero.
                        double powerFactor;
                        if (S != 0)
                            powerFactor = P / Math.Abs(S);
                        else
                            powerFactor = Double.NaN;


                        // P and Q with the same sign select the inductive power factor and
                        // DisplacementFactor. Any other combination, including a Q of 0, selects
                        // the capacitive power factor and DisplacementFactorInductiveNegative.
                        QuantityType powerFactorQuantityType;
                        QuantityType displacementFactorQuantityType;
                        if ((P > 0 && Q > 0) || (P < 0 && Q < 0))
                        {
                            powerFactorQuantityType = QuantityType.PowerFactorInductive;
                            displacementFactorQuantityType = QuantityType.DisplacementFactor;
                        }
                        else
                        {
                            powerFactorQuantityType = QuantityType.PowerFactorCapacitive;
                            displacementFactorQuantityType = QuantityType.DisplacementFactorInductiveNegative;
                        }

                        returnScalarValues.Add(new ScalarValue(new QuantityInfo(powerFactorQuantityType, PhaseType.Phase, phase), powerFactor));


                        // Calculate DisplacementPower Factor (DPF) lag/lead using only 1st harmonic
                        BaseHarmonics hrm = _parent.GetHarmonicsCalculator();
                        // The displacement factor uses only the first-harmonic vectors of current
                        // and voltage from a fresh harmonics calculator, so it leaves out the
                        // distortion that the power factor includes.
                        var harmonicsAndVectors = hrm.GetHarmonicsAndVectors(currMeasurement);
                        var vectorI1 = harmonicsAndVectors.FirstHarmonic;

                        harmonicsAndVectors = hrm.GetHarmonicsAndVectors(voltMeasurement);
                        var vectorV1 = harmonicsAndVectors.FirstHarmonic;

                        double dpf;
                        // Zero or NaN phase RMS on either side gives a NaN displacement factor
                        // without using the vectors' angles.
                        if (Double.IsNaN(iPhase) || Double.IsNaN(vPhase) || iPhase == 0 || vPhase == 0)
                        {
                            dpf = Double.NaN;
                        }
                        else
                        {
                            // Takes the phase difference of the fundamentals from Atan2 of each
                            // vector; current lagging voltage by 30 degrees gives cos(−30°), about
                            // 0.866. Cosine drops the sign of the angle, so lag or lead is carried
                            // only by the quantity type chosen above.
                            double arg_rad = Math.Atan2(vectorI1.Imag, vectorI1.Real) - Math.Atan2(vectorV1.Imag, vectorV1.Real);
                            dpf = Math.Cos(arg_rad);
                        }
                        returnScalarValues.Add(new ScalarValue(new QuantityInfo(displacementFactorQuantityType, PhaseType.Phase, phase), dpf));
                    }
                }

                return returnScalarValues;
            }
        }

        protected class BasePower3WRms : TotalsRmsCalculator
        {
            private readonly BaseRmsValues _parent;

            public BasePower3WRms(BaseRmsValues parent)
            {
                _parent = parent;
            }

            /// <summary>
            /// Computes totals from samples when wiring is unknown or no phase powers exist. It
            /// needs at least three Voltage measurements of the Phase phase type and three Current
            /// measurements; otherwise it returns nothing.
            /// </summary>
            public override SmartQUList<ScalarValue> GetRmsValues(IMeasurementData measurementData, SmartQUList<ScalarValue> allScalarValues)
            {
                var returnScalarValues = new SmartQUList<ScalarValue>();

                var allMeasurements = measurementData.GetIPQMeasurements();

                var voltageMeasurements = allMeasurements.FilterByQuantityPhase(QuantityType.Voltage, PhaseType.Phase);
                var currentMeasurements = allMeasurements.FilterByQuantity(QuantityType.Current);

                var scaling = _parent.GetScaling();

                if (voltageMeasurements.Count < 3 || currentMeasurements.Count < 3)
                    return returnScalarValues;

                // Samples for phases 1, 2 and 3 are taken from each filtered list by phase number.
                float[] v1 = voltageMeasurements.FindByPhase(1).AsArray;
                float[] v2 = voltageMeasurements.FindByPhase(2).AsArray;
                float[] v3 = voltageMeasurements.FindByPhase(3).AsArray;

                float[] i1 = currentMeasurements.FindByPhase(1).AsArray;
                float[] i2 = currentMeasurements.FindByPhase(2).AsArray;
                float[] i3 = currentMeasurements.FindByPhase(3).AsArray;

                double[] VRMS = new double[4];
                double[] IRMS = new double[4];

                // RMS scalars are copied into arrays indexed directly by phase number, so index 0
                // stays 0 and a phase number above 3 would fall outside the arrays.
                allScalarValues.FilterByQuantityPhaseType(QuantityType.Voltage, PhaseType.Phase).ExecuteForAll(scalar => VRMS[scalar.QuantityInfo.PhaseNumber] = scalar.Value);
                allScalarValues.FilterByQuantity(QuantityType.Current).ExecuteForAll(scalar => IRMS[scalar.QuantityInfo.PhaseNumber] = scalar.Value);

                // Four mean products pair the signals as v1·i1, v2·i3 (negated), v3·i1 (negated)
                // and v3·i3.
                double p1 = GetPowerFromUI(v1, i1);
                double p2 = -GetPowerFromUI(v2, i3);
                double q1 = -GetPowerFromUI(v3, i1);
                double q2 = GetPowerFromUI(v3, i3);


                double pTotal = p1 + p2;
                // Total reactive power is (2(q1 − q2) + p2 − p1) / √3, and apparent power is the
                // root-sum-square of P and Q. With p1 1000, p2 800, q1 300 and q2 100 this gives P
                // 1800, Q = (400 − 200) / 1.732, about 115.5, and S about 1803.7.
                double qTotal = 1.0 / Math.Sqrt(3.0) * (2 * (q1 - q2) + p2 - p1);

                double sTotal = Math.Sqrt(Math.Pow(pTotal, 2.0) + Math.Pow(qTotal, 2.0));

                returnScalarValues.Add(new ScalarValue(new QuantityInfo(QuantityType.ActivePower, PhaseType.Totals), pTotal));
                returnScalarValues.Add(new ScalarValue(new QuantityInfo(QuantityType.ApparentPower, PhaseType.Totals), sTotal));
                returnScalarValues.Add(new ScalarValue(new QuantityInfo(QuantityType.ReactivePower, PhaseType.Totals), qTotal));

                // The totals power factor is appended from the same P, Q and S through the
                // parent's totals-factor calculator.
                returnScalarValues.AddRange(_parent.GetTotalsFactorsCalculator().GetRmsValuesFromTotalPowers(pTotal, qTotal, sTotal));

                return returnScalarValues;
            }

            /// <summary>
            /// Returns the mean of sample-by-sample products over the voltage array's length. The
            /// current array must be at least as long, and an empty voltage array yields NaN from 0
            /// / 0.
            /// </summary>
            private double GetPowerFromUI(float[] volt, float[] curr)
            {
                double result = 0;
                int size = volt.Length;
                for (int i = 0; i < size; i++)
                {
                    result += volt[i] * curr[i];
                }
                return result/size;
            }
        }

        protected class BaseTotalsRms : TotalsRmsCalculator
        {
            private readonly BaseRmsValues _parent;

            public BaseTotalsRms(BaseRmsValues parent)
            {
                _parent = parent;
            }

            /// <summary>
            /// Sums the per-phase active and reactive powers into totals and derives apparent power
            /// from those sums, not by adding per-phase apparent powers. When no phase power
            /// exists, it returns the GetPower3WCalculator result instead.
            /// </summary>
            public override SmartQUList<ScalarValue> GetRmsValues(IMeasurementData measurementData, SmartQUList<ScalarValue> allScalarValues)
            {
                SmartQUList<ScalarValue> returnScalarValues = new SmartQUList<ScalarValue>();
  
                var measurements = measurementData.GetIPQMeasurements();

                bool foundPhasePowers = false;

                double totalsActivePower = 0;
                double totalsApparentPower;
                double totalsReactivePower = 0;

                // Each phase counts once, with its first value (the one the final Distinct keeps,
                // as existing scalars come first); totals already held are not summed again.
                allScalarValues.FilterByQuantityPhaseType(QuantityType.ActivePower, PhaseType.Phase)
                    .Distinct((a, b) => a.QuantityInfo == b.QuantityInfo).ExecuteForAll(rms =>
                                                                              {
                                                                                  totalsActivePower += rms.Value;
                                                                                  foundPhasePowers = true;
                                                                              });

                // Reactive powers are summed the same way. Finding either kind marks phase powers
                // as present, so a missing kind counts as 0.
                allScalarValues.FilterByQuantityPhaseType(QuantityType.ReactivePower, PhaseType.Phase)
                    .Distinct((a, b) => a.QuantityInfo == b.QuantityInfo).
                    ExecuteForAll(rms =>
                                      {
                                          totalsReactivePower += rms.Value;
                                          foundPhasePowers = true;
                                      });



                // With phase P of 1000, 1200 and 800 and Q of 300, −100 and 200, totals are P
                // 3000, Q 400 and S = sqrt(3000² + 400²), about 3026.5. That is less than the
                // roughly 3072.8 obtained by adding each phase's own apparent power.
                totalsApparentPower = Math.Sqrt(totalsActivePower * totalsActivePower + totalsReactivePower * totalsReactivePower);

                // The fallback returns the other calculator's list whole, its power factor
                // included, so the factor step below does not run for it.
                if (foundPhasePowers)
                {
                    returnScalarValues.Add(new ScalarValue(
                                               new QuantityInfo(QuantityType.ActivePower, PhaseType.Totals),
                                               totalsActivePower));

                    returnScalarValues.Add(new ScalarValue(
                                               new QuantityInfo(QuantityType.ApparentPower, PhaseType.Totals),
                                               totalsApparentPower));
                    returnScalarValues.Add(new ScalarValue(
                                               new QuantityInfo(QuantityType.ReactivePower, PhaseType.Totals),
                                               totalsReactivePower));
                }
                else
                {
                    // Calculate total as if in 3Phase
                    return _parent.GetPower3WCalculator().GetRmsValues(measurementData, allScalarValues);
                }

                returnScalarValues.AddRange(_parent.GetTotalsFactorsCalculator().GetRmsValuesFromTotalPowers
                                                (totalsActivePower, totalsReactivePower, totalsApparentPower));

                return returnScalarValues;
            }
        }

        protected class BaseTotalsFactors
        {
            private readonly BaseRmsValues _parent;

            public BaseTotalsFactors(BaseRmsValues parent)
            {
                _parent = parent;
            }

            /// <summary>
            /// Stores P / S under PhaseType.Totals, with NaN for zero apparent power. It chooses
            /// inductive when P and Q share a sign and capacitive otherwise, including when either
            /// is 0. S is used as passed, and both shown callers pass a root-sum-square, so it is
            /// never negative there. Only a power factor is produced; totals get no displacement
            /// factor.
            /// </summary>
            public SmartQUList<ScalarValue> GetRmsValuesFromTotalPowers(double totalsActivePower, double totalsReactivePower, double totalsApparentPower)
            {
                var returnScalarValues = new SmartQUList<ScalarValue>();

                double powerFactor;
                if (totalsApparentPower != 0)
                    powerFactor = totalsActivePower / totalsApparentPower;
                else
                    powerFactor = double.NaN;

                QuantityType powerFactorQuantityType;
                if ((totalsActivePower > 0 && totalsReactivePower > 0) || (totalsActivePower < 0 && totalsReactivePower < 0))
                {
                    powerFactorQuantityType = QuantityType.PowerFactorInductive;
                }
                else
                {
                    powerFactorQuantityType = QuantityType.PowerFactorCapacitive;
                }

                returnScalarValues.Add(new ScalarValue(powerFactorQuantityType, PhaseType.Totals, powerFactor));


                return returnScalarValues;
            }
        }
        
        #endregion


        #region base methods

        /// <summary>
        /// Scaling passed at construction and handed to every calculator through GetScaling; it
        /// supplies the square root, the noise correction and the reactive-power sign.
        /// </summary>
        readonly BaseScaling _scaling;

        /// <summary>
        /// Factory methods are virtual so a subclass can swap any calculator. Each call builds a
        /// new instance, and the shown calculators hold nothing but their parent.
        /// </summary>
        public virtual BaseRmsValues.SimpleRmsCalculator GetSimpleRmsCalculator() { return new BaseSimpleRms(); }
        public virtual QuantityRmsCalculator GetVoltageCurrentCalculator() { return new BaseVoltageCurrentRms(this); }
        public virtual QuantityRmsCalculator GetVoltageCurrentHarmonicsCalculator() { return new BaseVoltageCurrentHarmonicsRms(this); }
        public virtual PhaseRmsCalculator GetPower4WCalculator() { return new BasePower4WRms(this); }
        public virtual TotalsRmsCalculator GetPower3WCalculator() { return new BasePower3WRms(this); }
        public virtual TotalsRmsCalculator GetTotalsCalculator() { return new BaseTotalsRms(this); }

        public BaseScaling GetScaling()
        {
            return _scaling;
        }

        /// <summary>
        /// Returns a new harmonics calculator on each call; BasePower4WRms asks for one per phase.
        /// </summary>
        public virtual BaseHarmonics GetHarmonicsCalculator() { return new BaseHarmonics(); }

        protected virtual BaseTotalsFactors GetTotalsFactorsCalculator()
        {
            return new BaseTotalsFactors(this);
        }

        #endregion

        public BaseRmsValues(BaseScaling scaling)
        {
            _scaling = scaling;
        }
        #region IPostProcessing
        /// <summary>
        /// Entry point for post-processing; the work and its snapshot-only filter are in
        /// CalculateRMSvalues.
        /// </summary>
        public void Process(PQDataSingleRecord pqDataSingleRecord)
        {
            CalculateRMSvalues(pqDataSingleRecord);
        }
        #endregion

        /// <summary>
        /// Update rms values
        /// Only if the record is waveform snapshot
        /// </summary>
        protected virtual void CalculateRMSvalues(PQDataSingleRecord pqDataSingleRecord)
        {
            Log.DebugWriteLine(this, "Calculating RMS values (for snapshots only)");
         
            // A null record, a record without properties, or one that is not a waveform snapshot
            // is left untouched.
            if (pqDataSingleRecord != null && pqDataSingleRecord.PQRecordProperties != null && 
                pqDataSingleRecord.IsRecordWaveformSnapshot)
            {
                var measurements = pqDataSingleRecord.PQRecord.GetMeasurements();
                // Measurements are paired with the settings actually used, whose wiring
                // configuration later chooses which power path runs.
                var measurementData = MeasurementData.CreateFrom(measurements, pqDataSingleRecord.PQRecordProperties.ActualSettingsUsed);

                var rmsValues = CalculateScalars(measurementData, pqDataSingleRecord.PQRecord.GetScalars());

                // The computed list starts from the record's own scalars, so clearing and
                // refilling replaces them with that list: the same values, minus duplicates
                // removed by Distinct, plus the new ones.
                pqDataSingleRecord.PQRecord.PQScalars.Clear();
                pqDataSingleRecord.PQRecord.PQScalars.AddRange(rmsValues);
            }
        }

        /// <summary>
        /// Seeds the result with existingScalars and passes the same growing list to each
        /// calculator, so later steps see earlier results. RMS scalars feed per-phase power, and
        /// per-phase power feeds totals; changing the order of the steps would leave those lookups
        /// empty.
        /// </summary>
        public virtual SmartQUList<ScalarValue> CalculateScalars(IMeasurementData measurementData, IEnumerable<ScalarValue> existingScalars)
        {
            SmartQUList<ScalarValue> returnScalarValues = new SmartQUList<ScalarValue>(existingScalars);

            var scaling = GetScaling();

            // Loop for all measurements and calculate RMS
            foreach (var pqMeasure in measurementData.Measurements)
            {
                var measurement = pqMeasure.Measurement;

                QuantityRmsCalculator valueCalculator = null;
                // Only Voltage, Current and their harmonic spectra get a calculator; other
                // quantity types are passed over.
                switch (measurement.QuantityInfo.QuantityType)
                {
                    case QuantityType.Current:
                    case QuantityType.Voltage:
                        valueCalculator = GetVoltageCurrentCalculator();
                        break;
                    case QuantityType.VoltageHarmonic:
                    case QuantityType.CurrentHarmonic:
                        valueCalculator = GetVoltageCurrentHarmonicsCalculator();
                        break;
                }


                if (valueCalculator != null)
                {
                    // The list is passed as existingScalars before this call's results are
                    // appended. A later measurement with the same quantity, phase type and phase
                    // number therefore reuses the RMS computed for the earlier one.
                    returnScalarValues.AddRange(valueCalculator.GetRmsValues(pqMeasure, returnScalarValues));
                }
            }

            // Unknown wiring goes straight to the GetPower3WCalculator totals with no per-phase
            // power. Any other wiring computes per-phase power first and then totals from it.
            if (measurementData.Settings.WiringConfiguration == WiringConfiguration.Unknown)
            {
                returnScalarValues.AddRange(GetPower3WCalculator().GetRmsValues(measurementData, returnScalarValues));
            }
            else
            {
                var phasetotals = GetPower4WCalculator().GetRmsValues(measurementData, returnScalarValues);
                returnScalarValues.AddRange(phasetotals);

                // Totals read the per-phase powers appended just above. The final Distinct then
                // merges scalars with equal quantity info and unit info into one. A THD value and
                // its percent form can both stay, while a total already in existingScalars and its
                // recomputed twin with the same unit info reduce to one.
                returnScalarValues.AddRange(GetTotalsCalculator().GetRmsValues(measurementData, returnScalarValues));
            }


            // return full set of rms values
            return returnScalarValues.Distinct(
                    (a, b) => a.QuantityInfo == b.QuantityInfo // overloaded operator - true if it seems the same item
                            && a.UnitInfo == b.UnitInfo         // only one of equal scalars is returned
                );
        }
    }
}
