/*
 * Turns an AxisAnnotation into a ChartFX annotation object chosen by its descriptor type, paired
 * with the formatting routine that suits that type. CreateFrom only builds the object; colors,
 * text, border and position are applied later, when the returned post-formatter's ApplyFormatting
 * runs. Both formatting routines convert the stored location and size to chart coordinates through
 * the IBoundsProjection given to the constructor. The same descriptor therefore lands differently
 * under an anchored or a fixed bounds projection.
 */
using System;

using ChartFX.WinForms.Annotation;

using Elsalix.PowerView.Analyzer.ChartAnnotations;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    using AnnotationObject = ChartFX.WinForms.Annotation.AnnotationObject;
    using AnnotationArrow = ChartFX.WinForms.Annotation.AnnotationArrow;
    using AnnotationCircle = ChartFX.WinForms.Annotation.AnnotationCircle;
    using AnnotationRectangle = ChartFX.WinForms.Annotation.AnnotationRectangle;
    using AnnotationBalloon = ChartFX.WinForms.Annotation.AnnotationBalloon;
    using AnnotationText = ChartFX.WinForms.Annotation.AnnotationText;

    /// <summary>
    /// Use this factory to create various kinds of annotation objects.
    /// Each type of annotation object must be created and post-formatted in a specific manner that is meaningful to the chart control.
    /// </summary>
    internal class AnnotationFactory : IAnnotationFactory {
        public AnnotationFactory(IBoundsProjection projection) {
            _projection = projection;
        }

        /// <summary>
        /// Arrow, circle and rectangle get AdjustAllCoordinates, while balloon and text box get
        /// AutoFit. Any other type throws NotImplementedException, and no object is created.
        /// </summary>
        public IAnnotationObjectPostFormatter CreateFrom(AxisAnnotation info) {
            switch (info.Descriptor.Type) {
                case AnnotationType.Arrow:
                    return new DelegateAnnObjPostFormatter(new AnnotationArrow(), info, AdjustAllCoordinates);
                case AnnotationType.Circle:
                    return new DelegateAnnObjPostFormatter(new AnnotationCircle(), info, AdjustAllCoordinates);
                case AnnotationType.Rectangle:
                    return new DelegateAnnObjPostFormatter(new AnnotationRectangle(), info, AdjustAllCoordinates);
                case AnnotationType.Balloon:
                    return new DelegateAnnObjPostFormatter(new AnnotationBalloon(), info, AutoFit);
                case AnnotationType.TextBox:
                    return new DelegateAnnObjPostFormatter(new AnnotationText(), info, AutoFit);
                default:
                    throw new NotImplementedException(info.Descriptor.Type + " annotation not implemented");
            }
        }

        /// <summary>
        /// Throws ArgumentException when the object is not an AnnotationText. Font and text color
        /// are set only when the descriptor's font is valid; otherwise the object keeps its own
        /// font. The border is copied only when its width is positive.
        /// </summary>
        private void AutoFit(AnnotationObject obj, AxisAnnotation annotation) {
            var textObj = obj as AnnotationText;
            if (textObj == null) {
                throw new ArgumentException("Annotation object must be AnnotationText in order to use AutoFit");
            }

            var desc = annotation.Descriptor;
            textObj.Color = desc.BackColor;
            textObj.Text = desc.Text;
            if (desc.Font.IsValid) {
                textObj.TextColor = desc.Font.Color;
                textObj.Font = desc.Font.ToFont();
            }
            desc.Border.ToLine(textObj.Border);
            var leftTop = _projection.GetTopLeftProjection(desc.Location);
            // Tag links the chart object back to the AxisAnnotation it was built from.
            textObj.Tag = annotation;
            // With auto-fit only the top-left corner is attached, with near alignment on both
            // axes, and SizeToFit derives the size from the text. Otherwise both projected corners
            // fix the bounds.
            if (desc.ShouldAutoFit) {
                textObj.Attach(System.Drawing.StringAlignment.Near, leftTop.X, System.Drawing.StringAlignment.Near, leftTop.Y);
                textObj.SizeToFit();
            } else {
                var rightBottom = _projection.GetRightBottomProjection(desc.Location, desc.Size);
                obj.Attach(leftTop.X, leftTop.Y, rightBottom.X, rightBottom.Y);
            }
        }

        /// <summary>
        /// Used for shapes without text, so only fill color, border, tag and the two projected
        /// corners are applied.
        /// </summary>
        private void AdjustAllCoordinates(AnnotationObject obj, AxisAnnotation annotation) {
            var desc = annotation.Descriptor;
            var leftTop = _projection.GetTopLeftProjection(desc.Location);
            var rightBottom = _projection.GetRightBottomProjection(desc.Location, desc.Size);

            obj.Color = desc.BackColor;
            desc.Border.ToLine(obj.Border);
            obj.Tag = annotation;
            obj.Attach(leftTop.X, leftTop.Y, rightBottom.X, rightBottom.Y);
        }

        #region Helper classes

        /// <summary>
        /// This utility class provides easy to use instance of IAnnotationObjectPostFormatter
        /// where you provide the object and its post-formatter and an anonymous method to handle the post-formatting.
        /// </summary>
        private class DelegateAnnObjPostFormatter : IAnnotationObjectPostFormatter {
            /// <summary>
            /// Stores the object, its annotation and the routine. Nothing is formatted until
            /// ApplyFormatting, and each call runs the routine again on the same object.
            /// </summary>
            public DelegateAnnObjPostFormatter(AnnotationObject obj, AxisAnnotation info, Action<AnnotationObject, AxisAnnotation> doFormat) {
                _info = info;
                _object = obj;
                _doFormat = doFormat;
            }

            public AnnotationObject AnnotationObject {
                get { return _object; }
            }

            public void ApplyFormatting() {
                _doFormat.Invoke(_object, _info);
            }

            private readonly AxisAnnotation _info;
            private readonly AnnotationObject _object;
            private readonly Action<AnnotationObject, AxisAnnotation> _doFormat;
        }

        #endregion

        /// <summary>
        /// Shared by every post-formatter this factory creates, since their delegates are bound to
        /// this instance.
        /// </summary>
        private readonly IBoundsProjection _projection;
    }
}
