/*
 * A post-processing step that, for voltage and current harmonics and interharmonics on phases 1–3,
 * fills in the measurements each channel lacks. It derives percent-of-fundamental from absolute
 * values and absolute values from percents, for three interval pairs. The fundamental (H1) comes
 * from the harmonic-1 channel of the matching harmonic type. When that channel lacks the
 * measurement, H1 is estimated from RMS and THD and added to the record, so later calls reuse it.
 * Waveform snapshots are left untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{

    internal class BaseHarmonicTrendChannels : IPostProcessing
    {
        /// <summary>
        /// Groups the RMS, THD and harmonic quantity types that belong to one harmonic family.
        /// </summary>
        private class TypesInfo
        {
            private readonly QuantityType _rmsType;

            public QuantityType RmsType
            {
                get { return _rmsType; }
            }

            private readonly QuantityType _thdType;

            public QuantityType ThdType
            {
                get { return _thdType; }
            }

            private readonly QuantityType _harmType;

            public QuantityType HarmType
            {
                get { return _harmType; }
            }

            public TypesInfo(QuantityType rmsType, QuantityType thdType, QuantityType harmType)
            {
                _rmsType = rmsType;
                _thdType = thdType;
                _harmType = harmType;
            }
        }

        public void Process(PQDataSingleRecord pqDataSingleRecord)
        {
            if (pqDataSingleRecord.IsRecordWaveformSnapshot)
                return;

            // The interharmonic rows reuse the voltage and current RMS and THD types. Their H1 is
            // looked up under the harmonic type returned by GetHarmonicFromInterharmonic.
            var typesInfos = new[] { 
                new TypesInfo(QuantityType.Voltage, QuantityType.VoltageTHD, QuantityType.VoltageHarmonic), 
                new TypesInfo(QuantityType.Current, QuantityType.CurrentTHD, QuantityType.CurrentHarmonic),
                new TypesInfo(QuantityType.Voltage, QuantityType.VoltageTHD, QuantityType.VoltageInterHarmonic), 
                new TypesInfo(QuantityType.Current, QuantityType.CurrentTHD, QuantityType.CurrentInterHarmonic),
            };
            for (int i = 0; i < typesInfos.Length; i++)
            {
                var typesInfo = typesInfos[i];
                TryToEnsureAbsoluteAndRelativeHarmonics(pqDataSingleRecord.PQRecord, typesInfo);
            }
        }

        private void TryToEnsureAbsoluteAndRelativeHarmonics(PQRecord pqRecord, TypesInfo typesInfo)
        {
            // The query is deferred, so each enumeration below re-reads pqRecord.PQChannels,
            // including channels added in between.
            var harmonicChannels = 
                pqRecord.PQChannels.Where(
                    c => c.QuantityInfo.QuantityType == typesInfo.HarmType);
            if (!harmonicChannels.Any()) return;

            // Only phase numbers 1–3 are handled; harmonic channels with any other phase number
            // are not touched.
            for (Int32 phaseNo = 1; phaseNo <= 3; phaseNo++)
            {
                Log.WriteLine(this, "Now calculating harmonic intervals for phase ", phaseNo.ToString());

                var phaseHarmonicChannels = harmonicChannels.Where(c => c.QuantityInfo.PhaseNumber == phaseNo);

                // All percent passes run before the absolute passes. Each pass fills only
                // measurements that are still missing, so channels that already have both interval
                // types keep them unchanged.
                GetPercentFromAbsolute(phaseHarmonicChannels, pqRecord, IntervalType.HarmAvgOn, IntervalType.HarmAvgPerc, typesInfo);
                GetPercentFromAbsolute(phaseHarmonicChannels, pqRecord, IntervalType.HarmMax, IntervalType.HarmMaxPerc, typesInfo);
                GetPercentFromAbsolute(phaseHarmonicChannels, pqRecord, IntervalType.HarmMaxTHDrms, IntervalType.HarmPercMaxTHDrms, typesInfo);

                GetAbsoluteFromPercent(phaseHarmonicChannels, pqRecord, IntervalType.HarmAvgOn, IntervalType.HarmAvgPerc, typesInfo);
                GetAbsoluteFromPercent(phaseHarmonicChannels, pqRecord, IntervalType.HarmMax, IntervalType.HarmMaxPerc, typesInfo);
                GetAbsoluteFromPercent(phaseHarmonicChannels, pqRecord, IntervalType.HarmMaxTHDrms, IntervalType.HarmPercMaxTHDrms, typesInfo);
            }

        }

        /// <summary>
        /// Uses absolute = percent × H1 / 100 (4 % of a 230 V fundamental gives 9.2). The phase
        /// comes from the first channel, and the new measurement takes H1's unit.
        /// </summary>
        private void GetAbsoluteFromPercent(IEnumerable<PQChannel> harmonicChannels, PQRecord pqRecord,
                                            IntervalType absIntervalType, IntervalType percIntervalType, TypesInfo typesInfo)
        {
            PQChannel firstHarmonicAbsolute = harmonicChannels.FirstOrDefault();
            if (firstHarmonicAbsolute == null)
                return;

            var H1 = GetH1Measurement(harmonicChannels, pqRecord, firstHarmonicAbsolute.QuantityInfo.PhaseNumber, absIntervalType, typesInfo);
            if (H1 == null)
                return;

            foreach (var harmonicChannel in harmonicChannels)
            {
                var percentalMeasurement = harmonicChannel.GetMeasurements(percIntervalType).FindAny();
                // Derives only for channels that have the percent measurement and no absolute one.
                // The H1 array is indexed in step with the percent array, so it must be at least
                // as long.
                if (percentalMeasurement != null
                    && harmonicChannel.GetMeasurements(absIntervalType).Count == 0)
                {
                    var percentageArray = percentalMeasurement.AsArray;
                    var fundamentalArray = H1.AsArray;
                    var derivedAbsoluteValues = new Single[percentageArray.Length];

                    for (int i = 0; i < percentageArray.Length; i++)
                        derivedAbsoluteValues[i] = percentageArray[i] * fundamentalArray[i] / 100f;

                    harmonicChannel.AddMeasurement(new PQMeasurement(
                        absIntervalType, H1.UnitInfo, derivedAbsoluteValues));
                }
            }
        }

        /// <summary>
        /// Uses percent = 100 × absolute / H1 (9.2 against 230 gives 4 %). Samples whose
        /// fundamental is zero, negative or NaN become NaN instead of dividing.
        /// </summary>
        private void GetPercentFromAbsolute(IEnumerable<PQChannel> harmonicChannels, PQRecord pqRecord,
                                            IntervalType absIntervalType, IntervalType percIntervalType, TypesInfo typesInfo)
        {
            PQChannel firstHarmonicAbsolute = harmonicChannels.FirstOrDefault();
            if (firstHarmonicAbsolute == null)
                return;

            var H1 = GetH1Measurement(harmonicChannels, pqRecord,
                firstHarmonicAbsolute.QuantityInfo.PhaseNumber, absIntervalType, typesInfo);
            if (H1 == null)
                return;

            int referenceLength = 0;
            foreach (var harmonicChannel in harmonicChannels)
            {
                var absoluteMeasurement = harmonicChannel.GetMeasurements(absIntervalType).FindAny();
                if (absoluteMeasurement != null
                    && harmonicChannel.GetMeasurements(percIntervalType).Count == 0)
                {
                    var absoluteArray = absoluteMeasurement.AsArray;
                    var fundamentalArray = H1.AsArray;

                    // Holds the length of the last derived array. It stays 0 when nothing is
                    // derived, and then the normalization loop below does nothing.
                    referenceLength = absoluteArray.Length;

                    var derivedPercentalValues = new Single[absoluteArray.Length];
                    for (int i = 0; i < absoluteArray.Length; i++)
                    {
                        if ((fundamentalArray[i] > 0) && (!Single.IsNaN(fundamentalArray[i])))
                        {
                            derivedPercentalValues[i] = (100f * absoluteArray[i]) / fundamentalArray[i];
                        }
                        else
                        {
                            derivedPercentalValues[i] = Single.NaN;
                        }
                    }

                    harmonicChannel.AddMeasurement(new PQMeasurement(
                        percIntervalType, Unit.Percent, derivedPercentalValues));
                }
            }

            // Normalize percentages back to 100% because of floating point errors
            var harmonic1Channel = harmonicChannels.FirstOrDefault(c => c.QuantityInfo.HarmonicNumber == 1);
            if (harmonic1Channel == null) return;
            var harmonic1Measurement = harmonic1Channel.FindMeasurement(percIntervalType);
            if (harmonic1Measurement == null || harmonic1Measurement.Length == 0) return;
            var array1 = harmonic1Measurement.AsArray;
            // Wherever harmonic 1's own percent is not exactly 100, every channel's percent at
            // that index is scaled by 100/value, e.g. 99.99 gives about 1.0001. This includes
            // percents that existed before this call. A NaN entry also fails the test, so that
            // index turns NaN in every channel.
            for (int i = 0; i < referenceLength; i++)
            {
                if (array1[i] != 100f)
                {
                    var multiplier = 100f / array1[i];
                    foreach (PQChannel harmonicChannel in harmonicChannels)
                    {
                        var harmonicNMeasurement = harmonicChannel.FindMeasurement(percIntervalType);
                        if (harmonicNMeasurement == null) continue;
                        harmonicNMeasurement.AsArray[i] *= multiplier;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the harmonic-1 channel of the matching harmonic type on this phase. HarmAvgOn is
        /// replaced by HarmMax for this lookup, so both pairs share one fundamental.
        /// </summary>
        private PQMeasurement GetH1Measurement(IEnumerable<PQChannel> harmonicChannels, PQRecord pqRecord,
                            Int32 phaseNo, IntervalType absIntervalType, TypesInfo typesInfo)
        {
            var h1Type = PQConversion.GetHarmonicFromInterharmonic(typesInfo.HarmType);

            var h1ChannelExists = pqRecord.PQChannels
                .FirstOrDefault(c => c.QuantityInfo.QuantityType == h1Type
                            && c.QuantityInfo.PhaseNumber == phaseNo
                            && c.QuantityInfo.HarmonicNumber == 1);

            PQMeasurement h1Measurement = null;

            if (absIntervalType == IntervalType.HarmAvgOn)
                absIntervalType = IntervalType.HarmMax;

            if (h1ChannelExists != null)
                h1Measurement = h1ChannelExists.FindMeasurement(absIntervalType);

            // Fallback uses H1 = RMS / √(1 + (THD/100)²). RMS 230 with THD 5 % gives about 229.71.
            // RmsAvgOn is preferred over RmsAvg, and THD comes from THDpercAvg.
            if (h1Measurement == null && ShouldCalculateWithThd(typesInfo.HarmType))
            {
                Log.WriteLine(this, "H1 channel not found, trying to calculate from Rms/Thd");

                var rmsChannel = pqRecord.GetChannels(typesInfo.RmsType).FilterByPhase(phaseNo).FindAny();
                var thdChannel = pqRecord.GetChannels(typesInfo.ThdType).FilterByPhase(phaseNo).FindAny();
                if (rmsChannel != null && thdChannel != null)
                {
                    var rmsMeas = rmsChannel.FindMeasurement(IntervalType.RmsAvgOn);
                    if (rmsMeas == null)
                    {
                        Log.WriteLine(this, "Could not find Rms.AvgOn, trying Rms.Avg");
                        rmsMeas = rmsChannel.FindMeasurement(IntervalType.RmsAvg);
                    }
                    var thdMeas = thdChannel.FindMeasurement(IntervalType.THDpercAvg);
                    if (rmsMeas == null || thdMeas == null)
                    {
                        Log.WriteLine(this, "Could not find Rms/Thd, skipping");
                        return null;
                    }
                    var rmsArray = rmsMeas.AsArray;
                    var thdArray = thdMeas.AsArray;
                    var h1Array = new float[rmsArray.Length];
                    for (int i = 0; i < rmsArray.Length; i++)
                        h1Array[i] = rmsArray[i] / (float)Math.Sqrt(1.0 + (thdArray[i] / 100.0) * (thdArray[i] / 100.0));

                    h1Measurement = new PQMeasurement(absIntervalType, rmsMeas.UnitInfo, h1Array);
                    // The estimate is stored under the possibly replaced interval type, on the
                    // existing H1 channel or a new Phase-type one, so the next call finds it
                    // directly.
                    if (h1ChannelExists == null)
                    {
                        h1ChannelExists = new PQChannel(new QuantityInfo(h1Type,
                            PhaseType.Phase, phaseNo, IntervalType.Undefined, 1));
                        pqRecord.AddChannel(h1ChannelExists);
                    }

                    h1ChannelExists.AddMeasurement(h1Measurement);
                }
            }

            return h1Measurement;
        }

        /// <summary>
        /// Single interharmonic types never fall back to the RMS/THD estimate.
        /// </summary>
        private Boolean ShouldCalculateWithThd(QuantityType quantityType)
        {
            return !PQConversion.IsSingleInterHarmonic(quantityType);
        }
    }
}
