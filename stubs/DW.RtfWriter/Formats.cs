// Stand-in for the DW.RtfWriter library: colours, character formats and paragraph styles.
using System.Drawing;

namespace DW.RtfWriter
{
    /// <summary>
    /// An entry of the document's colour table; Index is the number that \cfN and \cbN use.
    /// </summary>
    public class ColorDescriptor
    {
        internal ColorDescriptor(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }

    public class FontStyle
    {
        private FontStyleFlag _flags;

        public void addStyle(FontStyleFlag flag)
        {
            _flags |= flag;
        }

        public void removeStyle(FontStyleFlag flag)
        {
            _flags &= ~flag;
        }

        public bool containsStyle(FontStyleFlag flag)
        {
            return (_flags & flag) == flag;
        }

        internal FontStyleFlag Flags
        {
            get { return _flags; }
        }
    }

    public class RtfCharFormat
    {
        public RtfCharFormat()
        {
            FontStyle = new FontStyle();
        }

        public FontStyle FontStyle { get; private set; }

        public ColorDescriptor BgColor { get; set; }

        public ColorDescriptor FgColor { get; set; }

        public float FontSize { get; set; }
    }

    /// <summary>
    /// Font size in points, style flags and colours of one kind of paragraph.
    /// </summary>
    public class RtfParagraphStyle
    {
        public RtfParagraphStyle(float fontSize, FontStyleFlag fontStyle, Align alignment)
        {
            FontSize = fontSize;
            FontStyle = fontStyle;
            Alignment = alignment;
            ForeColor = Color.Black;
            BackColor = Color.White;
        }

        public float FontSize { get; set; }

        public FontStyleFlag FontStyle { get; set; }

        public Align Alignment { get; set; }

        public Color ForeColor { get; set; }

        public Color BackColor { get; set; }
    }

    public class DefaultRtfParagraphStyles
    {
        public DefaultRtfParagraphStyles()
        {
            Default = new RtfParagraphStyle(10f, FontStyleFlag.Normal, Align.Left);
            Title = new RtfParagraphStyle(18f, FontStyleFlag.Bold, Align.Left);
            Subtitle = new RtfParagraphStyle(12f, FontStyleFlag.Italic, Align.Left);
            FigureCaption = new RtfParagraphStyle(9f, FontStyleFlag.Italic, Align.Center);
            TableHeaderCell = new RtfParagraphStyle(10f, FontStyleFlag.Bold, Align.Center);
            TableHeaderCell.BackColor = Color.FromArgb(217, 217, 217);
        }

        public RtfParagraphStyle Default { get; private set; }

        public RtfParagraphStyle Title { get; private set; }

        public RtfParagraphStyle Subtitle { get; private set; }

        public RtfParagraphStyle FigureCaption { get; private set; }

        public RtfParagraphStyle TableHeaderCell { get; private set; }
    }
}
