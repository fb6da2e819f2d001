/*
 * Adapts the long-waveform chart views and the master-detail view to transient recordings. Each
 * class accepts only transient records and transient data, and otherwise keeps its base behavior.
 * TransientView combines them, with TransientChartMasterView as the master and RMS values, detail
 * chart and tabular data as the detail views.
 */
using System.Collections.Generic;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    class TransientChartDetailView : LongWaveformChartDetailView
    {
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return recordDataNode.DataNodeType == DataNodeType.RecordTransient;
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.TransientData;
        }
    }

    class TransientChartMasterView : LongWaveformChartMasterView
    {
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return recordDataNode.DataNodeType == DataNodeType.RecordTransient;
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.TransientData;
        }
    }

    class TransientChartRmsValuesView : LongWaveformRmsValuesView
    {
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return recordDataNode.DataNodeType == DataNodeType.RecordTransient;
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.TransientData;
        }
    }

    class TransientView : MasterDetailView
    {
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return recordDataNode.DataNodeType == DataNodeType.RecordTransient;
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.TransientData;
        }

        /// <summary>
        /// A new transient master view is created on each call.
        /// </summary>
        protected override LongWaveformChartMasterView GetMasterView()
        {
            return new TransientChartMasterView();
        }

        /// <summary>
        /// Detail views are created new on each call, in this order: RMS values, detail chart, then
        /// the tabular data view.
        /// </summary>
        protected override IEnumerable<View> GetDetailViews()
        {
            return new View[] { new TransientChartRmsValuesView(), new TransientChartDetailView(), new TabularDataView() };
        }

        /// <summary>
        /// The record node is passed to the base master-detail view as given.
        /// </summary>
        public TransientView(IDataNodeView recordNode) : base(recordNode)
        { 
        }

        public override string Text
        {
            get { return Localization.GetString("ViewNameTransient"); }
        }
    }
}
