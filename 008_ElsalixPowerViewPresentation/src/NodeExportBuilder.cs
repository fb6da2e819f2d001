/*
 * Collects the tables exported for the record that owns a given node, added in this order. First
 * comes the record properties table. If the record holds measurements, a time-based table of
 * interval measurements follows, and for waveform records a second table of harmonic list
 * snapshots indexed by harmonic number. Event and alarm tables come last, each added only when its
 * list is not empty.
 */
using System.Collections.Generic;

namespace Elsalix.PowerView.Presentation
{
    class NodeExportBuilder : IExportBuilder
    {
        private readonly DataNode _recordNode;

        /// <summary>
        /// Any node can be passed in; the export always covers its parent record node.
        /// </summary>
        public NodeExportBuilder(DataNode dataNode)
        {
            _recordNode = dataNode.GetParentRecordNode();
        }

        public IExportData GetExportData()
        {
            List<IExportTable> tables = new List<IExportTable>();
            {
                var recTable = new RecordInfoTable(_recordNode.DataNodeView.RecordInfo, false);
                var exportTable = new HierarchicalTableExportTable(recTable,
                    Presentation.Properties.Resources.ViewNameProperties);
                tables.Add(exportTable);
            }
            // add PQ measurements
            if (_recordNode.ContainsMeasurements)
            {
                List<ValueMeasurement> pqMeasurements = new List<ValueMeasurement>();
                List<ValueMeasurement> longWfMeasurements = new List<ValueMeasurement>();
                foreach (DataNode node in _recordNode.GetAllChildren())
                {
                    // Children without a cache contribute nothing.
                    if (node.DataNodeView.MultipleIntervalsCache != null)
                    {
                        pqMeasurements.AddRange(node.DataNodeView.MultipleIntervalsCache.GetAllIntervals());
                    }
                }
                // Harmonic list snapshots are moved out of the time table only for RecordWaveform.
                // For other record types they stay in it.
                if (NodeType.IsNodeTypeRecordWf(_recordNode.DataNodeType))
                {
                    longWfMeasurements = pqMeasurements.FindAll(delegate(ValueMeasurement meas)
                        { return meas.QuantityInfo.IsHarmonicsListSnapshot; });
                    if (longWfMeasurements.Count > 0) // spremanje svih long wf prozora
                    {
                        pqMeasurements.RemoveAll(delegate(ValueMeasurement meas)
                            { return meas.QuantityInfo.IsHarmonicsListSnapshot; });
                    }
                }
                var timeMeas = _recordNode.DataNodeView.TimeData;
                tables.Add(new PQMeasurementsExportTable(timeMeas, pqMeasurements));
                if (longWfMeasurements.Count > 0)
                {
                    // The first snapshot's length sets the harmonic index axis for the whole
                    // table; for example, 51 values give indices 0 to 50.
                    int count = longWfMeasurements[0].DefaultData.Length;
                    tables.Add(new PQMeasurementsExportTable<int>(new Common.IntRange(0, count - 1),
                        longWfMeasurements, Presentation.Properties.Resources.XAxisHarmonics,
                        Presentation.Properties.Resources.HarmNo));
                }
            }
            // add events and alarms
            {
                var eventList = _recordNode.DataNodeView.GetEventList();
                // A null or empty list adds no table.
                if (eventList != null && eventList.Count > 0)
                {
                    tables.Add(new DataGridInfoExportTable<LocalizedPQEvent>(eventList, Localization.ExportTableEvents));
                }
            }
            {
                var alarmList = _recordNode.DataNodeView.GetAlarmList();
                if (alarmList != null && alarmList.Count > 0)
                {
                    tables.Add(new DataGridInfoExportTable<LocalizedPQAlarm>(alarmList, Localization.ExportTableAlarms));
                }
            }
            return new ExportData("", "", tables);
        }
    }
}
