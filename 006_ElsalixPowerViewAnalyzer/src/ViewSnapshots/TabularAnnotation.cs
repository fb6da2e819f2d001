/*
 * Defines the formatting types used to colour table cells. CellFormat pairs a cell colour with a
 * font colour and serializes both to XML as HTML colour strings. HighlightRange attaches a format
 * and text to a numeric range, and TabularAnnotation attaches a format and text to a table area.
 * An annotation holds a SimpleTableRange built from whatever range it is given.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    public class CellFormat
    {
        #region StaticObjects
        /// <summary>
        /// Single shared instance behind Empty; IsEmpty and IsNullOrEmpty compare against this
        /// object.
        /// </summary>
        public static CellFormat _empty = new CellFormat(Color.White, Color.Black);
        #endregion

        #region Member objects
        private Color _cellColor;
        private Color _fontColor;
        #endregion

        #region Properties
        public static CellFormat Empty
        {
            get { return _empty; }
        }
        public bool IsEmpty
        {
            // Reference comparison: a separately constructed white-on-black format is not
            // considered empty.
            get { return this == Empty; }
        }
        #endregion

        #region Static methods
        public static bool IsNullOrEmpty(CellFormat format)
        {
            return format == null || format == Empty;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Excluded from XML; the colour is written through CellColorHtml as an HTML colour string
        /// and read back with ColorTranslator.FromHtml, and FontColor works the same way.
        /// </summary>
        [XmlIgnore]
        public Color CellColor
        {
            get { return _cellColor; }
            set { _cellColor = value; }
        }
        [Browsable(false)]
        [XmlElement("CellColor")]
        public string CellColorHtml
        {
            get { return ColorTranslator.ToHtml(_cellColor); }
            set { _cellColor = ColorTranslator.FromHtml(value); }
        }
        [XmlIgnore]
        public Color FontColor
        {
            get { return _fontColor; }
            set { _fontColor = value; }
        }
        [Browsable(false)]
        [XmlElement("FontColor")]
        public string FontColorHtml
        {
            get { return ColorTranslator.ToHtml(_fontColor); }
            set { _fontColor = ColorTranslator.FromHtml(value); }
        }
        #endregion

        public CellFormat()
        {
            
        }
        public CellFormat(Color color, Color fontColor)
        {
            _cellColor = color;
            _fontColor = fontColor;
        }
        /// <summary>
        /// A shallow member copy is enough because both fields are Color values.
        /// </summary>
        public CellFormat GetDeepCopy()
        {
            return (CellFormat) MemberwiseClone();
        }
    }
    public class HighlightRange
    {
        #region MemberObjects
        private string _description;
        private CellFormat _cellFmt;
        private Range<double> _range;
        #endregion

        #region Properties
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public CellFormat CellFormat
        {
            get { return _cellFmt; }
            set { _cellFmt = value; }
        }
        public Range<double> Range
        {
            get { return _range; }
            set { _range = value; }
        }
        #endregion

        #region Constructors
        public HighlightRange(Range<double> range, CellFormat format, string description)
        {
            _range = range;
            _cellFmt = format;
            _description = description;
        }
        #endregion
    }
    public class TabularAnnotation
    {
        #region MemberObjects
        private string _description;
        private CellFormat _cellFmt;
        private SimpleTableRange _range;
        #endregion

        #region Properties
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public CellFormat CellFormat
        {
            get { return _cellFmt; }
            set { _cellFmt = value; }
        }
        public SimpleTableRange Range
        {
            get { return _range; }
            set { _range = value; }
        }
        #endregion

        #region Constructors
        public TabularAnnotation()
        {
        }
        /// <summary>
        /// Takes the other annotation's description and the same format object; the main
        /// constructor builds the new range from the other's range.
        /// </summary>
        public TabularAnnotation(TabularAnnotation other)
            : this(other.Description, other.CellFormat, other.Range)
        {
        }
        public TabularAnnotation(string description, CellFormat format, IPartialTableRange range)
        {
            _description =  description;
            _cellFmt = format;
            // Any IPartialTableRange is turned into a SimpleTableRange built from it.
            _range = new SimpleTableRange(range);
        }
        #endregion
        /// <summary>
        /// Returns a new annotation with a newly built range but the same CellFormat object.
        /// </summary>
        public TabularAnnotation ToAnnotation()
        {
            return new TabularAnnotation(_description, _cellFmt, _range);
        }
        /// <summary>
        /// Unlike ToAnnotation, this also copies the CellFormat, so the format must not be null
        /// here.
        /// </summary>
        internal TabularAnnotation GetDeepCopy()
        {
            return new TabularAnnotation(_description, _cellFmt.GetDeepCopy(), new SimpleTableRange(_range));
        }
        public override string ToString()
        {
            return Range.ToString();
        }
        /// <summary>
        /// Both ends are inclusive: with StartRow 2 and EndRow 5, rows 2 to 5 match and row 6 does
        /// not.
        /// </summary>
        public static bool ContainsRow(TabularAnnotation ann, int rowIdx)
        {
            return ann.Range.StartRow <= rowIdx && !(ann.Range.EndRow < rowIdx);
        }
    }
}
