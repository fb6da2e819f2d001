/*
 * Computes EN50160-style pass/fail results for one record. CalculateResults asks the criteria
 * provider to match the provider's measurements to each criterion, then scores each non-empty
 * match with GetAnalysisResult. Next it counts events for each short-interruption,
 * long-interruption, dip and swell criterion and adds worst-case harmonic summaries. Finally it
 * sorts everything into report order. Scoring multiplies below-reference deviations by
 * |MinThreshold/MaxThreshold| and sorts the deviations by magnitude. Only the given percentage of
 * smallest deviations is kept, so the largest outliers beyond that share are ignored.
 */
namespace Elsalix.PowerView.PQ
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Elsalix.PowerView.Common;

    /// <summary>        
    /// Class that is used in calculating PowerQualityManager (simple EN50160 criteria) results
    /// </summary>
    public class VoltageQualityCalculator : IVoltageQualityCalculator
    {
        private readonly IIntervalsProvider _intervalsProvider;
        private readonly IPQCriteriaProvider _criteriaProvider;

        public IIntervalsProvider IntervalsProvider
        {
            get { return _intervalsProvider; }
        }

        public IPQCriteriaProvider CriteriaProvider
        {
            get { return _criteriaProvider; }
        }

        public VoltageQualityCalculator(IIntervalsProvider intervalsProvider, IPQCriteriaProvider criteriaProvider)
        {
            _intervalsProvider = intervalsProvider;
            _criteriaProvider = criteriaProvider;
        }

        /// <summary>
        /// Calculates Voltage Quality results for criteriaList
        /// </summary>
        public virtual IPQAnalysisResults CalculateResults()
        {
            Log.DebugWriteLine(this, "Calculating voltage quality data");
            
            var criteriaList = _criteriaProvider.List;
            SmartQUList<PQCriteriaResult> criteriaResultsList = new SmartQUList<PQCriteriaResult>();
            IEnumerable<IMeasurementInfo> ipMeasurementsList = _intervalsProvider.GetMeasurements();

            foreach (PQCriteria neededCriteria in criteriaList)
            {
                List<IPQMeasurementInfo> ips = _criteriaProvider.GetMeasurementsForCriteria(neededCriteria, ipMeasurementsList).ToList();

                // Measurements with no intervals left, e.g. because everything was filtered out,
                // produce no result.
                var interruptionsList = ips.Cast<IMeasurementInfo>().Where(m => m.Data.Count > 0).ToList();

                foreach (IMeasurementInfo measurementInfo in interruptionsList)
                {
                    PQCriteriaResult result = GetAnalysisResult(measurementInfo, neededCriteria);
                    criteriaResultsList.Add(result);
                }
            }

            List<PQEvent> allEvents = new List<PQEvent>(_intervalsProvider.GetEvents());
            
            EventType[] eventTypes = new EventType[] { EventType.ShortInterruption, 
                                                       EventType.LongInterruption, 
                                                       EventType.Dip, 
                                                       EventType.Swell };

            foreach (EventType eType in eventTypes)
            {
                foreach(PQCriteria neededCriteria in _criteriaProvider.GetCriteriaFor(eType))
                {
                    // Counts events whose Type shares a bit with eType; the same count goes to
                    // every criterion of that event type.
                    var numberOfEvents = allEvents.FindAll(e => (e.Type & eType) > 0).Count;
                    criteriaResultsList.Add(GetEventsResult(neededCriteria, eType, PhaseType.Phase, numberOfEvents));
                }
            }

            // Runs before sorting, so the added summaries are placed by the comparer as well.
            CalculateWorstCaseHarmonic(criteriaResultsList);

            var compareByNumber = new CompareByVoltageQualityPreferredOrder();
            criteriaResultsList.Sort(compareByNumber.Compare);

            return new PQAnalysisResults(criteriaResultsList);
        }

        private static void CalculateWorstCaseHarmonic(SmartQUList<PQCriteriaResult> en50160ResultsList)
        {
            // Post process - Get worst case harmonic result and add it to criteriaList
            if (en50160ResultsList.Count > 0)
            {
                // Done separately for the 95 % and 100 % criteria; the percentage is truncated to
                // int before matching, so 99.9 matches neither.
                int[] percentOf = new[] {95, 100}; // percent of total intervals
                foreach (int percIntervals in percentOf)
                {
                    List<PQCriteriaResult> harmonicResults = en50160ResultsList
                        .Where(p =>
                            p.QuantityInfo.QuantityType == QuantityType.VoltageHarmonic &&
                            (int)p.PQCriteria.PercentOfIntervalsToConsider == percIntervals)
                        .ToList();

                    if (harmonicResults.Count == 0)
                        continue;
 
                    // The harmonic with the highest MaxRelativeError is the worst case.
                    PQCriteriaResult worstHarm = harmonicResults
                        .MaxBy(p => p.MaxRelativeError)
                        .GetUniqueDeepCopy();       // We need to create a copy because the result will not be restored to original quantity

                    var qOrig = worstHarm.PQCriteria.QuantityInfo;
                    // Relabelling the copy as MultipleHarmonicsAnalysis keeps it apart from the
                    // per-harmonic results.
                    var qNew = qOrig.SetQuantityType(QuantityType.MultipleHarmonicsAnalysis);
                    worstHarm.PQCriteria = worstHarm.PQCriteria.SetQuantityInfo(qNew);

                    en50160ResultsList.Add(worstHarm);
                }
            }
        }
        
        /// <summary>
        /// Calculates result for single event type
        /// </summary>
        /// <param name="eventsCriteria"></param>
        /// <param name="eventType"></param>
        /// <param name="phaseType"></param>
        /// <param name="numberOfEventsPerPhase"></param>
        /// <returns></returns>
        private PQCriteriaResult GetEventsResult(PQCriteria eventsCriteria, EventType eventType, PhaseType phaseType, int numberOfEventsPerPhase)
        {
            // Works on a copy so the provider's criterion is left unchanged; the copy is tagged as
            // Events of the given event type.
            PQCriteria criteria = eventsCriteria.GetUniqueDeepCopy();
            criteria.QuantityInfo = new QuantityInfo(QuantityType.Events, phaseType);
            criteria.EventType = eventType;
            PQCriteriaResult result = new PQCriteriaResult();
            result.PQCriteria = criteria;
            result.MaxNegativeError = 0;
            result.MaxPositiveError = numberOfEventsPerPhase;
            result.MaxRelativeError = numberOfEventsPerPhase / eventsCriteria.MaxThreshold * 100;
            // A count equal to the threshold fails, e.g. 10 events against a MaxThreshold of 10.
            result.Passed = (result.MaxPositiveError < eventsCriteria.MaxThreshold);
            return result;
        }

        /// <summary>
        /// Calculates result for single measurement quantity and criteria set
        /// </summary>        
        /// <param name="measurementInfo"></param>
        /// <param name="criteria"></param>
        /// <returns></returns>
        protected virtual PQCriteriaResult GetAnalysisResult(IMeasurementInfo measurementInfo, PQCriteria criteria)
        {
            var intervalValues = measurementInfo.Data;
            var qnInfo = measurementInfo.QuantityInfo;
            var uInfo = measurementInfo.UnitInfo;

            float refValue = (float)criteria.ReferenceValue;
            // Weight for deviations below the reference; e.g. limits of -15 and +10 give 1.5, so a
            // deviation of -15 is stored as -22.5.
            float weighingFactor = (float)Math.Abs(criteria.MinThreshold / criteria.MaxThreshold);

            // Number of deviations kept, truncated toward zero; e.g. 1008 intervals at 95 % give
            // 957.
            int maxIndex = (int)(intervalValues.Count * criteria.PercentOfIntervalsToConsider / 100.0);
            
            float[] intValuesToCompare = new float[maxIndex];
            float[] deltas = new float[intervalValues.Count];

            // Raw values are multiplied by this prefix ratio before they are compared with the
            // reference.
            double ratio = PQConversion.GetRatioFromUnitPrefix(uInfo.UnitPrefix);

            float value;

            for (int i = 0; i < intervalValues.Count; i++)
            {
                // NaN intervals count as value 0, which makes their deviation -refValue times the
                // weight.
                if (float.IsNaN(intervalValues[i]))
                    value = 0.0f;
                else
                    value = intervalValues[i] * (float)ratio;

                float delta = value - refValue;

                if (value < refValue)
                {
                    delta *= weighingFactor;
                }

                deltas[i] = delta;
            }

            IComparer<float> compareByAbsValue = new CompareByAbsoluteValue();
            // Ascending by absolute deviation, so the copy that follows keeps the smallest
            // deviations and drops the largest.
            Introsort.Sort(deltas, compareByAbsValue);

            Array.Copy(deltas, intValuesToCompare, maxIndex);

            PQCriteriaResult result = new PQCriteriaResult();
            result.PQCriteria = criteria.GetUniqueDeepCopy();
            result.PQCriteria.QuantityInfo = qnInfo;

            result.MaxPositiveError = GetMaxPosValueInPercentOfIntervals(intValuesToCompare, weighingFactor);
            result.MaxNegativeError = GetMaxNegValueInPercentOfIntervals(intValuesToCompare, weighingFactor);
            // Outside-limit count compares weighted deviations against the upper limit for both
            // signs.
            double maxLimit = criteria.ReferenceValue == 0.0 ? criteria.MaxThreshold : criteria.ReferenceValue * criteria.MaxThreshold / 100.0;
            result.NumberOfIntervalsOutsideLimits = intValuesToCompare.Count(d => System.Math.Abs(d) > maxLimit);
            result.NumberOfIntervalsConsidered = intValuesToCompare.Length;

            // The side with the larger magnitude decides which limit the relative error uses; ties
            // go to the positive side.
            double worstLimit;
            double worstError = result.MaxNegativeError;

            if (result.MaxPositiveError < Math.Abs(result.MaxNegativeError))
            {
                worstLimit = criteria.MinThreshold;
            }
            else
            {
                worstError = result.MaxPositiveError;
                worstLimit = criteria.MaxThreshold;
            }

            if (criteria.ReferenceValue == 0.0)
            {
                // Without a reference the limits are absolute; otherwise they are percentages of
                // the reference. E.g. a reference of 230 and a limit of 10 give 23, so a worst
                // error of 11.5 yields 50.
                result.MaxRelativeError = (worstError / worstLimit) * 100.0;
            }
            else
            {
                result.MaxRelativeError = (worstError / (criteria.ReferenceValue * worstLimit / 100.0)) * 100.0;
            }

            result.Passed = result.MaxRelativeError < 100.0;

            return result;
        }

        /// <summary>
        /// Returns the element at percent of the array, rounding the index up and clamping it to
        /// the bounds; e.g. 95 % of 20 elements gives index ceil(18.05) = 19.
        /// </summary>
        private static float GetValueAtPercentOfIntervals(float[] array, double percent)
        {
            int length = array.Length;
            int index = (int)Math.Ceiling(percent / 100 * (length - 1));

            if (index >= length)
            {
                index = length - 1;
            }

            if (index < 0)
            {
                index = 0;
            }

            return array[index];
        }

        /// <summary>
        /// The array is sorted by magnitude, so scanning from the end finds the largest positive
        /// deviation. If no entry is positive, the first (smallest-magnitude) entry is returned,
        /// divided by the weight when that weight is non-zero.
        /// </summary>
        private static float GetMaxPosValueInPercentOfIntervals(float[] sortedDeltas, float weighingFactor)
        {
            if (sortedDeltas.Length == 0)
            {
                return 0.0f;
            }

            int lastIndex = sortedDeltas.Length - 1;

            if (lastIndex >= 0)
            {
                for (int i = lastIndex; i >= 0; i--)
                {
                    // Positive deviations were never weighted, so this one is returned as stored.
                    if (sortedDeltas[i] > 0.0)
                    {
                        return sortedDeltas[i];
                    }
                }
            }

            float positiveError = sortedDeltas[0];

            if (weighingFactor != 0.0f)
            {
                positiveError /= weighingFactor;
            }

            return positiveError;
        }

        /// <summary>
        /// Finds the largest-magnitude negative deviation by scanning from the end.
        /// </summary>
        private static float GetMaxNegValueInPercentOfIntervals(float[] sortedDeltas, float weighingFactor)
        {
            if (sortedDeltas.Length == 0)
            {
                return 0.0f;
            }

            int lastIndex = sortedDeltas.Length - 1;

            if (lastIndex >= 0)
            {
                for (int i = lastIndex; i >= 0; i--)
                {
                    if (sortedDeltas[i] < 0.0)
                    {
                        // Dividing by the weight undoes the weighting applied in
                        // GetAnalysisResult, e.g. -22.5 / 1.5 gives -15.
                        return sortedDeltas[i] / weighingFactor;
                    }
                }
            }

            return sortedDeltas[0];
        }
    }
}
