using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;
using System.CodeDom.Compiler;


namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// This structure encapsulates the most basic information needed to describe a unit in PowerView.
    /// </summary>
    public class QuantityUnitInfo : ImmutableObject, ISupportQuantityUnit, ISupportQuantityInfo, ITypeInfo
    {
        #region --- Fields ---
        /// <summary>
        /// Both fields stay null when the parameterless constructor is used.
        /// </summary>
        [SerializeImmutableAs("QuantityInfo")]
        private readonly QuantityInfo _quantityInfo;
        [SerializeImmutableAs("UnitInfo")]
        private readonly UnitInfo _unitInfo;

        #endregion
        #region --- Properties ---
        /// <summary>
        /// Gets the value of the QuantityInfo property assigned by the constructor.
        /// </summary>
        public QuantityInfo QuantityInfo { get { return this._quantityInfo; } }

        /// <summary>
        /// Gets the value of the UnitInfo property assigned by the constructor.
        /// </summary>
        public UnitInfo UnitInfo { get { return this._unitInfo; } }
        #endregion

        #region --- Construction ---
        /// <summary>
        /// Constructor for creating a QuantityUnitInfo from the specified QuantityType and PhaseType.
        /// This constructor takes the default Unit for the selected QuantityType.
        /// </summary>
        /// <param name="quantityType">Specifies the quantity type.</param>
        /// <param name="phaseType">Specifies the phase type.</param>
        public QuantityUnitInfo(QuantityType quantityType, PhaseType phaseType):
            this(quantityType, phaseType, 0, PQConversion.GetDefaultUnit(quantityType))
        {

        }

        /// <summary>
        /// Constructor for creating a QuantityUnitInfo from the specified QuantityType and PhaseType.
        /// This constructor takes the default Unit for the selected QuantityType.
        /// </summary>
        /// <param name="quantityType">Specifies the quantity type.</param>
        /// <param name="phaseType">Specifies the phase type.</param>
        /// <param name="phaseNumber">Specifies the Phase number (L1, L2, L3,..)</param>
        public QuantityUnitInfo(QuantityType quantityType, PhaseType phaseType, int phaseNumber) :
            this(quantityType, phaseType, phaseNumber, PQConversion.GetDefaultUnit(quantityType))
        {
        }

        /// <summary>
        /// Constructor for creating a QuantityUnitInfo from the specified QuantityType, PhaseType and Unit objects.
        /// </summary>
        /// <param name="quantityType">Specifies the quantity type.</param>
        /// <param name="phaseType">Specifies the phase type.</param>
        /// <param name="phaseNumber">Specifies the phase number (L1, L2, L3,..)</param>
        /// <param name="unit">Specifies the unit.</param>
        public QuantityUnitInfo(QuantityType quantityType, PhaseType phaseType, int phaseNumber, Unit unit)
        {
            // Built with the three-argument QuantityInfo constructor, so interval type, harmonic
            // number, snapshot flag and additional info keep their defaults. Overloads without a
            // phase number pass 0.
            this._quantityInfo = new QuantityInfo(quantityType, phaseType, phaseNumber);
            // Only the unit is given here; the prefix is whatever UnitInfo's one-argument
            // constructor sets.
            this._unitInfo = new UnitInfo(unit);
        }

        /// <summary>
        /// Constructor for creating a QuantityUnitInfo from the specified QuantityInfo object and UnitInfo object.
        /// </summary>
        /// <param name="qInfo">The <see cref="QuantityInfo"/> object.</param>
        /// <param name="uInfo">The <see cref="UnitInfo"/> object.</param>
        public QuantityUnitInfo(QuantityInfo qInfo, UnitInfo uInfo)
        {
            // Both references are stored as given, and null is accepted for either.
            this._quantityInfo = qInfo;
            this._unitInfo = uInfo;
        }

        /// <summary>
        /// Leaves both members null. Comparison treats null members as equal only to null members.
        /// </summary>
        public QuantityUnitInfo() { }
        #endregion

        #region --- Object overrides ---

        /// <summary>
        /// Overrides the default ToString method.
        /// </summary>
        /// <returns>A string that represents the current QuantityUnitInfo.</returns>
        public override string ToString()
        {
            // String concatenation turns null into empty text, so an instance with no members
            // prints "[]".
            return this._quantityInfo + "[" + this._unitInfo + "]";
        }

        #endregion

        #region --- Comparison ---
        /// <summary>
        /// Calls == operator with given arguments, after their conversion to <see cref="Elsalix.PowerView.PQ.QuantityUnitInfo"/>.
        /// </summary>
        /// <param name="obj">Second <see cref="Elsalix.PowerView.PQ.QuantityUnitInfo"/> object.</param>
        /// <returns>True, if members of both <see cref="Elsalix.PowerView.PQ.QuantityUnitInfo"/> objects are equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return this == (obj as QuantityUnitInfo);
        }

        /// <summary>
        /// Returns <see cref="System.Object.GetHashCode()"/> of the base <see cref="Elsalix.PowerView.Common.ImmutableObject"/>.
        /// </summary>
        /// <returns>Hash code of the base type.</returns>
        public override int GetHashCode()
        {
            // Equal instances are expected to give equal hash codes. This value comes from the
            // base class, not from the two members compared by ==.
            return base.GetHashCode();
        }

        /// <summary>
        /// Comparison operator comparing members of two <see cref="Elsalix.PowerView.PQ.QuantityUnitInfo"/> objects.
        /// </summary>
        /// <param name="left">First <see cref="Elsalix.PowerView.PQ.QuantityUnitInfo"/> object.</param>
        /// <param name="right">Second <see cref="Elsalix.PowerView.PQ.QuantityUnitInfo"/> object.</param>
        /// <returns>True, if all members of both <see cref="Elsalix.PowerView.PQ.QuantityUnitInfo"/> objects are equal, otherwise false.</returns>
        public static bool operator ==(QuantityUnitInfo left, QuantityUnitInfo right)
        {
            if ((object)left == null)
            {
                if ((object)right == null)
                {
                    return true;
                }
            }
            else
                if ((object)right != null)
                {
                    // Uses the QuantityInfo == rules, so two null QuantityInfo members count as
                    // equal.
                    if (left.QuantityInfo != right.QuantityInfo)
                    {
                        return false;
                    }
                    // Uses the != operator of UnitInfo for the unit comparison.
                    if (left.UnitInfo != right.UnitInfo)
                    {
                        return false;
                    }
                    return true;
                }
            // Reached only when exactly one operand is null.
            return false;


        }

        /// <summary>
        /// Inequality operator comparing two <see cref="Elsalix.PowerView.PQ.QuantityUnitInfo"/> objects to see if any of some members assigned are different.
        /// </summary>
        /// <param name="left">First <see cref="Elsalix.PowerView.PQ.QuantityUnitInfo"/> object.</param>
        /// <param name="right">Second <see cref="Elsalix.PowerView.PQ.QuantityUnitInfo"/> object.</param>
        /// <returns>True, if members of the two <see cref="Elsalix.PowerView.PQ.QuantityUnitInfo"/> objects are different; otherwise false.</returns>
        public static bool operator !=(QuantityUnitInfo left, QuantityUnitInfo right) { return !(left == right); }
        #endregion

        ///<summary>
        /// Property pointing to QuantityUnitInfo class.
        ///</summary>
        [XmlIgnore]
        public PQType PQType
        {
            get { return PQType.QuantityUnitInfo; }
        }
    }
}
