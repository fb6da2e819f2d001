using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// Grid with three value groups: phase, line and peak, each with its own header rows.
    /// </summary>
    internal class RmsValuesView : SortedFilteredGridView<LocalizedRmsSingleRow>
    {
        private HeaderTextRenderer headerRenderer;
        private int PhaseValuesHeaderRow;
        private int LineValuesHeaderRow;
        private int PeakValuesHeaderRow;
        private IClipboardMenuProvider _rmsClipboardMenuProvider;


        #region Filtering / Sorting

        protected override bool AllowSorting
        {
            get { return false; }
        }

        /// <summary>
        /// This needs to be turned off because there are multiple header rows. This way there is no automatic header
        /// that shouldn't be there.
        /// </summary>
        protected override bool AllowFiltering
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// <see cref="View.IsRecordSupported"/>
        /// </summary>
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            if (recordDataNode.DataNodeType == DataNodeType.RecordWaveform)
                return true;

            return false;
        }

        protected override BindingList<LocalizedRmsSingleRow> GetLocalizedRowList(Presentation.IDataNodeView dataNode)
        {
            RmsValuesSort sorting = new RmsValuesSort(dataNode.RmsList);
            // The three empty rows between groups are what make room for the spacer and header
            // rows set below.
            sorting.NumberOfEmptyRowsBetweenGroups = 3;

            // The first two rows are category and channel headers
            PhaseValuesHeaderRow = 2;

            // These are the indices of the first row in each group of values.
            // They are not yet aware of the category/channel headers
            // when displayed in a grid, they will have to be one more than they are now because the grid will include the category/channel rows too.
            LineValuesHeaderRow = PhaseValuesHeaderRow + sorting.NumberOfPhaseValues;
            // For example, with 4 phase values and 3 line values, the line group starts at row 6
            // and the peak group at 12.
            PeakValuesHeaderRow = LineValuesHeaderRow + sorting.NumberOfLineValues + 3;

            // These offsets are used when calculating the first row of line values
            // and the peak values. The 3 accounts for the two additional header lines.

            InitHeaders();

            return sorting.GetSortedRmsValues();
        }

        private int GetNumberOfColumns()
        {
            var blankDataNode = new LocalizedRmsSingleRow();
            Presentation.DataGridInfo info = blankDataNode.DataGridInfo;

            return info.Count;
        }

        protected override void InitInternal()
        {
            base.InitInternal();
            // This removes the original header, but leaves a place holder for the header.
            // This view now contains multiple header rows of its own.
            _dataGridView.ColumnHeadersVisible = false;
        }

        /// <summary>
        /// Initializes headers.
        /// </summary>
        private void InitHeaders()
        {
            // The initialization of headers will result in setting the cell renderers. They need to be updated.
            DetachHandlers();

            // The custom grid view has custom column headers, which is what we need to make the multi-row headers
            CustomGridView customGrid = _dataGridView as CustomGridView;

            headerRenderer = new HeaderTextRenderer(SystemFonts.MessageBoxFont, SystemColors.ControlText);
            ICustomRenderer emptyRenderer = new EmptyRenderer();
            
            int numberOfColumns = GetNumberOfColumns();

            // Renderers from the previous layout are cleared because the row positions can change
            // when the data changes.
            customGrid.ClearCustomRenderers();
            
            // Column headers always are a single line in height. Custom rows must touch each other.

            // bigly header
            // this is 1 row tall and covers number of columns wide. 
            customGrid.SetCellRenderer(0, 0, 1, numberOfColumns, headerRenderer);
            // line headers
            for (int i = 0; i < numberOfColumns; ++i)
                customGrid.SetCellRenderer(1, i, 1, 1, headerRenderer);
            // spacing
            customGrid.SetCellRenderer(LineValuesHeaderRow, 0, 1, numberOfColumns, emptyRenderer);
            // line header
            customGrid.SetCellRenderer(LineValuesHeaderRow + 1, 0, 1, numberOfColumns, headerRenderer);
            for (int i = 0; i < numberOfColumns; ++i)
                customGrid.SetCellRenderer(LineValuesHeaderRow + 2, i, 1, 1, headerRenderer);            
            // spacing
            customGrid.SetCellRenderer(PeakValuesHeaderRow, 0, 1, numberOfColumns, emptyRenderer);
            // peak header
            customGrid.SetCellRenderer(PeakValuesHeaderRow + 1, 0, 1, numberOfColumns, headerRenderer);
            for (int i = 0; i < numberOfColumns; ++i)
                customGrid.SetCellRenderer(PeakValuesHeaderRow + 2, i, 1, 1, headerRenderer);

            // Must run after all renderers are set so that the header sizes take every header row
            // into account.
            customGrid.AutoResizeCustomHeaders();

            AttachHandlers();

            // A new clipboard provider is created each time the headers are built, so it reads the
            // current row indices.
            _rmsClipboardMenuProvider = new RmsViewClipboardProvider(this);
        }

        protected override void Dispose(bool disposing)
        {
            // The header handler is removed before disposing, so the renderer no longer calls back
            // into this view.
            DetachHandlers();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Attch event handlers.
        /// </summary>
        private void AttachHandlers()
        {
            if (headerRenderer != null)
                headerRenderer.ColumnHeaderTextNeeded += new EventHandler<CellTextNeededEventArgs>(headerRenderer_ColumnHeaderTextNeeded);
        }

        /// <summary>
        /// Detach event handlers.
        /// </summary>
        private void DetachHandlers()
        {
            if (headerRenderer != null)
                headerRenderer.ColumnHeaderTextNeeded -= new EventHandler<CellTextNeededEventArgs>(headerRenderer_ColumnHeaderTextNeeded);
        }

        /// <summary>
        /// Handles the column header needs to be rendered.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void headerRenderer_ColumnHeaderTextNeeded(object sender, CellTextNeededEventArgs e)
        {
            e.Text = GetColumnHeaderText(e.ColumnIndex, e.RowIndex);            
        }

        /// <summary>
        /// Build the header text.
        /// </summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetColumnHeaderText(int col, int row)
        {
            try
            {
                if (row == 0)
                    return Localization.GetString("RmsTablePhaseHeader");
                // The peak group shows the same column names as the phase group.
                if ((row == 1) || (row == PeakValuesHeaderRow + 2)) // two rows that contain column names
                    if (col < LocalizedRmsSingleRow.PhaseColumnNames.Length)
                        return LocalizedRmsSingleRow.PhaseColumnNames[col];
                if (row == LineValuesHeaderRow + 1)
                    return Localization.GetString("RmsTableLineHeader");
                if ((row == LineValuesHeaderRow + 2) && (col < LocalizedRmsSingleRow.LineColumnNames.Length))
                    return LocalizedRmsSingleRow.LineColumnNames[col];
                if (row == PeakValuesHeaderRow + 1)
                    return Localization.GetString("RmsTablePeakHeader");
            }
            catch (Exception ex)
            {
                // Errors are logged and an empty header is shown instead, so header drawing cannot
                // throw.
                Log.WriteException(this, ex);
            } 

            return string.Empty;
        }

        /// <summary>
        /// <see cref="View.GetDefaultGuiControl"/>
        /// </summary>
        public override Control GetDefaultGuiControl()
        {
            CustomGridView customGridView = new CustomGridView();
            SetSupportedGuiControl(customGridView);

            return customGridView;
        }

        /// <summary>
        /// <see cref="View.IsDataSupported"/>
        /// </summary>
        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return (dataNodeType == DataNodeType.WaveformData);
        }

        public override bool IsStatic
        {
            get { return true; }
        }

        /// <summary>
        /// <see cref="View.Text"/>
        /// </summary>
        public override string Text
        {
            get
            {
                return Localization.GetString("ViewNameRmsValues");
            }
        }

        public override string Name
        {
            get
            {
                return Localization.GetInvariantString("ViewNameRmsValues");
            }
        }

        /// <summary>
        /// <see cref="IView.ClipboardMenuProvider"/>
        /// </summary>
        public override IClipboardMenuProvider ClipboardMenuProvider
        {
            get { return _rmsClipboardMenuProvider; }
        }

        /// <summary>
        /// Customizes the <see cref="IView.SimpleReportComponents"/> property.
        /// </summary>
        public override IEnumerable<ISimpleReportComponent> SimpleReportComponents
        {
            get
            {
                return EnumerableHelper.FromSingleItem<ISimpleReportComponent>(new RmsViewReport(this));
            }
        }

        public override int SortOrder
        {
            get
            {
                return 200;
            }
        }

        public override int FocusPriority
        {
            get { return 200; }
        }

        #region Exporting Class

        /// <summary>
        /// Used to export the rms values grid view.
        /// </summary>
        protected class RmsViewExportData : SortedFilteredGridViewExportData<LocalizedRmsSingleRow>
        {
            /// <summary>
            /// Writes the header rows as plain cells into the copied table, because CSV has no
            /// spanning headers.
            /// </summary>
            private readonly RmsValuesView _rmsView;

            public RmsViewExportData(RmsValuesView parent) : base(parent) 
            {
                _rmsView = parent;

                // Add the header row info
                // The csv file format doesn't support row spanning headers, so the header rows are written as plain rows.
                int width = this.Columns.Count;
                for (int i = 0; i < width; ++i)
                {
                    Columns[i].Values[_rmsView.LineValuesHeaderRow] = string.Empty; // no header above "lines"
                    Columns[i].Values[_rmsView.LineValuesHeaderRow + 1] = string.Empty;
                    // This assumes there are at least as many line and phase column names as
                    // columns in the grid.
                    Columns[i].Values[_rmsView.LineValuesHeaderRow + 2] = LocalizedRmsSingleRow.LineColumnNames[i];

                    Columns[i].Values[_rmsView.PeakValuesHeaderRow] = string.Empty;
                    Columns[i].Values[_rmsView.PeakValuesHeaderRow + 1] = string.Empty;
                    Columns[i].Values[_rmsView.PeakValuesHeaderRow + 2] = LocalizedRmsSingleRow.PhaseColumnNames[i];
                }
            }

        }

        /// <summary>
        /// Used to get the clipboard context menu provider.
        /// </summary>
        protected class RmsViewClipboardProvider : SortedFilteredGridViewClipboardMenuProvider<LocalizedRmsSingleRow>
        {
            private RmsValuesView _rmsView;

            public RmsViewClipboardProvider(RmsValuesView rmsView) : base(rmsView)
            {
                _rmsView = rmsView;
            }

            protected override IExportTable GetExportTable()
            {
                return new RmsViewExportData(_rmsView);
            }

            protected override bool CanCopyIndividualCells
            {
                get
                {
                    return true;
                }
            }

        }
        #endregion

        #region Printing Class

        /// <summary>
        /// Used to print the rms values grid view.
        /// </summary>
        private class RmsValuesTable : IHierarchicalTable
        {
            /// <summary>
            /// Printable view of the grid rows from startRow up to, but not including, endRow.
            /// </summary>
            private readonly RmsValuesView _parent;
            private readonly int _startRow;
            private readonly int _endRow;
            private readonly List<TitleRow> _headerTitleRows;
            private readonly List<TitleRow> _cellTitleRows;
            private int _numberOfDataColumns;

            public RmsValuesTable(RmsValuesView parent, int startRow, int endRow)
            {
                _parent = parent;
                _startRow = startRow;
                _endRow = endRow;
                _numberOfDataColumns = _parent.GetNumberOfColumns();

                // Build the title rows.
                _headerTitleRows = new List<TitleRow>();
                _headerTitleRows.Add(new TitleRow(0, Localization.GetString("RmsTablePhaseHeader")));

                _cellTitleRows = new List<TitleRow>();
                _cellTitleRows.Add(new TitleRow(parent.LineValuesHeaderRow + 1, Localization.GetString("RmsTableLineHeader")));
                _cellTitleRows.Add(new TitleRow(parent.PeakValuesHeaderRow + 1, Localization.GetString("RmsTablePeakHeader")));

            }

            public int NumberOfDataColumns
            {
                get { return _numberOfDataColumns; }
            }

            public int NumberOfRows
            {
                get { return _endRow - _startRow; }
            }

            public int NumberOfColumnHeaderLevels
            {
                get { return 2; }
            }

            // phase column name and one other
            public int NumberOfLeftmostColumnsToUseAsRowHeaders
            {
                get { return 2; }
            }

            public int GetColumnHeaderColumnSpan(int level, int dataColumnNumber)
            {
                // At level 0 the header spans from this column to the last column.
                if (level == 0)
                    return _numberOfDataColumns - dataColumnNumber;
                return 1;
            }

            public int GetColumnHeaderRowSpan(int level, int dataColumnNumber)
            {
                return 1; // two of the category rows have a row header to the left, so it can't be more than one.
            }

            public string GetColumnHeaderText(int level, int dataColumnNumber)
            {
                return _parent.GetColumnHeaderText(dataColumnNumber, level + _startRow);
            }

            public string GetTableValue(int dataColumnNumber, int row)
            {
                // When the table does not start at row 0, the row is shifted past the two leading
                // header rows.
                if (_startRow > 0)
                    row += 2;

                if (_parent._dataGridView.Rows.Count <= row || row < 0)
                    return string.Empty;
                if (_parent._dataGridView.Rows[row].Cells.Count <= dataColumnNumber || dataColumnNumber < 0)
                    return string.Empty;

                // The bounds checks above test row, but the cell read uses row + startRow.
                object val = _parent._dataGridView.Rows[row + _startRow].Cells[dataColumnNumber].Value;

                if (val != null)
                    return val.ToString();
                else
                    return string.Empty;
            }

            public bool ShouldRenderCellAsHeader(int dataColumnNumber, int row)
            {
                // Line and phase headers are printed in header style inside the data area.
                return row == _parent.LineValuesHeaderRow + 1 || row == _parent.LineValuesHeaderRow + 2 ||
                       row == _parent.PeakValuesHeaderRow + 1 || row == _parent.PeakValuesHeaderRow + 2;
            }

            public List<TitleRow> GetTitleRows()
            {
                return _cellTitleRows;
            }

            public List<TitleRow> GetHeaderTitleRows()
            {
                return _headerTitleRows;
            }
        }

        private class RmsValuesRenderer : BaseHierarchicalTableRenderer
        {
            private RmsValuesView _parent;
            private Presentation.DataGridInfo _info = new LocalizedRmsSingleRow().DataGridInfo;

            private bool ShouldRenderAsHeader(int col)
            {
                return false;
            }

            protected override StringAlignment GetHorizontalAlignment(int row, int col)
            {
                // Alignment follows the grid's field settings; any unknown value is centred.
                switch (_info[col].TextAlignment)
                {
                    case FieldAlignment.Left:
                        return StringAlignment.Near;
                    case FieldAlignment.Center:
                        return StringAlignment.Center;
                    case FieldAlignment.Right:
                        return StringAlignment.Far;
                        
                }

                return StringAlignment.Center;
            }

            // This allows the column widths to stretch to fit all the text in a cell
            public override SizeF MeasureDataCell(Graphics g, string text)
            {   
                return base.MeasureDataCell (g, text);
            }

            

            public RmsValuesRenderer(RmsValuesView parent)
            {
                this._parent = parent;
            }
        }

        private class RmsValuesTableWidthCalculator : HierarchicalTableCalculator
        {
            private readonly RmsValuesView _parent;

            public RmsValuesTableWidthCalculator(IHierarchicalTable table, IHierarchicalTableRenderer renderer, RmsValuesView parent)
                : base(table, renderer)
            {
                _parent = parent;
            }
        }

        private class RmsViewReport : ISimpleReportComponent
        {
            private RmsValuesView _parent;

            public RmsViewReport(RmsValuesView parent)
            {
                _parent = parent;
            }

            public string Name
            {
                get { return _parent.Text; }
            }

            public bool IsRecordSupported(IDataNodeView recordNode)
            {
                return _parent.IsRecordSupported(recordNode);
            }

            public bool ShouldIncludeByDefault
            {
                get { return true; }
            }

            public void AppendComponent(ReportPrinting.PrintReportBuilder reportBuilder)
            {
                RmsValuesRenderer renderer = new RmsValuesRenderer(_parent);
                // The last two grid rows are left out of the print.
                RmsValuesTable table = new RmsValuesTable(_parent, 0, _parent._dataGridView.Rows.Count - 2); // extra line in csv gview
                RmsValuesTableWidthCalculator calculator = new RmsValuesTableWidthCalculator(table, renderer, _parent);

                reportBuilder.AddSection(new ReportPrinting.SectionHierachicalTable(table, renderer, calculator));
            }

            public int ComponentPrintOrder
            {
                // Lower numbers are printed earlier; the vector report uses 1000, so it comes
                // after this one.
                get { return 20; }
            }
        }
        #endregion
    }
}
