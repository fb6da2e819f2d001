/*
 * Cleans a record before other processing in two steps, in this order. First, wherever any
 * measurement of a channel is NaN at an index, it overwrites that index in all of the channel's
 * measurements, with 0 for the listed quantity types and NaN for the rest. Second, when the record
 * was taken with one-wire phase wiring, it removes channels, scalars and vectors that cannot exist
 * there.
 */
using System.Collections.Generic;
using System.Linq;

using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class BasePreCleanup : IPostProcessing
    {
        public static void CopyOneNanToAllNan(PQDataSingleRecord pqDataSingleRecord)
        {
            if (pqDataSingleRecord.IsRecordWaveformSnapshot || pqDataSingleRecord.PQRecordProperties == null) return;

            foreach (PQChannel c in pqDataSingleRecord.PQRecord.PQChannels)
            {
                bool shouldOverrideWithZero = _convertNanToZero.Contains(c.QuantityInfo.QuantityTypeWithoutQualifierAndSign);

                // Channels with no measurements, or whose first one is empty, are skipped, and
                // their feature values are not recomputed.
                if (c.PQMeasurements.Count <= 0 || c.PQMeasurements[0].Length <= 0) continue;

                // The first measurement's length bounds the loop, so every other measurement must
                // be at least that long.
                int tpLength = c.PQMeasurements[0].Length;

                for (int i = 0; i < tpLength; i++)
                {
                    bool hasANaN = false;
                    foreach (PQMeasurement m in c.PQMeasurements)
                    {
                        if (!float.IsNaN(m[i])) continue;
                        hasANaN = true;
                        break;
                    }

                    if (!hasANaN) continue;

                    // Example: a Voltage channel with [230, NaN] and [231, 232] ends as [230, 0]
                    // and [231, 0]. A channel whose type is not in the list gets NaN in both
                    // instead.
                    if (shouldOverrideWithZero)
                    {
                        foreach (PQMeasurement m in c.PQMeasurements)
                        {
                            m[i] = 0;
                        }
                    }
                    else
                    {
                        foreach (PQMeasurement m in c.PQMeasurements)
                        {
                            m[i] = float.NaN;
                        }
                    }
                }

                foreach (var m in c.PQMeasurements)
                {
                    // Feature values are recomputed for every processed channel, even when no
                    // index changed.
                    m.CalculateFeatureValues();
                }
            }
        }

        /// <summary>
        /// Checks if the wiring config is 1W and deletes signals outside of the 1W range
        /// </summary>
        /// <param name="pqDataSingleRecord"></param>
        public static void Delete1WireMeasurementSignals(PQDataSingleRecord pqDataSingleRecord)
        {
            if (pqDataSingleRecord.PQRecordProperties == null
                || pqDataSingleRecord.PQRecordProperties.ActualSettingsUsed.PhaseWiring != PhaseWiring.OneWire)
                return;

            PQRecord record = pqDataSingleRecord.PQRecord;
            // The same predicate filters channels, scalars and vectors, so all three stay
            // consistent.
            record.RemoveChannels(q => ShouldRemoveFrom1W(q));
            record.PQScalars.RemoveAll(s => ShouldRemoveFrom1W(s.QuantityInfo));
            record.PQVectors.RemoveAll(v => ShouldRemoveFrom1W(v.QuantityInfo));
        }

        /// <summary>
        /// Comparisons use the type with qualifier and sign stripped, so every qualified form of
        /// these two types matches.
        /// </summary>
        protected static bool ShouldRemoveFrom1W(QuantityInfo qInfo)
        {
            return qInfo.PhaseNumber > 1              // Non existant L2/L3
                || qInfo.QuantityTypeWithoutQualifierAndSign == QuantityType.VoltageSymmetry     // Non existant major angles
                || qInfo.QuantityTypeWithoutQualifierAndSign == QuantityType.DisplacementFactor;    // Non existant major angles
        }

        /// <summary>
        /// Types matched by their unqualified, unsigned form; a NaN in any of their measurements
        /// turns into 0 across the channel.
        /// </summary>
        private static readonly List<QuantityType> _convertNanToZero = new List<QuantityType>
                                                  {
                                                      QuantityType.Voltage,
                                                      QuantityType.Current,
                                                      QuantityType.VoltageUnsymmetry,
                                                      QuantityType.VoltageRelatedCustomQuantity,
                                                      QuantityType.FlickerPST,
                                                      QuantityType.FlickerPLT,
                                                      QuantityType.VoltageSymmetry,
                                                      QuantityType.CurrentSymmetry,
                                                  };

        #region IPostProcessing Members

        /// <summary>
        /// The NaN cleanup runs over all channels before the one-wire channels are removed.
        /// </summary>
        public void Process(PQDataSingleRecord pqDataSingleRecord)
        {
            CopyOneNanToAllNan(pqDataSingleRecord);
            Delete1WireMeasurementSignals(pqDataSingleRecord);
        }

        #endregion
    }
}
