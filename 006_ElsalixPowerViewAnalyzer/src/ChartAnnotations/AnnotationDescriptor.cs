/*
 * Holds the position, size, text and styling of one chart annotation in a form XmlSerializer can
 * write as attributes. It also converts chart pixel rectangles into stored coordinates through an
 * IAxisProjection. All SetBounds overloads end in one private setter; two of them first record
 * whether the size is in pixels. GetDeepCopy, Equals and GetHashCode let callers copy and compare
 * descriptors, and equality looks only at type, text and the four bound values.
 */
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;

using Elsalix.PowerView.Common;
using System;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    public class AnnotationDescriptor : IEquatable<AnnotationDescriptor> {
        /// <summary>
        /// Read-only, so XmlSerializer neither writes nor reads it. Both constructors, including
        /// the parameterless one the serializer uses, assign a fresh GUID string.
        /// </summary>
        public string ID { [DebuggerStepThrough] get { return _id; } }

        [XmlAttribute]
        public AnnotationType Type { [DebuggerStepThrough] get { return _annotationType; } [DebuggerStepThrough] set { _annotationType = value; } }
        [XmlAttribute]
        public double Left { [DebuggerStepThrough] get { return _left; } [DebuggerStepThrough] set { _left = value; } }
        [XmlAttribute]
        public double Top { [DebuggerStepThrough] get { return _top; } [DebuggerStepThrough] set { _top = value; } }
        [XmlAttribute]
        public double Width { [DebuggerStepThrough] get { return _width; } [DebuggerStepThrough] set { _width = value; } }
        [XmlAttribute]
        public double Height { [DebuggerStepThrough] get { return _height; } [DebuggerStepThrough] set { _height = value; } }
        [XmlAttribute]
        public bool ShouldAutoFit { [DebuggerStepThrough] get { return _shouldAutoFit; } [DebuggerStepThrough] set { _shouldAutoFit = value; } }
        [XmlAttribute]
        public bool IsSizeInPixels { [DebuggerStepThrough] get { return _isSizeInPixels; } [DebuggerStepThrough] set { _isSizeInPixels = value; } }

        /// <summary>
        /// Null text reads back as an empty string, so callers and the serializer never get null
        /// from this property.
        /// </summary>
        [XmlAttribute]
        public string Text { [DebuggerStepThrough] get { return _text ?? ""; } [DebuggerStepThrough] set { _text = value; } }
        /// <summary>
        /// Excluded from XML; BkColor carries the same value in string form.
        /// </summary>
        [XmlIgnore]
        public Color BackColor { [DebuggerStepThrough] get { return _backColor; } [DebuggerStepThrough] set { _backColor = value; } }
        public FontDescriptor Font { get { return _font; } set { _font = value; } }
        public LineDescriptor Border { get { return _border; } set { _border = value; } }

        /// <summary>
        /// ColorTranslator writes a known color name or the #RRGGBB form, and parsing turns that
        /// text back into _backColor.
        /// </summary>
        [XmlAttribute]
        public string BkColor {
            get { return ColorTranslator.ToHtml(_backColor); }
            set { _backColor = ColorTranslator.FromHtml(value); }
        }

        [XmlIgnore]
        public Point<double> Location { [DebuggerStepThrough] get { return new Point<double>(_left, _top); } }
        [XmlIgnore]
        public Point<double> Size { [DebuggerStepThrough] get { return new Point<double>(_width, _height); } }

        private void SetBounds(double left, double top, double width, double height) {
            _left = left;
            _top = top;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// The top-left corner is always projected. With IsSizeInPixels the width and height are
        /// stored unchanged. Otherwise the opposite corner is projected and its coordinates are
        /// stored as Width and Height; for example x=10, y=20, width=30, height=40 projects the
        /// point (40, 60).
        /// </summary>
        internal void SetBounds(int x, int y, int width, int height, IAxisProjection projection) {
            var topleft = projection.GetProjection(new Point<double>(x, y));
            Point<double> size;
            if (IsSizeInPixels) {
                size = new Point<double>(width, height);
            } else {
                size = projection.GetProjection(new Point<double>(x + width, y + height));
            }
            SetBounds(topleft.X, topleft.Y, size.X, size.Y);
        }

        /// <summary>
        /// Sets the pixel flag before delegating, because the five-argument overload reads
        /// IsSizeInPixels to choose how to store the size.
        /// </summary>
        internal void SetBounds(int x, int y, int width, int height, bool sizeInPixels, IAxisProjection projection) {
            _isSizeInPixels = sizeInPixels;
            SetBounds(x, y, width, height, projection);
        }

        internal void SetBounds(Rectangle bounds, IAxisProjection projection) {
            SetBounds(bounds.Left, bounds.Top, bounds.Width, bounds.Height, projection);
        }

        internal void SetBounds(Rectangle bounds, bool sizeInPixels, IAxisProjection projection) {
            _isSizeInPixels = sizeInPixels;
            SetBounds(bounds, projection);
        }

        public AnnotationDescriptor(AnnotationType type) {
            _id = Guid.NewGuid().ToString();
            _font = new FontDescriptor();
            _border = new LineDescriptor();;
            _annotationType = type;
        }

        public AnnotationDescriptor() {
            _id = Guid.NewGuid().ToString();
            _font = new FontDescriptor();
            _border = new LineDescriptor();
        }

        /// <summary>
        /// MemberwiseClone copies the value fields and the ID, so the copy keeps the same ID. Font
        /// and Border get their own copies, so edits to them do not reach the original.
        /// </summary>
        public AnnotationDescriptor GetDeepCopy() {
            var copy = (AnnotationDescriptor) MemberwiseClone();
            copy.Font = Font.GetDeepCopy();
            copy.Border = Border.GetDeepCopy();
            return copy;
        }

        public override string ToString() {
            return string.Format("{0} at ({1:0.00}, {2:0.00}), size ({3:0.00}x{4:0.00}), autoFit={5}",
                                _annotationType + (_annotationType == AnnotationType.Balloon || _annotationType == AnnotationType.TextBox ? "\"" + _text + "\"" : ""),
                                _left, _top, _width, _height, _shouldAutoFit);
        }

        /// <summary>
        /// Compares type, position, size and text only. ID, colors, font, border and the two flags
        /// have no effect on equality.
        /// </summary>
        public bool Equals(AnnotationDescriptor other) {
            if (other == null)
                return false;

            return _annotationType == other._annotationType && _left == other._left && _top == other._top && _text == other._text && _width == other._width && _height == other._height;
        }

        public override bool Equals(object obj) {
            return Equals(obj as AnnotationDescriptor);
        }

        /// <summary>
        /// Hashes only fields that Equals also compares, so equal descriptors always get equal
        /// hashes. The type is shifted left 25 bits before being XORed with the text, left and top
        /// hashes.
        /// </summary>
        public override int GetHashCode() {
            return ((int) _annotationType << 25) ^ (_text != null ? _text.GetHashCode() : 0) ^ _left.GetHashCode() ^ _top.GetHashCode();
        }



        private string _id;
        private AnnotationType _annotationType;
        private double _left;
        private double _top;
        private double _width;
        private double _height;
        private bool _shouldAutoFit;
        private bool _isSizeInPixels;
        private string _text;
        private Color _backColor;
        private FontDescriptor _font;
        private LineDescriptor _border;
    }
}
