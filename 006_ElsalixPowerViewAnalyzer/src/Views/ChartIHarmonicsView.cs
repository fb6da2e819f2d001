/*
 * Reuses the harmonics bar chart for inter-harmonics data: only the accepted data node type, the
 * displayed text and the sort order change. Chart building and the invariant Name are inherited
 * from ChartHarmonicsView.
 */
using System.Text;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Analyzer.Reports;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class ChartIHarmonicsView : ChartHarmonicsView
    {
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return recordDataNode.DataNodeType == DataNodeType.RecordWaveform;
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.InterHarmonicsData;
        }

        public override string Text
        {
            get { return Localization.GetString("ViewNameChartInterHarmonics"); }
        }

        public override int SortOrder
        {
            get { return 610; }
        }

        public override int FocusPriority
        {
            get { return 1000; }
        }
    }
}
