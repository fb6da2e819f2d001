// Stand-in for the DW.RtfWriter library: the document that PowerView's reports fill with
// paragraphs, tables, images and captions, and turn into RTF text with ToRtf.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace DW.RtfWriter
{
    public class RtfDocument
    {
        private const float Margin = 72f;

        private readonly List<Action<StringBuilder>> _blocks = new List<Action<StringBuilder>>();
        private readonly List<string> _fonts = new List<string>();
        private readonly List<Color> _colors = new List<Color>();
        private readonly Dictionary<CaptionType, int> _captionCounts = new Dictionary<CaptionType, int>();
        private readonly float _paperWidth;
        private readonly float _paperHeight;
        private readonly Lcid _lcid;

        public RtfDocument()
            : this(PaperSize.A4, PaperOrientation.Portrait, Lcid.English, new DefaultRtfParagraphStyles())
        {
        }

        public RtfDocument(PaperSize paperSize, PaperOrientation orientation, Lcid lcid, DefaultRtfParagraphStyles styles)
        {
            // Points: A4 is 595 x 842, Letter 612 x 792.
            float width = paperSize == PaperSize.A4 ? 595f : 612f;
            float height = paperSize == PaperSize.A4 ? 842f : 792f;
            _paperWidth = orientation == PaperOrientation.Portrait ? width : height;
            _paperHeight = orientation == PaperOrientation.Portrait ? height : width;
            _lcid = lcid;
            Styles = styles;
            _fonts.Add("Times New Roman");
        }

        public DefaultRtfParagraphStyles Styles { get; private set; }

        /// <summary>Points of paper width between the left and right margins.</summary>
        public float PaperWidth
        {
            get { return _paperWidth - 2 * Margin; }
        }

        public ColorDescriptor CreateColor(Color color)
        {
            int index = _colors.FindIndex(c => c.ToArgb() == color.ToArgb());
            if (index < 0)
            {
                _colors.Add(color);
                index = _colors.Count - 1;
            }
            // Index 0 of the colour table is the "auto" colour, so entries start at 1.
            return new ColorDescriptor(index + 1);
        }

        private int CreateFont(string name)
        {
            int index = _fonts.IndexOf(name);
            if (index < 0)
            {
                _fonts.Add(name);
                index = _fonts.Count - 1;
            }
            return index;
        }

        public RtfParagraph AddParagraph()
        {
            return AddParagraph(string.Empty);
        }

        public RtfParagraph AddParagraph(string text)
        {
            RtfParagraph paragraph = new RtfParagraph();
            paragraph.Text = text;
            _blocks.Add(sb => paragraph.Write(sb, false, null));
            return paragraph;
        }

        public RtfParagraph AddParagraph(string text, RtfParagraphStyle style)
        {
            RtfParagraph paragraph = AddParagraph(text);
            paragraph.Alignment = style.Alignment;
            paragraph.DefaultCharFormat.FontSize = style.FontSize;
            paragraph.DefaultCharFormat.FontStyle.addStyle(style.FontStyle);
            paragraph.DefaultCharFormat.FgColor = CreateColor(style.ForeColor);
            return paragraph;
        }

        public RtfParagraph AddParagraph(string text, string fontName, float fontSize, FontStyleFlag fontStyle, Color color)
        {
            RtfParagraph paragraph = AddParagraph(text);
            paragraph.FontIndex = CreateFont(fontName);
            paragraph.DefaultCharFormat.FontSize = fontSize;
            paragraph.DefaultCharFormat.FontStyle.addStyle(fontStyle);
            paragraph.DefaultCharFormat.FgColor = CreateColor(color);
            return paragraph;
        }

        public RtfTable AddTable(int rows, int columns, float width)
        {
            RtfTable table = new RtfTable(rows, columns, width);
            _blocks.Add(table.Write);
            return table;
        }

        /// <summary>
        /// Captions are numbered per type: "Table 1: text", "Figure 2: text".
        /// </summary>
        public RtfParagraph AddCaption(CaptionType type, string text)
        {
            int count;
            _captionCounts.TryGetValue(type, out count);
            _captionCounts[type] = ++count;
            string prefix = (type == CaptionType.Table ? "Table " : "Figure ") + count.ToString(CultureInfo.InvariantCulture) + ": ";
            return AddParagraph(prefix + text, Styles.FigureCaption);
        }

        /// <summary>
        /// The picture is read at once and embedded. A size of 0 on one side follows the image's
        /// own proportions.
        /// </summary>
        public void AddImage(string fileName, Size size, string caption)
        {
            byte[] data = File.ReadAllBytes(fileName);
            string blip = BlipType(data);
            float width = size.Width;
            float height = size.Height;
            int pixelWidth = 0;
            int pixelHeight = 0;
            try
            {
                using (Image image = Image.FromFile(fileName))
                {
                    pixelWidth = image.Width;
                    pixelHeight = image.Height;
                }
            }
            catch (Exception)
            {
                // A picture that cannot be measured keeps the size it was given.
            }
            if (pixelWidth > 0 && pixelHeight > 0)
            {
                if (height <= 0 && width > 0) height = width * pixelHeight / pixelWidth;
                if (width <= 0 && height > 0) width = height * pixelWidth / pixelHeight;
                if (width <= 0 && height <= 0) { width = pixelWidth; height = pixelHeight; }
            }
            if (height <= 0) height = width;
            _blocks.Add(sb =>
            {
                // A space, in a group of its own, leads the picture: Mono's RichTextBox puts a
                // picture only into a line that its text has opened, and a picture that opens
                // its line takes the one spare line at the end (the next one then finds none).
                sb.Append(@"\pard\qc{ }{\pict").Append(blip);
                if (pixelWidth > 0)
                {
                    sb.Append(@"\picw").Append(pixelWidth).Append(@"\pich").Append(pixelHeight);
                }
                sb.Append(@"\picwgoal").Append(RtfParagraph.Twips(width)).Append(@"\pichgoal").Append(RtfParagraph.Twips(height)).Append('\n');
                for (int i = 0; i < data.Length; i++)
                {
                    sb.Append(data[i].ToString("x2"));
                    if (i % 64 == 63) sb.Append('\n');
                }
                sb.Append(@"}\par").Append('\n');
            });
            if (!string.IsNullOrEmpty(caption))
            {
                AddCaption(CaptionType.Figure, caption);
            }
        }

        private static string BlipType(byte[] data)
        {
            if (data.Length > 4 && data[0] == 0x89 && data[1] == 0x50) return @"\pngblip";
            if (data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8) return @"\jpegblip";
            if (data.Length > 44 && data[40] == 0x20 && data[41] == 0x45 && data[42] == 0x4D && data[43] == 0x46) return @"\emfblip";
            return @"\wmetafile8";
        }

        public string ToRtf()
        {
            StringBuilder body = new StringBuilder();
            foreach (Action<StringBuilder> block in _blocks)
            {
                block(body);
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(@"{\rtf1\ansi\ansicpg1252\deff0\deflang").Append((int)_lcid).Append('\n');
            sb.Append(@"{\fonttbl");
            for (int i = 0; i < _fonts.Count; i++)
            {
                sb.Append(@"{\f").Append(i).Append(@"\fnil ").Append(RtfParagraph.Escape(_fonts[i])).Append(";}");
            }
            sb.Append("}\n");
            sb.Append(@"{\colortbl ;");
            foreach (Color color in _colors)
            {
                sb.Append(@"\red").Append(color.R).Append(@"\green").Append(color.G).Append(@"\blue").Append(color.B).Append(';');
            }
            sb.Append("}\n");
            sb.Append(@"\paperw").Append(RtfParagraph.Twips(_paperWidth)).Append(@"\paperh").Append(RtfParagraph.Twips(_paperHeight));
            sb.Append(@"\margl").Append(RtfParagraph.Twips(Margin)).Append(@"\margr").Append(RtfParagraph.Twips(Margin));
            sb.Append(@"\margt").Append(RtfParagraph.Twips(Margin)).Append(@"\margb").Append(RtfParagraph.Twips(Margin)).Append('\n');
            sb.Append(body);
            sb.Append('}');
            return sb.ToString();
        }
    }
}
