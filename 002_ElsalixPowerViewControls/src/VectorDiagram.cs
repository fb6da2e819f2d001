/*
 * Draws a polar vector diagram: concentric grid rings labelled with each axis maximum, an arrow
 * from the center for every vector of every axis, each vector's text label, and optionally a
 * name/value table below. Each Axis holds vectors and keeps a parallel list of ScaledVector
 * entries that cache the arrow tip and label position; adding a vector can raise the axis maximum
 * to a rounded value. PrintToGraphics runs one drawing pass: it reserves room for the axis text
 * and the table, draws the grid, rescales every vector to the ring radius, moves labels apart,
 * then draws the arrows and, if asked, the table. OnPaint calls it with the control's size.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Owner-drawn WinForms control; Axes and VectorTable hold the data it renders.
    /// </summary>
    public class VectorDiagram : Control
    {
        #region Bachelor code

        /// <summary>
        /// Immutable name/value pair; DrawTable draws the Name in bold followed by the Value.
        /// </summary>
        public class TableCell
        {
            private readonly string _name;
            private readonly string _value;
            /// <summary>
            /// One shared instance with both strings empty, returned by Empty.
            /// </summary>
            private static TableCell _empty = new TableCell(String.Empty, String.Empty);

           public static TableCell Empty {
                get { return _empty; }
            }

            public string Name {
                get { return _name; }
            }

            public string Value {
                get { return _value; }
            }

            public TableCell(string name, string value)
            {
                _name = name;
                _value = value;
            }
        }

        /// <summary>
        /// One row of cells; a row may have fewer cells than other rows.
        /// </summary>
        public class TableRow : Collection<TableCell>
        {
        }


        public class Table : Collection<TableRow>
        {
            public int NumberOrRows {
                get { return Count; }
            }

            /// <summary>
            /// Returns the width of the widest row, so ragged rows are allowed, and 0 for an empty
            /// table. Example: rows of 2, 3 and 1 cells give 3.
            /// </summary>
            public int NumberOfCols {
                get { 
                    int result = 0;
                    foreach (TableRow tableRow in this)
                    {
                        if (tableRow.Count > result)
                            result = tableRow.Count;
                    }
                    return result;
                }
            }
        }

        private readonly Table _table = new Table();

        #endregion

        #region Public members

        public Table VectorTable
        {
            get {
                return _table;
            }
        }

        /// <summary>
        /// Created in the constructor with this control as parent, so each axis added later is
        /// linked to this diagram.
        /// </summary>
        private readonly Axis.AxisCollection _axes;
        
        /// <summary>
        /// Gets the collection of axes.
        /// </summary>
        public Collection<Axis> Axes
        {
            get { return _axes; }
        }

        /// <summary>
        /// Named collection of display vectors that share one scale; the overrides below keep
        /// ScaledVectors index-aligned with the base collection.
        /// </summary>
        public class Axis : Collection<IDisplayVector>
        {
            /// <summary>
            /// Set and cleared by AxisCollection as the axis is added, replaced, removed or
            /// cleared.
            /// </summary>
            private VectorDiagram _parent;
            private double _min;
            /// <summary>
            /// Starts at Double.MinValue so the first positive magnitude always raises it; until
            /// then Max reports 1.
            /// </summary>
            private double _max = Double.MinValue;
            protected readonly List<ScaledVector> _scaledVectorsList = new List<ScaledVector>();

            /// <summary>
            /// Stamps each axis with the owning diagram when it is inserted or set, and clears that
            /// link when it is removed or the collection is cleared.
            /// </summary>
            public class AxisCollection : Collection<Axis>
            {
                private VectorDiagram _parent;
                /// <summary>
                /// Constructor
                /// </summary>
                public AxisCollection(VectorDiagram parent)
                {
                    _parent = parent;
                }
                
                protected override void InsertItem(int index, Axis item)
                {
                    item._parent = _parent;
                    base.InsertItem(index, item);
                }

                protected override void RemoveItem(int index)
                {
                    this[index]._parent = null;
                    base.RemoveItem(index);
                }

                protected override void ClearItems()
                {
                    // Links are cleared before base.ClearItems empties the list, while the axes
                    // can still be enumerated.
                    foreach (Axis axis in this)
                    {
                        axis._parent = null;
                    }
                    base.ClearItems();
                }

                protected override void SetItem(int index, Axis item)
                {
                    item._parent = _parent;
                    base.SetItem(index, item);
                }
            }

            /// <summary>
            /// Per-vector drawing state: the arrow tip and the top-left corner of the label, both
            /// in page coordinates and both recomputed by Rescale on every drawing pass.
            /// </summary>
            public class ScaledVector
            {
                private readonly IDisplayVector _displayVector;
                public IDisplayVector DisplayVector
                {
                    get { return _displayVector; }
                }

                private PointF _textPosition;
                public PointF TextPosition
                {
                    get { return _textPosition; }
                    set { _textPosition = value; }
                }

                /// <summary>
                /// Get text rectangle
                /// </summary>
                /// <param name="g"></param>
                /// <returns></returns>
                public RectangleF GetTextRectangle(Graphics g)
                {
                    SizeF textSize;
                    using (Font font = new Font(_displayVector.FontFamily, _displayVector.FontEmSize, _displayVector.FontStyle))
                    {
                        textSize = g.MeasureString(_displayVector.Text, font);
                    }

                    return new RectangleF(_textPosition, textSize);
                }

                private PointF _scaledPosition;
                public PointF ScaledPosition
                {
                    get { return _scaledPosition; }
                    set { _scaledPosition = value; }
                }

                public ScaledVector(IDisplayVector vector)
                {
                    _displayVector = vector;
                }

                /// <summary>
                /// Two labels overlap when their measured rectangles intersect.
                /// </summary>
                internal bool IsTextOverlapped(Graphics g, ScaledVector other)
                {
                    return this.GetTextRectangle(g).IntersectsWith(other.GetTextRectangle(g));
                }

                /// <summary>
                /// Moves this label two pixels further from the horizontal axis: up (smaller Y)
                /// when the imaginary part is positive, down otherwise.
                /// </summary>
                internal void IncreaseTextYOffset(Graphics g, float onePixel)
                {
                    if (DisplayVector.Imag > 0)
                        _textPosition.Y -= 2 * onePixel;
                    else
                        _textPosition.Y += 2 * onePixel;
                }

                /// <summary>
                /// Places the label at the arrow tip on the side away from the center. Example with
                /// onePixel 1, tip (150,40), center (100,100) and text 30x12: X is right of center,
                /// so X becomes 151; Y is above center, so Y becomes 40 - 13 = 27.
                /// </summary>
                internal void MoveTextToDefaultPosition(Graphics g, PointF center)
                {
                    float onePixel = Common.Utility.Get1PixelWidth(g.PageUnit);
                    // Only the size is used, so measuring before TextPosition is reset does not
                    // matter.
                    SizeF textSize = GetTextRectangle(g).Size;
                    this.TextPosition = this.ScaledPosition;
                    if (this.ScaledPosition.X - center.X > 0)
                        _textPosition.X += onePixel;
                    else
                        _textPosition.X -= (textSize.Width + 1) * onePixel;

                    if (this.ScaledPosition.Y - center.Y > 0)
                        _textPosition.Y += onePixel;
                    else
                        _textPosition.Y -= (textSize.Height + 1) * onePixel;
                }

                /// <summary>
                /// Maps the complex value to page coordinates with real to the right and imaginary
                /// upward, hence the minus on Y. Example: center (100,100), scale 10, vector 3+4j
                /// gives tip (130,60). The label is then reset to its default side.
                /// </summary>
                internal void Rescale(Graphics g, PointF center, double scale)
                {
                    this.ScaledPosition = new PointF(center.X + (float)(this.DisplayVector.Real * scale),
                        center.Y - (float)(this.DisplayVector.Imag * scale));
                    MoveTextToDefaultPosition(g, center);
                }
            }

            public List<ScaledVector> ScaledVectors
            {
                get { return _scaledVectorsList; }
            }

            /// <summary>
            /// Gets or sets the min value.
            /// </summary>
            public double Min
            {
                get { return _min; }
                set { _min = value; }
            }


            /// <summary>
            /// Gets or sets the max value. Returns 1 if the max value is not positive.
            /// </summary>
            public double Max
            {
                // Reports 1 when no positive magnitude was added or a non-positive value was set,
                // which keeps radius / Max in GetScaledVectors finite.
                get
                {
                    if (_max <= 0)
                        return 1;
                    else
                        return _max;
                }
                // A value set here is replaced later only if a vector brings a larger rounded
                // magnitude.
                set
                {
                    _max = value;
                }
            } 
            /// <summary>
            /// Gets or sets the text format.
            /// </summary>
            public string TextFormat
            {
                get { return _textFormat; }
                set { _textFormat = value; }
            }

            /// <summary>
            /// Numeric format used both to draw the ring labels and to measure the room they need.
            /// </summary>
            private string _textFormat = "0.0";

            /// <summary>
            /// Update axis maximum based on vector absoluute value
            /// </summary>
            /// <param name="vectorAbsValue"></param>
            protected void UpdateAxisMax(double vectorAbsValue)
            {
                // Zero and negative magnitudes are ignored, because Log10 of them is not finite.
                if (vectorAbsValue <= 0)
                {
                    return;
                }
                // Rounds the magnitude up to the next step of its leading digit. Example: 347
                // gives digits 100 and round (3+1)*100 = 400; 0.052 gives digits 0.01 and round
                // 0.06. An exact 300 still becomes 400.
                double digits = Math.Pow(10, Math.Floor(Math.Log10(vectorAbsValue)));
                double round = (Math.Floor(vectorAbsValue / digits) + 1) * digits;
                // The maximum only ever grows; removing or clearing vectors does not lower it.
                if (round > _max)
                    _max = round;
            }

            /// <summary>
            /// The ScaledVector is inserted at the same index before the base insert, so both lists
            /// stay aligned.
            /// </summary>
            protected override void InsertItem(int index, IDisplayVector item)
            {
                UpdateAxisMax(item.Abs);
                _scaledVectorsList.Insert(index, new ScaledVector(item));
                base.InsertItem(index, item);
            }

            protected override void RemoveItem(int index)
            {
                _scaledVectorsList.RemoveAt(index);
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, IDisplayVector item)
            {
                UpdateAxisMax(item.Abs);
                // A replaced vector gets a fresh ScaledVector, and the maximum can grow for the
                // new magnitude.
                _scaledVectorsList[index] = new ScaledVector(item);
                base.SetItem(index, item);
            }

            protected override void ClearItems()
            {
                _scaledVectorsList.Clear();
                base.ClearItems();
            }

            private readonly string _name;
            /// <summary>
            /// Gets the name of the axis.
            /// </summary>
            public string Name
            {
                get { return _name; }
            }

            public Axis(string name)
            {
                _name = name;
            }
        }
        #endregion

        #region Private members

        private Color _minorGridlinesColor = Color.LightGray;
        private Color _majorGridlinesColor = Color.DarkGray;
        private Color _axisTextColor = Color.DarkGray;
        private bool _mustRecalculate = true;

        public VectorDiagram()
        {
            _axes = new Axis.AxisCollection(this);
            // Uses owner painting with double buffering; ResizeRedraw repaints the whole diagram
            // on resize, because the ring radius depends on the size.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Pen color for the three inner rings and the two cross lines through the center.
        /// </summary>
        [Description("Sets the minor grid lines and small text lables"),
        Category("Appearance")]
        public Color MinorGridlinesColor {
            get {
                return _minorGridlinesColor;
            }
            set {
                _minorGridlinesColor = value;
            }
        }

        /// <summary>
        /// During drawing, this color is used only for the outer ring.
        /// </summary>
        [Description("Color used to draw major grid lines and vectors"),
        Category("Appearance"),
        DefaultValue(typeof(Color), "DarkGray")]
        public Color MajorGridlinesColor {
            get {
                return _majorGridlinesColor;
            }
            set {
                _majorGridlinesColor = value;
            }
        }

        /// <summary>
        /// Brush color for the axis maximum labels drawn by DrawChartGrid.
        /// </summary>
        [Description("Sets the axis text colors"),
        Category("Appearance"),
        DefaultValue(typeof(Color), "DarkGray")]
        public Color AxisTextColor {
            get {
                return _axisTextColor;
            }
            set {
                _axisTextColor = value;
            }
        }

        protected bool MustRecalculate
        {
            get {
                return _mustRecalculate;
            }
        }

        /// <summary>
        /// Sets the recalculation flag on every invalidation, before the base raises the event.
        /// </summary>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            _mustRecalculate = true;
            base.OnInvalidated(e);
        }

        /// <summary>
        /// Square bounding box of a circle with this center and radius, as DrawEllipse expects.
        /// </summary>
        private RectangleF GetBoundRect(PointF center, float radius)
    {
        return new RectangleF(center.X - radius, center.Y - radius, 2 * radius, 2 * radius);
    }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle boundRect = new Rectangle(new Point(0, 0), this.Size);
            // Table drawing is off for on-screen painting.
            PrintToGraphics(g, boundRect, false);
        }

        /// <summary>
        /// Print vector diagram to specific graphics object i.e. print document
        /// </summary>
        /// <param name="g"></param>
        /// <param name="boundRect"></param>
        /// <param name="printTableAlso"></param>
        public virtual void PrintToGraphics(Graphics g, RectangleF boundRect, bool printTableAlso)
        {
            // High-quality smoothing and interpolation are set on the caller's Graphics and stay
            // set after the call.
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            // Factor from Common.Utility for the current page unit; every pixel-sized offset below
            // is multiplied by it.
            float onePixel = Elsalix.PowerView.Common.Utility.Get1PixelWidth(g.PageUnit);

            float tableHeight = 0;
            if (printTableAlso)
            {
                // Each table row is 1.9 times the font size tall, plus 20 pixels of margin in
                // total. Example: font 9, onePixel 1 and 3 rows give 9*1.9*3 + 20 = 71.3; the
                // center then moves up by half of that.
                float rowHeight = this.Font.Size * onePixel * 1.9f;
                tableHeight = rowHeight * VectorTable.Count + 20 * onePixel;
            }
            PointF center = new PointF(boundRect.Left + boundRect.Width / 2, boundRect.Top + (boundRect.Height - tableHeight) / 2);
            //sped to text
            SizeF spedToText = GetSpaceToLeaveForAxisText(g, onePixel);
            // This is the vertical room left after the axis text above and below, the table and a
            // 4-pixel margin; the ring radius becomes half of the smaller of this room and the
            // width room. Example: bound 400x300, text space 30x40, no table, onePixel 1: 216 and
            // 336, so sideRadius = min(168, 108) = 108.
            float radius = boundRect.Height - 2 * spedToText.Height - tableHeight - 4 * onePixel;
            float width = boundRect.Width - 2 * spedToText.Width - 4 * onePixel;
            float sideRadius = width / 2;
            if (sideRadius > radius / 2)
                sideRadius = radius / 2;

            // The grid is drawn before the axis check, so a diagram with no axes still shows empty
            // rings.
            DrawChartGrid(g, ref boundRect, ref center, onePixel, sideRadius);

            // With no axes, the vectors and the table are both skipped.
            if (Axes.Count == 0)
                return;

            List<Axis.ScaledVector> scaledVectors =
                GetScaledVectors(g, ref center, sideRadius);

            // Ensure no overlapping
            EnsureNoOverlap(g, onePixel, scaledVectors);


            // Labels are drawn only after EnsureNoOverlap has moved them.
            DrawVectors(g, center, onePixel, scaledVectors);

            if (printTableAlso)
            {
                //Now draw vector table if any
                DrawTable(g, boundRect, onePixel);
            }
        }

        /// <summary>
        /// Get the rectangle dimensions of the space needed to display text of axis ranges
        /// </summary>
        /// <returns></returns>
        private SizeF GetSpaceToLeaveForAxisText(Graphics g, float onePixel)
        {
            // Returns the width of the widest maximum label and the summed height of one label
            // line per axis plus 2 pixels each, because DrawChartGrid stacks each axis's labels
            // one line apart. It is empty when there are no axes.
            SizeF spaceForText = SizeF.Empty;
            foreach (Axis axis in Axes)
            {
                string maxText = axis.Max.ToString(axis.TextFormat);
                SizeF textSpace = g.MeasureString(maxText, this.Font);
                if (textSpace.Width > spaceForText.Width)
                    spaceForText.Width = textSpace.Width;
                spaceForText.Height += (textSpace.Height + 2 * onePixel); //one pixel for ticks
            }

            return spaceForText;
        }



        private void DrawChartGrid(Graphics g, ref RectangleF boundRect, ref PointF center,
            float onePixel, float radius)
        {
            using (Brush backgroundBrush = new SolidBrush(Color.White))
            {
                g.FillRectangle(backgroundBrush, boundRect);
            }

            // Draw common radius
            using (Pen minorGridlinespen = new Pen(_minorGridlinesColor, onePixel))
            {
                for (int c = 3; c > 0; --c)
                {
                    // Inner rings at 3/4, 2/4 and 1/4 of the radius, truncated to whole units by
                    // the int cast; radius 108 gives 81, 54 and 27.
                    g.DrawEllipse(minorGridlinespen, GetBoundRect(center, (int)(radius * ((double)c / 4.0f))));
                }
                g.DrawLine(minorGridlinespen, center.X, center.Y - radius, center.X, center.Y + radius);
                g.DrawLine(minorGridlinespen, center.X - radius, center.Y, center.X + radius, center.Y);

                // leftPosition walks right along the horizontal line; rightPosition walks up the
                // vertical line, starting one text line above the center and two pixels to its
                // right.
                PointF leftPosition = center;
                PointF rightPosition = center;
                rightPosition.Y -= g.MeasureString("0", this.Font).ToSize().Height;
                rightPosition.X += 2 * onePixel;

                using (Brush axisTextBrush = new SolidBrush(_axisTextColor))
                {
                    foreach (Axis axis in Axes)
                    {
                        PointF tempLeftPosition = leftPosition;
                        PointF tempRightPosition = rightPosition;
                        double max = axis.Max;

                        // Steps across the four quarter-radius ticks but writes text only at c ==
                        // 4, so each axis labels just its maximum at the outer ring, once on each
                        // line.
                        for (int c = 1; c < 5; ++c)
                        {
                            tempLeftPosition.X += radius / 4 + 0.5f * onePixel;
                            tempRightPosition.Y -= radius / 4 + 0.5f * onePixel;

                            if (c % 4 == 0)
                            {
                                double value = max * ((double)c / 4.0f);
                                g.DrawString(value.ToString(axis.TextFormat), this.Font, axisTextBrush, tempLeftPosition);
                                g.DrawString(value.ToString(axis.TextFormat), this.Font, axisTextBrush, tempRightPosition);
                            }
                        }
                        // Each further axis starts one text line higher so the maxima stack
                        // instead of overlapping; the line height is measured from the format
                        // string itself.
                        leftPosition.Y -= g.MeasureString(axis.TextFormat, this.Font).ToSize().Height;
                        rightPosition.Y -= g.MeasureString(axis.TextFormat, this.Font).ToSize().Height;
                    }
                }


            }

            using (Pen majorGridlinesPen = new Pen(_majorGridlinesColor, onePixel))
            {
                // The outer ring is drawn last, on top of the minor grid lines.
                g.DrawEllipse(majorGridlinesPen, GetBoundRect(center, radius));
            }
        }

        /// <summary>
        /// Each axis has its own scale, radius / Max, so its rounded maximum reaches the outer
        /// ring. Example: radius 108 and Max 400 give 0.27; a vector of magnitude 200 ends on the
        /// 2/4 ring. The returned list holds the axes' own ScaledVector objects, updated in place.
        /// </summary>
        private List<Axis.ScaledVector> GetScaledVectors(Graphics g, ref PointF center, float radius)
        {
            List<Axis.ScaledVector> allScaledVectors = new List<Axis.ScaledVector>();
            foreach (Axis axis in Axes)
            {
                double scale = radius / axis.Max;

                foreach (Axis.ScaledVector vector in axis.ScaledVectors)
                {
                    vector.Rescale(g, center, scale);
                    allScaledVectors.Add(vector);
                }
            }
            return allScaledVectors;
        }

        /// <summary>
        /// For each pair i &lt; j, only the later label moves, in 2-pixel steps away from the
        /// horizontal line, until it no longer intersects the earlier one; it stops after 31 moves.
        /// </summary>
        private static void EnsureNoOverlap(Graphics g, float onePixel, List<Axis.ScaledVector> scaledVectors)
        {
            int numberOfVectors = scaledVectors.Count;
            for (int i = 0; i < numberOfVectors; ++i)
            {
                Axis.ScaledVector vector = scaledVectors[i];
                for (int j = i + 1; j < numberOfVectors; ++j)
                {
                    Axis.ScaledVector otherVector = scaledVectors[j];
                    int tryAgainCount = 0;
                    while (vector.IsTextOverlapped(g, otherVector))
                    {
                        otherVector.IncreaseTextYOffset(g, onePixel);
                        ++tryAgainCount;
                        if (tryAgainCount > 30)
                            break;
                    }
                }
            }
        }

        private static void DrawVectors(Graphics g, PointF center, float onePixel, List<Axis.ScaledVector> scaledVectors)
        {
            // One arrow cap, 4 wide and 8 high, is shared by every pen and disposed after the
            // loop.
            using (AdjustableArrowCap lineEndCap = new AdjustableArrowCap(4, 8))
            {
                foreach (Axis.ScaledVector scaledVector in scaledVectors)
                {
                    // The pen width is the vector's LineWidth scaled to the page unit; a round
                    // start cap marks the center end.
                    using (Pen vectorPen = new Pen(scaledVector.DisplayVector.Color, scaledVector.DisplayVector.LineWidth * onePixel))
                    {
                        vectorPen.StartCap = LineCap.Round;
                        vectorPen.CustomEndCap = lineEndCap;
                        g.DrawLine(vectorPen, center, scaledVector.ScaledPosition);
                    }

                    using (Brush vectorBrush = new SolidBrush(scaledVector.DisplayVector.Color))
                    {
                        using (Font axisFont = new Font(scaledVector.DisplayVector.FontFamily, scaledVector.DisplayVector.FontEmSize, scaledVector.DisplayVector.FontStyle))
                        {


                            g.DrawString(scaledVector.DisplayVector.Text, axisFont, vectorBrush, scaledVector.TextPosition);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws only when the first row has cells; returns the table's rectangle, or
        /// RectangleF.Empty when nothing is drawn.
        /// </summary>
        private RectangleF DrawTable(Graphics g, RectangleF boundRect, float onePixel)
        {
            if (VectorTable.Count > 0 && VectorTable[0].Count > 0)
            {

                //Measure first column width and 2nd column
                float firstColWidth = 0;
                // Ends as the largest cell count of any row, which is the number of equal slots in
                // a row.
                int correctNumRows = 0;
                using (Font boldFont = new Font(this.Font, FontStyle.Bold))
                {
                    foreach (TableRow tableRow in VectorTable)
                    {
                        if (tableRow.Count > correctNumRows)
                            correctNumRows = tableRow.Count;
                        foreach (TableCell tableCell in tableRow)
                        {
                            SizeF textSize = g.MeasureString(tableCell.Name, boldFont);
                            if (textSize.Width > firstColWidth)
                                firstColWidth = textSize.Width;
                        }
                    }
                }

                float secondColWidth = 0;
                foreach (TableRow tableRow in VectorTable)
                {
                    if (tableRow.Count >= correctNumRows)
                    {
                        // Only rows with the full cell count contribute, and only their last
                        // cell's value sets secondColWidth.
                        SizeF textSize = g.MeasureString(tableRow[correctNumRows - 1].Value, this.Font);
                        if (textSize.Width > secondColWidth)
                            secondColWidth = textSize.Width;
                    }
                }



                firstColWidth += 3 * onePixel;
                int numberOfRows = VectorTable.Count;
                float width = boundRect.Width - 20 * onePixel;
                // Centers the table: all slots but the last are width / correctNumRows wide, and
                // the last is its name plus its value. Example: left 0, width 400, onePixel 1, 2
                // slots, name 50, value 40: width 380, firstColWidth 53, x = (400 - 283) / 2 =
                // 58.5.
                float x = boundRect.Left + (boundRect.Width - ((width / correctNumRows) * (correctNumRows - 1) + firstColWidth + secondColWidth)) / 2;
                float rowHeight = this.Font.Size * onePixel * 1.9f;
                float height = rowHeight * numberOfRows + 20 * onePixel;
                // Top of the first row, chosen so the last row ends 10 pixels above the bottom
                // edge.
                float y = boundRect.Bottom - numberOfRows * rowHeight - 10 * onePixel;

                float colMargins = 5 * onePixel;
                PointF currentCellPosition = new PointF(x, y);
                // With more than two rows, an extra 5-pixel gap is inserted after the second row,
                // so the table starts that much higher.
                if (VectorTable.Count > 2)
                    currentCellPosition.Y -= colMargins;

                RectangleF tableRect = new RectangleF(currentCellPosition, new SizeF(width, height));

                for (int rowIndex = 0; rowIndex < VectorTable.Count; ++rowIndex)
                {
                    var tableRow = VectorTable[rowIndex];
                    for (int cellIndex = 0; cellIndex < tableRow.Count; ++cellIndex)
                    {
                        var cell = tableRow[cellIndex];
                        // Each cell starts at its own slot; its value follows right after the
                        // widest bold name.
                        currentCellPosition.X = x + (width / correctNumRows) * cellIndex;
                        using (Brush brush = new SolidBrush(this.ForeColor))
                        {
                            using (Font boldFont = new Font(this.Font, FontStyle.Bold))
                            {
                                g.DrawString(cell.Name, boldFont, brush, currentCellPosition);
                            }
                            currentCellPosition.X += firstColWidth;
                            g.DrawString(cell.Value, this.Font, brush, currentCellPosition);
                        }
                    }
                    currentCellPosition.Y += rowHeight;
                    if (rowIndex == 1 && VectorTable.Count > 2)
                        currentCellPosition.Y += colMargins;
                }

                return tableRect;
            }

            return RectangleF.Empty;
        }
    }
}
