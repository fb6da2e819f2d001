/*
 * Hosts a 3D bar chart above a data grid in a split panel, with a status header and a marquee
 * progress bar over the chart. Hovering a chart bar selects the matching grid cell: the series
 * gives the row, and an IChartToTableRelation supplied by the owner maps the point index to a
 * column. SetResultInfoStatus switches between a calculating state, where only the progress bar
 * shows, and a result state, where chart and grid show.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ChartFX.WinForms;
using ChartFX.WinForms.Adornments;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer
{
    public class VoltageQualityChartWithDataGrid : UserControl
    {
        #region MemberObjects
        /// <summary>
        /// Must be set through SetChartToTableRelation before tooltips are requested, as
        /// _chart_GetTip reads it without a null check.
        /// </summary>
        private IChartToTableRelation _chartToTableRelation;
        private System.ComponentModel.IContainer components;
        private SplitContainer _splitContainer;
        private Chart _chart;
        private ProgressBar _progressBar;
        private CustomGridView _dataGridView;
        private VoltageQualityResultInfo _voltageQualityResultInfo;
        #endregion

        #region Constructors
        public VoltageQualityChartWithDataGrid()
        {
            InitializeComponent();

            _chart.Gallery = Gallery.Bar;
            _chart.View3D.Enabled = true;
            _chart.View3D.Cluster = true;

            AttachHandlers();
        }
        #endregion

        #region Destructor
        /// <summary>
        /// The finalizer path also detaches the chart and grid handlers, through Dispose(false).
        /// </summary>
        ~VoltageQualityChartWithDataGrid()
        {
            Dispose(false);
        }
        #endregion

        #region MemberMethods
        private void AttachHandlers()
        {
            if (_chart != null)
            {
                _chart.GetTip += _chart_GetTip;
            }
            if (_dataGridView != null)
            {
                _dataGridView.CellFormatting += _dataGridView_CellFormatting;
            }
        }
        private void DetachHandlers()
        {
            if (_chart != null)
            {
                _chart.GetTip -= _chart_GetTip;
            }
            if (_dataGridView != null)
            {
                _dataGridView.CellFormatting -= _dataGridView_CellFormatting;
            }
        }
        private void _dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Row 0 is painted light steel blue and every other row light green, overriding the
            // alternating row colour for each formatted cell.
            e.CellStyle.BackColor = e.RowIndex == 0 ? Color.LightSteelBlue : Color.LightGreen;
        }

        private void _chart_GetTip(object sender, GetTipEventArgs e)
        {
            // Negative indexes mean the pointer is not over a data point; the grid selection is
            // then left as it is.
            if (e.Point < 0 || e.Series < 0)
            {
                return;
            }

            // Only the first column of the mapped range is used.
            int curCol = _chartToTableRelation.GetTableIndex(e.Point).From;
            int curRow = e.Series;

            _dataGridView.ClearSelection();

            // Guards against series or points that have no grid cell, for example series 3 when
            // the grid has 3 rows.
            if (curRow >= 0 && curRow < _dataGridView.Rows.Count && curCol < _dataGridView.Rows[curRow].Cells.Count)
            {
                _dataGridView.Rows[curRow].Cells[curCol].Selected = true;
                _dataGridView.CurrentCell = _dataGridView.Rows[curRow].Cells[curCol];
            }
        }
        #endregion

        #region Properties
        public Chart AxChart
        {
            get { return _chart; }
        }
        public CustomGridView DataGridView
        {
            get { return _dataGridView; }
        }
        #endregion

        #region Public methods
        public void SetChartToTableRelation(IChartToTableRelation chartToTableRelation)
        {
            _chartToTableRelation = chartToTableRelation;
        }
        public void SetResultInfoStatus(VoltageQualityResultInfo.ResultInfo resultInfo)
        {
            SetResultInfoStatus(resultInfo, null);
        }
        public void SetResultInfoStatus(VoltageQualityResultInfo.ResultInfo resultInfo, Func<int, string> textMessage)
        {
            SuspendLayout();
            _voltageQualityResultInfo.SetStatus(resultInfo, textMessage);
            // A null result means the calculation is still running: chart and grid hide and the
            // marquee bar shows.
            _chart.Visible = resultInfo != null;
            _dataGridView.Visible = resultInfo != null;
            _progressBar.Visible = resultInfo == null;
            _progressBar.Style = ProgressBarStyle.Marquee;
            _progressBar.MarqueeAnimationSpeed = 100;
            ResumeLayout();
        }
        public void SetSplitterPosition(double percent)
        {
            // Only a finite fraction strictly between 0 and 1 is applied; for a height of 726 and
            // 0.75 the splitter lands at 544 pixels.
            if (_splitContainer.Height > 0 && !Double.IsNaN(percent) && !Double.IsInfinity(percent) && percent > 0 && percent < 1)
            {
                _splitContainer.SplitterDistance = (int)(_splitContainer.Height * percent);
            }
        }
        #endregion

        #region DisposeMethods
        protected override void Dispose(bool disposing)
        {
            // Runs for both disposing and finalizing calls, before the designer components are
            // released.
            DetachHandlers();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            DataGridViewCellStyle alternatingCellStyle = new DataGridViewCellStyle();
            this._splitContainer = new SplitContainer();
            this._chart = new Chart();
            this._progressBar = new ProgressBar();
            this._voltageQualityResultInfo = new VoltageQualityResultInfo();
            this._dataGridView = new CustomGridView();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
            this._splitContainer.Panel1.SuspendLayout();
            this._splitContainer.Panel2.SuspendLayout();
            this._splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._chart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _splitContainer
            // 
            this._splitContainer.Dock = DockStyle.Fill;
            this._splitContainer.FixedPanel = FixedPanel.Panel2;
            this._splitContainer.Location = new Point(0, 0);
            this._splitContainer.Name = "_splitContainer";
            this._splitContainer.Orientation = Orientation.Horizontal;
            this._splitContainer.Panel1.Controls.Add(this._chart);
            this._splitContainer.Panel1.Controls.Add(this._progressBar);
            this._splitContainer.Panel1.Controls.Add(this._voltageQualityResultInfo);
            this._splitContainer.Panel1MinSize = 0;
            this._splitContainer.Panel2.Controls.Add(this._dataGridView);
            this._splitContainer.Panel2MinSize = 0;
            this._splitContainer.Size = new Size(932, 726);
            this._splitContainer.SplitterDistance = 571;
            this._splitContainer.TabIndex = 4;
            // 
            // _chart
            // 
            this._chart.AllSeries.FillMode = FillMode.Pattern;
            this._chart.AllSeries.Gallery = Gallery.Bar;
            this._chart.AllSeries.MarkerShape = MarkerShape.None;
            this._chart.Border = new SimpleBorder(SimpleBorderType.Color, Color.FromArgb(109, 125, 138));
            this._chart.Dock = DockStyle.Fill;
            this._chart.Highlight.Speed = HighlightSpeed.Fast;
            this._chart.LegendBox.Visible = false;
            this._chart.Location = new Point(0, 39);
            this._chart.Name = "_chart";
            this._chart.Size = new Size(932, 532);
            this._chart.TabIndex = 4;
            this._chart.View3D.Cluster = true;
            this._chart.View3D.Enabled = true;
            this._chart.View3D.Rotated = true;
            // 
            // _progressBar
            // 
            this._progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._progressBar.Location = new Point(4, 43);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new Size(922, 15);
            this._progressBar.Style = ProgressBarStyle.Marquee;
            this._progressBar.TabIndex = 5;
            this._progressBar.Visible = false;
            // 
            // _voltageQualityResultInfo
            // 
            this._voltageQualityResultInfo.BackColor = SystemColors.Control;
            this._voltageQualityResultInfo.Dock = DockStyle.Top;
            this._voltageQualityResultInfo.Location = new Point(0, 0);
            this._voltageQualityResultInfo.Name = "_voltageQualityResultInfo";
            this._voltageQualityResultInfo.Size = new Size(932, 39);
            this._voltageQualityResultInfo.TabIndex = 8;
            this._voltageQualityResultInfo.Text = "voltageQualityResultInfo1";
            // 
            // _dataGridView
            // 
            alternatingCellStyle.BackColor = Color.FromArgb(224, 245, 254);
            this._dataGridView.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
            this._dataGridView.BackgroundColor = SystemColors.ControlLight;
            this._dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridView.ColumnHeadersRowSpan = 0;
            this._dataGridView.Dock = DockStyle.Fill;
            this._dataGridView.Location = new Point(0, 0);
            this._dataGridView.Name = "_dataGridView";
            this._dataGridView.RowHeadersVisible = false;
            this._dataGridView.Size = new Size(932, 151);
            this._dataGridView.TabIndex = 0;
            this._dataGridView.VirtualModeRowHeaders = false;
            // 
            // VoltageQualityChartWithDataGrid
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._splitContainer);
            this.Name = "VoltageQualityChartWithDataGrid";
            this.Size = new Size(932, 726);
            this._splitContainer.Panel1.ResumeLayout(false);
            this._splitContainer.Panel1.PerformLayout();
            this._splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
            this._splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._chart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Embedded types
        /// <summary>
        /// Range of grid columns from From to To; a single column has both ends equal.
        /// </summary>
        public class ColumnRange
        {
            #region MemberObjects
            private readonly int _from;
            private readonly int _to;
            #endregion

            #region Properties
            public int From
            {
                get { return _from; }
            }
            public int To
            {
                get { return _to; }
            }
            #endregion

            #region Constructors
            public ColumnRange(int from, int to)
            {
                _from = from;
                _to = to;
            }
            public ColumnRange(int column) : this(column, column)
            {
            }
            #endregion

            #region Helpers
            /// <summary>
            /// Lets an IChartToTableRelation return a plain column index where a ColumnRange is
            /// expected.
            /// </summary>
            public static implicit operator ColumnRange(int i)
            {
                return new ColumnRange(i);
            }
            public static ColumnRange FromInt(int i)
            {
                return new ColumnRange(i);
            }
            #endregion
        }
        public interface IChartToTableRelation
        {
            /// <summary>
            /// Maps a chart point index to the grid columns that show it.
            /// </summary>
            ColumnRange GetTableIndex(int chartIndex);
        }
        #endregion
    }
}
