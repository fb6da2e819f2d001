/*
 * Stores a font's family, size, style and color in XML-serializable form and converts it to and
 * from System.Drawing fonts.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    public class FontDescriptor {
        [XmlAttribute]
        public string Family { get { return _family; } set { _family = value; } }
        [XmlAttribute]
        public float Size { get { return _size; } set { _size = value; } }
        [XmlAttribute]
        public FontStyle Style { get { return _style; } set { _style = value; } }
        /// <summary>
        /// Carries Color in XML as an HTML color string.
        /// </summary>
        [XmlAttribute]
        public string Col { get { return ColorTranslator.ToHtml(_color); } set { _color = ColorTranslator.FromHtml(value); } }
        [XmlIgnore]
        public Color Color { get { return _color; } set { _color = value; } }

        /// <summary>
        /// A shallow clone is enough, because every field is a string, number, enum or Color
        /// struct.
        /// </summary>
        public FontDescriptor GetDeepCopy() {
            return (FontDescriptor) MemberwiseClone();
        }

        public bool IsValid { get { return !string.IsNullOrEmpty(_family) && _size > 0; } }

        /// <summary>
        /// A null font clears family and size, so IsValid becomes false; style and color keep their
        /// earlier values.
        /// </summary>
        internal void FromFont(Font font) {
            if (font != null) {
                Family = font.FontFamily.Name;
                Size = font.Size;
                Style = font.Style;
            } else {
                Family = null;
                Size = 0;
            }
        }

        internal Font ToFont() {
            if (IsValid) {
                return new Font(Family, Size, Style);
            }
            // Without a non-empty family and a positive size, a clone of the system message-box
            // font is returned, so the caller always gets its own instance.
            return (Font) SystemFonts.MessageBoxFont.Clone();
        }

        private string _family;
        private float _size;
        private FontStyle _style;
        private Color _color;
    }
}
