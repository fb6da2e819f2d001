/*
 * VectorValue holds a complex number (Real, Imag) tagged with a QuantityInfo and UnitInfo, and
 * offers its magnitude, angle, rotation, arithmetic, prefix rescaling, deep copying and value
 * comparison. The magnitude is cached and is cleared by the Real and Imag setters, which also
 * raise PropertyChanged. The operators build their result on a new instance and write the backing
 * fields directly, so the operands are never modified. Binary operators take QuantityInfo and
 * UnitInfo from the left operand only.
 */
#pragma warning disable 1591

using System;
using Elsalix.PowerView;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ {
    /// <summary>
    /// Represents a Vector, i.e. real and imaginary component.
    /// </summary>
    [Serializable(),
    XmlType(Namespace = "http://tempuri.org/PQData.xsd"),
    System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42"),
    DesignerCategory("code")]
    public class VectorValue : INotifyPropertyChanged, ISupportUnitPrefixScaling, ISupportQuantityUnit, ISupportQuantityInfo, IUniqueDeepCopy, ITypeInfo {

        #region Private fields

        private double realField;
        private double imagField;

        protected QuantityInfo quantityInfoField;
        protected UnitInfo unitInfoField;

        #region Minor functionality

        #region Caches

        /// <summary>
        /// Cache for AbsoluteValue. Only the Real and Imag setters clear the flag. Direct writes to
        /// realField or imagField skip it, so they are made only on fresh copies whose
        /// AbsoluteValue has not yet been read.
        /// </summary>
        private double absoluteValue;
        private bool absoluteValueCalculated;

        #endregion // Caches

        #endregion // Minor functionality

        #endregion // Private fields

        #region ISupportQuantityInfo Members

        public QuantityInfo QuantityInfo {
            get { return quantityInfoField; }
            set { quantityInfoField = value; }
        }

        public UnitInfo UnitInfo {
            get { return unitInfoField; }
            set { unitInfoField = value; }
        }

        #endregion

        public double Real {
            get {
                return realField;
            }
            set {
                realField = value;
                // Clearing the flag makes the next AbsoluteValue read recompute the magnitude from
                // the new component instead of returning the stale cached one.
                absoluteValueCalculated = false;
                RaisePropertyChanged("Real");
            }
        }

        public double Imag {
            get {
                return imagField;
            }
            set {
                imagField = value;
                absoluteValueCalculated = false;
                RaisePropertyChanged("Imag");
            }
        }


        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the delegate to a local keeps the null check and the call on the same
            // invocation list.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Calculates the absolute value for a vector, using
        /// abs = sqrt(real*real + imag*imag);
        /// <para>
        /// Since this is a somewhat CPU-costly operation, the calculated value
        /// is cached in an instance variable. Proper invalidation of the cache
        /// is thus important when updating Real and Imag.
        /// </para>
        /// </summary>
        /// <returns>absolute value</returns>
        public double AbsoluteValue {
            get {
                if (absoluteValueCalculated) {
                    return absoluteValue;
                } else {
                    // For example, Real 3 and Imag 4 give sqrt(9 + 16) = 5, which is stored until
                    // Real or Imag is set again.
                    absoluteValue = Math.Sqrt(realField * realField + imagField * imagField);
                    absoluteValueCalculated = true;
                    return absoluteValue;
                }
            }
        }

        /// <summary>
        /// Calculates the phase angle for a vector, using
        /// angle = atan2(imag, real)
        /// </summary>
        /// <returns>phase angle</returns>
        public double Angle {
            get {
                // Math.Atan2 returns radians in the range -π to π, with the quadrant taken from
                // both signs. For example, (0, 1) gives π/2 and (-1, 0) gives π.
                return Math.Atan2(imagField, realField);
            }
        }

        public VectorValue Rotate(double angle) {
            // Builds a unit vector at the given angle in radians. Complex multiplication adds the
            // angles and leaves the magnitude unchanged, so rotating (1, 0) by π/2 gives about (0,
            // 1). The result is a new vector; this one is not modified.
            VectorValue rotation = new VectorValue(angle);

            return this * rotation;
            
        }

        /// <summary>
        /// Starts with the shared QuantityInfo.Empty and UnitInfo.Empty instances, which the other
        /// value constructors inherit through this().
        /// </summary>
        public VectorValue() {
            quantityInfoField = QuantityInfo.Empty;
            unitInfoField = UnitInfo.Empty;
        }

        /// <summary>
        /// Default constructor with necessary parameters.
        /// </summary>
        public VectorValue(double real, double imag)
           : this() {
            Real = real;
            Imag = imag;
        }

        /// <summary>
        /// Constructs vector from an angle of unitary value.
        /// </summary>
        /// <param name="angle"></param>
        public VectorValue(double angle)
           : this() {
            // Angle is in radians and the resulting magnitude is 1. For example, angle 0 gives (1,
            // 0). Each setter raises its own PropertyChanged event.
            Imag = Math.Sin(angle);
            Real = Math.Cos(angle);
        }

        /// <summary>
        /// .ctor
        /// </summary>
        public VectorValue(QuantityInfo quantityInfo, UnitInfo unitInfo) {
            // Does not chain to this(), so the given references are stored as they are and Real
            // and Imag remain 0.
            quantityInfoField = quantityInfo;
            unitInfoField = unitInfo;
        }

        /// <summary>
        /// Creates a new VectorValue with same QuantityInfo and UnitInfo parameters.
        /// </summary>
        public VectorValue GetSameQuantityVectorCopy() {
            return new VectorValue(quantityInfoField, unitInfoField);
        }

        /// <summary>
        /// Divide with some scalar
        /// </summary>
        public static VectorValue operator /(VectorValue vector, double scalar) {
            // The deep copy keeps the operand unchanged and carries over its quantity and unit.
            // For example, (2, 4) / 2 gives (1, 2).
            VectorValue vectorCopy = vector.GetUniqueDeepCopy();

            vectorCopy.realField /= scalar;
            vectorCopy.imagField /= scalar;

            return vectorCopy;
        }

        /// <summary>
        /// Multiplies with some scalar value
        /// </summary>
        public static VectorValue operator *(VectorValue vector, double scalar) {
            VectorValue vectorCopy = vector.GetUniqueDeepCopy();

            vectorCopy.realField *= scalar;
            vectorCopy.imagField *= scalar;

            return vectorCopy;
        }

        public static VectorValue operator +(VectorValue a, VectorValue b) {
            // b's QuantityInfo and UnitInfo are ignored. For example, (1, 2) + (3, -1) gives (4,
            // 1) tagged like a.
            VectorValue result = a.GetSameQuantityVectorCopy();

            result.realField = a.Real + b.Real;
            result.imagField = a.Imag + b.Imag;

            return result;
        }

        public static VectorValue operator *(VectorValue a, VectorValue b) {
            VectorValue result = a.GetSameQuantityVectorCopy();

            // Complex product. For example, (1, 2) * (3, 4) gives (3 - 8, 6 + 4) = (-5, 10).
            result.realField = (a.Real * b.Real) - (a.Imag * b.Imag);
            result.imagField = (a.Imag * b.Real) + (a.Real * b.Imag);

            return result;
        }

        /// <summary>
        /// Returns a text representation.
        /// </summary>
        public override string ToString() {
            // For example, the vector (3, 4) prints its quantity type followed by "(3.00,4.00) =
            // 5.00<0.93", where the angle is in radians.
            string r = string.Format(
                "{0} ({1:0.00},{2:0.00}) = {3:0.00}<{4:0.00}",
                quantityInfoField.QuantityType,
                realField,
                imagField,
                this.AbsoluteValue,
                this.Angle);

            return r;
        }

        #region ISupportUnitPrefixScaling Members

        public void Rescale(double scaleFactor) {
            // Goes through the setters so the magnitude cache is cleared and change events fire.
            // UnitInfo is left as it is. For example, a factor of 1000 turns (0.5, 0) into (500,
            // 0).
            Real *= scaleFactor;
            Imag *= scaleFactor;
        }

        public double MaxAbsoluteValue {
            get { return AbsoluteValue; }
        }

        public void ChangePrefix(UnitPrefix unitPrefix) {
            // UnitInfo is immutable, so a new instance with the prefix replaced is stored. Real
            // and Imag are not touched; only Rescale changes the numbers.
            this.UnitInfo = this.UnitInfo.SetUnitPrefix(unitPrefix);
        }

        #endregion

        #region Object Identity/Comparison

        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a plain VectorValue with the same values. UnitInfo is compared by unit and prefix
            // through its == operator.
            Type objectType = obj == null ? null : obj.GetType();

            if (objectType == this.GetType() ) {

                VectorValue otherInstance = obj as VectorValue;                  
                if (this.QuantityInfo != otherInstance.QuantityInfo) {
                    return false;
                }

                if (this.UnitInfo != otherInstance.UnitInfo) {
                    return false;
                }

                if (this.Real != otherInstance.Real) {
                    return false;
                }

                if (this.Imag != otherInstance.Imag) {
                    return false;
                }

                return true;
            }

            // The base class is object, and reference equality has already failed above, so this
            // path returns false.
            return base.Equals(obj);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }  
  
        public VectorValue GetUniqueDeepCopy() {

            // QuantityInfo and UnitInfo references are shared with the new instance; only the two
            // doubles are copied as values. The setters leave the copy's magnitude cache cleared.
            VectorValue newInstance = new VectorValue();
            newInstance.QuantityInfo = this.QuantityInfo;
            newInstance.UnitInfo = this.UnitInfo;
            newInstance.Real = this.Real;
            newInstance.Imag = this.Imag;

            return newInstance;
        }

        public bool IsDeepCopyOf(VectorValue obj) {
            // Uses the same four comparisons as Equals, but null or a different runtime type gives
            // false directly.
            if (obj != null && obj.GetType() == this.GetType()) {

                VectorValue otherInstance = obj as VectorValue;
                if (this.QuantityInfo != otherInstance.QuantityInfo) {
                    return false;
                }

                if (this.UnitInfo != otherInstance.UnitInfo) {
                    return false;
                }

                if (this.Real != otherInstance.Real) {
                    return false;
                }

                if (this.Imag != otherInstance.Imag) {
                    return false;
                }

                return true;
            }
            
            return false;
        }

        // Explicit interface implementation, so that we don't have to do casts to get to the two lines we care about.
        object IUniqueDeepCopy.GetUniqueDeepCopy() {
            return this.GetUniqueDeepCopy();
        }

        // Explicit interface implementation, so that we don't have to do casts to get to the two lines we care about.
        bool IUniqueDeepCopy.IsDeepCopyOf(object other) {
            // The as cast yields null for any object that is not a VectorValue, which IsDeepCopyOf
            // then reports as false.
            return this.IsDeepCopyOf(other as VectorValue);
        }
        #endregion

        #region ITypeInfo Members
        [XmlIgnore]
        public PQType PQType
        {
            get { return PQType.VectorValue; }
        }

        #endregion
    } // class VectorValue
} //namespace
#pragma warning restore 1591
