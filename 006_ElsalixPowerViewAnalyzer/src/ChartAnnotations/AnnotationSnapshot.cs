using System.Collections.Generic;

using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// This object is made to serialize annotations created by the Analyzer application.
    /// </summary>
    public class AnnotationSnapshot : ViewProperty {
        /// <summary>
        /// Create an IEnumerable for all annotations stored in this snapshot.
        /// The annotation objects are deep-copies so they can safely be changed.
        /// </summary>
        /// <returns>Enumerable of AnnotationInfo</returns>
        public IEnumerable<AxisAnnotation> GetAnnotations() {
            // Each enumeration yields fresh copies, so changing them never changes the snapshot.
            foreach (var ann in _annotations) {
                yield return ann.GetDeepCopy();
            }
        }

        /// <summary>
        /// Sets the annotations stored in this snapshot. 
        /// </summary>
        /// <remarks>
        /// Existing annotations will be cleared first and then replaced with the supplied ones.
        /// The annotations are deep-copied and stored internally.
        /// </remarks>
        /// <param name="annotations" />
        public void SetAnnotations(IEnumerable<AxisAnnotation> annotations) {
            // The list is cleared before copying, so passing this snapshot's own Annotations
            // property would leave it empty.
            _annotations.Clear();
            foreach (var a in annotations) {
                _annotations.Add(a.GetDeepCopy());
            }
        }

        /// <summary>
        /// This list is live, unlike GetAnnotations. It is exposed, presumably, for XML
        /// serialization, and edits to it change the snapshot.
        /// </summary>
        public List<AxisAnnotation> Annotations { get { return _annotations; } }

        public AnnotationSnapshot() {
        }

        public AnnotationSnapshot(IEnumerable<AxisAnnotation> annotations) {
            SetAnnotations(annotations);
        }

        private readonly List<AxisAnnotation> _annotations = new List<AxisAnnotation>();

        protected override ViewProperty GetCopyAndRewireInternal(PQDataSingleRecord oldRec, PQDataSingleRecord newRec) {
            var copy = new AnnotationSnapshot();
            // The records passed in are not used, because annotations are keyed by quantity and
            // not by record.
            foreach (var info in this.Annotations) {
                copy.Annotations.Add(info.GetDeepCopy());
            }
            return copy;
        }

        public override IPropertyDescriptionNode GetPropertyDescriptionNode() {
            return PropertyDescriptionNode.From(Name, _annotations);
        }
    }
}
