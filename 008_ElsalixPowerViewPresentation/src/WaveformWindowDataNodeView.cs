/*
 * Gives one waveform channel's view of a single window of a long waveform record. On construction
 * it copies the parent's SelectedWindow and cuts up to 1024 samples from the channel's WfCycle
 * measurement. Those samples become a new measurement holding one interval, timed by the parent's
 * TimeData. The parent reads that interval and the conversion constants when it computes scalars
 * and vectors. Most other members pass through to the channel node, and the view has no children.
 */
using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Presentation
{
    public class WaveformWindowDataNodeView : IDataNodeView
    {
        private readonly LongWaveformDataNodeView _parentNodeView;
        private readonly IDataNodeView _channelNode;
        /// <summary>
        /// Holds the one-window measurement built by Init. It becomes null after InvalidateCache or
        /// InvalidateCacheFull, and nothing here rebuilds it.
        /// </summary>
        private MultipleIntervals _singleWindow = null;
        private int _windowNo;
        private Elsalix.PowerView.Instrument.IDataProcessing _processing;
        private Elsalix.PowerView.PQ.ConversionConstants _conversionConsts;
        public Elsalix.PowerView.PQ.ConversionConstants ConversionConstants { get { return _conversionConsts; } }

        public WaveformWindowDataNodeView(LongWaveformDataNodeView parentLongDataNodeView, IDataNodeView channelDataNode)
        {
            _parentNodeView = parentLongDataNodeView;
            _channelNode = channelDataNode;
            // The window number must be copied before Init, which uses it. A later SelectedWindow
            // change does not affect this view.
            _windowNo = parentLongDataNodeView.SelectedWindow;
            Init();
        }

        void Init()
        {
            // The channel node must be a DataNodeView whose data is a PQChannel that has a WfCycle
            // measurement.
            Elsalix.PowerView.PQ.PQChannel channel = (_channelNode as DataNodeView).Internal.ActualData as Elsalix.PowerView.PQ.PQChannel;
            Elsalix.PowerView.PQ.PQMeasurement longMeasurement = channel.FindMeasurement(Elsalix.PowerView.PQ.IntervalType.WfCycle);
            _conversionConsts = longMeasurement.ConversionConstants;
            Elsalix.PowerView.PQ.PQInstrument instrument = channel.ParentRecord.ParentPQDataSingleRecord.PQRecordProperties.ActualInstrumentUsed;
            _processing = Elsalix.PowerView.Instrument.SimpleProcessing.From(instrument);
            float[] longValues = longMeasurement.AsArray;
            // Example: with 3000 samples, window 1 copies 1024 to 2047, while window 2 would end
            // at 3071 and throws InvalidOperationException. With fewer than 1024 samples there is
            // one window covering the whole array, so only window 0 is valid.
            int numSamples = Math.Min(1024, longValues.Length);
            float[] resultData = new float[numSamples];
            int startIndex = _windowNo * numSamples;
            if (startIndex + numSamples > longValues.Length)
                throw new InvalidOperationException("Window number out of range");
            Array.Copy(longValues, startIndex, resultData, 0, numSamples);
            // The slice is labelled interval type Ip but keeps the long measurement's unit.
            Elsalix.PowerView.PQ.PQMeasurement resultMeasurement = 
                new Elsalix.PowerView.PQ.PQMeasurement(Elsalix.PowerView.PQ.IntervalType.Ip, longMeasurement.UnitInfo,
                                                resultData);
            // The time stamps are the parent's current window slice, and the measurement info is
            // taken from the long measurement.
            ValueMeasurement sampleWindow = new ValueMeasurement(resultMeasurement,
                TimeData.ActualDateTime, new ValueMeasurement.PQMeasurementInfo(longMeasurement));
            // Wrapped as a list holding this single measurement.
            _singleWindow = new MultipleIntervals(channel, 
                new List<ValueMeasurement>(EnumerableHelper.FromSingleItem(sampleWindow)),
                Elsalix.PowerView.PQ.IntervalType.AllIntervals);
        }

        public TimeMeasurement TimeData
        {
            // Comes from the parent, which slices by its current SelectedWindow. That can differ
            // from _windowNo if the window changed after this view was built.
            get { return _parentNodeView.TimeData; }
        }

        public MultipleIntervals MultipleIntervalsCache
        {
            get { return _singleWindow; }
        }

        public DataNodeType DataNodeType
        {
            get { return _channelNode.DataNodeType; }
        }

        public DataNodeType ParentRecordDataNodeType
        {
            get { return _channelNode.ParentRecordDataNodeType; }
        }

        public string Text
        {
            get { return _channelNode.Text; }
        }

        public System.Drawing.Color DisplayColor
        {
            get { return _channelNode.DisplayColor; }
        }

        public bool IsRecordWaveformSnapshot { get { return _channelNode.IsRecordWaveformSnapshot; } }

        public GlobalizedProperties GlobalizedProperties
        {
            get { return _channelNode.GlobalizedProperties; }
        }

        public Elsalix.PowerView.PQ.PQRecordProperties RecordProperties
        {
            get { return _channelNode.RecordProperties; }
        }

        public Elsalix.PowerView.PQ.IPQSimpleProperties SimpleProperties
        {
            get { return _channelNode.SimpleProperties; }
        }

        public RecordInfo RecordInfo
        {
            get { return _channelNode.RecordInfo; }
        }

        public void SetEventFilter(Elsalix.PowerView.PQ.EventType eventsToFilter)
        {
            _channelNode.SetEventFilter(eventsToFilter);
        }

        public System.ComponentModel.BindingList<LocalizedPQEvent> GetEventList()
        {
            return _channelNode.GetEventList();
        }

        public void SetAlarmFilter(Elsalix.PowerView.PQ.AlarmType alarmsToFilter)
        {
            _channelNode.SetAlarmFilter(alarmsToFilter);
        }

        public System.ComponentModel.BindingList<LocalizedPQAlarm> GetAlarmList()
        {
            return _channelNode.GetAlarmList();
        }

        /// <summary>
        /// A channel window has no RMS table, so RmsList and both long waveform RMS members return
        /// null.
        /// </summary>
        public System.ComponentModel.BindingList<LocalizedRmsSingleRow> RmsList
        {
            get { return null; }
        }

        public IEnumerable<Elsalix.PowerView.PQ.VectorValue> GetVectors(bool hideNeutralChannels)
        {
            return _channelNode.GetVectors(hideNeutralChannels);
        }

        public IEnumerable<Elsalix.PowerView.PQ.ScalarValue> GetScalars(bool hideNeutralChannels)
        {
            return _channelNode.GetScalars(hideNeutralChannels);
        }

        public MultipleIntervals LongWaveformRms { get { return null; } }

        public TimeMeasurement LongWaveformRmsTimeMeasurement { get { return null; } }

        public IList<Elsalix.PowerView.PQ.IEventThreshold> ValueThresholds
        {
            get
            {
                return _channelNode.ValueThresholds;
            }
        }

        public Elsalix.PowerView.PQ.IPQCriteriaProvider PQCriteriaProvider
        {
            get { return _channelNode.PQCriteriaProvider; }
        }

        public Elsalix.PowerView.PQ.IPQAnalysisResults GetVoltageQualityResults(
            Elsalix.PowerView.PQ.IVoltageQualityCalculator calculator)
        {
            return _channelNode.GetVoltageQualityResults(calculator);
        }

        public void ClearVoltageQualityResults()
        {
            _channelNode.ClearVoltageQualityResults();
        }

        /// <summary>
        /// Clearing the window leaves MultipleIntervalsCache null; the call is also passed on to
        /// the channel node.
        /// </summary>
        public void InvalidateCache()
        {
            _singleWindow = null;
            _channelNode.InvalidateCache();
        }

        public void InvalidateCacheFull()
        {
            _singleWindow = null;
            _channelNode.InvalidateCacheFull();
        }

        /// <summary>
        /// A channel window has no children, selected or otherwise.
        /// </summary>
        public IEnumerable<IDataNodeView> GetSelectedChildViews()
        {
            yield break;
        }

        public IEnumerable<IDataNodeView> GetAllChildViews()
        {
            yield break;
        }

        public IDataNodeView GetParentRecordView()
        {
            return _channelNode.GetParentRecordView();
        }

        public Elsalix.PowerView.PQ.PQDataSingleRecord ParentRecord
        {
            get { return _channelNode.ParentRecord; }
        }

        public string GetTimeFormat()
        {
            return _channelNode.GetTimeFormat();
        }
    }
}
