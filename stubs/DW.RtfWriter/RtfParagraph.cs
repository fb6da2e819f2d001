// Stand-in for the DW.RtfWriter library: a paragraph of plain text and how it is written as RTF.
using System.Globalization;
using System.Text;

namespace DW.RtfWriter
{
    public class RtfParagraph
    {
        internal RtfParagraph()
        {
            DefaultCharFormat = new RtfCharFormat();
            Alignment = Align.Left;
        }

        public string Text { get; set; }

        public Align Alignment { get; set; }

        /// <summary>Points.</summary>
        public float LeftIndent { get; set; }

        /// <summary>Points; 0 leaves the line spacing to the font.</summary>
        public float LineSpacing { get; set; }

        public RtfCharFormat DefaultCharFormat { get; private set; }

        internal int FontIndex { get; set; }

        internal void Write(StringBuilder sb, bool inTable, RtfCharFormat cellFormat)
        {
            sb.Append(@"\pard");
            if (inTable)
            {
                sb.Append(@"\intbl");
            }
            sb.Append(AlignmentWord(Alignment));
            if (LeftIndent > 0)
            {
                sb.Append(@"\li").Append(Twips(LeftIndent));
            }
            if (LineSpacing > 0)
            {
                sb.Append(@"\sl").Append(Twips(LineSpacing)).Append(@"\slmult0");
            }
            sb.Append(@"{\f").Append(FontIndex);
            FontStyleFlag flags = DefaultCharFormat.FontStyle.Flags | (cellFormat == null ? 0 : cellFormat.FontStyle.Flags);
            float size = DefaultCharFormat.FontSize > 0 ? DefaultCharFormat.FontSize : (cellFormat != null && cellFormat.FontSize > 0 ? cellFormat.FontSize : 0);
            if (size > 0)
            {
                sb.Append(@"\fs").Append(((int)(size * 2)).ToString(CultureInfo.InvariantCulture));
            }
            if ((flags & FontStyleFlag.Bold) != 0) sb.Append(@"\b");
            if ((flags & FontStyleFlag.Italic) != 0) sb.Append(@"\i");
            if ((flags & FontStyleFlag.Underline) != 0) sb.Append(@"\ul");
            ColorDescriptor fg = DefaultCharFormat.FgColor ?? (cellFormat == null ? null : cellFormat.FgColor);
            if (fg != null) sb.Append(@"\cf").Append(fg.Index);
            ColorDescriptor bg = DefaultCharFormat.BgColor ?? (cellFormat == null ? null : cellFormat.BgColor);
            if (bg != null) sb.Append(@"\highlight").Append(bg.Index);
            sb.Append(' ');
            sb.Append(Escape(Text));
            sb.Append('}');
            if (!inTable)
            {
                sb.Append(@"\par").Append('\n');
            }
        }

        internal static string AlignmentWord(Align align)
        {
            switch (align)
            {
                case Align.Center: return @"\qc";
                case Align.Right: return @"\qr";
                case Align.FullyJustify: return @"\qj";
                case Align.Distributed: return @"\qd";
                default: return @"\ql";
            }
        }

        internal static string Twips(float points)
        {
            return ((int)System.Math.Round(points * 20)).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Backslashes and braces are escaped, line breaks become \line, and characters past
        /// 127 are written as \uN? escapes.
        /// </summary>
        internal static string Escape(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                switch (c)
                {
                    case '\\': sb.Append(@"\\"); break;
                    case '{': sb.Append(@"\{"); break;
                    case '}': sb.Append(@"\}"); break;
                    case '\r':
                        if (i + 1 < text.Length && text[i + 1] == '\n') i++;
                        sb.Append(@"\line "); break;
                    case '\n': sb.Append(@"\line "); break;
                    case '\t': sb.Append(@"\tab "); break;
                    default:
                        if (c > 127)
                        {
                            sb.Append(@"\u").Append(((int)(short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }
    }
}
