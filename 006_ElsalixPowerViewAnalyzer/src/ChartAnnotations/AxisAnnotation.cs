/*
 * Ties an annotation descriptor to the quantity and unit whose axis it is anchored to, and adds
 * deep copying, equality and a readable form for display.
 */
using System;
using System.Diagnostics;

using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    public class AxisAnnotation : IEquatable<AxisAnnotation> {
        public QuantityUnitInfo AnchorQuantity { [DebuggerStepThrough] get { return _anchorQuantity; } [DebuggerStepThrough] set { _anchorQuantity = value; } }
        public AnnotationDescriptor Descriptor { [DebuggerStepThrough] get { return _descriptor; } [DebuggerStepThrough] set { _descriptor = value; } }

        public AxisAnnotation() {
        }

        public AxisAnnotation(ISupportQuantityUnit anchorquantity, AnnotationDescriptor descriptor) {
            _anchorQuantity = GetAxisInfo(anchorquantity);
            _descriptor = descriptor;
        }

        /// <summary>
        /// Reuses the argument when it already is a QuantityUnitInfo. Any other implementation
        /// becomes a new QuantityUnitInfo built from its quantity and unit.
        /// </summary>
        private QuantityUnitInfo GetAxisInfo(ISupportQuantityUnit anchorQuantity) {
            if (anchorQuantity is QuantityUnitInfo) {
                return (QuantityUnitInfo) anchorQuantity;
            }
            return new QuantityUnitInfo(anchorQuantity.QuantityInfo, anchorQuantity.UnitInfo);
        }

        /// <summary>
        /// Only the descriptor is deep-copied; the copy shares the same AnchorQuantity instance.
        /// </summary>
        public AxisAnnotation GetDeepCopy() {
            return new AxisAnnotation { AnchorQuantity = AnchorQuantity, Descriptor = Descriptor.GetDeepCopy() };
        }

        public override string ToString() {
            return Localization.GetSymbolUnit(_anchorQuantity) + ": " + _descriptor;
        }

        /// <summary>
        /// Equal when the anchors are equal and the descriptors match under AnnotationDescriptor's
        /// rules on type, text and bounds.
        /// </summary>
        public bool Equals(AxisAnnotation other) {
            if (other == null)
                return false;

            return _anchorQuantity.Equals(other._anchorQuantity) && _descriptor.Equals(other._descriptor);
        }

        public override bool Equals(object obj) {
            return Equals(obj as AxisAnnotation);
        }

        public override int GetHashCode() {
            // The anchor hash is multiplied by 397 before the XOR, so equal anchor and descriptor
            // hashes do not cancel to zero.
            return _anchorQuantity.GetHashCode()*397 ^ _descriptor.GetHashCode();
        }

        private QuantityUnitInfo _anchorQuantity;
        private AnnotationDescriptor _descriptor;
    }
}
