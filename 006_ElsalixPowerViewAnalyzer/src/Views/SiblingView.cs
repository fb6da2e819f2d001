/*
 * Event arguments and context-menu actions for a range of selected table rows. TableRangeEventArgs
 * clamps a row range to the node's time data and projects it onto chart X values: OLE Automation
 * dates, or interval milliseconds when fractions are displayed. TableSelectionAction adds one menu
 * item whose click passes the stored range to a handler. TableToChartLink and PartialRecordDelete
 * differ from it only in menu text and icon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Analyzer.ViewSnapshots;

namespace Elsalix.PowerView.Analyzer.Views
{
    public class TableRangeEventArgs : EventArgs
    {
        private readonly IDataNodeView _nodeView;
        /// <summary>
        /// Computed once by the constructor from the clamped row range.
        /// </summary>
        private Common.Range<double> _projected;
        private readonly Common.Range<int> _range;

        public TableRangeEventArgs Inflate(int rowCount)
        {
            // Widens the range by rowCount on each side, and the new instance clamps it again. For
            // example, rows 5..8 in 100 samples with Inflate(10) give -5..18, which is clamped to
            // 0..18.
            return new TableRangeEventArgs(_nodeView, new Common.Range<int>(_range.From - rowCount, _range.To + rowCount));
        }

        public Common.Range<double> Range
        {
            get { return _projected; }
        }

        public Common.Range<int> RowRange
        {
            get { return _range; }
        }

        public TableRangeEventArgs(IDataNodeView nodeView, int from, int to) : this(nodeView, new Common.Range<int>(from, to))
        {
        }

        public TableRangeEventArgs(IDataNodeView nodeView, Common.Range<int> range)
        {
            _nodeView = nodeView;
            _range = Limit(range, nodeView);
            CalculateTimeRange();
        }

        private Common.Range<int> Limit(Common.Range<int> range, IDataNodeView nodeView)
        {
            TimeMeasurement timeData = nodeView.TimeData;
            // Both ends are clamped to the valid sample indices, 0 through Length - 1.
            int min = Common.Utility.Limit(range.From, 0, timeData.ActualDateTime.Length - 1);
            int max = Common.Utility.Limit(range.To, 0, timeData.ActualDateTime.Length - 1);
            return new Common.Range<int>(min, max);
        }

        private void CalculateTimeRange()
        {
            var timeData = _nodeView.TimeData;

            // By default each row index maps to its timestamp as an OLE Automation date. When
            // fractions are displayed, it maps to its interval value in milliseconds.
            Func<int, double> proj = i => timeData.ActualDateTime[i].ToOADate();
            if (timeData.ShouldDisplayFractions)
                proj = i => timeData.AsIntervalsInMilliseconds[i];

            _projected = _range.Project(proj);
        }
    }

    public class TableSelectionEventArgs : EventArgs
    {
        private readonly List<HighlightRange> _ranges;

        public static TableSelectionEventArgs Empty
        {
            // Each call builds a fresh instance, so callers never share one Ranges list.
            get { return new TableSelectionEventArgs(Enumerable.Empty<HighlightRange>());}
        }

        public List<HighlightRange> Ranges
        {
            get { return _ranges; }
        }

        public TableSelectionEventArgs(IEnumerable<HighlightRange> ranges)
        {
            // The ranges are copied into a list owned by this instance.
            _ranges = new List<HighlightRange>(ranges);
        }
    }
    public abstract class TableSelectionAction : IViewMenuProvider
    {
        private readonly Action<TableRangeEventArgs> _handler;
        private readonly TableRangeEventArgs _selectedRows;

        protected abstract string MenuText { get; }
        protected abstract Bitmap MenuIcon { get; }

        protected TableRangeEventArgs SelectedRows
        {
            get { return _selectedRows; }
        }
        
        public TableSelectionAction(Action<TableRangeEventArgs> handler, TableRangeEventArgs selectedRows)
        {
            _handler = handler;
            _selectedRows = selectedRows;
        }

        public void AppendMenuItems(ToolStripItemCollection menu)
        {
            // The click handler passes the selection captured at construction, not the grid's
            // selection at click time.
            menu.Add(new ToolStripMenuItem(MenuText, MenuIcon, ShowInChart_Clicked));
        }
        /// <summary>
        /// These actions add no toolbar items.
        /// </summary>
        public void AppendToolbarItems(ToolStripItemCollection toolbar)
        {
        }

        public void ShowInChart_Clicked(object sender, EventArgs e)
        {
            _handler(_selectedRows);
        }
    }

    public class TableToChartLink : TableSelectionAction
    {
        public TableToChartLink(Action<TableRangeEventArgs> handler, TableRangeEventArgs selectedRows)
            : base(handler, selectedRows)
        {
        }

        protected override string MenuText
        {
            get { return Localization.GetString("ContextMenuShowInChartView"); }
        }

        protected override Bitmap MenuIcon
        {
            get { return Properties.Resources.ZoomIcon; }
        }
    }

    public class PartialRecordDelete : TableSelectionAction
    {
        public PartialRecordDelete(Action<TableRangeEventArgs> handler, TableRangeEventArgs selectedRows)
            : base(handler, selectedRows)
        {
        }

        protected override string MenuText
        {
            get { return Localization.GetString("ContextMenuPartialDelete"); }
        }

        protected override Bitmap MenuIcon
        {
            get { return Properties.Resources.DeleteHS; }
        }
    }
}
