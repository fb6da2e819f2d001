/*
 * Declares what a tree data node exposes to views: its DataNodeType bits, text and colour, time
 * and multi-interval data, record and info properties, event and alarm lists behind filters, RMS,
 * vector and scalar tables, voltage-quality results, cache invalidation, and navigation to its
 * children and parent record. DataNodeType gives each node kind its own bit in a 64-bit enum, and
 * some members are masks covering a whole family, so a family can be tested with & against its
 * mask.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using System;
using System.Drawing;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Backed by long because Alarm (2147483648) and every member above it lie past the range of
    /// int.
    /// </summary>
    [Flags]
    public enum DataNodeType : long
    {
        None = 0L,
        Root = 1L,
        Site = 2L,
        SubSite = 4L,
        Instrument = 8L,
        /// <summary>
        /// 65520 is 0xFFF0, the bits 16 through 32768, covering RecordGeneral up to
        /// RecordAlarmTable plus CumulativeRecord; (type &amp; RecordFilter) != 0 marks a record
        /// node.
        /// </summary>
        RecordFilter = 65520L,
        RecordGeneral = 16L,
        RecordIp = 32L,
        RecordInrush = 64L,
        RecordVoltageQuality = 128L,
        RecordWaveform = 256L,
        RecordLongWaveform = 512L,
        RecordTransient = 1024L,
        /// <summary>
        /// 1536 = RecordLongWaveform (512) | RecordTransient (1024).
        /// </summary>
        RecordTriggered = 1536L,
        RecordEventTable = 4096L,
        RecordAlarmTable = 8192L,
        WaveformData = 65536L,
        LoggingData = 131072L,
        HarmonicsData = 262144L,
        InterHarmonicsData = 524288L,
        InrushData = 1048576L,
        LongWaveformData = 2097152L,
        TransientData = 4194304L,
        /// <summary>
        /// 6291456 = LongWaveformData (2097152) | TransientData (4194304).
        /// </summary>
        TriggeredData = 6291456L,
        EnergyData = 134217728L,
        /// <summary>
        /// 268369920 is 0x0FFF0000, the bits 65536 through 134217728, from WaveformData to
        /// EnergyData.
        /// </summary>
        DataFilter = 268369920L,
        VoltageEventsGroup = 268435456L,
        VoltageEvent = 536870912L,
        AlarmsGroup = 1073741824L,
        Alarm = 2147483648L,
        VoltageEventsGroupNative = 4294967296L,
        TabularData = 8589934592L,
        PhaseDiagram = 17179869184L,
        ViewSnapshot = 68719476736L,
        ViewSnapshotUnsaved = 137438953472L,
        PowerGroup = 1099511627776L,
        Group = 2199023255552L,
        SystemGroup = 4398046511104L,
        /// <summary>
        /// 7696581394432 = PowerGroup | Group | SystemGroup, the mask for the three group kinds.
        /// </summary>
        GroupFilter = 7696581394432L,
        // A record of cumulated values; a free bit inside RecordFilter, so it counts as a record.
        CumulativeRecord = 16384L,
        /// <summary>
        /// 2032 = RecordGeneral | RecordIp | RecordInrush | RecordVoltageQuality | RecordWaveform |
        /// RecordLongWaveform | RecordTransient: the records whose channels hold series over time.
        /// </summary>
        ContinuousData = 2032L,
        /// <summary>
        /// Takes the next bit above SystemGroup, so GroupFilter does not cover it.
        /// </summary>
        RecordControl = 8796093022208L,
    }

    public interface IDataNodeView
    {
        TimeMeasurement TimeData { get; }

        MultipleIntervals MultipleIntervalsCache { get; }

        DataNodeType DataNodeType { get; }

        DataNodeType ParentRecordDataNodeType { get; }

        string Text { get; }

        Color DisplayColor { get; }

        bool IsRecordWaveformSnapshot { get; }

        #region //[ Globalization ]............................

        GlobalizedProperties GlobalizedProperties { get; }

        #endregion

        #region //[ Record ]...............................

        PQRecordProperties RecordProperties { get; }

        #endregion [Record]

        #region //[ Info ]..................................

        IPQSimpleProperties SimpleProperties { get; }

        #endregion [Info]

        #region //[ Events/Alarms ]...........................

        void SetEventFilter(EventType eventsToFilter);

        BindingList<LocalizedPQEvent> GetEventList();

        void SetAlarmFilter(AlarmType alarmsToFilter);

        BindingList<LocalizedPQAlarm> GetAlarmList();

        #endregion [Events/Alarms]
        
        #region //[ Tables ]...............................

        BindingList<LocalizedRmsSingleRow> RmsList { get; }

        IEnumerable<VectorValue> GetVectors(bool hideNeutralChannels);

        IEnumerable<ScalarValue> GetScalars(bool hideNeutralChannels);

        MultipleIntervals LongWaveformRms { get; }

        TimeMeasurement LongWaveformRmsTimeMeasurement { get; }

        IList<IEventThreshold> ValueThresholds { get; }

        IPQCriteriaProvider PQCriteriaProvider { get; }

        #endregion [Tables]

        IPQAnalysisResults GetVoltageQualityResults(IVoltageQualityCalculator calculator);

        string GetTimeFormat();

        void ClearVoltageQualityResults();

        #region //[ Cache ]................................

        void InvalidateCache();

        void InvalidateCacheFull();

        #endregion [Cache]
        
        IEnumerable<IDataNodeView> GetSelectedChildViews();

        IEnumerable<IDataNodeView> GetAllChildViews();

        IDataNodeView GetParentRecordView();

        PQDataSingleRecord ParentRecord { get; }

        #region //[ Record properties ]

        #region //[ Source ]...............................

        RecordInfo RecordInfo { get; }

        #endregion [Source]

        #endregion [Record properties]
    }
}
