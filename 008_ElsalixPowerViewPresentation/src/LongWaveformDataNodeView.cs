/*
 * Presents a long waveform record as one window of at most 1024 samples, chosen by SelectedWindow.
 * The constructor requires a DataNodeView that holds a PQDataSingleRecord, and most properties and
 * event or alarm calls pass through to that record node. The window's time stamps are sliced and
 * cached in TimeData. Child views wrap each waveform channel in a WaveformWindowDataNodeView,
 * which cuts the same window from its samples. Scalars, vectors and the RMS table are computed on
 * demand from those child windows, using processing chosen from the record's instrument.
 */
using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Presentation
{
    public class LongWaveformDataNodeView : IDataNodeView
    {
        /// <summary>
        /// A child counts as a waveform channel when its DataNodeType has any bit set among bits 16
        /// to 27.
        /// </summary>
        private const long WaveformChannelTypesMask = 0x0FFF0000L;

        private IDataNodeView _recNode;
        private Elsalix.PowerView.PQ.PQDataSingleRecord _record;
        private List<IDataNodeView> _selectedNodes = new List<IDataNodeView>();

        /// <summary>
        /// Zero-based window index. When the waveform has at least 1024 samples, window n covers
        /// samples n*1024 up to n*1024+1023.
        /// </summary>
        private int _selectedWindow;
        public int SelectedWindow
        {
            get { return _selectedWindow; }
            set
            {
                // Negative values are ignored without error. Any other value clears the cached
                // time slice, so the next TimeData read uses the new window. Child views built
                // earlier keep the window they were built with, but GetAllChildViews builds new
                // ones on each call.
                if (value >= 0)
                {
                    _selectedWindow = value;
                    InvalidateCache();
                }
            }
        }

        private TimeMeasurement _timeData;

        /// <summary>
        /// Both checks throw ArgumentException without a message: the node must be a DataNodeView,
        /// and its Internal.ActualData must be a PQDataSingleRecord.
        /// </summary>
        public LongWaveformDataNodeView(IDataNodeView recordNode)
        {
            if (!(recordNode is DataNodeView))
                throw new ArgumentException();
            
            _recNode = recordNode;
            _record = (_recNode as DataNodeView).Internal.ActualData as Elsalix.PowerView.PQ.PQDataSingleRecord;
            if (_record == null)
                throw new ArgumentException();
        }

        public TimeMeasurement TimeData
        {
            get
            {
                // Built once and reused until InvalidateCache, InvalidateCacheFull or a
                // SelectedWindow change sets it back to null.
                if (_timeData == null)
                {
                    TimeMeasurement longWf = _recNode.TimeData;
                    DateTime[] longValues = longWf.ActualDateTime;
                    // The window length is 1024, or the whole array if that is shorter. Example:
                    // with 5000 time stamps, window 2 copies indices 2048 to 3071. Window 4 would
                    // need 4096 to 5119, so Array.Copy throws an ArgumentException. An empty array
                    // gets through the copy and then throws IndexOutOfRangeException at
                    // longValues[0].
                    int numSamples = Math.Min(1024, longValues.Length);
                    DateTime[] resultData = new DateTime[numSamples];
                    int startIndex = _selectedWindow * numSamples;
                    Array.Copy(longValues, startIndex, resultData, 0, numSamples);
                    // The second argument is the first time stamp of the whole long waveform, not
                    // the first of the window.
                    _timeData = new TimeMeasurement(resultData, longValues[0], true);

                }
                return _timeData;
            }
        }

        /// <summary>
        /// Returns null here. Per-channel window data comes from each WaveformWindowDataNodeView's
        /// MultipleIntervalsCache.
        /// </summary>
        public MultipleIntervals MultipleIntervalsCache { get { return null; } }

        public DataNodeType DataNodeType
        {
            get { return _recNode.DataNodeType; }
        }

        public DataNodeType ParentRecordDataNodeType
        {
            get { return _recNode.ParentRecordDataNodeType; }
        }

        public string Text
        {
            get { return _recNode.Text; }
        }

        public System.Drawing.Color DisplayColor
        {
            get { return System.Drawing.Color.Black; }
        }

        public bool IsRecordWaveformSnapshot { get { return true; } }

        public GlobalizedProperties GlobalizedProperties
        {
            get { return _recNode.GlobalizedProperties; }
        }

        public Elsalix.PowerView.PQ.PQRecordProperties RecordProperties { 
            get { return _recNode.RecordProperties; } 
        }

        public Elsalix.PowerView.PQ.IPQSimpleProperties SimpleProperties 
        { 
            // Returns the record properties object, exposed as IPQSimpleProperties.
            get { return _recNode.RecordProperties; }
        }

        public RecordInfo RecordInfo
        {
            get { return _recNode.RecordInfo; }
        }

        public void SetEventFilter(Elsalix.PowerView.PQ.EventType eventsToFilter)
        {
            _recNode.SetEventFilter(eventsToFilter);
        }

        public System.ComponentModel.BindingList<LocalizedPQEvent> GetEventList()
        {
            return _recNode.GetEventList();
        }

        public void SetAlarmFilter(Elsalix.PowerView.PQ.AlarmType alarmsToFilter)
        {
            _recNode.SetAlarmFilter(alarmsToFilter);
        }

        public System.ComponentModel.BindingList<LocalizedPQAlarm> GetAlarmList()
        {
            return _recNode.GetAlarmList();
        }

        /// <summary>
        /// Takes the window measurement of each waveform channel child, with that channel's
        /// conversion constants, in child order. The cast relies on GetAllChildViews producing only
        /// WaveformWindowDataNodeView items.
        /// </summary>
        private List<Elsalix.PowerView.Instrument.ISingleMeasurement> GetAllWindowMeasurements()
        {
            List<Elsalix.PowerView.Instrument.ISingleMeasurement> allMeasurements =
                new List<Elsalix.PowerView.Instrument.ISingleMeasurement>();
            foreach (IDataNodeView node in GetAllChildViews())
            {
                WaveformWindowDataNodeView wfNode = node as WaveformWindowDataNodeView;
                ValueMeasurement firstInterval = wfNode.MultipleIntervalsCache.GetAnyInterval();
                allMeasurements.Add(new Elsalix.PowerView.Instrument.SingleMeasurement(firstInterval.ToIPQMeasurement(),
                    wfNode.ConversionConstants));
            }
            return allMeasurements;
        }

        /// <summary>
        /// Processing is picked from the instrument stored in the record's properties, so the
        /// results follow the instrument used for this record.
        /// </summary>
        private Elsalix.PowerView.Instrument.IDataProcessing GetDataProcessing()
        {
            return Elsalix.PowerView.Instrument.SimpleProcessing.From(_record.PQRecordProperties.ActualInstrumentUsed);
        }

        /// <summary>
        /// Runs the harmonic and vector calculation over all channel windows together, using the
        /// record's actual settings.
        /// </summary>
        private List<Elsalix.PowerView.Instrument.HarmonicCalculation> GetHarmonicsAndVectors()
        {
            List<Elsalix.PowerView.Instrument.ISingleMeasurement> allMeasurements = GetAllWindowMeasurements();
            Elsalix.PowerView.Instrument.IDataProcessing processing = GetDataProcessing();
            return processing.GetAllHarmonicsAndVectorValues(
                new Elsalix.PowerView.Instrument.MeasurementData(allMeasurements, _record.PQRecordProperties.ActualSettingsUsed));
        }

        /// <summary>
        /// Recomputed on every read from all scalars, neutral channels included.
        /// </summary>
        public System.ComponentModel.BindingList<LocalizedRmsSingleRow> RmsList
        {
            get
            {
                return new ViewTransform().GetTableRows(GetScalars(false));
            }
        }

        /// <summary>
        /// The harmonic calculation runs only when the result is enumerated, and runs again on each
        /// enumeration. With hideNeutralChannels, a calculation whose first harmonic has phase
        /// number 0 is skipped.
        /// </summary>
        public IEnumerable<Elsalix.PowerView.PQ.VectorValue> GetVectors(bool hideNeutralChannels)
        {
            List<Elsalix.PowerView.Instrument.HarmonicCalculation> calcs = GetHarmonicsAndVectors();
            foreach (Elsalix.PowerView.Instrument.HarmonicCalculation calc in calcs)
            {
                Elsalix.PowerView.PQ.VectorValue vector = calc.FirstHarmonic;
                if (hideNeutralChannels && (vector.QuantityInfo.PhaseNumber == 0)) // neutral channel
                    continue;
                else
                    yield return calc.FirstHarmonic;
            }
        }

        /// <summary>
        /// Deferred like GetVectors. Scalars come from the channel windows combined with the
        /// record's own scalars. When hiding neutrals, only values with phase number 0 and a phase
        /// type other than Combined are dropped, so a Combined value with phase number 0 is kept.
        /// </summary>
        public IEnumerable<Elsalix.PowerView.PQ.ScalarValue> GetScalars(bool hideNeutralChannels)
        {
            List<Elsalix.PowerView.Instrument.ISingleMeasurement> allMeasurements = GetAllWindowMeasurements();
            Elsalix.PowerView.Instrument.IDataProcessing processing = GetDataProcessing();
            List<Elsalix.PowerView.PQ.ScalarValue> allValues = processing.GetAllScalarValues(
                new Elsalix.PowerView.Instrument.MeasurementData(allMeasurements, _record.PQRecordProperties.ActualSettingsUsed),
                _record.PQRecord.GetScalars());
            if (hideNeutralChannels)
            {
                foreach (Elsalix.PowerView.PQ.ScalarValue val in allValues)
                {
                    if ((val.QuantityInfo.PhaseType != Elsalix.PowerView.PQ.PhaseType.Combined)
                        && (val.QuantityInfo.PhaseNumber == 0))
                        continue;
                    yield return val;
                }
            }
            else
            {
                foreach (Elsalix.PowerView.PQ.ScalarValue val in allValues)
                {
                    yield return val;
                }
            }
        }

        /// <summary>
        /// No thresholds, criteria or voltage quality results exist for this view; these members
        /// return null or do nothing.
        /// </summary>
        public IList<Elsalix.PowerView.PQ.IEventThreshold> ValueThresholds { get { return null; } }

        public Elsalix.PowerView.PQ.IPQCriteriaProvider PQCriteriaProvider
        { 
            get { return null; } 
        }

        public Elsalix.PowerView.PQ.IPQAnalysisResults GetVoltageQualityResults(
            Elsalix.PowerView.PQ.IVoltageQualityCalculator calculator)
        {
            return null;
        }

        public void ClearVoltageQualityResults()
        {
        }

        /// <summary>
        /// Both invalidation levels only clear the cached time slice. Child views are not touched
        /// here.
        /// </summary>
        public void InvalidateCache()
        {
            InvalidateCacheFull();
        }

        public void InvalidateCacheFull()
        {
            _timeData = null;
        }

        /// <summary>
        /// Each call wraps the record's waveform channels in new window views fixed to the current
        /// SelectedWindow. Children outside the channel mask are left out.
        /// </summary>
        public IEnumerable<IDataNodeView> GetAllChildViews()
        {
            List<IDataNodeView> children = new List<IDataNodeView>();
            foreach (IDataNodeView child in _recNode.GetAllChildViews())
            {
                if (((long)child.DataNodeType & WaveformChannelTypesMask) > 0)
                {
                    children.Add(new WaveformWindowDataNodeView(this, child));
                }
            }
            return children;
        }

        /// <summary>
        /// Same filter and wrapping as GetAllChildViews, applied to the record's selected children
        /// only.
        /// </summary>
        public IEnumerable<IDataNodeView> GetSelectedChildViews()
        {
            List<IDataNodeView> children = new List<IDataNodeView>();
            foreach (IDataNodeView child in _recNode.GetSelectedChildViews())
            {
                if (((long)child.DataNodeType & WaveformChannelTypesMask) > 0)
                {
                    children.Add(new WaveformWindowDataNodeView(this, child));
                }
            }
            return children;
        }

        /// <summary>
        /// The parent record view is the wrapped record node itself.
        /// </summary>
        public IDataNodeView GetParentRecordView()
        {
            return _recNode;
        }

        public Elsalix.PowerView.PQ.PQDataSingleRecord ParentRecord
        {
            get { return _recNode.ParentRecord; }
        }

        /// <summary>
        /// Both long waveform RMS members return null in this view.
        /// </summary>
        public MultipleIntervals LongWaveformRms { get { return null; } }

        public TimeMeasurement LongWaveformRmsTimeMeasurement { get { return null; } }

        public string GetTimeFormat()
        {
            return _recNode.GetTimeFormat();
        }
    }
}
