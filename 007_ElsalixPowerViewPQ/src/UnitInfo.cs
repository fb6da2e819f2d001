using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ {
    /// <summary>
    /// Contains information about the unit of a physical quantity, along with
    /// a prefix.
    /// </summary>
    public sealed class UnitInfo : ImmutableObject, ITypeInfo {

        #region Private fields

        /// <summary>
        /// Both fields are readonly and have no setters, so an instance never changes. SetUnit and
        /// SetUnitPrefix return new instances instead.
        /// </summary>
        [OptionalFieldByDefaultValue("None")]
        [SerializeImmutableAs("Unit")]
        [SerializeAsAttribute]
        private readonly Unit unitField;

        [OptionalFieldByDefaultValue("None")]
        [SerializeImmutableAs("UnitPrefix")]
        [SerializeAsAttribute]
        private readonly UnitPrefix unitPrefixField;

        #endregion // Private fields

        #region Public properties

        /// <summary>
        /// Corresponds to the value in the attribute Unit.
        /// </summary>
        public Unit Unit {
            get { return unitField; }
        }

        /// <summary>
        /// Corresponds to the value in the attribute UnitPrefix.
        /// </summary>
        public UnitPrefix UnitPrefix {
            get { return unitPrefixField; }
        }

        #endregion // Public properties

        #region Constructors

        /// <summary>
        /// Copy constructor - makes a deep copy of another instance.
        /// </summary>
        /// <param name="unitInfo"></param>
        public UnitInfo(UnitInfo unitInfo) {
            // A null argument throws NullReferenceException.
            unitField = unitInfo.Unit;
            unitPrefixField = unitInfo.UnitPrefix;
        }

        /// <summary>
        /// Creates an instance using a quantity type, by simple conversion to
        /// the default unit for that quantity type.
        /// </summary>
        /// <param name="quantityType"></param>
        public UnitInfo(QuantityType quantityType) {
            // Only the unit is derived; the prefix keeps its default enum value.
            unitField = PQConversion.GetDefaultUnit(quantityType);
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public UnitInfo() {
        }

        /// <summary>
        /// Creates an instance given a specific unit.
        /// </summary>
        /// <param name="unit"></param>
        public UnitInfo(Unit unit) {
            unitField = unit;
        }

        /// <summary>
        /// Creates an instance given a specific unit and unit prefix.
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="unitPrefix"></param>
        public UnitInfo(Unit unit, UnitPrefix unitPrefix) {
            unitField = unit;
            unitPrefixField = unitPrefix;
        }

        #endregion // Constructors

        #region Public methods

        /// <summary>
        /// Creates a copy of this instance with a modified unit prefix.
        /// </summary>
        public UnitInfo SetUnitPrefix(UnitPrefix unitPrefix) {
            // The original is unchanged, so callers must keep the returned instance.
            return new UnitInfo(unitField, unitPrefix);
        } 

        /// <summary>
        /// Creates a copy of this instance with a modified unit.
        /// </summary>
        public UnitInfo SetUnit(Unit unit) {
            return new UnitInfo(unit, unitPrefixField);
        }
        #endregion // Public methods

        #region Advanced Serialization

        public static UnitInfo Empty
        {
            get
            {
                return _empty;
            }
        }
        /// <summary>
        /// A single shared instance. Since a UnitInfo never changes, every caller sees the same
        /// value.
        /// </summary>
        private static UnitInfo _empty = new UnitInfo();
        #endregion

        #region Public methods

        public override string ToString() {
            if (this.UnitPrefix == UnitPrefix.None) {
                return unitField.ToString();
            } else {
                // The prefix text directly precedes the unit text, with no separator.
                return this.UnitPrefix.ToString() + this.Unit.ToString();
            }
        }

        /// <summary>
        /// Delegates to ==, so null or an object of another type gives false.
        /// </summary>
        public override bool Equals(object obj) {
            UnitInfo compare = obj as UnitInfo;
            return this == compare;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Both null counts as equal and one null as unequal. Otherwise Unit and UnitPrefix must
        /// both match.
        /// </summary>
        public static bool operator ==(UnitInfo left, UnitInfo right) {

            // ReferenceEquals is used so the null checks don't call this operator again.
            if (!ReferenceEquals(left, null)) {
                if (!ReferenceEquals(right, null)) {

                    if (left.Unit != right.Unit) {
                        return false;
                    }

                    if (left.UnitPrefix != right.UnitPrefix) {
                        return false;
                    }

                    return true;
                } 
            } else {
                if (ReferenceEquals(right, null)) {
                    return true;
                }
            }

            return false;
        }

        public static bool operator !=(UnitInfo left, UnitInfo right) {
            return !(left == right);
        }

        #endregion

        #region ITypeInfo Members
        [XmlIgnore]
        public PQType PQType
        {
            get { return PQType.UnitInfo; }
        }

        #endregion
    } // class UnitInfo
} //namespace
