/*
 * Supplies the interval measurements and events of one PQ record to the voltage-quality
 * calculation. GetMeasurements lazily yields the measurements of each channel whose phase type
 * matches the record: line values for three-wire wiring, phase values otherwise, plus totals.
 * Frequency channels can be replaced by one synthesised Frequency10sDetailed measurement at the
 * end. GetEvents sorts all sub-events by start and end time. Depending on a global setting, it
 * returns them as they are or grouped into multiphase events tagged as short or long
 * interruptions. Subclasses override the protected hooks to filter values.
 */
namespace Elsalix.PowerView.PQ
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class FullIntervalsProvider : IIntervalsProvider
    {
        private readonly PQDataSingleRecord _singleRec;
        private readonly IPQCriteriaProvider _criteriaProvider;

        protected PQDataSingleRecord SingleRec
        {
            get
            {
                return _singleRec;
            }
        }

        public IPQCriteriaProvider CriteriaProvider
        {
            get
            {
                return _criteriaProvider;
            }
        }

        public FullIntervalsProvider(PQDataSingleRecord singleRec, IPQCriteriaProvider criteriaProvider)
        {
            _singleRec = singleRec;
            _criteriaProvider = criteriaProvider;
        }

        /// <summary>
        /// Iterator: nothing runs until the result is enumerated, and each enumeration reads the
        /// record again.
        /// </summary>
        public IEnumerable<IMeasurementInfo> GetMeasurements()
        {
            PQVoltageQualityData vqData = _singleRec.PQRecord.PQVoltageQualityData;
            PQChannel frequency10sIntervals = vqData.Frequency10sIntervals;
            PhaseType phaseType = PhaseType.Phase;

            if (_singleRec.PQRecordProperties.ActualSettingsUsed.WiringConfiguration == WiringConfiguration.ThreeWire)
            {
                phaseType = PhaseType.Line;
            }

            // If Frequency10s is not present for a record for some reason we should go to look in plain Frequency channel
            bool useFullFrequency = _singleRec.PQRecord.GetChannels(QuantityType.Frequency10s).Count > 0;
            
            foreach (PQChannel pqChannel in _singleRec.PQRecord.PQChannels)
            {
                if (pqChannel.QuantityInfo.PhaseType != PhaseType.Totals && pqChannel.QuantityInfo.PhaseType != phaseType)
                {
                    continue;
                }

                QuantityType qnType = pqChannel.QuantityInfo.QuantityType;

                // Plain Frequency is skipped when a Frequency10s channel exists. Both frequency
                // channels are skipped when Frequency10s intervals exist, because those are
                // emitted after the loop. Channels with a null measurement list are skipped too.
                if ((qnType == QuantityType.Frequency && useFullFrequency) ||
                    ((qnType == QuantityType.Frequency || qnType == QuantityType.Frequency10s) && frequency10sIntervals != null) ||
                    pqChannel.PQMeasurements == null)
                {
                    continue;
                }

                foreach (PQMeasurement measurement in pqChannel.PQMeasurements)
                {
                    yield return GetMeasurement(measurement);
                }
            }

            // The synthesised frequency measurement is added only when the intervals channel holds
            // at least one measurement.
            if (frequency10sIntervals != null && frequency10sIntervals.PQMeasurements.Count > 0)
            {
                yield return GetFrequency10sMeasurement(frequency10sIntervals);
            }
        }

        protected virtual IMeasurementInfo GetMeasurement(PQMeasurement pqRecSngMeasData)
        {
            return new PQMeasurementInfo(pqRecSngMeasData);
        }

        /// <summary>
        /// Builds a totals-phase Frequency10sDetailed channel with one RmsAvg measurement in Hertz
        /// and fills it from the first measurement of the intervals channel.
        /// </summary>
        protected virtual PQMeasurementInfo GetFrequency10sMeasurement(PQChannel frequency10sIntervals)
        {
            PQChannel frequency10sChannel = new PQChannel(new QuantityInfo(QuantityType.Frequency10sDetailed, PhaseType.Totals, 0));

            PQMeasurement m = new PQMeasurement(IntervalType.RmsAvg, Unit.Hertz);
            frequency10sChannel.PQMeasurements.Add(m);

            PQMeasurement f = frequency10sIntervals.PQMeasurements[0];
            float[] measurements = f.AsArray;

            List<float> validValues = GetFrequency10sValidValues(measurements);

            // Non-empty raw data always uses the filtered list, which may itself be empty if every
            // interval was NaN or flagged out.
            if (measurements.Length > 0)
            {
                m.SetData(validValues.ToArray());
            }
            else
            {
                // If Frequency10s is not present for a record for some reason we should go to look in plain Frequency channel
                SmartPQMList freqMeasList = _singleRec.PQRecord.GetMeasurements(new QuantityType[] { QuantityType.Frequency, QuantityType.Frequency10s });

                // Empty raw data falls back to the first Frequency or Frequency10s measurement, or
                // to a single 0 Hz value when there is none.
                if (freqMeasList.Count > 0)
                {
                    m.SetData(freqMeasList[0].AsArray);
                }
                else
                {
                    m.SetData(new float[] { 0.0f });
                }
            }

            return new PQMeasurementInfo(m);
        }

        /// <summary>
        /// Drops NaN and keeps the order, e.g. [50.0, NaN, 49.9] gives [50.0, 49.9].
        /// </summary>
        protected virtual List<float> GetFrequency10sValidValues(float[] meas)
        {
            List<float> nonNanValues = new List<float>();

            for (int i = 0; i < meas.Length; i++)
            {
                if (!float.IsNaN(meas[i]))
                {
                    nonNanValues.Add(meas[i]);
                }
            }

            return nonNanValues;
        }

        public IEnumerable<PQEvent> GetEvents()
        {
            List<PQEvent> allEvents = _singleRec.PQRecord.GetAllSubEvents();
            // Sorted by start time, with ties broken by end time.
            allEvents.Sort(new SingleEventStartTimeComparer());

            // The setting is a bit mask; any set SingleEvents bit returns the per-phase
            // sub-events ungrouped.
            bool useOldCalculation = (Settings.Current.EN50160EventCalculationMode & EN50160EventOptions.SingleEvents) > 0;

            if (useOldCalculation)
            {
                return allEvents;
            }
            else
            {
                // The sorted sub-events are grouped into multiphase events.
                IEnumerable<PQEvent> multiphaseEvents = PQEvent.GroupAsMultiphaseEvents(allEvents);

                foreach (PQEvent e in multiphaseEvents)
                {
                    if ((e.Type & EventType.Interruption) != 0)
                    {
                        // An interruption is long only when even its shortest sub-event exceeds
                        // the threshold; with a 180 s threshold, sub-events of 200 s and 150 s
                        // make it short.
                        var minSubeventDuration = e.SubEvents.Min(i => i.DurationMs);

                        if (minSubeventDuration > _criteriaProvider.LongInterruptionTimeThreshold.TotalMilliseconds)
                        {
                            e.Type |= EventType.LongInterruption;
                        }
                        else
                        {
                            e.Type |= EventType.ShortInterruption;
                        }
                    }
                }

                return multiphaseEvents;
            }
        }
    }
}
