using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class TimeMeasurement : Measurement<DateTime>
    {
        private readonly DateTime[] _initialArray;
        /// <summary>
        /// Seconds. Despite the name, this is never a plain median. It is the configured interval
        /// times 1.3, the sampled estimate (already scaled by 1.3), or the raw configured interval
        /// for non-actual representations. RebuildCache uses it as the gap threshold.
        /// </summary>
        private readonly double _medianIntervalDuration;

        public double MedianIntervalDuration
        {
            get { return _medianIntervalDuration; }
        }
        private readonly bool _displayAsFractions;
        private readonly Representation _nativeRepresentation;
        private readonly double _snapshotLengthMs; // used for computing fractions
        private readonly DateTime _startTime; // used for computing fractions
        private readonly int _numberOfSamples;
        private readonly QuantityInfo _quantityInfo;
        private readonly UnitInfo _unitInfo;
        private DateTime[] _dateTimeActualValues; // external representation
        private readonly DefaultGenericIndexer<DateTime> _defaultData;

        private double[] _dateTimeFractions;
        private double[] _oleDateTimeArray;

        private string _alternateDataFormat;
        private string[] _formattedData;

        /// <summary>
        /// Initializes object as a time axis on a PQRecord's time axis.
        /// </summary>
        /// <param name="pqTime">PQRecord's time axis.</param>
        public TimeMeasurement(PQTimeAxis pqTime)
            : this()
        {
            if (pqTime == null)
            {
                throw new NullReferenceException("TimeAxis can not be null");
            }

            _initialArray = pqTime.ActualDateTime;

            if (pqTime.Representation == Representation.ActualValues)
            {
                if (pqTime.ParentRecord != null && pqTime.ParentRecord.PQRecordProperties != null)
                {
                    // The configured interval gets the same 30% slack as an estimated one, e.g.
                    // 600 s becomes 780 s.
                    _medianIntervalDuration = GetIntervalDurationTolerance(pqTime.ParentRecord.PQRecordProperties.ActualSettingsUsed.IntervalDuration);
                }
                else
                {
                    _medianIntervalDuration = GetEstimatedIntervalDuration(_initialArray);
                }
            }
            else
            {
                // Used unscaled, and requires ParentRecord and its properties to be non-null.
                _medianIntervalDuration = pqTime.ParentRecord.PQRecordProperties.ActualSettingsUsed.IntervalDuration;
            }

            _snapshotLengthMs = pqTime.SnapshotLengthMs;
            _numberOfSamples = (int)pqTime.NumberOfSamples;
            // ParentRecord is read here in every branch, so it must never be null, even when the
            // check above failed.
            _displayAsFractions = pqTime.ParentRecord.IsRecordWaveformSnapshot
                                  || pqTime.ParentRecord.IsRecordTriggered;
            _nativeRepresentation = pqTime.Representation;
            if (_initialArray != null && _initialArray.Length > 0 && _nativeRepresentation == Representation.ActualValues)
            {
                _startTime = _initialArray[0];
            }
            else
            {
                // An empty axis falls back to the record's start, so fractions still have an
                // origin.
                _startTime = pqTime.ParentRecord.PQRecordProperties.ActualStartTime;
            }
            
            _quantityInfo = new QuantityInfo(pqTime.QuantityType, PhaseType.Undefined);
            _unitInfo = new UnitInfo(pqTime.Unit, pqTime.UnitPrefix);
        }

        /// <summary>
        /// Initializes the common parts of the object.
        /// </summary>
        private TimeMeasurement()
        {
            _defaultData = new DefaultGenericIndexer<DateTime>(this);
        }

        /// <summary>
        /// Initializes object as a time axis not based on a PQRecord's time axis,
        /// but an ActualValues time axis.
        /// </summary>
        /// <param name="timeArray">Array of DateTimes.</param>
        /// <param name="startTime">Start time used for computing fractions.</param>
        /// <param name="displayAsFractions">Should it be displayed as a fraction in a snapshot.</param>
        public TimeMeasurement(DateTime[] timeArray, DateTime startTime,  bool displayAsFractions)
            : this()
        {
            _initialArray = timeArray;
            // timeArray must be non-null; the estimator reads its Length.
            _medianIntervalDuration = GetEstimatedIntervalDuration(timeArray);
            _displayAsFractions = displayAsFractions;
            _nativeRepresentation = Representation.ActualValues;
            _numberOfSamples = timeArray.Length;
            _quantityInfo = new QuantityInfo(QuantityType.DateTime, PhaseType.Undefined);
            _startTime = startTime;

            if (displayAsFractions)
            {
                _unitInfo = new UnitInfo(Unit.Seconds, UnitPrefix.Milli);
            }
            else
            {
                _unitInfo = new UnitInfo(Unit.UTCDateTime); 
            }

            if (timeArray.Length > 0)
            {
                // A single element gives a length of 0, and an empty array leaves it at 0.
                _snapshotLengthMs = (timeArray[timeArray.Length - 1] - timeArray[0]).TotalMilliseconds;
            }
        }

        /// <summary>
        /// Initializes object as a time axis not based on a PQRecord's time axis,
        /// but an ActualValues time axis.
        /// </summary>
        /// <param name="timeArray">Array of DateTimes.</param>
        /// <param name="displayAsFractions">Should it be displayed as a fraction in a snapshot.</param>
        public TimeMeasurement(DateTime[] timeArray, bool displayAsFractions)
            : this(timeArray, timeArray[0], displayAsFractions)
        { }
        

        /// <summary>
        /// Initializes object as a time axis not based on a PQRecord's time axis, but a FractionTimeAxis.
        /// </summary>
        /// <param name="startTime">The start time of when the waveform was triggered.</param>
        /// <param name="snapshotLength">The length of the snapshot in milliseconds.</param>
        /// <param name="numberOfSamples">The number of samples in the snapshot.</param>
        public TimeMeasurement(DateTime startTime, double snapshotLength, int numberOfSamples)
            : this()
        {
            // No actual times exist here; they are generated from start, length and sample count
            // in RebuildCache. Min and Max return their empty sentinels.
            _initialArray = null;
            _displayAsFractions = true;
            _nativeRepresentation = Representation.EquallySpacedArray;
            _numberOfSamples = numberOfSamples;
            _snapshotLengthMs = snapshotLength;
            _startTime = startTime;
            _quantityInfo = new QuantityInfo(QuantityType.DateTime, PhaseType.Undefined);
            _unitInfo = new UnitInfo(Unit.Seconds, UnitPrefix.Milli);
        }

        /// <summary>
        /// Estimates the interval duration from array of dates. Collects the differences between
        /// consecutive entries (all of them for short arrays, 50 randomly chosen ones otherwise),
        /// sorts them and takes the value at two thirds of the sorted samples, with tolerance applied.
        /// </summary>
        /// <param name="timeArray">The array of dates to use in guessing the interval duration.</param>
        /// <returns>Guessed interval duration in seconds.</returns>
        public static double GetEstimatedIntervalDuration(DateTime[] timeArray)
        {
            // One or no element gives 0, and the tolerance is not applied.
            if (timeArray.Length <= 1) { return 0; }

            if (timeArray.Length <= 2)
            {
                // Exactly two elements give their difference without the 1.3 factor.
                return (timeArray[1] - timeArray[0]).TotalSeconds;
            }

            double[] values = null;

            if (timeArray.Length > 50)
            {
                // Long arrays are sampled 50 times with possible repeats, so the estimate can
                // differ between calls.
                values = new double[50];
                for (int i = 0; i < 50; ++i)
                {
                    int strt = StaticRandom.Next(timeArray.Length - 1);
                    values[i] = (timeArray[strt + 1] - timeArray[strt]).TotalSeconds;
                }
            }
            else
            {
                values = new double[timeArray.Length - 1];
                for (int i = 0; i < timeArray.Length - 1; ++i)
                {
                    values[i] = (timeArray[i + 1] - timeArray[i]).TotalSeconds;
                }
            }

            Introsort.Sort(values);

            // Takes the two-thirds quantile rather than the median, so long gaps only raise the
            // result once they exceed a third of the samples. Example: 50 samples use sorted index
            // 33; 10 dates give 9 differences and use index 6. The pick is then scaled by 1.3.
            return GetIntervalDurationTolerance(values[2 * values.Length / 3]);
        }

        #region Measurement implementation

        public override IList Data
        {
            get
            {
                // Relies on RebuildCache setting the field. In ActualValues mode this is the
                // initial array without gap markers. An empty or null array leaves the field
                // unset, so every access rebuilds again.
                if (_dateTimeActualValues == null) { RebuildCache(); }
                return _dateTimeActualValues;
            }
        }

        public DateTime[] ActualDateTime
        {
            get
            {
                if (_dateTimeActualValues == null) { RebuildCache(); }
                return _dateTimeActualValues;
            }
        }

        public override MeasurementIndexer<DateTime> DefaultData
        {
            get { return _defaultData; }
        }

        /// <summary>
        /// Gets values in milliseconds since snapshot start time. If these
        /// are actual values, they will hold the difference in milliseconds. If these are
        /// fractions, they are evenly spread over the snapshot length.
        /// </summary>
        public double[] AsIntervalsInMilliseconds
        {
            get
            {
                if (_dateTimeFractions == null)
                {
                    // GetFractions reads the actual-value cache, so the cache must be built first.
                    if (_dateTimeActualValues == null)
                    {
                        RebuildCache();
                    }
                    _dateTimeFractions = GetFractions();
                }
                return _dateTimeFractions;
            }
        }

        public double[] AsOLEDateTimeArray
        {
            get
            {
                // Only filled for ActualValues with gap insertion on, and it includes the markers.
                // Otherwise it stays null and each access rebuilds.
                if (_oleDateTimeArray == null)
                {
                    RebuildCache();
                }
                return _oleDateTimeArray;
            }
        }

        public override void InvalidateCache()
        {
            base.InvalidateCache();
            _dateTimeActualValues = null;
            _dateTimeFractions = null;
            _oleDateTimeArray = null;
            // The formatted strings come from the arrays above, so they are dropped together with
            // them.
            _formattedData = null;
            _alternateDataFormat = null;
        }

        #endregion Measurement implementation

        private double[] GetFractions()
        {
            double[] dateTimeFractions = null;
            if (_nativeRepresentation == Representation.ActualValues)
            {
                dateTimeFractions = new double[_dateTimeActualValues.Length];
                DateTime start = _startTime;
                for (int i = 0; i < _dateTimeActualValues.Length; ++i)
                {
                    // Offsets can be negative when _startTime lies after the first date.
                    dateTimeFractions[i] = (_dateTimeActualValues[i] - start).TotalMilliseconds;
                }
            }
            else
            {
                dateTimeFractions = new double[_numberOfSamples];
                // Example: 200 ms over 4000 samples gives steps of 0.05 ms. The last offset is
                // 199.95, not the full length. Zero samples give an empty array.
                double interval = _snapshotLengthMs / _numberOfSamples;
                for (int i = 0; i < _numberOfSamples; i++)
                {
                    dateTimeFractions[i] = i * interval;
                }
            }
            return dateTimeFractions;
        }

        public bool Contains(DateTime dateTime)
        {
            DateTime[] actualDateTime = ActualDateTime;
            if (actualDateTime == null || actualDateTime.Length < 1) { return false; }

            // Both bounds are inclusive.
            return dateTime >= actualDateTime[0] && dateTime <= actualDateTime.LastOrDefault();
        }

        /// <summary>
        /// On the assumption the array is ordered ascending, it finds the first index which is lower or equal to the passed date.
        /// </summary>
        /// <param name="dateTime">Date to find lower index for.</param>
        /// <returns>If the object holds no elements then -1. If the dates is lower or equal then first element, then 0. If dates is higher
        /// or equal to the last element index, then length - 1. Otherwise the first lower index.</returns>
        public int FindFirstLowerIndex(DateTime dateTime)
        {
            DateTime[] values = ActualDateTime;

            if (values == null || values.Length < 1) { return -1; }

            if (dateTime <= values[0]) { return 0; }

            if (dateTime >= values.LastOrDefault()) { return values.Length - 1; }

            // Requires ascending order; with duplicates, any matching index may be returned.
            int ret = Array.BinarySearch(values, dateTime);
            if (ret < 0)
            {
                // The complement points at the next larger element, and one step back gives the
                // element below. Example: for 0, 10, 20, searching 15 gives ~2, then 2, then 1.
                ret = ~ret;

                ret--;
                
                if (ret < 0)
                {
                    ret = 0;
                }
            }

            return ret;
        }

        /// <summary>
        /// On the assumption the array is ordered ascending, it finds the first index which is lower or equal to the passed fraction.
        /// </summary>
        /// <param name="fraction">Fraction to find lower index for.</param>
        /// <returns>If the object is null or has length 0, then -1. If fraction is lower or equal than the first element, the 0. If fraction is higher
        /// or equal to the last element then length - 1. Otherwise the first lower index.</returns>
        public int FindFirstLowerIndex(double fraction)
        {
            double[] fractions = AsIntervalsInMilliseconds;
            if (fractions == null || fractions.Length < 1) { return -1; }

            if (fraction <= fractions[0]) { return 0; }

            if (fraction >= fractions.LastOrDefault()) { return fractions.Length - 1; }

            int ret = Array.BinarySearch(fractions, fraction);
            if (ret < 0)
            {
                ret = ~ret;

                ret--;
                
                if (ret < 0)
                {
                    ret = 0;
                }
            }

            return ret;
        }

        /// <summary>
        /// Converts absolute datetime to a fraction within the current record. The function
        /// assumes that the dateTime is ok and within the record's start and end times.
        /// </summary>
        /// <param name="dateTime">Date to convert.</param>
        /// <returns>The fraction close to the passed date.</returns>
        public double ToFraction(DateTime dateTime)
        {
            DateTime[] dates = ActualDateTime;
            if (dates == null || dates.Length < 1) { return 0; }

            DateTime start = dates.FirstOrDefault();
            DateTime end = dates.LastOrDefault();

            if (dateTime <= start) { return AsIntervalsInMilliseconds[0]; }

            if (dateTime >= end) { return AsIntervalsInMilliseconds.LastOrDefault(); }

            // Interpolates linearly between the first and last offsets, ignoring uneven spacing in
            // between. Duration is nonzero here because start < dateTime < end.
            double duration = (end - start).TotalMilliseconds;

            double val = (dateTime - start).TotalMilliseconds / duration;

            // Example: start 12:00:00, end 12:00:10, offsets 0 to 10000; 12:00:04 gives 0.4 *
            // 10000 + 0 = 4000.
            return val * (AsIntervalsInMilliseconds.LastOrDefault() - AsIntervalsInMilliseconds.FirstOrDefault()) + AsIntervalsInMilliseconds.FirstOrDefault();
        }

        protected override DateTime[] RebuildCache()
        {
            switch (_nativeRepresentation)
            {
                case Representation.Undefined:
                case Representation.EquallySpacedArray:
                    // Fractions must exist before the times below are derived from them, and this
                    // also fills the fraction cache.
                    _dateTimeFractions = GetFractions();
                    _dateTimeActualValues = new DateTime[_numberOfSamples];
                    for (int i = 0; i < _numberOfSamples; ++i)
                    {
                        _dateTimeActualValues[i] = _startTime.AddMilliseconds(_dateTimeFractions[i]);
                    }
                    break;
                case Representation.ActualValues:
                    _dateTimeActualValues = _initialArray;

                    if (_dateTimeActualValues == null || _dateTimeActualValues.Length == 0)
                    {
                        return null;
                    }
                    // This is a global option read at rebuild time; a change only takes effect
                    // after InvalidateCache.
                    if (PresentationOptions.ProcessingOptions.InsertDummyValueIfIntervalTimeSpanTooLong)
                    {
                        int actualLength = _dateTimeActualValues.Length;

                        double seconds = _medianIntervalDuration;
                        List<DateTime> modifiedDateArray = new List<DateTime>(actualLength + 5);
                        modifiedDateArray.Add(_dateTimeActualValues[0]);
                        for (int i = 1; i < actualLength; ++i)
                        {
                            DateTime last = _dateTimeActualValues[i - 1];
                            TimeSpan dif = _dateTimeActualValues[i].Subtract(last);
                            // At most one marker is added per gap, placed one threshold after the
                            // earlier sample. Example: threshold 1.3 s and samples at 0, 1, 5 s
                            // give 0, 1, 2.3, 5.
                            if (dif.TotalSeconds > seconds)
                            {
                                last = last.AddSeconds(seconds);
                                modifiedDateArray.Add(last);                                
                            }
                            modifiedDateArray.Add(_dateTimeActualValues[i]);
                        }
                        // Stored as OLE Automation dates and including the markers, so its length
                        // can exceed that of Data.
                        _oleDateTimeArray = new double[modifiedDateArray.Count];
                        for (int i = 0; i < modifiedDateArray.Count; ++i)
                        {
                            _oleDateTimeArray[i] = modifiedDateArray[i].ToOADate();
                        }
                        return modifiedDateArray.ToArray();
                    }
                    break;
            }

            return _dateTimeActualValues;
        }

        public override string Name
        {
            get { return "(not localized!) Time [s]"; }
        }

        public override QuantityInfo QuantityInfo
        {
            get { return _quantityInfo; }
        }

        public override UnitInfo UnitInfo
        {
            get { return _unitInfo; }
        }

        public override IntervalType IntervalType
        {
            get { return IntervalType.Max3; }
        }

        public override DateTime Min
        {
            get
            {
                // An empty axis returns MaxValue as Min and MinValue as Max, so no time falls
                // inside that range.
                return _initialArray != null && _initialArray.Length > 0 ? _initialArray[0] : DateTime.MaxValue;
            }
        }

        public override DateTime Max
        {
            get
            {
                return _initialArray != null && _initialArray.Length > 0 ? _initialArray[_initialArray.Length - 1] : DateTime.MinValue;
            }
        }

        public override int NumberOfSamples
        {
            get
            {
                // Rebuilds the cache when needed, so it can be read before Data or ActualDateTime.
                DateTime[] values = ActualDateTime;
                return values == null ? 0 : values.Length;
            }
        }

        public bool ShouldDisplayFractions
        {
            get { return _displayAsFractions; }
        }

        public override string RecordName
        {
            get { throw new Exception("RecordName is not implemented for time values."); }
        }

        public override string SiteName
        {
            get { throw new Exception("SiteName is not implemented for time values."); }
        }

        public string[] GetFormattedData(string format)
        {
            // Cached per format string; any other format rebuilds every entry.
            if (_formattedData == null || _alternateDataFormat != format)
            {
                _alternateDataFormat = format;
                DateTime[] dates = Data as DateTime[];
                double[] fractions = AsIntervalsInMilliseconds;
                if (fractions == null) { fractions = new double[dates.Length]; }
                if (dates != null)
                {
                    _formattedData = new string[dates.Length];
                    for (int i = 0; i < dates.Length; i++)
                    {
                        // Format arguments: {0} is the date, {1} the index and {2} the millisecond
                        // offset, e.g. "{2:F1}" gives "4000.0".
                        _formattedData[i] = string.Format(format, dates[i], i, fractions[i]);
                    }
                }
            }
            return _formattedData;
        }

        internal static double GetIntervalDurationTolerance(double p)
        {
            // 30% slack over the expected interval, e.g. 10 s becomes 13 s.
            return p * 1.3;
        }
    }
}
