using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ {

	/// <summary>
	/// Name-value pair with a double value
	/// </summary>
	public class NameDoublePair : NameValuePair<double>, ITypeInfo {

		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="name">Name</param>
		/// <param name="value">Value</param>
		public NameDoublePair(string name, double value)
			: base(name, value) {
		}

		/// <summary>
		/// CTOR
		/// </summary>
		public NameDoublePair() {
		}

		public override bool Equals(object obj) {
			return this == (obj as NameDoublePair);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Null handling matches NameStringPair: two nulls are equal, one null is not; names
		/// compare by ordinal string equality.
		/// </summary>
		public static bool operator ==(NameDoublePair left, NameDoublePair right) {
			if (!ReferenceEquals(left, null)) {
				if (!ReferenceEquals(right, null)) {
					if (left.Name != right.Name) {
						return false;
					}
					// Exact double comparison without tolerance; a NaN value is unequal to any
					// pair, itself included, since Equals uses this operator too.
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

		public static bool operator !=(NameDoublePair left, NameDoublePair right) {
			return !(left == right);
		}

		#region ITypeInfo Members

		/// <summary>
		/// Gets the type of this class
		/// </summary>
		[XmlIgnore]
		public PQType PQType {
			get {
				return PQType.NameDoublePair;
			}
		}

		#endregion
	}
}
