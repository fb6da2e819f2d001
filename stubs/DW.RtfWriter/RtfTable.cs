// Stand-in for the DW.RtfWriter library: a table of cells with merges and borders, written as
// RTF rows (\trowd ... \row).
using System.Collections.Generic;
using System.Text;

namespace DW.RtfWriter
{
    public class RtfTableCell
    {
        private readonly List<RtfParagraph> _paragraphs = new List<RtfParagraph>();

        internal RtfTableCell()
        {
            DefaultCharFormat = new RtfCharFormat();
            Alignment = Align.Left;
            AlignmentVertical = AlignVertical.Top;
        }

        /// <summary>Points; 0 means the table's width divided evenly among its columns.</summary>
        public float Width { get; set; }

        public Align Alignment { get; set; }

        public AlignVertical AlignmentVertical { get; set; }

        public RtfCharFormat DefaultCharFormat { get; private set; }

        /// <summary>True for every cell that lies in a merged range, the first one included.</summary>
        public bool IsMerged { get; internal set; }

        internal RtfTableCell MergeRepresentative { get; set; }

        internal int Row { get; set; }

        internal int RowSpan { get; set; }

        internal int ColSpan { get; set; }

        internal IList<RtfParagraph> Paragraphs
        {
            get { return _paragraphs; }
        }

        public RtfParagraph AddParagraph()
        {
            RtfParagraph paragraph = new RtfParagraph();
            paragraph.Alignment = Alignment;
            _paragraphs.Add(paragraph);
            return paragraph;
        }
    }

    public class RtfTable
    {
        private readonly RtfTableCell[,] _cells;
        private readonly float[] _rowHeights;
        private readonly int _rows;
        private readonly int _columns;
        private readonly float _width;
        private BorderStyle _innerBorder = BorderStyle.None;
        private float _innerBorderWidth;
        private BorderStyle _outerBorder = BorderStyle.None;
        private float _outerBorderWidth;

        internal RtfTable(int rows, int columns, float width)
        {
            _rows = rows;
            _columns = columns;
            _width = width;
            _cells = new RtfTableCell[rows, columns];
            _rowHeights = new float[rows];
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    _cells[r, c] = new RtfTableCell();
                    _cells[r, c].Row = r;
                }
            }
            Margins = new Margins();
        }

        /// <summary>Points.</summary>
        public float CellPadding { get; set; }

        /// <summary>Points, indexed by Direction.</summary>
        public Margins Margins { get; private set; }

        public RtfTableCell Cell(int row, int column)
        {
            return _cells[row, column];
        }

        public void Merge(int topRow, int leftColumn, int rowSpan, int columnSpan)
        {
            RtfTableCell first = _cells[topRow, leftColumn];
            first.RowSpan = rowSpan;
            first.ColSpan = columnSpan;
            for (int r = topRow; r < topRow + rowSpan && r < _rows; r++)
            {
                for (int c = leftColumn; c < leftColumn + columnSpan && c < _columns; c++)
                {
                    _cells[r, c].IsMerged = true;
                    _cells[r, c].MergeRepresentative = first;
                }
            }
        }

        public void SetRowHeight(int row, float height)
        {
            _rowHeights[row] = height;
        }

        public void SetInnerBorder(BorderStyle style, float width)
        {
            _innerBorder = style;
            _innerBorderWidth = width;
        }

        public void SetOuterBorder(BorderStyle style, float width)
        {
            _outerBorder = style;
            _outerBorderWidth = width;
        }

        private float ColumnWidth(int row, int column)
        {
            float width = _cells[row, column].Width;
            return width > 0 ? width : _width / _columns;
        }

        internal void Write(StringBuilder sb)
        {
            if (Margins[Direction.Top] > 0)
            {
                sb.Append(@"\pard\sb").Append(RtfParagraph.Twips(Margins[Direction.Top])).Append(@"\par").Append('\n');
            }
            for (int r = 0; r < _rows; r++)
            {
                sb.Append(@"\trowd\trgaph").Append(RtfParagraph.Twips(CellPadding));
                if (_rowHeights[r] > 0)
                {
                    sb.Append(@"\trrh").Append(RtfParagraph.Twips(_rowHeights[r]));
                }
                List<RtfTableCell> written = new List<RtfTableCell>();
                float right = 0;
                int c = 0;
                while (c < _columns)
                {
                    RtfTableCell cell = _cells[r, c];
                    RtfTableCell first = cell.MergeRepresentative ?? cell;
                    int span = 1;
                    float width;
                    if (cell.IsMerged && first.ColSpan > 1)
                    {
                        // One RTF cell covers the whole horizontal span of a merge.
                        span = first.ColSpan;
                        width = first.Width;
                        if (width <= 0)
                        {
                            width = 0;
                            for (int k = 0; k < span && c + k < _columns; k++)
                            {
                                width += _width / _columns;
                            }
                        }
                    }
                    else
                    {
                        width = ColumnWidth(r, c);
                    }
                    if (cell.IsMerged && first.RowSpan > 1)
                    {
                        sb.Append(r == first.Row ? @"\clvmgf" : @"\clvmrg");
                    }
                    sb.Append(first.AlignmentVertical == AlignVertical.Middle ? @"\clvertalc" : first.AlignmentVertical == AlignVertical.Bottom ? @"\clvertalb" : @"\clvertalt");
                    AppendBorders(sb, r, c, span);
                    if (first.DefaultCharFormat.BgColor != null)
                    {
                        sb.Append(@"\clcbpat").Append(first.DefaultCharFormat.BgColor.Index);
                    }
                    right += width;
                    sb.Append(@"\cellx").Append(RtfParagraph.Twips(right));
                    written.Add(r == first.Row ? first : null);
                    c += span;
                }
                sb.Append('\n');
                foreach (RtfTableCell cell in written)
                {
                    if (cell == null || cell.Paragraphs.Count == 0)
                    {
                        sb.Append(@"\pard\intbl ");
                    }
                    else
                    {
                        for (int p = 0; p < cell.Paragraphs.Count; p++)
                        {
                            if (p > 0)
                            {
                                sb.Append(@"\par ");
                            }
                            cell.Paragraphs[p].Write(sb, true, cell.DefaultCharFormat);
                        }
                    }
                    sb.Append(@"\cell").Append('\n');
                }
                sb.Append(@"\row").Append('\n');
            }
            sb.Append(@"\pard").Append('\n');
        }

        private void AppendBorders(StringBuilder sb, int row, int column, int span)
        {
            AppendBorder(sb, @"\clbrdrt", row == 0);
            AppendBorder(sb, @"\clbrdrl", column == 0);
            AppendBorder(sb, @"\clbrdrb", row == _rows - 1);
            AppendBorder(sb, @"\clbrdrr", column + span >= _columns);
        }

        private void AppendBorder(StringBuilder sb, string side, bool outer)
        {
            BorderStyle style = outer ? _outerBorder : _innerBorder;
            float width = outer ? _outerBorderWidth : _innerBorderWidth;
            if (style == BorderStyle.None)
            {
                return;
            }
            sb.Append(side).Append(BorderWord(style)).Append(@"\brdrw").Append(RtfParagraph.Twips(width));
        }

        private static string BorderWord(BorderStyle style)
        {
            switch (style)
            {
                case BorderStyle.Dotted: return @"\brdrdot";
                case BorderStyle.Dashed: return @"\brdrdash";
                case BorderStyle.Double: return @"\brdrdb";
                case BorderStyle.Outset: return @"\brdroutset";
                default: return @"\brdrs";
            }
        }
    }
}
