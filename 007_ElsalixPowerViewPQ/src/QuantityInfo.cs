using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using Elsalix.PowerView.Common;
using System.CodeDom.Compiler;


namespace Elsalix.PowerView.PQ
{
    ///<summary>
    /// Provides information about requested/returned quantity.
    ///</summary>
    public sealed class QuantityInfo : ImmutableObject, IQuantityInfo, IQuantityInfoSimple, ITypeInfo
    {        
        #region --- Fields ---
        /// <summary>
        /// The flag field below is the only field here not marked readonly. Only the constructors
        /// assign it, so instances still do not change after construction.
        /// </summary>
        [SerializeImmutableAs("QuantityType")]
        [SerializeAsAttribute]
        private readonly QuantityType quantityTypeField;
        [SerializeAsAttribute]
        [SerializeImmutableAs("PhaseType")]
        private readonly PhaseType phaseTypeField;    // phase type returned
        
        /// <summary>
        /// Stays 0 when a constructor does not take a phase number, which is the value documented
        /// for Totals.
        /// </summary>
        [SerializeImmutableAs("PhaseNumber")]
        [SerializeAsAttribute]
        private readonly int phaseNumberField = 0;   // SinglePhase: 1..n, N-1..Nn, PE-1..PEn;  Line: 12,23,31,...
        [SerializeImmutableAs("IsHarmonicListSnapshot")]
        [OptionalFieldByDefaultValue("false")]
        private bool isHarmonicsListSnapshotField = false;
        [OptionalFieldByDefaultValue("0")]
        [SerializeImmutableAs("HarmonicNumber")]
        private readonly int harmonicNumberField = 0;
        [OptionalFieldByDefaultValue("Undefined")]

        [SerializeImmutableAs("IntervalType")]
        private readonly IntervalType intervalTypeField;
        [OptionalFieldByDefaultValue("")]
        [SerializeImmutableAs("AdditionalInfo")]
        private readonly AdditionalQuantityInfo additionalInfoField;

        #endregion

        #region --- Properties ---

        ///<summary>
        /// Returns quantity category (<see cref="QuantityCategory">QuantityCategory</see>) for the current <see cref="QuantityType">QuantityType</see>.
        ///</summary>
        [XmlIgnore]
        public QuantityCategory QuantityCategory { get { return PQConversion.GetQuantityCategory(quantityTypeField); } }

        ///<summary>
        /// Returns quantity type without qualifier (<see cref="Qualifier">Qualifier</see>) and sign(<see cref="QuantitySign">QuantitySign</see>) for the current <see cref="QuantityType">QuantityType</see>.
        ///</summary>
        [XmlIgnore]
        public QuantityType QuantityTypeWithoutQualifierAndSign { get { return PQConversion.GetQuantityTypeWithoutQualifierAndSign(quantityTypeField); } }

        ///<summary>
        /// Returns quantity qualifier (i.e., MIN, MAX, AVG) for the current <see cref="QuantityType">QuantityType</see>.
        ///</summary>
        [XmlIgnore]
        public Qualifier Qualifier { get { return PQConversion.GetQualifier(quantityTypeField); } }

        ///<summary>
        /// Returns quantity sign for the current <see cref="QuantityType">QuantityType</see>.
        ///</summary>
        [XmlIgnore]
        public QuantitySign QuantitySign { get { return PQConversion.GetQuantitySign(quantityTypeField); } }

        ///<summary>
        /// Returns quantity type.
        ///</summary>
        public QuantityType QuantityType { get { return this.quantityTypeField; } }

        ///<summary>
        /// Returns requested phase type.
        ///</summary>
        public PhaseType PhaseType { get { return this.phaseTypeField; } }

        ///<summary>
        /// Returns requested phase number, i.e.: <br />
        /// <list type="bullet">
        /// <item>for <see cref="PhaseType">SinglePhase</see>: 1 .. N </item>
        /// <item>for <see cref="PhaseType">Neutral</see>: 1 .. N </item>
        /// <item>for <see cref="PhaseType">PE</see>: 1 .. N </item>
        /// <item>for <see cref="PhaseType">Line</see>: 12, 23, 31, 45, 56, ...  </item>
        /// <item>for <see cref="PhaseType">Totals</see>: 0 </item>
        /// </list>
        /// </summary>
        public int PhaseNumber { get { return this.phaseNumberField; } }

        ///<summary>
        /// Returns true if QuantityInfo requests a certain harmonic number or a single inter-harmonic snapshot value.
        ///</summary>
        public bool IsSingleHarmonic
        {
            get
            {
                // True only for a harmonic quantity type with the snapshot flag off. Setting the
                // snapshot flag on a harmonic request turns this false while IsHarmonic stays
                // true.
                return IsHarmonic && !IsHarmonicsListSnapshot;
            }
        }

        ///<summary>
        /// Returns true if QuantityInfo requests a certain inter-harmonic number or a single inter-harmonic snapshot value.
        ///</summary>
        public bool IsSingleInterHarmonic
        {
            get
            {
                // Same rule as IsSingleHarmonic, but checked against the interharmonic quantity
                // types.
                return IsInterharmonic && !IsHarmonicsListSnapshot;
            }
        }
        ///<summary>
        ///Returns true if QuantityInfo requests exactly one the harmonic snapshot value.
        ///</summary>
        public bool IsHarmonicsListSnapshot { get { return this.isHarmonicsListSnapshotField; } }

        ///<summary>
        /// If the requested quantity type is harmonic list snapshot, returns requested harmonic number; otherwise returned value is undefined.
        ///</summary>
        public int HarmonicNumber { get { return this.harmonicNumberField; } }

        ///<summary>
        /// Returns interval mode in which interval input PQ should be acquired for quantity request.
        ///</summary>
        public IntervalType IntervalType { get { return this.intervalTypeField; } }

        ///<summary>
        /// Returns optional additional information with this <see cref="QuantityInfo">quantity information</see>.
        ///</summary>
        public AdditionalQuantityInfo AdditionalInfo { get { return this.additionalInfoField; } }

        /// <summary>
        /// Every call returns the same shared instance, built by the parameterless constructor with
        /// all fields at their defaults.
        /// </summary>
        public static QuantityInfo Empty { get { return _empty; } }

        #endregion

        #region --- Instance methods ---

        ///<summary>
        /// Returns string representation of object - mostly used for debugging.
        ///</summary>
        public override string ToString()
        {
            // Interval type, snapshot flag and additional info are not printed, so two unequal
            // objects can produce the same text.
            return String.Format("Phase: {0}, Qtype: {1}, PhaseNo: {2}, HarmonicNo: {3}", this.phaseTypeField.ToString(),
                this.quantityTypeField.ToString(),
                this.phaseNumberField.ToString(), this.harmonicNumberField.ToString());
        }
        #endregion

        #region --- Construction ---

        ///<summary>
        /// Builds an empty quantity request.
        ///</summary>
        public QuantityInfo()
        {
        }

        ///<summary>
        /// Builds a quantity request for the passed quantity and phase type.
        ///</summary>
        public QuantityInfo(QuantityType quantityType, PhaseType phaseType, int phaseNumber)
        {
            // Interval type, harmonic number, snapshot flag and additional info are left at their
            // defaults: enum default, 0, false and null.
            this.quantityTypeField = quantityType;
            this.phaseTypeField = phaseType;
            this.phaseNumberField = phaseNumber;
        }

        ///<summary>
        /// Builds a quantity request for the passed quantity and phase type with additional info.
        ///</summary>
        public QuantityInfo(QuantityType quantityType, PhaseType phaseType, int phaseNumber, AdditionalQuantityInfo additionalInfo)
        {
            this.quantityTypeField = quantityType;
            this.phaseTypeField = phaseType;
            this.phaseNumberField = phaseNumber;
            this.additionalInfoField = additionalInfo;
        }
        ///<summary>
        /// Builds a quantity request for the passed quantity and phase type.
        ///</summary>
        public QuantityInfo(QuantityType quantityType, PhaseType phaseType, int phaseNumber, IntervalType intervalType)
        {
            this.quantityTypeField = quantityType;
            this.phaseTypeField = phaseType;
            this.phaseNumberField = phaseNumber;
            this.intervalTypeField = intervalType;
        }

        ///<summary>
        /// Builds a quantity request with the passed quantity, phase and harmonic/interharmonic number.
        ///</summary>
        public QuantityInfo(QuantityType quantityType, PhaseType phaseType, int phaseNumber, IntervalType intervalType, int harmonicNumber)
        {
            // Additional info stays null here, so this request never equals one built with
            // additional info.
            this.quantityTypeField = quantityType;
            this.phaseTypeField = phaseType;
            this.phaseNumberField = phaseNumber;
            this.intervalTypeField = intervalType;
            this.harmonicNumberField = harmonicNumber;
            // Assigning false matches the field default; this overload always builds a
            // non-snapshot request.
            this.isHarmonicsListSnapshotField = false;
        }

        ///<summary>
        /// Builds a quantity request for the passed quantity, 
        /// phase and requests exactly one harmonic/interharmonic value.        
        ///</summary>
        public QuantityInfo(QuantityType quantityType, PhaseType phaseType, int phaseNumber, IntervalType intervalType, int harmonicNumber, bool isHarmonicsListSnapshot)
        {
            this.quantityTypeField = quantityType;
            this.phaseTypeField = phaseType;
            this.phaseNumberField = phaseNumber;
            this.intervalTypeField = intervalType;
            harmonicNumberField = harmonicNumber;
            this.isHarmonicsListSnapshotField = isHarmonicsListSnapshot;
        }

        ///<summary>
        /// Builds a quantity request for the passed quantity, 
        /// phase and requests exactly one harmonic/interharmonic value with additional info.        
        ///</summary>
        public QuantityInfo(QuantityType quantityType, PhaseType phaseType, int phaseNumber, IntervalType intervalType, int harmonicNumber, bool isHarmonicsListSnapshot, AdditionalQuantityInfo additionalInfo)
        {
            this.quantityTypeField = quantityType;
            this.phaseTypeField = phaseType;
            this.phaseNumberField = phaseNumber;
            this.intervalTypeField = intervalType;
            harmonicNumberField = harmonicNumber;
            this.isHarmonicsListSnapshotField = isHarmonicsListSnapshot;
            this.additionalInfoField = additionalInfo;
        }

        ///<summary>
        /// Builds a quantity request for the passed quantity and phase.
        ///</summary>
        public QuantityInfo(QuantityType quantityType, PhaseType phaseType)
        {
            // Phase number stays 0, so filtering by phase number 1..n will not pick this request.
            this.quantityTypeField = quantityType;
            this.phaseTypeField = phaseType;
        }

        #endregion

        #region --- Setter methods ---

        /// <summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new IsSingleHarmonic value.
        /// </summary>
        public QuantityInfo SetIsSingleHarmonic(bool newValue)
        {
            // The argument is inverted: passing true clears the snapshot flag. IsSingleHarmonic
            // becomes true only if the quantity type is also a harmonic type.
            return SetIsHarmonicListSnapshot( !newValue);
        }
        /// <summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new IsSingleHarmonic value.
        /// </summary>
        public QuantityInfo SetIsSingleHarmonic(PhaseType phaseType, int harmonicNumber)
        {
            // Replaces the phase type but keeps the phase number and forces the snapshot flag off.
            return new QuantityInfo(this.quantityTypeField, phaseType, this.phaseNumberField, this.intervalTypeField, harmonicNumber, false, this.additionalInfoField);
        }

        ///<summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new IsHarmonicsListSnapshot value.
        /// It is used whenever only one property differs from the existing object's value.
        ///</summary>
        public QuantityInfo SetIsHarmonicListSnapshot(bool newValue)
        {
            // Every other field is copied, and this instance is not modified. All setter methods
            // follow this rule.
            return new QuantityInfo(this.quantityTypeField, this.phaseTypeField, this.phaseNumberField, this.intervalTypeField, this.harmonicNumberField, newValue, this.additionalInfoField);
        }

        /// <summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new IsHarmonicsListSnapshot value.
        /// It is used whenever only one property differs from the existing object's value.
        /// </summary>
        public QuantityInfo SetIsHarmonicListSnapshot(QuantityType quantityType)
        {
            // Replaces the quantity type and forces the snapshot flag on in one step.
            return new QuantityInfo(quantityType, this.phaseTypeField, this.phaseNumberField, this.intervalTypeField, this.harmonicNumberField, true, this.additionalInfoField);
        }

        /// <summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new IsInterHarmonicsListSnapshot value.
        /// It is used whenever only one property differs from the existing object's value.
        /// </summary>
        public QuantityInfo SetIsInterHarmonicListSnapshot(QuantityType quantityType)
        {
            // There is no separate interharmonic flag. Whether the result counts as interharmonic
            // depends only on the quantity type passed.
            return SetIsHarmonicListSnapshot(quantityType);
        }

        ///<summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new IsInterHarmonicsListSnapshot value.
        /// It is used whenever only one property differs from the existing object's value.
        ///</summary>
        public QuantityInfo SetIsInterHarmonicListSnapshot(bool newValue)
        {
            // Passing true sets the snapshot flag, the same as SetIsHarmonicListSnapshot(true).
            return SetIsHarmonicListSnapshot(newValue);
        }
        ///<summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new IntervalType value.
        /// It is used whenever only one property differs from the existing object's value.
        ///</summary>
        public QuantityInfo SetIntervalType(IntervalType intervalType)
        {
            return new QuantityInfo(this.quantityTypeField, this.phaseTypeField, this.phaseNumberField, intervalType, this.harmonicNumberField, this.isHarmonicsListSnapshotField, this.additionalInfoField);
        }

        ///<summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new PhaseType value.
        /// It is used whenever only one property differs from the existing object's value.
        ///</summary>
        public QuantityInfo SetPhaseType(PhaseType phaseType)
        {
            // The phase number is kept as is. Line phases use 12, 23, 31 while single phases use
            // 1..n, so use SetPhaseTypeAndNumber when the meaning of the number changes.
            return new QuantityInfo(this.quantityTypeField, phaseType, this.phaseNumberField, this.intervalTypeField, this.harmonicNumberField, this.isHarmonicsListSnapshotField, this.additionalInfoField);
        }

        ///<summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new PhaseType and PhaseNumber values.
        /// It is used whenever only two properties differs from the existing object's value.
        ///</summary>
        public QuantityInfo SetPhaseTypeAndNumber(PhaseType phaseType, int phaseNumber)
        {
            return new QuantityInfo(this.quantityTypeField, phaseType, phaseNumber, this.intervalTypeField, this.harmonicNumberField, this.isHarmonicsListSnapshotField, this.additionalInfoField);
        }

        ///<summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new PhaseNumber value.
        /// It is used whenever only one property differs from the existing object's value.
        ///</summary>
        public QuantityInfo SetPhaseNumber(int phaseNumber)
        {
            return new QuantityInfo(this.quantityTypeField, this.phaseTypeField, phaseNumber, this.intervalTypeField, this.harmonicNumberField, this.isHarmonicsListSnapshotField, this.additionalInfoField);
        }

        ///<summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new QuantityType value.
        /// It is used whenever only one property differs from the existing object's value.
        ///</summary>
        public QuantityInfo SetQuantityType(QuantityType quantityType)
        {
            return new QuantityInfo(quantityType, this.phaseTypeField, this.phaseNumberField, this.intervalTypeField, this.harmonicNumberField, this.isHarmonicsListSnapshotField, this.additionalInfoField);
        }

        ///<summary>
        /// Convenience method that creates a new QuantityInfo object with this object's properties and new HarmonicNumber value.
        /// It is used whenever only one property differs from the existing object's value.
        ///</summary>
        public QuantityInfo SetHarmonicNumber(int harmonicNumber)
        {
            return new QuantityInfo(this.quantityTypeField, this.phaseTypeField, this.phaseNumberField, this.intervalTypeField, harmonicNumber, this.isHarmonicsListSnapshotField, this.additionalInfoField);
        }

        ///<summary>
        ///Convenience method that creates a new QuantityInfo object with this object's properties and new AdditionalQuantityInfo value.
        ///It is used whenever only one property differs from the existing object's value.
        ///</summary>
        public QuantityInfo SetAdditionalInfo(AdditionalQuantityInfo additionalQuantityInfo)
        { 
            return new QuantityInfo(this.quantityTypeField, this.phaseTypeField, this.phaseNumberField, this.intervalTypeField, this.harmonicNumberField, this.isHarmonicsListSnapshotField, additionalQuantityInfo);
        }
        #endregion

        #region --- Helper methods ---

        ///<summary>
        /// This method determines if passed <parameter name="otherQuantityInfo">QuantityInfo</parameter> matches the current QuantityInfo
        /// depending on the matching criteria <parameter name="groupBy">specified</parameter>.
        ///</summary>
        public bool MatchesCriteria(QuantityInfo otherQuantityInfo, GroupCriteria groupBy)
        {
            // The result depends on which side is this. A Totals instance accepts any phase, but
            // the reverse call does not.
            switch (groupBy)
            {
                case GroupCriteria.Phase:
                    // Only phase numbers are compared, not phase types, so SinglePhase 1 matches
                    // Neutral 1. Example: this Totals, other SinglePhase 2 gives true; swapped, it
                    // gives false.
                    return (this.PhaseType != PhaseType.Totals && otherQuantityInfo.PhaseType != PhaseType.Totals && this.PhaseNumber == otherQuantityInfo.PhaseNumber) || (this.PhaseType == PhaseType.Totals);
                case GroupCriteria.Quantity:
                    // The qualifier is ignored, so MIN and MAX of the same quantity match when
                    // their signs agree. Phase, harmonic number and interval play no part.
                    return (this.QuantityType.GetQuantityTypeWithoutQualifierAndSign() == otherQuantityInfo.QuantityType.GetQuantityTypeWithoutQualifierAndSign()
                        && this.QuantityType.GetQuantitySign() == otherQuantityInfo.QuantityType.GetQuantitySign());
                case GroupCriteria.EnergyDirection:
                    // Only the energy direction derived from each quantity type is compared.
                    return (this.QuantityType.GetEnergyDirection() == otherQuantityInfo.QuantityType.GetEnergyDirection());
                default:
                    // A GroupCriteria member without a case here throws at run time.
                    throw new NotImplementedException("Unknown GroupCriteria");
            }
        }

        #endregion

        #region --- Predicates shortcuts ---
        ///<summary> 
        /// Determines if current <see cref="IQuantityInfo">QuantityInfo</see> is requesting qunatities refering a line (line-line voltages and currents).
        ///</summary>
        [XmlIgnore]
        public bool IsPhaseTypeLine { get { return this.phaseTypeField == PhaseType.Line; } }

        ///<summary> 
        /// Determines if current <see cref="IQuantityInfo">QuantityInfo</see> is requesting a cumulative quantity peak / interval max cumulative value.
        ///</summary>
        [XmlIgnore]
        public bool IsCumulativePeakQuantity { get { return this.QuantityType.IsCumulativePeakQuantity(); } }

        ///<summary> 
        /// Determines if current <see cref="IQuantityInfo">QuantityInfo</see> is requesting any harmonic value.
        ///</summary>
        [XmlIgnore]
        public bool IsHarmonic { get { return this.QuantityType.IsSingleHarmonic(); } }

        ///<summary> 
        /// Determines if current <see cref="IQuantityInfo">QuantityInfo</see> is requesting any interharmonic value.
        ///</summary>
        [XmlIgnore]
        public bool IsInterharmonic { get { return this.QuantityType.IsSingleInterHarmonic(); } }

        ///<summary> 
        /// Determines if current <see cref="IQuantityInfo">QuantityInfo</see> is requesting events values.
        ///</summary>
        [XmlIgnore]
        public bool IsEvent { get { return this.QuantityType == QuantityType.Events; } }

        #endregion

        #region --- Comparison ---
        /// <summary>
        /// Calls == operator with given arguments, after their conversion to <see cref="Elsalix.PowerView.PQ.QuantityInfo"/>.
        /// </summary>
        /// <param name="obj">Second <see cref="Elsalix.PowerView.PQ.QuantityInfo"/> object.</param>
        /// <returns>True, if members of both <see cref="Elsalix.PowerView.PQ.QuantityInfo"/> objects are equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // A null or non-QuantityInfo argument becomes null through the cast, and == then
            // returns false because this is not null.
            return this == (obj as QuantityInfo);
        }

        /// <summary>
        /// Returns <see cref="System.Object.GetHashCode()"/> of the base <see cref="Elsalix.PowerView.Common.ImmutableObject"/>.
        /// </summary>
        /// <returns>Hash code of the base type.</returns>
        public override int GetHashCode()
        {
            // Equal instances are expected to give equal hash codes when used as keys. This value
            // comes from the base class, not from the members compared by ==.
            return base.GetHashCode();
        }

        /// <summary>
        /// Comparison operator comparing members of two <see cref="Elsalix.PowerView.PQ.QuantityInfo"/> objects.
        /// </summary>
        /// <param name="left">First <see cref="Elsalix.PowerView.PQ.QuantityInfo"/> object.</param>
        /// <param name="right">Second <see cref="Elsalix.PowerView.PQ.QuantityInfo"/> object.</param>
        /// <returns>True, if all members of both <see cref="Elsalix.PowerView.PQ.QuantityInfo"/> objects are equal, otherwise false.</returns>
        public static bool operator ==(QuantityInfo left, QuantityInfo right)
        {
            // Both null gives true. Exactly one null falls through to the final false.
            if ((object)left == null)
            {
                if ((object)right == null)
                {
                    return true;
                }
            }
            else
                if((object)right != null)
                {
                    // Category, base type, qualifier and sign are all computed from QuantityType,
                    // so they can differ only when QuantityType differs too.
                    if (left.QuantityCategory != right.QuantityCategory)
                    {
                        return false;
                    }
                    if (left.QuantityTypeWithoutQualifierAndSign != right.QuantityTypeWithoutQualifierAndSign)
                    {
                        return false;
                    }
                    if (left.Qualifier != right.Qualifier)
                    {
                        return false;
                    }
                    if (left.QuantitySign != right.QuantitySign)
                    {
                        return false;
                    }
                    if (left.QuantityType != right.QuantityType)
                    {
                        return false;
                    }
                    if (left.PhaseType != right.PhaseType)
                    {
                        return false;
                    }
                    if (left.PhaseNumber != right.PhaseNumber)
                    {
                        return false;
                    }
                    // These two flags follow from the quantity type and the snapshot flag, both of
                    // which are also compared directly.
                    if (left.IsSingleHarmonic != right.IsSingleHarmonic)
                    {
                        return false;
                    }
                    if (left.IsSingleInterHarmonic != right.IsSingleInterHarmonic)
                    {
                        return false;
                    }
                    if (left.IsHarmonicsListSnapshot != right.IsHarmonicsListSnapshot)
                    {
                        return false;
                    }
                    // Compared even for non-harmonic quantities, so a leftover harmonic number
                    // makes two otherwise equal plain requests unequal.
                    if (left.HarmonicNumber != right.HarmonicNumber)
                    {
                        return false;
                    }
                    if (left.IntervalType != right.IntervalType)
                    {
                        return false;
                    }
                    // Uses the != operator of AdditionalQuantityInfo, so its rules decide how null
                    // and non-null additional info compare.
                    if (left.AdditionalInfo != right.AdditionalInfo)
                    {
                        return false;
                    }
                    // IsPhaseTypeLine follows from PhaseType. The flags after it follow from
                    // QuantityType, so none of them can change the result on their own.
                    if (left.IsPhaseTypeLine != right.IsPhaseTypeLine)
                    {
                        return false;
                    }
                    if (left.IsCumulativePeakQuantity != right.IsCumulativePeakQuantity)
                    {
                        return false;
                    }
                    if (left.IsHarmonic != right.IsHarmonic)
                    {
                        return false;
                    }
                    if (left.IsInterharmonic != right.IsInterharmonic)
                    {
                        return false;
                    }
                    if (left.IsEvent != right.IsEvent)
                    {
                        return false;
                    }

                    return true;
                }


            // Reached only when exactly one operand is null.
            return false;
        }

        /// <summary>
        /// Inequality operator comparing two <see cref="Elsalix.PowerView.PQ.QuantityInfo"/> objects to see if any of some members assigned are different.
        /// </summary>
        /// <param name="left">First <see cref="Elsalix.PowerView.PQ.QuantityInfo"/> object.</param>
        /// <param name="right">Second <see cref="Elsalix.PowerView.PQ.QuantityInfo"/> object.</param>
        /// <returns>True, if members of the two <see cref="Elsalix.PowerView.PQ.QuantityInfo"/> objects are different; otherwise false.</returns>
        public static bool operator !=(QuantityInfo left, QuantityInfo right) { return !(left == right); }
        #endregion

        private static QuantityInfo _empty = new QuantityInfo();

        ///<summary>
        /// Property pointing to QuantityInfo class.
        ///</summary>
        [XmlIgnore]
        public PQType PQType
        {
            get { return PQType.QuantityInfo; }
        }
    }
}
