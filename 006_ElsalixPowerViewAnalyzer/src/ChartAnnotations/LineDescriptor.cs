/*
 * Stores a border line's color, width, dash style and end caps for XML, and copies them to or from
 * a ChartFX Line.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

using ChartFX.WinForms;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    public class LineDescriptor {
        [XmlAttribute]
        public string Col { get { return ColorTranslator.ToHtml(_color); } set { _color = ColorTranslator.FromHtml(value); } }
        [XmlIgnore]
        public Color Color { get { return _color; } set { _color = value; } }
        [XmlAttribute]
        public int Width { get { return _width; } set { _width = value; } }
        /// <summary>
        /// These three properties have no XmlAttribute, so XmlSerializer writes them as child
        /// elements.
        /// </summary>
        public DashStyle Style { get { return _dashStyle; } set { _dashStyle = value; } }
        public LineCap StartArrow { get { return _startArrow; } set { _startArrow = value; } }
        public LineCap EndArrow { get { return _endArrow; } set { _endArrow = value; } }

        /// <summary>
        /// A shallow clone is enough, because every field is a value type.
        /// </summary>
        public LineDescriptor GetDeepCopy() {
            return (LineDescriptor) MemberwiseClone();
        }

        /// <summary>
        /// A width of zero, which is the default, marks the descriptor as unset.
        /// </summary>
        public bool IsValid { get { return _width > 0; } }

        internal void FromLine(Line line) {
            Color = line.Color;
            EndArrow = line.EndCap;
            StartArrow = line.StartCap;
            Style = line.Style;
            Width = line.Width;
        }

        /// <summary>
        /// When the width is not positive nothing is copied, so the target line keeps its current
        /// appearance.
        /// </summary>
        internal void ToLine(Line line) {
            if (IsValid) {
                line.Color = Color;
                line.EndCap = EndArrow;
                line.StartCap = StartArrow;
                line.Style = Style;
                line.Width = Width;
            }
        }

        private Color _color;
        private int _width;
        private DashStyle _dashStyle;
        private LineCap _startArrow;
        private LineCap _endArrow;
    }
}
