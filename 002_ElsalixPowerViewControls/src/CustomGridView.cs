/*
 * Extends DataGridView so that one registered renderer can draw a single picture over a block of
 * body cells or header cells, showing a normal, hover or mouse-down state. Renderers are kept in
 * two lookups: one keyed by every body cell they cover and one keyed by header column. A single
 * top-left header renderer is kept apart from both. Painting runs in two passes: the CellPainting
 * handler finds the renderer covering a cell, computes its pixel bounds once and marks it dirty
 * while suppressing the grid's own drawing of that cell; the Paint handler then draws every dirty
 * renderer shifted by the scroll offsets and clears its flag. Mouse events move the hovered cell
 * and invalidate all cells of the covering renderer, which restarts that two-pass cycle. The
 * control also enforces minimum header and column sizes, sizes virtual-mode row headers to their
 * text, and raises Hover after the pointer rests 500 ms on a new cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Custom <see cref="DataGridView"/> Control which adds support to renders cells which spans over multiple rows and columns.
    /// </summary>
    /// <remarks>
    /// In order to span over multiple rows or columns a custom render has to be created (render is a class implementing 
    /// <see cref="ICustomRenderer"/> interface) which takes as an argument when it was added an event args 
    /// (<see cref="System.Windows.Forms.DataGridViewCellPaintingEventArgs"/>) from a picture of the cell, and blocks the base DataGridView Cell painting method.
    /// </remarks>
    public class CustomGridView : DataGridView
    {
        #region CellRenderer class

        /// <summary>
        /// Holds one spanned block of body cells: its inclusive first and last row and column, its
        /// computed bounds, and the ICustomRenderer that draws it. Its life follows the paint
        /// cycle: CalculateBounds sets Dirty, and Render draws and clears it.
        /// </summary>
        private class CellRenderer
        {
            /// <summary>
            /// True between CalculateBounds and Render. While it is set, further CalculateBounds
            /// calls from the other covered cells do nothing, so the bounds are summed once per
            /// cycle.
            /// </summary>
            protected bool dirty = false;

            /// <summary>
            /// Flag when all of the cell rendererer are invalid and have to be redrawn.
            /// </summary>
            public bool Dirty
            {
                get { return dirty; }
                set { dirty = value; }
            }

            protected int firstRowIndex = -1;  // first row index which upper border will be defined by this cell
            /// <summary>
            /// Get or set the first row of this cell presentation.
            /// </summary>
            public int FirstRowIndex { get { return firstRowIndex; } set { firstRowIndex = value; } }

            protected int firstColumnIndex = -1;   // first column index which leftmost border will be defined by this cell
            /// <summary>
            /// Get or set the first column of this cell presentation.
            /// </summary>
            public int FirstColumnIndex { get { return firstColumnIndex; } set { firstColumnIndex = value; } }

            protected int lastRowIndex = -1;   // last row index which bottom border will be defined by this cell
            /// <summary>
            /// Get or set the last row of this cell presentation.
            /// </summary>
            public int LastRowIndex { get { return lastRowIndex; } set { lastRowIndex = value; } }

            protected int lastColumnIndex = -1;    // last column index which rightmost border will be defined by this cell
            /// <summary>
            /// Get or set the last column of this cell presentation.
            /// </summary>
            public int LastColumnIndex { get { return lastColumnIndex; } set { lastColumnIndex = value; } }

            /// <summary>
            /// Bounds in grid coordinates as if nothing were scrolled; the scroll shift is applied
            /// to a copy at render time.
            /// </summary>
            protected internal Rectangle boundRectangle = new Rectangle();
            /// <summary>
            /// Get or set the bounds represented by the top-left corner and the size of the cell.
            /// </summary>
            /// <remarks>x,y represents the distance of the top-left corner relative to the top-left corner of the gid control. Width, Height represent the size of the cell.</remarks>
            public Rectangle BoundRectangle { get { return boundRectangle; } set { boundRectangle = value; } }
            /// <summary>
            /// Grid whose row, column, header and scroll values are read when bounds are computed
            /// and cells invalidated.
            /// </summary>
            protected CustomGridView parent;
            private ICustomRenderer renderer;

            /// <summary>
            /// Renders the cell contents.
            /// </summary>
            /// <param name="e">Painting event args.</param>
            public virtual void Render(PaintEventArgs e, CellInfo cellInfo)
            {
                // The bounds are shifted into visible coordinates on a copy, because Rectangle is
                // a struct, so boundRectangle keeps unscrolled values for the next cycle. Clearing
                // dirty afterwards lets the next CellPainting pass compute the bounds again.
                cellInfo.CellBounds = OffsetScrollbars(boundRectangle);
                
                renderer.Render(e.Graphics, cellInfo);
                dirty = false;

            }

            /// <summary>
            /// Moves the rectangle 1 px right and down and back by the grid's horizontal and
            /// vertical scroll offsets. For example, bounds at X=140, Y=68 with offsets 30 and 20
            /// become X=111, Y=49. The parameter is a struct copy, so the caller's rectangle is
            /// unchanged.
            /// </summary>
            protected virtual Rectangle OffsetScrollbars(Rectangle boundRectangle)
            {
               
                if (firstRowIndex == 0)
                {
                    boundRectangle.Offset(1 - parent.HorizontalScrollingOffset, 1 - parent.VerticalScrollingOffset);
                }
                else
                {
                    boundRectangle.Offset(1 - parent.HorizontalScrollingOffset, 1 - parent.VerticalScrollingOffset);
                }

                return boundRectangle;
            } 

            /// <summary>
            /// The spans are inclusive counts: row 2 with rowSpan 2 gives rows 2 to 3. A span of 1
            /// covers only the start cell. A span of 0 leaves the last index below the first, so
            /// the collections register no cells for it.
            /// </summary>
            public CellRenderer(CustomGridView parent, int rowIndex, int columnIndex, int rowSpan, int columnSpan, ICustomRenderer renderer)
            {
                this.parent = parent;
                firstRowIndex = rowIndex;
                firstColumnIndex = columnIndex;
                lastRowIndex = rowIndex + rowSpan - 1;
                lastColumnIndex = columnIndex + columnSpan - 1;

                this.renderer = renderer;

            }

            /// <summary>
            /// Checks if the range of cells perfectly contains the cell with the given parameters.
            /// </summary>
            /// <param name="rowIndex">Row index to check for.</param>
            /// <param name="columnIndex">Column index to check for.</param>
            /// <returns>True if the range contains (or fits perfectly in) the given rowIndex and columnIndex, otherwise false (e.g. rowIndex = 3, columnIndex = 4, would return true if range is at least 2:3, columnIndexes 3:4 (rowIndex 2 to 3 and columnIndex is 3 to 4)</returns>
            public virtual bool ContainsCell(int rowIndex, int columnIndex)
            {
                // Inclusive range test. For rows 2 to 3 and columns 3 to 4, cell (3,4) returns
                // true, but (4,4) and (3,2) return false. A row or column of -1 is below every
                // non-negative first index, so header cells never match here.
                return (firstRowIndex <= rowIndex
                    && firstColumnIndex <= columnIndex
                    && lastColumnIndex >= columnIndex
                    && lastRowIndex >= rowIndex);
            }

            /// <summary>
            /// Calculates the locaton of the renderer relative to the DataGridView control.
            /// </summary>
            public virtual void CalculateBounds()
            {

                // Only the first covered cell painted in a cycle does the work. Later calls return
                // at once until Render clears the flag.
                if (!dirty)
                {
                    dirty = true;

                    // The start point is the top-left of the first body cell. One pixel is taken
                    // off the row-header width so the block overlaps the header's border line.
                    if (parent.RowHeadersVisible)
                    {
                        boundRectangle.X = parent.RowHeadersWidth - 1;
                    }
                    else
                    {
                        boundRectangle.X = 0;
                    }

                    if (parent.ColumnHeadersVisible)
                    {
                        boundRectangle.Y = parent.ColumnHeadersHeight;
                    }
                    else
                    {
                        boundRectangle.Y = 0;
                    }


                    boundRectangle.Width = 0;
                    boundRectangle.Height = 0;

                    // Worked example: with row headers 41 wide, column headers 24 high, all rows
                    // 22 high, column 0 100 wide and column 1 80 wide, a block at row 2, column 1,
                    // spanning 2 rows gives X=40+100=140 and Y=24+44=68.
                    for (int i = 0; i < firstRowIndex; i++)
                    {
                        boundRectangle.Y += parent.Rows[i].Height;
                    }

                    for (int i = 0; i < firstColumnIndex; i++)
                    {
                        boundRectangle.X += parent.Columns[i].Width;
                    }

                    // Height and width sum only the spanned rows and columns that exist, so a span
                    // past the grid's end is cut at the last row or column. In the example this
                    // gives Height 44 and Width 80.
                    for (int i = firstRowIndex; i <= lastRowIndex && i < parent.Rows.Count; i++)
                    {
                        boundRectangle.Height += parent.Rows[i].Height;
                    }

                    for (int i = firstColumnIndex; i <= lastColumnIndex && i < parent.Columns.Count; i++)
                    {
                        boundRectangle.Width += parent.Columns[i].Width;
                    }

                }
                
            }

            /// <summary>
            /// Invalidates all the cells contained in the renderer and makes it dirty.
            /// </summary>
            public virtual void InvalidateAllCells()
            {
                // Clamps the range to the grid's current size and returns without effect when
                // there are no columns or no rows. It then invalidates every covered cell, so each
                // one gets a CellPainting call that makes the renderer dirty again.
                int lastColIndex = lastColumnIndex;
                if (parent.Columns.Count <= lastColIndex)
                {
                    lastColIndex = parent.Columns.Count - 1;
                }

                if (lastColIndex < 0)
                {
                    return;

                }

                int lastRowIndex = this.lastRowIndex;
                if (parent.Rows.Count <= lastRowIndex)
                {
                    lastRowIndex = parent.Rows.Count - 1;
                }

                if (lastRowIndex < 0)
                {
                    return;
                }

                // DataGridView.InvalidateCell takes the column index first and the row index
                // second, which is why i is passed before j.
                for (int i = firstColumnIndex; i <= lastColIndex; i++)
                {
                    for (int j = firstRowIndex; j <= lastRowIndex; j++)
                    {
                        parent.InvalidateCell(i, j);
                    }
                }
            }

            public override string ToString()
            {
                // Text form such as "R2-3,C1-1 Dirty", giving the inclusive row range, the column
                // range and the paint state.
                return "R" + firstRowIndex.ToString() + "-" + lastRowIndex.ToString() + ",C" + firstColumnIndex + "-" + lastColumnIndex + " " + (dirty ? "Dirty" : "NotDirty");
            }

            public int GetMinWidth()
            {
                // Shares the renderer's minimum width evenly among the spanned columns using
                // integer division. For example, a minimum of 150 over 3 columns asks for 50 per
                // column, and 100 over 3 asks for 33.
                return renderer.GetMinCellWidth(firstRowIndex, firstColumnIndex) / (lastColumnIndex - firstColumnIndex + 1);
            }
        }

        #endregion

        #region ColumnHeaderCellRenderer class

        /// <summary>
        /// Renderer for header cells. Here the row indexes count sub-rows inside the column-header
        /// band, which the grid splits into ColumnHeadersRowSpan equal rows. A first column of -1
        /// means the top-left corner above the row headers.
        /// </summary>
        private class ColumnHeaderCellRenderer : CellRenderer
        {
            public ColumnHeaderCellRenderer(CustomGridView parent, int rowIndex, int columnIndex, int rowSpan, int columnSpan, ICustomRenderer renderer)
                : base(parent, rowIndex, columnIndex, rowSpan, columnSpan, renderer)
            {
            }

            public override bool ContainsCell(int rowIndex, int columnIndex)
            {
                // Matches only the header row (-1) and the spanned columns, whatever the sub-row
                // range.
                return (rowIndex == -1
                    && FirstColumnIndex <= columnIndex
                    && LastColumnIndex >= columnIndex);
            }

            public override void CalculateBounds()
            {
                if (!dirty)
                {
                    dirty = true;

                    // Raises a row span below 1 to 1 so that the division used for the sub-row
                    // height below can never divide by zero.
                    if (parent.ColumnHeadersRowSpan < 1)
                    {
                        parent.ColumnHeadersRowSpan = 1;
                    }

                    // width
                    if (parent.RowHeadersVisible)
                    {
                        // The top-left corner takes the whole row-header width and the full header
                        // height, then skips the column sums entirely.
                        if (firstColumnIndex == -1)
                        {
                            boundRectangle.X = 0;
                            boundRectangle.Y = -1;
                            boundRectangle.Width = parent.RowHeadersWidth - 1;
                            boundRectangle.Height = parent.ColumnHeadersHeight;
                            return;
                        }
                        else
                        {
                            boundRectangle.X = parent.RowHeadersWidth - 1;
                        }
                    }
                    else
                    {
                        boundRectangle.X = 0;
                    }

                    boundRectangle.Width = 0;

                    // height                    
                    int rowHeight = parent.ColumnHeadersHeight / parent.ColumnHeadersRowSpan;
                    // Example: a header height of 72 over 3 sub-rows gives 24 px per row. A
                    // renderer on sub-row 1 that spans 2 sub-rows gets Height 48 and Y = 24 - 1 =
                    // 23. The -1 lets it overlap the border above.
                    boundRectangle.Height = (lastRowIndex - firstRowIndex + 1) * rowHeight;
                    boundRectangle.Y = firstRowIndex * rowHeight - 1;

                    // Clamps the last column to the grid's size, as body renderers do. When there
                    // are no columns, the width stays 0.
                    int lastColIndex = lastColumnIndex;
                    if (parent.Columns.Count <= lastColIndex)
                    {
                        lastColIndex = parent.Columns.Count - 1;
                    }

                    if (lastColIndex < 0)
                    {
                        return;
                    }

                    // the left bound
                    for (int i = 0; i < firstColumnIndex; i++)
                    {
                        boundRectangle.X += parent.Columns[i].Width;
                    }

                    // the rigth bound
                    for (int i = firstColumnIndex; i <= lastColIndex; i++)
                    {
                        boundRectangle.Width += parent.Columns[i].Width;
                    }

                }
                
            }

            protected override Rectangle OffsetScrollbars(Rectangle boundRectangle)
            {
                // Header renderers follow horizontal scrolling only, since the header band stays
                // in place vertically. The top-left corner is never shifted by scrolling.
                if (firstColumnIndex > -1)
                {
                    boundRectangle.Offset(1 - parent.HorizontalScrollingOffset, 1);
                }
                else
                {
                    boundRectangle.Offset(1, 1);
                }
                
                return boundRectangle;
            }

            public override void InvalidateAllCells()
            {
                int lastColIndex = lastColumnIndex;
                if (parent.Columns.Count <= lastColIndex)
                {
                    lastColIndex = parent.Columns.Count - 1;
                }

                if (lastColIndex < 0)
                {
                    return;
                }
                
                // Invalidates each spanned header cell so its CellPainting call recomputes the
                // bounds. A top-left renderer invalidates nothing here.
                if (firstColumnIndex > -1)
                {
                    for (int i = firstColumnIndex; i <= lastColIndex; i++)
                    {
                        parent.InvalidateCell(i, -1);
                    }
                }
            }
        }

        #endregion

        #region Members 

        /// <summary>
        /// Pixel height of one header sub-row, used for minimum header heights and for
        /// AutoResizeCustomHeaders.
        /// </summary>
        private const int DefaultRowHeight = 24;

        /// <summary>
        /// Number of sub-rows the header band is split into. ClearCustomRenderers resets it to 0,
        /// and header bounds computation raises it to 1.
        /// </summary>
        private int numberOfSpannedColumnRows = 1;
        public int ColumnHeadersRowSpan
        {
            get
            {
                return numberOfSpannedColumnRows;
            }

            set
            {
                numberOfSpannedColumnRows = value;
            }
        }

        #region Virtual Mode row headers 

        private TextOverlayRenderer virtualRowHeaderRenderer;
        private bool virtualModeRowHeaders = false;

        /// <summary>
        /// Setting true creates a fresh text renderer for row-header cells and forwards its text
        /// requests to RowHeaderTextNeeded. Setting false only stops its use in CellPainting.
        /// </summary>
        public bool VirtualModeRowHeaders
        {
            get { return virtualModeRowHeaders; }
            set
            {
                virtualModeRowHeaders = value;
                if( virtualModeRowHeaders )
                {
                    virtualRowHeaderRenderer = new TextOverlayRenderer();
                    virtualRowHeaderRenderer.ColumnHeaderTextNeeded += new EventHandler<CellTextNeededEventArgs>( virtualRowHeaderRenderer_ColumnHeaderTextNeeded );
                }
            }
        }


        /// <summary>
        /// Triggered when a first or latest visible row header need to be calculated
        /// </summary>
        public event EventHandler<CellTextNeededEventArgs> RowHeaderTextNeeded;

        /// <summary>
        /// Subscriber exceptions are written to the log and not rethrown, so a failing handler
        /// leaves Text unchanged and does not break painting or resizing.
        /// </summary>
        protected virtual void OnRowHeaderTextNeeded(CellTextNeededEventArgs e)
        {
            try
            {
                if (RowHeaderTextNeeded != null)
                {
                    RowHeaderTextNeeded(this, e);
                }
            }
            catch( Exception ex )
            {
                Log.WriteException( this, "On row header text needed", ex );
            }
        }

        /// <summary>
        /// Relays the overlay renderer's text request as this grid's RowHeaderTextNeeded event,
        /// with the same arguments.
        /// </summary>
        void virtualRowHeaderRenderer_ColumnHeaderTextNeeded( object sender, CellTextNeededEventArgs e )
        {
            OnRowHeaderTextNeeded( e );
        }

        #endregion

        #region default renderers


        private CellRendererCollection cellRendererCollection;
        private ColumnHeaderCellRendererCollection columnHeaderCellRendererCollection;
        private CustomGridView.ColumnHeaderCellRenderer topLeftHeaderCellRenderer;

        /// <summary>
        /// ClearCustomRenderers must run first, because the event handlers attached below use the
        /// renderer collections it creates.
        /// </summary>
        public CustomGridView()
        {
            ClearCustomRenderers();
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            RowHeadersVisible = false;

            // The alternating row colour depends on the GUI style reported by Utility.
            if (Utility.IsVistaGui)
            {
                AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(224, 245, 254);
            }
            else
            {
                AlternatingRowsDefaultCellStyle.BackColor = Color.LightGray;
                AlternatingRowsDefaultCellStyle.ForeColor = Color.Black;
            }

            // Puts the hover cell at int.MaxValue, so no real cell matches until the mouse enters
            // one.
            ClearHoverCell();

            AttachHandlers();

            // Double buffering limits flicker from the second drawing pass in Paint, and
            // ResizeRedraw repaints the whole control on every resize.
            this.DoubleBuffered = true;

            this.ResizeRedraw = true;
        }

        /// <summary>
        /// Hooks size changes for minimum-size rules, the two painting passes, and mouse tracking
        /// for hover state.
        /// </summary>
        private void AttachHandlers()
        {
            ColumnWidthChanged += new DataGridViewColumnEventHandler(CustomGridView_ColumnWidthChanged);
            ColumnHeadersHeightChanged += new EventHandler(CustomGridView_ColumnHeadersHeightChanged);
            RowHeadersWidthChanged += new EventHandler(CustomGridView_RowHeadersWidthChanged);

            this.CellPainting += new DataGridViewCellPaintingEventHandler(CustomGridView_CellPainting);
            Paint += new PaintEventHandler(CustomGridView_Paint);

            CellMouseEnter += new DataGridViewCellEventHandler(CustomGridView_CellMouseEnter);
            CellMouseLeave += new DataGridViewCellEventHandler(CustomGridView_CellMouseLeave);

            CellMouseDown += new DataGridViewCellMouseEventHandler(CustomGridView_CellMouseDown);
            CellMouseUp += new DataGridViewCellMouseEventHandler(CustomGridView_CellMouseUp);
        }

        /// <summary>
        /// Removes the same handlers that AttachHandlers added, plus the forwarding from the
        /// current virtual row-header renderer if one exists.
        /// </summary>
        private void DetachHandlers()
        {
            ColumnWidthChanged -= new DataGridViewColumnEventHandler(CustomGridView_ColumnWidthChanged);
            ColumnHeadersHeightChanged -= new EventHandler(CustomGridView_ColumnHeadersHeightChanged);
            RowHeadersWidthChanged -= new EventHandler(CustomGridView_RowHeadersWidthChanged);

            this.CellPainting -= new DataGridViewCellPaintingEventHandler(CustomGridView_CellPainting);
            Paint -= new PaintEventHandler(CustomGridView_Paint);

            CellMouseEnter -= new DataGridViewCellEventHandler(CustomGridView_CellMouseEnter);
            CellMouseLeave -= new DataGridViewCellEventHandler(CustomGridView_CellMouseLeave);

            CellMouseDown -= new DataGridViewCellMouseEventHandler(CustomGridView_CellMouseDown);
            CellMouseUp -= new DataGridViewCellMouseEventHandler(CustomGridView_CellMouseUp);

            if (virtualRowHeaderRenderer != null)
            {
                virtualRowHeaderRenderer.ColumnHeaderTextNeeded -= new EventHandler<CellTextNeededEventArgs>( virtualRowHeaderRenderer_ColumnHeaderTextNeeded );
            }
        }

        private void CustomGridView_RowHeadersWidthChanged(object sender, EventArgs e)
        {
            if (VirtualModeRowHeaders)
            {
                // Runs only in virtual row-header mode with at least one row. The wanted width is
                // the largest of the current width, 110% of the top-left renderer's minimum, and
                // the first and last row header texts plus 25 px.
                int row = RowCount;
                if( row > 0 )
                {
                    int maxWidth = RowHeadersWidth;

                    if (topLeftHeaderCellRenderer != null)
                    {
                        // The 1.1 factor adds 10% headroom: a minimum of 60 asks for 66.
                        int topLeftMinWidth = (int)(topLeftHeaderCellRenderer.GetMinWidth() * 1.1);

                        if (maxWidth < topLeftMinWidth)
                        {
                            maxWidth = topLeftMinWidth;
                        }

                    }
                    // first row
                    CellTextNeededEventArgs ev = new CellTextNeededEventArgs( 0, -1 );
                    OnRowHeaderTextNeeded( ev );
                    if( ev.Text != null )
                    {
                        // Only the first and last rows are measured. For example, a last-row text
                        // measuring 60 px needs 85 px, which widens a 41 px header.
                        int textWidth = Utility.MeasureDisplayStringWidth( ev.Text, Font ) + 25;
                        if( maxWidth < textWidth )
                        {
                            maxWidth = textWidth;
                        }
                    }
                    // last row
                    ev = new CellTextNeededEventArgs( (row - 1), -1 );
                    OnRowHeaderTextNeeded( ev );
                    if( ev.Text != null )
                    {
                        int textWidth = Utility.MeasureDisplayStringWidth( ev.Text, Font ) + 25;
                        if( maxWidth < textWidth )
                        {
                            maxWidth = textWidth;
                        }
                    }
                    // resize width if needed
                    if (RowHeadersWidth < maxWidth)
                    {
                        // Setting the width raises this event again. On that second pass the
                        // measured width is not larger, so the handler does not loop.
                        RowHeadersWidth = maxWidth;
                    }
                }
            }

    
        }

        void CustomGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {

            // The cell collection always returns 0 here, so only header renderers set a column's
            // minimum. Setting Width below raises this event again, which then finds nothing to
            // change.
            int columnMinWidth = columnHeaderCellRendererCollection.GetMinWidth(e.Column.Index);

            int cellMinWidth = cellRendererCollection.GetMinWidth(e.Column.Index);

            int minWidth = columnMinWidth > cellMinWidth ? columnMinWidth : cellMinWidth;

            if (e.Column.Width < minWidth)
            {
                e.Column.Width = minWidth;
            }
        }

        void CustomGridView_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Leaves the hovered cell unchanged and repaints its renderer so it shows the released
            // state.
            hoverCellMouseDown = false;
            InvalidateHoverCells();
        }

        void CustomGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            hoverCellMouseDown = true;
            InvalidateHoverCells();
        }

        void CustomGridView_ColumnHeadersHeightChanged(object sender, EventArgs e)
        {
            // Keeps the header at least ColumnHeadersRowSpan × 24 px high. When it is tall enough,
            // it adds 1 px at a time, since each change raises this event again, until the height
            // divides evenly by the row span. For example, with span 3, a height of 80 becomes 81.
            if (ColumnHeadersHeight < (ColumnHeadersRowSpan * DefaultRowHeight))
            {
                ColumnHeadersHeight = (ColumnHeadersRowSpan * DefaultRowHeight);
            }
            else
            {
                if (ColumnHeadersRowSpan > 0)
                {
                    // The span > 0 check protects the modulo from division by zero after
                    // ClearCustomRenderers has set the span to 0.
                    if ((ColumnHeadersHeight % ColumnHeadersRowSpan) > 0)
                    {
                        ColumnHeadersHeight += 1;
                    }
                }
            }
        }

        void ClearHoverCell()
        {
            // int.MaxValue fails the RowCount and ColumnCount checks in InvalidateHoverCells and
            // lies outside every renderer range.
            hoverCellRow = int.MaxValue;
            hoverCellCol = int.MaxValue;
        }

        void CustomGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // The old renderer is invalidated before the hover cell is cleared, so it repaints in
            // the normal state.
            InvalidateHoverCells();
            hoverCellMouseDown = false;
            ClearHoverCell();
        }

        int hoverCellRow = 0;
        int hoverCellCol = 0;

        bool hoverCellMouseDown = false;

        void CustomGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // A row of -1 means a header cell. Hover state is then looked up in the header
            // collection.
            hoverCellCol = e.ColumnIndex;
            hoverCellRow = e.RowIndex;

            InvalidateHoverCells();
        }

        private void InvalidateHoverCells()
        {
            // The sentinel from ClearHoverCell is skipped here. Header cells invalidate every
            // header renderer in the column, while body cells invalidate the one renderer covering
            // the cell.
            if (hoverCellRow < RowCount && hoverCellCol < ColumnCount)
            {
                if (hoverCellRow == -1)
                {
                    columnHeaderCellRendererCollection.InvalidateCells(hoverCellCol);
                }
                else
                {
                    cellRendererCollection.InvalidateCells(hoverCellCol, hoverCellRow);
                }
            }
        }

        private CellState GetCellState(CustomGridView.CellRenderer cr)
        {
            // A renderer is hovered when its range contains the hovered cell, so every cell of a
            // span shares one state.
            if (cr.ContainsCell(hoverCellRow, hoverCellCol))
            {
                return hoverCellMouseDown ? CellState.MouseDown : CellState.MouseHover;
            }
            else
            {
                return CellState.Normal;
            }
        }

        private CellState GetCellState(int row, int col)
        {
            // Single-cell form: the state applies only when row and column both match the hovered
            // cell exactly.
            if (row == hoverCellRow && col == hoverCellCol)
            {
                return hoverCellMouseDown ? CellState.MouseDown : CellState.MouseHover;
            }
            else
            {
                return CellState.Normal;
            }
        }

        void CustomGridView_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // The clip area handed to renderers is one pixel smaller at the right and bottom,
                // and also smaller by the vertical scroll bar's width when it is shown.
                Rectangle clipRect = e.ClipRectangle;
                // remove one pixel at the lower right corner, to draw grid borders
                clipRect.Height -= 1;
                clipRect.Width -= 1;
                if (VerticalScrollBar.Visible)
                {
                    clipRect.Width -= VerticalScrollBar.Width;
                }

                // GetAllDirtyRenderers is lazy, and Render clears Dirty right away. So a renderer
                // stored under several cell keys is drawn only once. Body spans are drawn first
                // and header spans after, so headers cover body spans where they overlap.
                foreach (CellRenderer cr in cellRendererCollection.GetAllDirtyRenderers())
                {
                    cr.Render(e, new CellInfo(cr.FirstRowIndex, cr.FirstColumnIndex, GetCellState(cr), Rectangle.Empty, clipRect));
                }
                foreach (CellRenderer cr in columnHeaderCellRendererCollection.GetAllDirtyRenderers())
                {
                    cr.Render(e, new CellInfo(cr.FirstRowIndex, cr.FirstColumnIndex, GetCellState(cr), Rectangle.Empty, clipRect));
                }

                // The top-left renderer is drawn on every Paint, dirty or not. Resetting
                // invalidatedSomething lets the next CellPainting pass recompute its bounds.
                if (RowHeadersVisible)
                {
                    if (topLeftHeaderCellRenderer != null)
                    {
                        topLeftHeaderCellRenderer.Render(e, new CellInfo(0, -1, GetCellState(topLeftHeaderCellRenderer), Rectangle.Empty, clipRect));
                        invalidatedSomething = false;

                    }
                }
            }
            catch( Exception ex )
            {
                Log.WriteException( this, "OPAAA", ex );
            }
        }

        bool invalidatedSomething = false;

        void CustomGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                // Only the first CellPainting call after a Paint that drew the top-left corner
                // recalculates that corner.
                if (!invalidatedSomething)
                {

                    invalidatedSomething = true;
                    if (RowHeadersVisible)
                    {
                        if (topLeftHeaderCellRenderer != null)
                        {
                            topLeftHeaderCellRenderer.CalculateBounds();
                        }
                    }
                }

                // Body cells whose covering renderer is found have base painting suppressed, since
                // Paint draws the whole span afterwards.
                if (e.RowIndex > -1)
                {
                    if (cellRendererCollection.TryToCalculateBounds(e))
                    {
                        e.Handled = true;
                    }

                    // In virtual mode the row-header cell of each body row is drawn by the text
                    // overlay renderer, not by the base grid.
                    if (VirtualModeRowHeaders && e.ColumnIndex == -1)
                    {
                        virtualRowHeaderRenderer.Render(e, Font);
                        e.Handled = true;
                    }
                }
                else
                {
                    // Header cells, including the top-left cell, go to the header collection. The
                    // top-left renderer is never stored there, so the base grid still paints that
                    // cell.
                    if (columnHeaderCellRendererCollection.TryToInvalidateRenderer(e))
                    {
                        e.Handled = true;
                    }
                }
            }
            catch(Exception ex)
            {
                Log.WriteException( this, "OPALA", ex );
            }
        }
        
        public void SetCellRenderer(int rowIndex, int columnIndex, int rowSpan, int columnSpan, ICustomRenderer renderer)
        {
            // Registers the renderer under every cell it spans. The body collection uses
            // Dictionary.Add, so a span that overlaps an existing one throws ArgumentException
            // after its earlier cells have already been registered.
            cellRendererCollection.Add(new CellRenderer(this, rowIndex, columnIndex, rowSpan, columnSpan, renderer));
        }
        
        public void SetColumnHeaderCellRenderer(int rowIndex, int columnIndex, int rowSpan, int columnSpan, ICustomRenderer renderer)
        {
            // A column index of -1 replaces the single top-left renderer. Every other index is
            // added to the header collection, where overlapping spans are allowed.
            if (columnIndex > -1)
            {
                columnHeaderCellRendererCollection.Add(new ColumnHeaderCellRenderer(this, rowIndex, columnIndex, rowSpan, columnSpan, renderer));
            }
            else
            {
                topLeftHeaderCellRenderer = new ColumnHeaderCellRenderer(this, rowIndex, columnIndex, rowSpan, columnSpan, renderer);
            }
        }

        #endregion

        #endregion

        public void AutoResizeCustomHeaders()
        {
            // Sets the header height to 24 px per sub-row. The height-changed handler then checks
            // the result.
            if ( numberOfSpannedColumnRows > 0 )
            {
                ColumnHeadersHeight = DefaultRowHeight * numberOfSpannedColumnRows;
            }

        }


        public void ClearCustomRenderers()
        {
            // Drops all body and header renderers and resets the header row span to 0. The
            // top-left renderer is kept.
            cellRendererCollection = new CellRendererCollection();
            columnHeaderCellRendererCollection = new ColumnHeaderCellRendererCollection(this);
            numberOfSpannedColumnRows = 0;
        }

        #region hover

        private Timer hoverTimer;

        private void DisableHoverTimer()
        {
            if (hoverTimer != null)
            {
                hoverTimer.Enabled = false;
            }
        }

        private void WaitForHover(DataGridViewCellEventArgs e)
        {
            if (hoverTimer == null)
            {
                hoverTimer = new Timer();
                // The timer is created on first use. Each entry into a new cell restarts it for
                // the new cell, so Hover fires only after 500 ms on the same cell.
                hoverTimer.Interval = 500;
                hoverTimer.Tick += new EventHandler(hoverTimer_Tick);
            }
            DisableHoverTimer();

            potentialHoverRow = e.RowIndex;
            potentialHoverCol = e.ColumnIndex;
            hoverTimer.Enabled = true;

        }

        void hoverTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first makes Hover fire once per wait. The cell is recorded so
            // that re-entering it does not start another wait.
            DisableHoverTimer();
            hoverRow = potentialHoverRow;
            hoverCol = potentialHoverCol;
            OnHover(potentialHoverCol, potentialHoverRow);
        }

        int hoverRow = -1;
        int hoverCol = -1;
        int potentialHoverRow = -1;
        int potentialHoverCol = -1;

        #region events

        public event EventHandler<DataGridViewCellEventArgs> Hover;

        protected virtual void OnHover(int col, int row)
        {
            // Passes the column first and the row second, matching the DataGridViewCellEventArgs
            // constructor.
            EventHelper.Invoke(this, Hover, new DataGridViewCellEventArgs(col, row));
        }

        #endregion


        protected override void OnLeave(EventArgs e)
        {
            DisableHoverTimer();
            base.OnLeave(e);
        }

        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            // The wait starts only when the entered cell differs from the last one that raised
            // Hover. The base call raises CellMouseEnter, which updates the paint hover state.
            if (e.RowIndex != hoverRow || e.ColumnIndex != hoverCol)
            {
                DisableHoverTimer();
                WaitForHover(e);
            }
            base.OnCellMouseEnter(e);            
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposes the timer, empties and releases both collections, and detaches handlers
            // before the base disposal.
            if (hoverTimer != null)
            {
                hoverTimer.Dispose();
            }

            if (cellRendererCollection != null)
            {
                cellRendererCollection.Clear();
                cellRendererCollection = null;
            }

            if (columnHeaderCellRendererCollection != null)
            {
                columnHeaderCellRendererCollection.Clear();
                columnHeaderCellRendererCollection = null;
            }

            DetachHandlers();

            base.Dispose(disposing);
        }

        #region cell renderer collection

        class CellRendererCollection
        {
            /// <summary>
            /// Maps each covered cell's key to its renderer, so a span of r rows and c columns is
            /// stored r × c times.
            /// </summary>
            protected Dictionary<string, CellRenderer> rendererList = new Dictionary<string, CellRenderer>();
            public void Add(CellRenderer r)
            {
                
                for (int columnIndex = r.FirstColumnIndex; columnIndex <= r.LastColumnIndex; columnIndex++)
                {
                    for (int rowIndex = r.FirstRowIndex; rowIndex <= r.LastRowIndex; rowIndex++)
                    {
                        string key = GetDefaultKey(rowIndex, columnIndex);
                        // Dictionary.Add throws ArgumentException on a key already present, so a
                        // body cell can belong to only one renderer.
                        rendererList.Add( key, r );
                    }
                }
            }

            private string GetDefaultKey(int rowIndex, int columnIndex)
            {
                // The key has the form "R3C4". The R and C markers keep row 1, column 23 apart
                // from row 12, column 3.
                return "R" + rowIndex.ToString() + "C" + columnIndex.ToString();
            }

            public CellRenderer GetRendererAt(int rowIndex, int columnIndex)
            {
                string key = GetDefaultKey(rowIndex, columnIndex);
                CellRenderer cr = null;
                if (rendererList.TryGetValue(key, out cr))
                {
                    return cr;
                }
                return null;
            }

            public IEnumerable<CellRenderer> GetAllDirtyRenderers()
            {
                // A renderer under several keys is yielded once per key while it stays dirty. In
                // Paint, Render clears the flag, so later keys skip it.
                foreach (var kvp in rendererList)
                {
                    if (kvp.Value.Dirty)
                    {
                        yield return kvp.Value;
                    }
                }
            }

            public virtual bool TryToCalculateBounds(DataGridViewCellPaintingEventArgs e)
            {

                // Returns false for uncovered cells so the base grid paints them. Otherwise it
                // computes the renderer's bounds, which happens only once per cycle.
                CellRenderer cr = GetRendererAt(e.RowIndex, e.ColumnIndex);
                if (cr == null)
                {
                    return false;
                }

                cr.CalculateBounds();
                return true;
            }

            public void InvalidateCells(int hoverCellCol, int hoverCellRow)
            {
                // Parameters arrive as column and row, but the lookup key takes row first.
                CellRenderer cr = GetRendererAt(hoverCellRow, hoverCellCol);
                if (cr == null)
                {
                    return;
                }

                cr.InvalidateAllCells();

            }

            public int GetMinWidth(int colIndex)
            {
                // Body renderers put no minimum on column widths.
                return 0;
            }

            public void Clear()
            {
                rendererList.Clear();
            }
        }

        #endregion

        #region column header renderer collection

        class ColumnHeaderCellRendererCollection
        {
            /// <summary>
            /// Maps each header column to every header renderer spanning it. Unlike the body
            /// collection, a column may hold several renderers, for example one for each sub-row.
            /// </summary>
            protected Dictionary<int, List<CellRenderer>> rendererList = new Dictionary<int, List<CellRenderer>>();
            protected CustomGridView parent;

            public ColumnHeaderCellRendererCollection(CustomGridView parent)
            {
                this.parent = parent;
            }


            public void Add(CellRenderer r)
            {
                // The renderer is appended to the list of each column it spans, and a list is
                // created the first time a column is seen.
                for (int columnIndex = r.FirstColumnIndex; columnIndex <= r.LastColumnIndex; columnIndex++)
                {
                    List<CellRenderer> r1;
                    if (!rendererList.TryGetValue(columnIndex, out r1))
                    {
                        r1 = new List<CellRenderer>();
                        rendererList.Add(columnIndex, r1);
                    }

                    r1.Add(r);

                }
            }

            public List<CellRenderer> GetRenderersAt(int columnIndex)
            {
                List<CellRenderer> rf = null;
                if (rendererList.TryGetValue(columnIndex, out rf))
                {
                    return rf;
                }
                return null;
            }

            public virtual bool TryToInvalidateRenderer(DataGridViewCellPaintingEventArgs e)
            {

                // Computes bounds for every renderer in the column. It returns true whenever the
                // column has any, so base painting is then suppressed for the whole header cell.
                List<CellRenderer> r = GetRenderersAt(e.ColumnIndex);
                if (r == null)
                {
                    return false;
                }

                foreach (CellRenderer cr in r)
                {
                    cr.CalculateBounds();
                }
                return true;
            }

            public IEnumerable<CellRenderer> GetAllDirtyRenderers()
            {
                // Multi-column renderers appear in several lists. In Paint, Render clears Dirty on
                // the first visit, so each one is drawn once.
                foreach (var kvp in rendererList)
                {
                    foreach (CellRenderer cr in kvp.Value)
                    {
                        if (cr.Dirty)
                        {
                            yield return cr;
                        }
                    }
                }
            }

            public void InvalidateCells(int hoverCellCol)
            {
                // Repaints every header renderer in the hovered column, because header hover is
                // tracked by column.
                List<CellRenderer> r = GetRenderersAt(hoverCellCol);
                if (r == null)
                {
                    return;
                }

                foreach (CellRenderer cr in r)
                {
                    cr.InvalidateAllCells();
                }
            }

            public int GetMinWidth(int colIndex)
            {
                List<CellRenderer> r = GetRenderersAt(colIndex);
                if (r == null)
                {
                    return 0;
                }

                int maxSize = 0;

                // The column's minimum is the largest per-column share among the renderers
                // covering it. For example, shares of 40 and 55 give 55.
                foreach (CellRenderer cr in r)
                {
                    if (cr.GetMinWidth() > maxSize)
                    {
                        maxSize = cr.GetMinWidth();
                    }
                }

                return maxSize;

            }

            public void Clear()
            {
                rendererList.Clear();
            }
        }

        #endregion


    }

    /// <summary>
    /// Renderer that fills its block with the application workspace colour, which hides the cells
    /// underneath.
    /// </summary>
    public class EmptyRenderer : ICustomRenderer
    {
        #region ICustomRenderer Members

        public void Render(Graphics g, CellInfo cellInfo)
        {
            Rectangle bounds = cellInfo.CellBounds;
            // Inflating by 2 px on each side makes the fill cover the block's border lines. A
            // 100×44 block is filled as 104×48.
            bounds.Inflate(2, 2);
            g.FillRectangle(SystemBrushes.AppWorkspace, bounds);
        }

        public int GetMinCellWidth(int rowIndex, int colIndex)
        {
            // A fixed minimum of 2 px is split across the spanned columns. Over two or more
            // columns it rounds to 1 or 0, and 0 adds no constraint.
            return 2;
        }

        #endregion
    }
}
