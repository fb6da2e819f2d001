/*
 * A name-value pair with a string value, compared by both name and value rather than by reference,
 * and tagged with a fixed type code.
 */
using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ {

	/// <summary>
	/// Name-value pair with a string value
	/// </summary>
	[XmlRoot(Namespace = "http://tempuri.org/PQData.xsd", IsNullable = false)]
	public class NameStringPair : NameValuePair<string>, ITypeInfo {

		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="name">Name</param>
		/// <param name="value">Value</param>
		public NameStringPair(string name, string value)
			: base(name, value) {
		}

		/// <summary>
		/// CTOR
		/// </summary>
		public NameStringPair() {
		}

		/// <summary>
		/// Any object that is not a NameStringPair casts to null, and since this is never null the
		/// comparison then yields false.
		/// </summary>
		public override bool Equals(object obj) {
			return this == (obj as NameStringPair);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Two null references are equal and one null is unequal; otherwise name and value are
		/// compared with string ==, which is ordinal and case-sensitive, so "A" and "a" differ.
		/// </summary>
		public static bool operator ==(NameStringPair left, NameStringPair right) {
			if (!ReferenceEquals(left, null)) {
				if (!ReferenceEquals(right, null)) {
					if (left.Name != right.Name) {
						return false;
					}
					if (left.Value != right.Value) {
						return false;
					}
					return true;
				}
			}
			else if (ReferenceEquals(right, null)) {
				return true;
			}
			return false;
		}

		public static bool operator !=(NameStringPair left, NameStringPair right) {
			return !(left == right);
		}

		#region ITypeInfo Members

		/// <summary>
		/// Gets the type of this class
		/// </summary>
		[XmlIgnore]
		public PQType PQType {
			get {
				return PQType.NameStringPair;
			}
		}

		#endregion
	}
}
